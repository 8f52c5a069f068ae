/*
 * Holds the descriptive fields of one driver package and defines value equality over six of them:
 * OS, Architecture, Model, Version, ReleaseID and ReleaseDate. Equals, the == and != operators and
 * GetHashCode all use that same set. So two packages that differ only in Path, Size, CABFileName
 * or another unlisted field count as equal and hash alike.
 */
using System;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class DriverPackageInformation
    {
        private string _cabFileName = string.Empty;
        /// <summary>
        /// Set when the object is built, using the current culture's month names. Two objects that
        /// never set ReleaseDate and are created on different days therefore compare unequal.
        /// </summary>
        private string _releaseDate = DateTime.Now.ToString("MMMM dd, yyyy");

        public string OS { get; set; }

        public string OSVersion { get; set; }

        public string Architecture { get; set; }

        public string Version { get; set; }

        public string PackageType { get; set; }

        public string Path { get; set; }

        public string ReleaseID { get; set; }

        public long   Size { get; set; }

        public string CABFileName
        {
            get
            {
                return _cabFileName;
            }
            set
            {
                _cabFileName = value;
            }
        }

        public string ReleaseDate
        {
            get
            {
                return _releaseDate;
            }
            set
            {
                _releaseDate = value;
            }
        }

        public string LOB { get; set; }

        public string SysID { get; set; }

        public String Model { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Requires an exact type match, so an instance of a derived type never equals a base
            // instance, which keeps Equals symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            DriverPackageInformation drvInfo = (DriverPackageInformation)obj;
            return (drvInfo.OS == OS &&
                   drvInfo.Architecture == Architecture &&
                   drvInfo.Model == Model &&
                   drvInfo.Version == Version &&
                   drvInfo.ReleaseID == ReleaseID &&
                   drvInfo.ReleaseDate == ReleaseDate);
        }

        public static bool operator ==(DriverPackageInformation left, DriverPackageInformation right)
        {
            // object.Equals is used instead of ==, because == here would call this operator again
            // and recurse.
            bool isNull1 = object.Equals(left, null);
            bool isNull2 = object.Equals(right, null);
            if (isNull1 && isNull2)
            {
                return true;
            }
            // Exactly one side is null.
            if ((isNull1 && !isNull2) || (!isNull1 && isNull2))
            {
                return false;
            }
            return left.Equals(right);
        }

        public static bool operator !=(DriverPackageInformation left, DriverPackageInformation right)
        {
            return !(left == right);
        }

        /// <summary>
        /// A null property contributes 0 instead of throwing.
        /// </summary>
        private int SafeGetHashCode(Object obj)
        {
            int hash = 0;

            if (obj != null)
            {
                hash = obj.GetHashCode();
            }

            return hash;
        }

        public override int GetHashCode()
        {
            // Folds the six equality fields Horner-style with multiplier 19, as
            // ((OS*19+Architecture)*19+...)*19+ReleaseDate. If every field is null except
            // ReleaseDate, the result is just ReleaseDate's hash. Overflow wraps in the default
            // unchecked context.
            int hash = 19;
            //this hash is based on the following properties
            return ((((((((SafeGetHashCode(OS) * hash) +
                          SafeGetHashCode(Architecture)) * hash) +
                          SafeGetHashCode(Model)) * hash) +
                          SafeGetHashCode(Version)) * hash) +
                          SafeGetHashCode(ReleaseID)) * hash +
                          SafeGetHashCode(ReleaseDate);
        }

        public override string ToString()
        {
            // Shows only Model and Architecture, so equal text does not imply equal objects.
            return String.Format("Model: {0}, Arch:{1}", this.Model, this.Architecture);
        }
    }
}
