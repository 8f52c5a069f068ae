/*
 * Holds descriptive strings about a driver library for display. The DisplayName attributes supply
 * the captions that component-model consumers show instead of the property names.
 */
using System;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class DriverLibraryInformation
    {
        /// <summary>
        /// Each backing field starts as an empty string, so a new instance reads no nulls until a
        /// caller assigns one.
        /// </summary>
        private string _OperatingSystem = string.Empty;
        private string _OperatingSystemVersion = string.Empty;
        private string _Architecture = string.Empty;
        private string _Model = string.Empty;
        private string _Version = string.Empty;
        private string _ReleaseID = string.Empty;
        /// <summary>
        /// Defaults to the creation time in the current culture, formatted as full month name,
        /// two-digit day and four-digit year; it is stored as text, not as a date.
        /// </summary>
        private string _Datetime = DateTime.Now.ToString("MMMM dd, yyyy");

        public DriverLibraryInformation()
        {
        }

        [System.ComponentModel.DisplayName("Operating System")]
        public string OS
        {
            get
            {
                return this._OperatingSystem;
            }

            set
            {
                this._OperatingSystem = value;
            }
        }

        /// <summary>
        /// Unlike its neighbours, this property has no DisplayName, so consumers show it as
        /// OSVersion.
        /// </summary>
        public string OSVersion
        {
            get
            {
                return this._OperatingSystemVersion;
            }

            set
            {
                this._OperatingSystemVersion = value;
            }
        }

        [System.ComponentModel.DisplayName("Architecture")]
        public string Architecture
        {
            get
            {
                return this._Architecture;
            }

            set
            {
                this._Architecture = value;
            }
        }

        [System.ComponentModel.DisplayName("Model")]
        public string Model
        {
            get
            {
                return this._Model;
            }

            set
            {
                this._Model = value;
            }
        }

        [System.ComponentModel.DisplayName("Version")]
        public string Version
        {
            get
            {
                return this._Version;
            }

            set
            {
                this._Version = value;
            }
        }

        [System.ComponentModel.DisplayName("Release ID")]
        public string ReleaseID
        {
            get
            {
                return this._ReleaseID;
            }

            set
            {
                this._ReleaseID = value;
            }
        }

        /// <summary>
        /// The caption says Release Date, but the value is whatever string was set, or the
        /// creation-time default.
        /// </summary>
        [System.ComponentModel.DisplayName("Release Date")]
        public string ReleaseDate
        {
            get
            {
                return this._Datetime;
            }

            set
            {
                this._Datetime = value;
            }
        }
    }
}
