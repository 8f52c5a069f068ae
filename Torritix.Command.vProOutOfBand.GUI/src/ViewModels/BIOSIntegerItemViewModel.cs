/*
 * Wraps a BIOS integer attribute for editing. The constructor parses the attribute's reference
 * range into minimum, maximum and step values, then picks a starting IntegerValue from the
 * reference default. Each property setter raises a change notification so bound views refresh. The
 * base class also calls the static range parser to build its restriction text.
 */
using System;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class BiosIntegerItemViewModel : BiosSettingItemViewModel
    {
        #region Constructor

        public BiosIntegerItemViewModel(BiosAttribute setting) : base(setting)
        {
            this.ReferenceIntegerRange = setting.ReferenceIntegerRange;

            if (!string.IsNullOrEmpty(this.ReferenceIntegerRange))
            {
                // The range text must hold at least three comma-separated integers between its
                // brackets, in the order minimum, maximum, step; for "[0,100,5]" this gives 0, 100
                // and 5.
                string[] refValues = getRangeValues(this.ReferenceIntegerRange);
                this.MinimumValue = Convert.ToInt32(refValues[0]);
                this.MaximumValue = Convert.ToInt32(refValues[1]);
                this.StepValue = Convert.ToInt32(refValues[2]);
            }

            this.DefaultValue = setting.ReferenceDefault;

            // A blank default falls back to MinimumValue, which stays 0 when there was no range. A
            // default that does not parse as an integer gives 0 rather than failing construction.
            if (string.IsNullOrWhiteSpace(setting.ReferenceDefault))
            {
                this.IntegerValue = this.MinimumValue;
            }
            else 
            {
                try
                {
                    this.IntegerValue = Convert.ToInt32(setting.ReferenceDefault);
                }
                catch
                {
                    this.IntegerValue = 0;
                }
            }
        }

        #endregion

        #region Properties

        private string _refIntegerRange;
        public string ReferenceIntegerRange
        {
            get
            {
                return _refIntegerRange;
            }
            private set
            {
                _refIntegerRange = value;
                RaisePropertyChanged(() => ReferenceIntegerRange);
            }
        }

        private int _maxValue;
        public int MaximumValue
        {
            get
            {
                return _maxValue;
            }
            private set
            {
                _maxValue = value;
               RaisePropertyChanged(() => MaximumValue);
            }
        }

        private int _minValue;
        public int MinimumValue
        {
            get
            {
                return _minValue;
            }
            private set
            {
                _minValue = value;
               RaisePropertyChanged(() => MinimumValue);
            }
        }

        private int _stepValue;
        public int StepValue
        {
            get
            {
                return _stepValue;
            }
            private set
            {
                _stepValue = value;
                RaisePropertyChanged(() => StepValue);
            }
        }

        private int _intValue;
        public int IntegerValue
        {
            get
            {
                return _intValue;
            }
            set
            {
                _intValue = value;
                RaisePropertyChanged(() => IntegerValue);
            }
        }

        private string _defaultValue;
        public string DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {
                _defaultValue = value;
                RaisePropertyChanged(() => DefaultValue);
            }
        }

        #endregion

        /// <summary>
        /// Returns the comma-separated parts between the first '[' and the first ']' without
        /// trimming them, so "[1, 10, 1]" yields "1", " 10" and " 1"; Convert.ToInt32 accepts the
        /// leading spaces.
        /// </summary>
        public static string[] getRangeValues(string value)
        {
            return value.Substring(value.IndexOf("[") + 1, (value.IndexOf("]") - value.IndexOf("[") - 1)).Split(',');
        }
    }
}
