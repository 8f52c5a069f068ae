using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Command.vProOutOfBand.Core.Settings;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Indications.API;
using static Torritix.Command.vProOutOfBand.GUI.RegistryPath;
using Torritix.CommonFramework.Services;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels.Settings
{
    /// <summary>
    /// View model for passing available OOBI settings to the view model and saving updated settings.
    /// </summary>
    public class OobIndicationsSettingsViewModel : SettingPageViewModel
    {
        private IndicationSettings _indicationSettings;

        private int _retryDays;
        private int _retriesPerDay;
        private int _retryInterval;
        private int _retentionDays;
        private string _listenerSettingsWarningMessage;
        private bool _areListenerSettingsEnabled = true;
        private string _ip;
        private List<string> _ipList;
        private string _ipsUnavailableMessage;
        private int _portNumber;
        private int _purgeHours;

        /// <summary>
        /// The constructor for OobIndicationsSettingsViewModel
        /// </summary>
        public OobIndicationsSettingsViewModel()
        {
            // The constructor loads values at once, so bindings see populated settings without an
            // explicit Initialize call; calling Initialize again reloads everything from a fresh
            // IndicationSettings.
            Initialize();
        }

        /// <summary>
        /// The method that loads the needed values into the view model.
        /// </summary>
        public override void Initialize()
        {
            try
            {
                // A new IndicationSettings is created on every load, and the Minimum and Maximum
                // properties below read from this instance, so they are only valid after this line
                // has run.
                _indicationSettings = new IndicationSettings();

                RetentionDays = _indicationSettings.RetentionDays;
                RetryDays = _indicationSettings.RetryDays;
                RetriesPerDay = _indicationSettings.RetryPerDay;
                RetryInterval = _indicationSettings.RetryInterval;
                // IPAddress is assigned before IPAddressList, and the list setter raises no change
                // notification. A view bound to the list only sees it if the list is read after
                // this method finishes.
                IPAddress = _indicationSettings.IPaddress;
                IPAddressList = _indicationSettings.IPAddressList;
                PurgeHours = _indicationSettings.PurgeHours;

                // A null list and an empty list are both treated as unavailable, so the message
                // shows in either case and is cleared only when at least one address exists.
                if(IPAddressList != null && IPAddressList.Count > 0)
                {
                    IPsUnavailableMessage = string.Empty;
                }
                else
                {
                    IPsUnavailableMessage = App.LoadResource<string>("localNetworkInterfacesUnavailableErrorMessage");
                }

                // PortNumber is set after the IP message is resolved. A failure while loading the
                // resource skips this line and the lock check below, and leaves the port at its
                // previous value.
                PortNumber = _indicationSettings.PortNumber;

                // Disable these two settings if the Listener IP address and port number are valid AND one or
                // more subscriptions are active.
                if (OobiIndicationsSettingsUtilities.IsListenerIpAddressValid() &&
                    OobiIndicationsSettingsUtilities.IsListenerPortNumberValid() &&
                    OobiSubscriptionsUtilities.IsAnySubscriptionActive())
                {
                    // The listener fields start enabled and this method only ever disables them. A
                    // later Initialize on the same instance never re-enables them, even when
                    // subscriptions are no longer active.
                    AreListenerSettingsEnabled = false;
                    ListenerSettingsWarningMessage = App.LoadResource<string>("localListenerSettingsCannotBeModified");
                }

            }
            catch (Exception ex)
            {
                // Any exception here is reported as fatal, so a failure in a settings read or
                // resource load stops the page from loading rather than showing partial values.
                MainViewModel.ApplicationError(ex, "GUI-OISVM01", ApplicationErrorType.FatalError, true);
            }
        }



        // Setting Properties
        /// <summary>
        /// This property is the property for bind control values to and from the view.
        /// </summary>
        public int RetryDays
        {
            get
            {
                return _retryDays;
            }
            set
            {
                _retryDays = value;
                // Each setter raises a change notification even when the value is unchanged, and
                // none of them clamps to the Minimum and Maximum bounds.
                RaisePropertyChanged(() => RetryDays);
            }
        }

        /// <summary>
        /// This property is minimum bounds of the RetryDayds property.
        /// </summary>
        public int RetryDaysMinimum
        {
            get
            {
                // This reads through _indicationSettings, so it throws if Initialize failed before
                // that field was assigned.
                return _indicationSettings.RetryDaysMinimum;

            }
        }

        /// <summary>
        /// This property is maximum bounds of the RetryDays property.
        /// </summary>
        public int RetryDaysMaximum
        {
            get
            {
                return _indicationSettings.RetryDaysMaximum;
            }
        }

        /// <summary>
        /// This property is the property for bind control values to and from the view.
        /// </summary>
        public int RetriesPerDay
        {
            get
            {
                return _retriesPerDay;
            }
            set
            {
                _retriesPerDay = value;
                RaisePropertyChanged(() => RetriesPerDay);
            }
        }

        /// <summary>
        /// This property is minimum bounds of the RetriesPerDay property.
        /// </summary>
        public int RetryPerDayMinimum
        {
            get
            {
                return _indicationSettings.RetryPerDayMinimum;

            }
        }

        /// <summary>
        /// This property is maximum bounds of the RetriesPerDay property.
        /// </summary>
        public int RetryPerDayMaximum
        {
            get
            {
                return _indicationSettings.RetryPerDayMaximum;
            }
        }

        /// <summary>
        /// This property controls the value of Retry Interval
        /// </summary>
        public int RetryInterval
        {
            get { return _retryInterval; }
            // RetryInterval has a private setter and is not passed to Save, so it is display-only
            // on this page.
            private set
            {
                _retryInterval = value;
                RaisePropertyChanged(() => RetryInterval);
            }
        }

        /// <summary>
        /// This property controls the value of Retention Days
        /// </summary>
        public int RetentionDays
        {
            get { return _retentionDays; }
            set
            {
                _retentionDays = value;
                RaisePropertyChanged(() => RetentionDays);
            }
        }

        /// <summary>
        /// This property is minimum bounds of the RetentionDays property.
        /// </summary>
        public int RetentionDaysMinimum
        {
            get
            {
                return _indicationSettings.RetentionDaysMinimum;
            }
        }

        /// <summary>
        /// This property is maximum bounds of the RetentionDays property.
        /// </summary>
        public int RetentionDaysMaximum
        {
            get
            {
                return _indicationSettings.RetentionDaysMaximum;
            }
        }

        /// <summary>
        /// This property holds the message that informs the user that their Listener Settings cannot be modified at the
        /// present time. It is empty when the settings are not disabled.
        /// </summary>
        public string ListenerSettingsWarningMessage
        {
            get { return _listenerSettingsWarningMessage; }
            private set
            {
                _listenerSettingsWarningMessage = value;
                RaisePropertyChanged(() => ListenerSettingsWarningMessage);
            }
        }

        /// <summary>
        /// This is bound to the enabled state of the listener IP and port fields. It is false only
        /// while a valid listener configuration has an active subscription.
        /// </summary>
        public bool AreListenerSettingsEnabled
        {
            get
            {
                return _areListenerSettingsEnabled;
            }
            set
            {
                _areListenerSettingsEnabled = value;
                RaisePropertyChanged(() => AreListenerSettingsEnabled);
            }
        }

        /// <summary>
        /// This property is the property for bind control values to and from the view.
        /// </summary>
        public string IPAddress
        {
            get
            {
                return _ip;
            }
            set
            {
                _ip = value;
                RaisePropertyChanged(() => IPAddress);
            }
        }

        public List<string> IPAddressList
        {
            get
            {
                return _ipList;
            }
            // No change notification is raised here, so replacing the list after load does not
            // refresh the view.
            private set
            {
                _ipList = value;
            }
        }

        /// <summary>
        /// Holds the error message to show when IP address cannot be modified.
        /// Shown when the local network interface list is unavailable.
        /// </summary>
        public string IPsUnavailableMessage
        {
            get
            {
                return _ipsUnavailableMessage;
            }

            private set
            {
                _ipsUnavailableMessage = value;
                RaisePropertyChanged(() => IPsUnavailableMessage);
            }
        }

        /// <summary>
        /// This property is the property for bind control values to and from the view.
        /// </summary>
        public int PortNumber
        {
            get
            {
                return _portNumber;
            }
            set
            {
                _portNumber = value;
                RaisePropertyChanged(() => PortNumber);
            }
        }

        /// <summary>
        /// This property is minimum bounds of the PortNumber property.
        /// </summary>
        public int PortNumberMinimum
        {
            get
            {
                return _indicationSettings.PortNumberMinimum;

            }
        }

        /// <summary>
        /// This property is maximum bounds of the PortNumber property.
        /// </summary>
        public int PortNumberMaximum
        {
            get
            {
                return _indicationSettings.PortNumberMaximum;
            }
        }

        /// <summary>
        /// This property is the property for bind control values to and from the view.
        /// </summary>
        public int PurgeHours
        {
            get
            {
                return _purgeHours;
            }
            set
            {
                _purgeHours = value;
                RaisePropertyChanged(() => PurgeHours);
            }
        }

        /// <summary>
        /// This property is minimum bounds of the PurgeHours property.
        /// </summary>
        public int PurgeHoursMinimum
        {
            get
            {
                // The minimum comes from PurgeHourssMinimum, spelled that way on
                // IndicationSettings.
                return _indicationSettings.PurgeHourssMinimum;

            }
        }

        /// <summary>
        /// This property is maximum bounds of the PurgeHours property.
        /// </summary>
        public int PurgeHoursMaximum
        {
            get
            {
                return _indicationSettings.PurgeHoursMaximum;
            }
        }

        /// <summary>
        /// This property is used by the base class to disable commit in the view.
        /// </summary>
        public override bool HasErrors
        {
            // This always returns false, so the base class never blocks commit on validation here.
            get
            { return false; }
        }

        /// <summary>
        /// This method is executed when the commit button is clicked. It commits the current setting values to registry.
        /// </summary>
        public override void Save()
        {
            // Values are saved even when the listener fields are locked; the unchanged IP and port
            // are simply written back. RetryInterval is not part of the save.
            _indicationSettings.Save(RetryDays, RetriesPerDay, RetentionDays, IPAddress, PortNumber, PurgeHours);
        }
    }
}
