/*
 * Holds a named, ordered list of stops that can be bound to UI through BindingList and written to
 * XML as a Track element. Name changes go through Rename, which turns null into an empty string.
 * Clone makes a deep copy by cloning each stop, and Equals compares the name and then the stops
 * pairwise in order. A static haversine helper gives the distance in metres between two GPS
 * points.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.ComponentModel;

namespace ReporterTrackLoader
{
    [XmlRootAttribute("Track", IsNullable = true)]
    public class Track : System.IEquatable<Track>
    {
        static public int MAX_QUANT_STOPS = Properties.Settings.Default.MAX_QUANT_STOPS;
        static public int MAX_TRACK_NAME_SIZE = Properties.Settings.Default.MAX_TRACK_NAME_SIZE;

        static public int STOP_IN_OUT_ZONE_HYSTER = Properties.Settings.Default.STOP_IN_OUT_ZONE_HYSTER;

        [XmlElement]
        public string Name
        {
            get { return name; }
            set { Rename(value); }
        }
        /// <summary>
        /// Setting this replaces the list object itself, so anything bound to the old BindingList
        /// no longer sees changes.
        /// </summary>
        [XmlArray]
        public BindingList<Stop> Stops
        {
            get { return stops; }
            set { stops = value; }
        }
        private string name;
        private BindingList<Stop> stops;

        public Track()
        {
            InitTrack("");
        }
        public Track(string name)
        {
            InitTrack(name);
        }
        public Object Clone()
        {
            return CopyTo(new Track());
        }
        public override int GetHashCode()
        {
            // Equal tracks hold as many stops.
            return stops.Count;
        }
        public override Boolean Equals(object obj)
        {
            if (obj == null)
                return false;

            if (object.ReferenceEquals(this, obj))
                return true;

            if (this.GetType() != obj.GetType())
                return false;

            Track cmpObj = (Track)obj;
            return Equals(cmpObj);
        }

        /// <summary>
        /// Order matters, so the same stops in another order make the tracks unequal. Object.Equals
        /// treats two null entries as equal and otherwise calls Stop.Equals.
        /// </summary>
        public bool Equals(Track cmpObj)
        {
            if (cmpObj == null)
                return false;

            if (object.ReferenceEquals(this, cmpObj))
                return true;

            if (String.Compare(name, cmpObj.name) != 0)
                return false;

            if (stops.Count != cmpObj.stops.Count)
                return false;

            for (int i = 0; i < stops.Count; i++)
            {
                if (!Object.Equals(stops[i], cmpObj.stops[i]))
                    return false;
            }
            return true;
        }

        public void Rename(string name)
        {
            if (name != null)
                this.name = name;
            else
                this.name = "";
        }

        public void AddStop(Stop stop)
        {
            stops.Add(stop);
            return;
        }
        /// <summary>
        /// An index equal to Count appends, and a larger index returns false with no change. A
        /// negative index passes this check and makes Insert throw ArgumentOutOfRangeException.
        /// </summary>
        public bool AddStop(Stop stop, int index)
        {
            if (index > stops.Count)
                return false;

            stops.Insert(index, stop);
            return true;
        }

        void InitTrack(string name)
        {
            if (name != null)
                this.name = name;
            else
                this.name = "";

            stops = new BindingList<Stop>();
        }

        /// <summary>
        /// Each stop is cloned, so edits to the copy's stops don't touch this track. Clones are
        /// added to the target's existing list, which is empty when called from Clone.
        /// </summary>
        protected virtual Track CopyTo(Track target)
        {
            target.name = name;

            foreach (Stop item in stops)
                target.stops.Add((Stop)item.Clone());

            return target;
        }

        /// <summary>
        /// Uses the haversine formula with an earth radius of 6367000 m and returns metres.
        /// Example: from (0,0) to (1,0) the central angle is 0.0174533 rad, giving about 111125 m.
        /// </summary>
        public static double GetGPS_2_PointDistance(double lat1, double long1, double lat2, double long2)
        {
            double dLongInRad = (long2 - long1) * D2R;
            double dLatInRad = (lat2 - lat1) * D2R;
            double haversine = Math.Pow(Math.Sin(dLatInRad / 2.0), 2.0) + Math.Cos(lat1 * D2R) * Math.Cos(lat2 * D2R) * Math.Pow(Math.Sin(dLongInRad / 2.0), 2.0);
            double centralAngle = 2.0 * Math.Atan2(Math.Sqrt(haversine), Math.Sqrt(1.0 - haversine));
            return 6367000 * centralAngle;
        }

        /// <summary>
        /// Converts an NMEA ddmm.mmmm value to decimal degrees: 5530.5 splits into 55 degrees and
        /// 30.5 minutes, giving 55 + 30.5/60 = 55.508333. The int cast truncates toward zero, so a
        /// negative input gives the negative of the same result.
        /// </summary>
        double NMEA_nDeg2ToDegree(double val)
        {
            double inDegree = (int)(val / 100);
            val = inDegree + (val - inDegree * 100) / 60;
            return val;
        }
        private const double D2R = 0.017453292519943295; /* Degrees to Radians */
    }
}
