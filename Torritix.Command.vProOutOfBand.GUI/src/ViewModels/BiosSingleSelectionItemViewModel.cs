/*
 * Wraps a BIOS enumeration attribute as a list of the display names of its allowed values, in the
 * order of AttributeValues. The constructor fills the list when values exist. Otherwise
 * ValueOptions builds it on the first read after Setting.AttributeValues becomes non-null, raising
 * a change notification, and returns null while no values are present.
 */
using System.Collections.Generic;

using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class BiosSingleSelectionItemViewModel : BiosSettingItemViewModel
    {
        #region Constructor

        public BiosSingleSelectionItemViewModel(BiosAttribute setting) : base(setting)
        {
            if (setting.AttributeValues != null)
            {
                _options = new List<string>();
                foreach (var value in setting.AttributeValues)
                {
                    _options.Add(value.ValueDisplayName);
                }
            }
        }

        #endregion

        #region Properties

        private List<string> _options;
        public List<string> ValueOptions
        {
            get
            {
                if(_options == null && Setting.AttributeValues != null)
                {
                    _options = new List<string>();
                    foreach (var value in Setting.AttributeValues)
                    {
                        _options.Add(value.ValueDisplayName);
                    }
                    RaisePropertyChanged(() => ValueOptions);
                }

                return _options;
            }
        }
         
        #endregion
    }
}
