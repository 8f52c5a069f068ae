/*
 * A mutable record describing a driver package by name, architecture, operating system, version,
 * system and model. Equality and hashing compare seven of its values, leaving out ReleaseId and
 * ReleaseVersion. ToString shows only the model and architecture.
 */
using System;

namespace Torritix.CommandIntegrationSuite.OSDLib
{
    public class CabDriverInformation
    {
        private String _Name = String.Empty;
        private String _Architecture = String.Empty;
        private String _OSName = String.Empty;
        private String _OSType = String.Empty;
        /// <summary>
        /// Starts as null, unlike the string fields above, which start empty. Version's == compares
        /// by value and treats two nulls as equal.
        /// </summary>
        private Version _OSVersion;
        /// <summary>
        /// These four start as null rather than empty, so an unset value is not equal to one set to
        /// an empty string.
        /// </summary>
        private string _systemId;
        private string _releaseId;
        private string _releaseVersion;
        private string _systemModelName; 

        public CabDriverInformation()
        {
        }

        public string Name
        {
            get {
                return _Name;
            }
            set {
                _Name = value;
            }
        }   // Property Name
               
        public string Architecture
        {
            get {
                return _Architecture;
            }
            set {
                _Architecture = value;
            }
        }   // Property Architecture
                
        public string OSName
        {
            get {
                return _OSName;
            }
            set {
                _OSName = value;
            }
        }   // Property OSName
               
        public string OSType
        {
            get {
                return _OSType;
            }
            set {
                _OSType = value;
            }
        }   // Property OSType
               
        public Version OSVersion
        {
            get {
                return _OSVersion;
            }
            set {
                _OSVersion = value;
            }
        }   // Property OSVersion

        public string SystemId
        {
            get
            {
                return _systemId;
            }
            set
            {
                _systemId = value;
            }
        }   // Property SystemId

        public string ReleaseId
        {
            get
            {
                return _releaseId;
            }
            set
            {
                _releaseId = value;
            }
        }   // Property ReleaseId

        public string ReleaseVersion
        {
            get
            {
                return _releaseVersion;
            }
            set
            {
                _releaseVersion = value;
            }
        }   // Property ReleaseVersion

        public string SystemModelName
        {
            get
            {
                return _systemModelName;
            }
            set
            {
                _systemModelName = value;
            }
        }   // Property SystemModelName



        #region "Equality"

        /// <summary>
        /// The exact GetType check means an instance of a derived type is never equal to a base
        /// instance. String comparisons here are ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (obj.GetType() != this.GetType()) { return false; }
            CabDriverInformation lOb = (CabDriverInformation)obj;
            return (this.Name == lOb.Name && this.Architecture == lOb.Architecture && this.OSName == lOb.OSName && this.OSType == lOb.OSType && this.OSVersion == lOb.OSVersion && this.SystemId == lOb.SystemId && this.SystemModelName == lOb.SystemModelName);
        }

        public static bool operator == (CabDriverInformation left, CabDriverInformation right)
        {

            // object.Equals is used instead of == so the null test does not call this operator
            // again and recurse.
            bool lIsLeftNull = object.Equals(left, null);
            bool lIsRightNull = object.Equals(right, null);

            if (lIsLeftNull && lIsRightNull) { return true; }
            // Exactly one side is null at this point, so the result is false. Two non-null sides
            // fall through to Equals.
            if ((lIsLeftNull && !lIsRightNull) || (!lIsLeftNull && lIsRightNull)) { return false; }

            return left.Equals(right);
        }

        public static bool operator !=(CabDriverInformation left, CabDriverInformation right)
        {
            return !(left == right);
        }

        /// <summary>
        /// A null field adds 0 to the hash, which matches Equals treating two nulls as equal.
        /// </summary>
        private int SafeGetHashCode(object obj)
        {
            int lRetVal = 0;
            if (obj != null) { lRetVal = obj.GetHashCode(); }
            return lRetVal;
        }

        /// <summary>
        /// Hashes the same seven fields that Equals compares, so equal objects get equal codes.
        /// With every field null the result is 0. Since all fields can be set, changing one after
        /// the object is stored in a hash set or dictionary leaves it under its old code, and
        /// lookups can then fail.
        /// </summary>
        public override int GetHashCode()
        {
            int prime = 19;
            return (((((
                        SafeGetHashCode(this.Name) * prime + // Could use Math.Abs if you prefer
                                SafeGetHashCode(this.Architecture)) * prime +
                                            SafeGetHashCode(this.OSName)) * prime +
                                                        SafeGetHashCode(this.OSType)) * prime +
                                                                    SafeGetHashCode(this.OSVersion)) * prime +
                                                                                SafeGetHashCode(this.SystemId)) * prime +
                                                                                            SafeGetHashCode(this.SystemModelName);
        }

        /// <summary>
        /// A null model or architecture is formatted as an empty string.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Model: {0}, Arch:{1}", this._systemModelName, this._Architecture);
        }

        #endregion
    }
}
