/*
 * Holds a BIOS string attribute whose entered text is checked against a regular expression that
 * follows "RegEx:" in the attribute's restriction text. Setting ActualValue runs the check. An
 * accepted value is stored and copied to SelectedValue. A rejected one clears SelectedValue, posts
 * a localized error through MainViewModel and leaves the previous ActualValue in place.
 * Restrictions without the marker, or no restrictions at all, accept any text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class BiosStringItemViewModel : BiosSettingItemViewModel
    {
        #region Constructor

        public BiosStringItemViewModel(BiosAttribute setting) : base(setting)
        {
            this.AttributeName = setting.AttributeName;
            // ActualValue is assigned while ActualRestrictions is still empty, so the initial
            // empty value passes without consulting any restriction pattern.
            this.ActualValue = string.Empty;
            this.ActualRestrictions = setting.Restrictions;
        }

        #endregion

        #region Properties

        private const string DELIMITER = "RegEx:";
        private string _attributeName = string.Empty;
        public string AttributeName
        {
            get
            {
                return _attributeName;
            }
            private set
            {
                _attributeName = value;
                RaisePropertyChanged(() => AttributeName);
            }
        }
        
        private string _actualrestrictions = string.Empty;
        public string ActualRestrictions
        {
            get
            {
                return _actualrestrictions;
            }
            private set
            {
                _actualrestrictions = value;
                RaisePropertyChanged(() => ActualRestrictions);
            }
        }

        private string _actualValue;

        public string ActualValue
        {
            get
            {
                return _actualValue;
            }

            set
            {
                if (isValidValue(value))
                {
                    _actualValue = value;
                    this.SelectedValue = value;
                }
                else
                {
                    this.SelectedValue = null;
                    MainViewModel.SetBiosSettingsErrorMessage(App.TryLoadResource<String>("localRestrictionsError"));
                    SelectionChanged();
                }
                // The notification is raised even when the value is rejected, so a bound view
                // rereads the property and shows the last accepted value.
                RaisePropertyChanged(() => ActualValue);
            }
        }
        private bool isValidValue(String value)
        {
            if (!string.IsNullOrEmpty(ActualRestrictions))
            {
                // The marker is found case-insensitively here. Under a pattern, an empty value is
                // accepted and clears any error shown earlier.
                if (ActualRestrictions.ToLower().Contains(DELIMITER.ToLower()))
                {
                    if (String.IsNullOrEmpty(value))
                    {
                        MainViewModel.SetBiosSettingsErrorMessage(String.Empty);
                        return true;
                    }

                    if (!isValidAttributeValue(value))
                    {
                        return false;
                    }

                    MainViewModel.SetBiosSettingsErrorMessage(String.Empty);
                    return true;
                }
            }
            else
            {
                return true;
            }
            return true;
        }

        /// <summary>
        /// Takes the text after "RegEx:", collapses doubled backslashes to one, removes the closing
        /// ']' and then unescapes the result.
        /// </summary>
        private string GetRegularExpression(string attribute)
        {
            Regex reg = new Regex("\\\\\\\\");
            string substr;
            String regExValue = string.Empty;
            if (attribute.Contains(DELIMITER))
            {
                substr = reg.Replace(attribute, @"\");
                substr = substr.Substring(
                    attribute.IndexOf(DELIMITER) + DELIMITER.Length);
                if (substr.EndsWith("]"))
                {
                    substr = substr.Substring(0, substr.Length - 1);
                }
                regExValue = Regex.Unescape(substr);
            }
            
            return regExValue;
        }

        /// <summary>
        /// The pattern is derived afresh from ActualRestrictions on every check.
        /// </summary>
        private Boolean isValidAttributeValue(String value)
        {
            String regEx = GetRegularExpression(ActualRestrictions);
       
                // Regex.IsMatch succeeds when the pattern matches anywhere in the value, so only
                // an anchored pattern constrains the whole text; for example a pattern of [0-9]
                // accepts "a1b".
                if (Regex.IsMatch(value, regEx))
                {
                    return true;
                }

            return false;
        }
        #endregion

    }
}
