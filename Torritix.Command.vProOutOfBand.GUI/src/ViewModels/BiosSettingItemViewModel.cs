/*
 * Base view model for one BIOS attribute row. It exposes the attribute's descriptive fields, the
 * chosen SelectedValue and the ApplySetting flag. Whenever either of those two changes it raises
 * OnSelectionChanged, so a parent view model can re-evaluate. It also builds the read-only
 * restriction hint shown for integer ranges and for the asset attribute. It supplies the column
 * map used when selected rows are exported.
 */
using System;
using System.Collections.Generic;

using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class BiosSettingItemViewModel : ViewModel
    {
        #region Change Notification

        public event EventHandler OnSelectionChanged;
        /// <summary>
        /// Raises OnSelectionChanged with empty arguments only when a handler is attached.
        /// </summary>
        protected void SelectionChanged()
        {
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Constructor

        public BiosSettingItemViewModel(BiosAttribute setting)
        {
            Setting = setting;
        }

        #endregion

        #region Properties

        public String Name
        {
            get
            {
                return Setting.DisplayName;
            }
        }

        public String LegacyOnly
        {
            get
            {
                return Setting.LegacyOnly;
            }
        }

        public String AttributeName
        {
            get
            {
                return Setting.AttributeName;
            }
        }

        public String HelpText
        {
            get
            {
                return Setting.HelpText;
            }
        }

        public BiosAttribute Setting { get; private set; }

        private string _selectedValue;
        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                _selectedValue = value;
                RaisePropertyChanged(() => SelectedValue);
                SelectionChanged();
            }
        }

        private bool _apply;
        public bool ApplySetting
        {
            get
            {
                return _apply;
            }
            set
            {
                _apply = value;
                RaisePropertyChanged(() => ApplySetting);
                SelectionChanged();
            }
        }

        private string _restrictions = string.Empty;
        public String Restrictions
        {
            get
            {               
                var rangeValues = string.Empty;
                // An integer attribute with a range gets text such as "Range: 0 - 100", a line
                // break and "Increment: 5", built from "[0,100,5]".
                if (this.Setting.AttributeType.Equals("CIM_BIOSInteger") && !String.IsNullOrEmpty(this.Setting.ReferenceIntegerRange))
                {
                    string[] refValues = BiosIntegerItemViewModel.getRangeValues(this.Setting.ReferenceIntegerRange);
                    rangeValues = "Range: " + refValues[0] + " - " + refValues[1] + "\nIncrement: " + refValues[2];
                }
                // The attribute named "asset", compared trimmed and lowercased, replaces any range
                // text with a maximum taken from its restriction string.
                if(string.Compare(this.Setting.AttributeName.ToLower().Trim(), "asset") == 0)
                {
                    rangeValues = "MaxValue: " + getMaxValue(this.Setting.Restrictions);
                }
                _restrictions = rangeValues;
                return _restrictions;
            }
        }
        /// <summary>
        /// Returns the second comma-separated part between the first '{' and the first '}', so
        /// "{x,64}" gives "64". The text needs a brace pair holding at least two parts.
        /// </summary>
        public static string getMaxValue(string value)
        {
            return value.Substring(value.IndexOf("{") + 1, (value.IndexOf("}") - value.IndexOf("{") - 1)).Split(',')[1];
        }
        private string _errorMessage = string.Empty;
        public String ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }
        #endregion

        #region Summary Export

        private static Dictionary<string, string> _exportColumns;

        /// <summary>
        /// Built lazily on first access and shared by all rows. Keys are property names and values
        /// are the export column headers.
        /// </summary>
        public static Dictionary<string, string> ExportColumnSpec
        {
            get
            {
                if (_exportColumns == null)
                {
                    _exportColumns = new Dictionary<string, string>();

                    _exportColumns.Add("Name", "Name");
                    _exportColumns.Add("SelectedValue", "Selected Value");
                }

                return _exportColumns;
            }
        }

        #endregion
    }
}
