// Stand-in for the GMap.NET WinForms map control (README: stubs/GMap.NET). It keeps the map's
// position and zoom, projects lat/long to pixels and back (Web Mercator, 256-pixel tiles, Position
// at the control's centre), drags and zooms, and paints routes and markers on an empty background:
// no tiles, since no tile server can be reached. SetPositionByKeywords looks places up in
// places.txt beside this assembly in place of a geocoding server.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsForms
{
    public enum HelperLineOptions
    {
        DontShowHelperLines,
        ShowAlways,
        ShowOnModifierKey
    }

    public enum ScaleModes
    {
        Integer,
        Fractional
    }

    public enum MarkerTooltipMode
    {
        OnMouseOver,
        Never,
        Always
    }

    /// <summary>
    /// A collection that tells its owner of every item added to it.
    /// </summary>
    public class OwnedCollection<T> : Collection<T>
    {
        private readonly Action<T> added;

        internal OwnedCollection(Action<T> added)
        {
            this.added = added;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added(item);
        }
    }

    public class GMapControl : UserControl
    {
        private PointLatLng position;
        private double zoom;
        private GMapProvider mapProvider = OpenStreetMapProvider.Instance;
        private bool dragging;
        private Point dragStart;
        private double dragCenterX, dragCenterY;

        public GMapControl()
        {
            DoubleBuffered = true;
            MinZoom = 2;
            MaxZoom = 17;
            DragButton = MouseButtons.Right;
            MarkersEnabled = true;
            RoutesEnabled = true;
            EmptyTileColor = Color.Navy;
            Overlays = new OwnedCollection<GMapOverlay>(o => { o.Control = this; Invalidate(); });
        }

        public event MapZoomChanged OnMapZoomChanged;

        /// <summary>
        /// Bearing, the gray-scale and negative modes, tile grid lines, helper lines, ScaleMode and
        /// the tile and polygon settings down to SelectedAreaFillColor are only stored in this
        /// stub, and neither painting nor projection reads them, while GMap.NET's control uses them
        /// when it draws or loads the map.
        /// </summary>
        public float Bearing { get; set; }
        public bool CanDragMap { get; set; }
        public Color EmptyTileColor { get; set; }
        public bool GrayScaleMode { get; set; }
        public HelperLineOptions HelperLineOption { get; set; }
        public int LevelsKeepInMemmory { get; set; }
        public bool MarkersEnabled { get; set; }
        public int MaxZoom { get; set; }
        public int MinZoom { get; set; }
        public bool MouseWheelZoomEnabled { get; set; }
        public MouseWheelZoomType MouseWheelZoomType { get; set; }
        public bool NegativeMode { get; set; }
        public bool PolygonsEnabled { get; set; }
        public int RetryLoadTile { get; set; }
        public bool RoutesEnabled { get; set; }
        public ScaleModes ScaleMode { get; set; }
        public Color SelectedAreaFillColor { get; set; }
        public bool ShowTileGridLines { get; set; }
        public MouseButtons DragButton { get; set; }
        public OwnedCollection<GMapOverlay> Overlays { get; private set; }

        public double Zoom
        {
            get { return zoom; }
            set
            {
                value = Math.Max(MinZoom, Math.Min(MaxZoom, value));
                if (value == zoom)
                    return;
                zoom = value;
                Invalidate();
                if (OnMapZoomChanged != null)
                    OnMapZoomChanged();
            }
        }

        public PointLatLng Position
        {
            get { return position; }
            set
            {
                position = value;
                Invalidate();
            }
        }

        public GMapProvider MapProvider
        {
            get { return mapProvider; }
            set
            {
                mapProvider = value;
                Invalidate();
            }
        }

        private double MapSize
        {
            get { return 256 * Math.Pow(2, zoom); }
        }

        private void ToWorld(PointLatLng point, out double x, out double y)
        {
            double lat = Math.Max(-85.05112878, Math.Min(85.05112878, point.Lat));
            double sinLat = Math.Sin(lat * Math.PI / 180);
            x = (point.Lng + 180) / 360 * MapSize;
            y = (0.5 - Math.Log((1 + sinLat) / (1 - sinLat)) / (4 * Math.PI)) * MapSize;
        }

        private PointLatLng FromWorld(double x, double y)
        {
            double lng = x / MapSize * 360 - 180;
            double lat = 360 / Math.PI * Math.Atan(Math.Exp((0.5 - y / MapSize) * 2 * Math.PI)) - 90;
            return new PointLatLng(lat, lng);
        }

        public GPoint FromLatLngToLocal(PointLatLng point)
        {
            double x, y, centerX, centerY;
            ToWorld(point, out x, out y);
            ToWorld(position, out centerX, out centerY);
            return new GPoint((long)Math.Round(x - centerX + Width / 2.0), (long)Math.Round(y - centerY + Height / 2.0));
        }

        public PointLatLng FromLocalToLatLng(int x, int y)
        {
            double centerX, centerY;
            ToWorld(position, out centerX, out centerY);
            return FromWorld(centerX + x - Width / 2.0, centerY + y - Height / 2.0);
        }

        public void UpdateMarkerLocalPosition(GMapMarker marker)
        {
            GPoint local = FromLatLngToLocal(marker.Position);
            marker.LocalPosition = new Point((int)local.X + marker.Offset.X, (int)local.Y + marker.Offset.Y);
        }

        /// <summary>
        /// Centres the map on the overlay's markers at the largest zoom that shows them all.
        /// </summary>
        public bool ZoomAndCenterMarkers(string overlayId)
        {
            GMapOverlay overlay = null;
            foreach (GMapOverlay o in Overlays)
                if (o.Id == overlayId)
                    overlay = o;
            if (overlay == null || overlay.Markers.Count == 0)
                return false;
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (GMapMarker marker in overlay.Markers)
            {
                double x, y;
                ToWorld(marker.Position, out x, out y);
                minX = Math.Min(minX, x);
                minY = Math.Min(minY, y);
                maxX = Math.Max(maxX, x);
                maxY = Math.Max(maxY, y);
            }
            // Each zoom step doubles the pixel distances measured at the current zoom.
            int fitZoom = MinZoom;
            for (int z = MaxZoom; z > MinZoom; z--)
            {
                double scale = Math.Pow(2, z - zoom);
                if ((maxX - minX) * scale <= Width - 80 && (maxY - minY) * scale <= Height - 80)
                {
                    fitZoom = z;
                    break;
                }
            }
            double toFit = Math.Pow(2, fitZoom - zoom);
            Zoom = fitZoom;
            Position = FromWorld((minX + maxX) / 2 * toFit, (minY + maxY) / 2 * toFit);
            return true;
        }

        public GeoCoderStatusCode SetPositionByKeywords(string keys)
        {
            string places = Path.Combine(Path.GetDirectoryName(typeof(GMapControl).Assembly.Location), "places.txt");
            // The first line with exactly three ';'-separated fields whose first field occurs
            // anywhere in keys, ignoring case, wins; its latitude and longitude are parsed with
            // '.' as the decimal point, and a missing places.txt makes File.ReadAllLines throw
            // instead of giving a status code.
            foreach (string line in File.ReadAllLines(places))
            {
                string[] fields = line.Split(';');
                if (fields.Length == 3 && keys.IndexOf(fields[0], StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    Position = new PointLatLng(double.Parse(fields[1], CultureInfo.InvariantCulture),
                                               double.Parse(fields[2], CultureInfo.InvariantCulture));
                    return GeoCoderStatusCode.OK;
                }
            }
            return GeoCoderStatusCode.ZERO_RESULTS;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (CanDragMap && e.Button == DragButton)
            {
                dragging = true;
                dragStart = e.Location;
                ToWorld(position, out dragCenterX, out dragCenterY);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (dragging)
                Position = FromWorld(dragCenterX - (e.X - dragStart.X), dragCenterY - (e.Y - dragStart.Y));
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (MouseWheelZoomEnabled)
            {
                PointLatLng underMouse = FromLocalToLatLng(e.X, e.Y);
                Zoom = zoom + Math.Sign(e.Delta);
                if (MouseWheelZoomType == MouseWheelZoomType.MousePositionAndCenter)
                    Position = underMouse;
                else if (MouseWheelZoomType == MouseWheelZoomType.MousePositionWithoutCenter)
                {
                    double x, y;
                    ToWorld(underMouse, out x, out y);
                    Position = FromWorld(x - (e.X - Width / 2.0), y - (e.Y - Height / 2.0));
                }
            }
            base.OnMouseWheel(e);
        }

        protected override void OnResize(EventArgs e)
        {
            Invalidate();
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(EmptyTileColor);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            foreach (GMapOverlay overlay in Overlays)
            {
                if (RoutesEnabled)
                {
                    foreach (GMapRoute route in overlay.Routes)
                    {
                        if (route.Points.Count < 2)
                            continue;
                        Point[] points = new Point[route.Points.Count];
                        for (int i = 0; i < points.Length; i++)
                        {
                            GPoint local = FromLatLngToLocal(route.Points[i]);
                            points[i] = new Point((int)local.X, (int)local.Y);
                        }
                        g.DrawLines(route.Stroke, points);
                    }
                }
                if (MarkersEnabled)
                {
                    foreach (GMapMarker marker in overlay.Markers)
                    {
                        UpdateMarkerLocalPosition(marker);
                        marker.OnRender(g);
                    }
                    foreach (GMapMarker marker in overlay.Markers)
                    {
                        // This stub draws only Always tooltips, and OnMouseOver tooltips never
                        // show because it tracks no hover, unlike GMap.NET's control.
                        if (marker.ToolTipMode != MarkerTooltipMode.Always || string.IsNullOrEmpty(marker.ToolTipText))
                            continue;
                        GPoint local = FromLatLngToLocal(marker.Position);
                        SizeF size = g.MeasureString(marker.ToolTipText, Font);
                        RectangleF box = new RectangleF(local.X + 10, local.Y - size.Height - 10, size.Width + 4, size.Height + 2);
                        g.FillRectangle(Brushes.White, box);
                        g.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
                        g.DrawString(marker.ToolTipText, Font, Brushes.Black, box.X + 2, box.Y + 1);
                    }
                }
            }
            g.DrawString(mapProvider.Name, Font, Brushes.White, 4, Height - Font.Height - 4);
            base.OnPaint(e);
        }
    }

    public class GMapOverlay
    {
        public GMapOverlay(string id)
        {
            Id = id;
            Markers = new OwnedCollection<GMapMarker>(m => m.Overlay = this);
            Routes = new OwnedCollection<GMapRoute>(r => r.Overlay = this);
        }

        public string Id { get; private set; }
        public GMapControl Control { get; internal set; }
        public OwnedCollection<GMapMarker> Markers { get; private set; }
        public OwnedCollection<GMapRoute> Routes { get; private set; }
    }

    public abstract class GMapMarker
    {
        private PointLatLng position;

        protected GMapMarker(PointLatLng pos)
        {
            position = pos;
            IsHitTestVisible = true;
        }

        public PointLatLng Position
        {
            get { return position; }
            set
            {
                position = value;
                if (Overlay != null && Overlay.Control != null)
                    Overlay.Control.Invalidate();
            }
        }

        public Point LocalPosition { get; set; }
        public Point Offset { get; set; }
        public Size Size { get; set; }
        public string ToolTipText { get; set; }
        public MarkerTooltipMode ToolTipMode { get; set; }
        public bool IsHitTestVisible { get; set; }
        public GMapOverlay Overlay { get; internal set; }

        public virtual void OnRender(Graphics g)
        {
        }
    }

    public class GMapRoute
    {
        public GMapRoute(IEnumerable<PointLatLng> points, string name)
        {
            Points = new List<PointLatLng>(points);
            Name = name;
            Stroke = new Pen(Color.FromArgb(160, Color.Yellow), 3);
        }

        public List<PointLatLng> Points { get; private set; }
        public string Name { get; set; }
        public Pen Stroke { get; set; }
        public GMapOverlay Overlay { get; internal set; }
    }
}

namespace GMap.NET.WindowsForms.Markers
{
    public enum GMarkerGoogleType
    {
        arrow,
        green,
        red_small
    }

    /// <summary>
    /// A pin in its type's colour whose tip stands on Position.
    /// </summary>
    public class GMarkerGoogle : GMapMarker
    {
        public GMarkerGoogle(PointLatLng p, GMarkerGoogleType type) : base(p)
        {
            Type = type;
            Size = type == GMarkerGoogleType.red_small ? new Size(12, 20) : new Size(20, 32);
            Offset = new Point(-Size.Width / 2, -Size.Height);
        }

        public GMarkerGoogleType Type { get; private set; }

        public override void OnRender(Graphics g)
        {
            Color color = Type == GMarkerGoogleType.arrow ? Color.Orange : Type == GMarkerGoogleType.green ? Color.LimeGreen : Color.Red;
            int x = LocalPosition.X, y = LocalPosition.Y, w = Size.Width, h = Size.Height;
            using (Brush brush = new SolidBrush(color))
            {
                Point[] tip = { new Point(x, y + w / 2), new Point(x + w, y + w / 2), new Point(x + w / 2, y + h) };
                g.FillPolygon(brush, tip);
                g.DrawPolygon(Pens.Black, tip);
                if (Type != GMarkerGoogleType.arrow)
                {
                    g.FillEllipse(brush, x, y, w, w);
                    g.DrawEllipse(Pens.Black, x, y, w, w);
                }
            }
        }
    }
}
