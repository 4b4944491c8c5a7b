using System;
using System.Drawing;

using GMap.NET;
using GMap.NET.WindowsForms;

/// <summary>
/// A marker that draws a circle of Radius metres around its point, sized for the map's current
/// zoom.
/// </summary>
public class GMapMarkerCircle : GMapMarker
{
    private const double METRES_PER_DEGREE_OF_LATITUDE = 6378137 * Math.PI / 180;

    public int Radius { get; set; }
    public Pen OutlinePen { get; set; }

    public GMapMarkerCircle(PointLatLng p) : base(p)
    {
        OutlinePen = new Pen(Color.Red, 2);
    }

    public override void OnRender(Graphics g)
    {
        // The circle's pixel radius is the distance on screen to a point Radius metres to the north.
        PointLatLng edge = new PointLatLng(Position.Lat + Radius / METRES_PER_DEGREE_OF_LATITUDE, Position.Lng);
        int r = (int)(Overlay.Control.FromLatLngToLocal(Position).Y - Overlay.Control.FromLatLngToLocal(edge).Y);
        g.DrawEllipse(OutlinePen, LocalPosition.X - r, LocalPosition.Y - r, 2 * r, 2 * r);
    }
}
