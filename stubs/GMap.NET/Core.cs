// Stand-in for the GMap.NET core types (README: stubs/GMap.NET). It holds only what the route
// editor calls; there are no tile or geocoding servers behind it.
using System;

namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    public struct GPoint
    {
        public GPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public long X { get; set; }
        public long Y { get; set; }
    }

    public enum AccessMode
    {
        ServerOnly,
        ServerAndCache,
        CacheOnly
    }

    public enum GeoCoderStatusCode
    {
        Unknow,
        OK,
        ZERO_RESULTS
    }

    public enum MouseWheelZoomType
    {
        MousePositionAndCenter,
        MousePositionWithoutCenter,
        ViewCenter
    }

    public delegate void MapZoomChanged();

    public class GMaps
    {
        public static readonly GMaps Instance = new GMaps();

        /// <summary>
        /// This stub only stores Mode; in GMap.NET it chooses whether tiles come from a server, the
        /// local cache or both.
        /// </summary>
        public AccessMode Mode { get; set; }
    }
}

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        public abstract string Name { get; }
    }

    public class OpenStreetMapProvider : GMapProvider
    {
        public static readonly OpenStreetMapProvider Instance = new OpenStreetMapProvider();

        public override string Name { get { return "OpenStreetMap"; } }
    }

    public class GoogleMapProvider : GMapProvider
    {
        public static readonly GoogleMapProvider Instance = new GoogleMapProvider();

        public override string Name { get { return "GoogleMap"; } }
    }

    public class YandexMapProvider : GMapProvider
    {
        public static readonly YandexMapProvider Instance = new YandexMapProvider();

        public override string Name { get { return "YandexMap"; } }
    }
}
