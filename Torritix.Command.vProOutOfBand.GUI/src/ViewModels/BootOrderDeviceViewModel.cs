/*
 * Wraps one boot device in a bindable row that records whether the device is selected and its
 * sequence number. Bindings are notified through RaisePropertyChanged, and any other listener is
 * notified through OnSelectionChanged each time IsSelected is assigned. Two static dictionaries,
 * built on first access, list the export columns and the converters for Device and IsSelected.
 */
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.GUI.Converters;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{ 
    public class BootOrderDeviceViewModel : ViewModel
    {
        /// <summary>
        /// A newly created row starts switched on unless the constructor is told otherwise.
        /// </summary>
        private bool _isSelected = true;

        /// <summary>
        /// Raised after every assignment to IsSelected, even when the value is unchanged.
        /// </summary>
        public event EventHandler OnSelectionChanged;

        private const int NOT_DEFINED = 0;
        private int _sequence;

        public BootOrderDeviceViewModel(BootOrderDeviceType device, bool isSelected = true)
        {
            Device = device;
            // The field is set directly rather than through the property, so no event fires while
            // the row is being constructed.
            _isSelected = isSelected;
        }

        private void SelectionChanged()
        {
            if(OnSelectionChanged != null)
            {
                OnSelectionChanged(this, new EventArgs());
            }
        }

        public BootOrderDeviceType Device { get; private set; }

        public bool IsSelected
        {
            get {
                return _isSelected;
            }
            set {
                // There is no equality check, so assigning the current value still raises both
                // notifications.
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
                // This runs after the property-changed notification, so listeners reading
                // IsSelected see the new value.
                SelectionChanged();
            }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; RaisePropertyChanged(() => Sequence); }
        }

        private static Dictionary<string, string> _exportColumns;
        public static Dictionary<string, string> ExportColumnSpec
        {
            get
            {
                // The dictionary is created once and the same instance is returned on later calls.
                if (_exportColumns == null)
                {
                    _exportColumns = new Dictionary<string, string>();
                    _exportColumns.Add("Sequence", "Sequence");
                    _exportColumns.Add("Device", "Device");
                    _exportColumns.Add("IsSelected", "IsSelected");

                }
                return _exportColumns;
            }
        }

        private static Dictionary<string, IValueConverter> _exportConverters;
        public static Dictionary<string, IValueConverter> ExportConverters
        {
            get
            {
                if (_exportConverters == null)
                {
                    _exportConverters = new Dictionary<string, IValueConverter>();
                    // Only Device and IsSelected get converters; Sequence has no entry here.
                    _exportConverters.Add("Device", new BootOrderDeviceTypeToStringConverter());
                    // True maps to the resource id localEnabled and false maps to localDisabled.
                    _exportConverters.Add("IsSelected", new BooleanToResourceStringConverter() { ResourceIdTrueResult = "localEnabled", ResourceIdFalseResult = "localDisabled" });
                }
                return _exportConverters;
            }
        }
    }
}
