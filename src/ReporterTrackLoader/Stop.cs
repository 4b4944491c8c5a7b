/*
 * Holds one stop point of a track: a name, GPS latitude and longitude, a radius, a stop duration,
 * a point type, and links to the current and next track by path and index. The coordinate setters
 * show an error dialog for out-of-range values and keep the previous value. XmlSerializer assigns
 * through these setters, so the same check runs when a stop is read from XML. Clone goes through
 * CopyTo, and Equals compares every field except the two indices.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace ReporterTrackLoader
{
    [XmlRootAttribute("Stop", IsNullable = true)]
    public class Stop : System.IEquatable<Stop>
    {
        static public int MAX_STOP_NAME_SIZE = Properties.Settings.Default.MAX_STOP_NAME_SIZE;

        [XmlElement]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        [XmlElement]
        public double GPS_PointLat
        {
            get { return gpsPointLat; }
            set 
            {
                // After the dialog the old latitude stays in place, so the property still returns
                // the previous value (0 for a new stop).
                if ((value < -90) || (value > 90))
                {
                    MessageBox.Show("Значение широты должно быть в пределах от -90 до 90", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                gpsPointLat = value;
            }
        }

        private double gpsPointLat;

        [XmlElement]
        public double GPS_PointLong
        {
            get { return gpsPointLong; }
            set 
            {
                // Same rule for longitude over -180..180; for example, setting 200 shows the
                // dialog and leaves the stored value unchanged.
                if ((value < -180) || (value > 180))
                {
                    MessageBox.Show("Значение долготы должно быть в пределах от -180 до 180", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                gpsPointLong = value;
            }
        }

        private double gpsPointLong;

        [XmlElement]
        public ushort Radius
        {
            get { return radius; }
            set 
            {
                radius = value;
            }
        }

        private ushort radius;

        [XmlElement]
        public ushort DurationOfStop
        {
            get { return durationOfStop; }
            set 
            {
                durationOfStop = value;
            }
        }

        private ushort durationOfStop;

        /// <summary>
        /// The track paths are not serialized but their indices are, so a stop read back from XML
        /// has null paths while keeping currStopIndex and nxtStopIndex.
        /// </summary>
        [XmlIgnore]
        public string currStopTrack;
        [XmlElement]
        public int currStopIndex;
        [XmlIgnore]
        public string nxtStopTrack;
        [XmlElement]
        public int nxtStopIndex;

        public enum TYPE_OF_POINT
        {
            UNDEF_POINT_TYPE = 0,
            STOP_POINT = 1,
            STOP_PREVENT_POINT = 2,
            STOP_ALWAYS_PREVENT_POINT = 3,
            NEAR_OBJ_POINT = 4,
            UNAVAILABLE_POINT_TYPE = 5,
        }
        [XmlElement]
        public TYPE_OF_POINT typeOfPoint;

        /// <summary>
        /// XmlSerializer calls this parameterless constructor before assigning elements, so an XML
        /// stop missing an element keeps the InitStop default.
        /// </summary>
        public Stop()
        {
            InitStop("");
        }

        /// <summary>
        /// Returns a field-by-field copy typed as Object; callers cast it back to Stop, as
        /// Track.CopyTo does.
        /// </summary>
        public Object Clone()
        {
            return CopyTo(new Stop());
        }

        public override int GetHashCode()
        {
            // Built from fields that Equals compares exactly, so equal stops hash alike.
            return gpsPointLat.GetHashCode() ^ gpsPointLong.GetHashCode() ^ (radius << 16 | durationOfStop) ^ (int)typeOfPoint;
        }
        /// <summary>
        /// Only an object of exactly the same runtime type can be equal, so a Stop never equals an
        /// instance of a derived class; matching objects go to the typed overload.
        /// </summary>
        public override Boolean Equals(object obj)
        {
            if (obj == null)
                return false;

            if (object.ReferenceEquals(this, obj))
                return true;

            if (this.GetType() != obj.GetType())
                return false;

            Stop cmpObj = (Stop)obj;
            return Equals(cmpObj);
        }

        public bool Equals(Stop cmpObj)
        {
            if (cmpObj == null)
                return false;

            if (object.ReferenceEquals(this, cmpObj))
                return true;

            // This is a culture-sensitive, case-sensitive comparison, and two null names compare
            // equal.
            if (String.Compare(name, cmpObj.name) != 0)
                return false;

            // Coordinates are compared exactly with no tolerance, so 55.0 and 55.0000001 differ.
            if (gpsPointLat != cmpObj.gpsPointLat)
                return false;

            if (gpsPointLong != cmpObj.gpsPointLong)
                return false;

            if (radius != cmpObj.radius)
                return false;

            if (durationOfStop != cmpObj.durationOfStop)
                return false;

            if (typeOfPoint != cmpObj.typeOfPoint)
                return false;

            // Paths match when they resolve to the same full path, ignoring case and trailing
            // backslashes, so a relative path can equal its absolute form under the current
            // directory. One null path and one non-null path make the stops unequal, while two
            // nulls match.
            if ((currStopTrack != null) && (cmpObj.currStopTrack != null))
            {
                if (String.Compare(System.IO.Path.GetFullPath(currStopTrack).TrimEnd('\\'),
                            System.IO.Path.GetFullPath(cmpObj.currStopTrack).TrimEnd('\\'), true) != 0)
                    return false;
            }
            else
            {
                if ((currStopTrack == null) && (cmpObj.currStopTrack != null))
                    return false;
                if ((currStopTrack != null) && (cmpObj.currStopTrack == null))
                    return false;
            }
            if ((nxtStopTrack != null) && (cmpObj.nxtStopTrack != null))
            {
                if (String.Compare(System.IO.Path.GetFullPath(nxtStopTrack).TrimEnd('\\'),
                            System.IO.Path.GetFullPath(cmpObj.nxtStopTrack).TrimEnd('\\'), true) != 0)
                    return false;
            }
            else
            {
                if ((nxtStopTrack == null) && (cmpObj.nxtStopTrack != null))
                    return false;
                if ((nxtStopTrack != null) && (cmpObj.nxtStopTrack == null))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the backing fields directly, bypassing the coordinate checks. The indices stay 0
        /// and the track paths stay null.
        /// </summary>
        void InitStop(string name)
        {
            this.name = name;

            gpsPointLat = 0;
            gpsPointLong = 0;

            radius = 200;

            durationOfStop = 60;

            typeOfPoint = TYPE_OF_POINT.STOP_PREVENT_POINT;
        }

        /// <summary>
        /// Copies every field, including the paths and indices, and returns the target so Clone can
        /// hand it back in one step. A derived class can override it to copy its own fields.
        /// </summary>
        protected virtual Stop CopyTo(Stop target)
        {
            target.name = name;
            target.gpsPointLat = gpsPointLat;
            target.gpsPointLong = gpsPointLong;
            target.radius = radius;
            target.durationOfStop = durationOfStop;
            target.typeOfPoint = typeOfPoint;
            target.currStopTrack = currStopTrack;
            target.nxtStopTrack = nxtStopTrack;
            target.currStopIndex = currStopIndex;
            target.nxtStopIndex = nxtStopIndex;

            return target;
        }
    }
}
