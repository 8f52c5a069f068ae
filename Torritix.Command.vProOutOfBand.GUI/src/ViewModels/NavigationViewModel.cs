/*
 * Tracks which navigation entries are enabled, as a combined flag mask, and which single entry is
 * selected. Shrinking the mask moves the selection to the first still-enabled list entry. Each
 * accepted selection refreshes its matching views before it is stored and announced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class NavigationViewModel : ViewModel
    {
        /// <summary>
        /// Keeps the caller's order, which decides the entry picked when the selection must move.
        /// </summary>
        private List<NavigationItemType> _items;
        private const NavigationItemType NONE = NavigationItemType.None;

        private NavigationItemType _availableItems = NONE;
        private NavigationItemType _selectedItem = NONE;

        public NavigationViewModel(List<NavigationItemType> items)
        {
            if ( items == null )
                throw new ArgumentNullException( "items" , "NavigationViewModel cannot be constructed with a null items list.");

            // Assigned before AvailableItems is set, because that setter walks this list.
            _items = items;
            if ( items.Count > 0 )
            {
                // The sum acts as a flag mask when each item is a distinct bit: for example,
                // values 1 and 4 give 5.
                AvailableItems = (NavigationItemType)items.Sum( item => (int)item );
            }
            else
            {
                AvailableItems = NavigationItemType.None; 
                SelectedItem = NavigationItemType.None;
            }
        }

        public NavigationItemType AvailableItems
        {
            get { return _availableItems; }
            set
            {
                _availableItems = value;
                // Listeners get the new mask before any reselection below.
                RaisePropertyChanged( () => AvailableItems );

                // If our selected item isn't available any longer, select the first item which is available:
                if (!_availableItems.HasFlag(_selectedItem))
                {
                    // HasFlag(None) is true for any mask, so a None selection is kept rather than
                    // replaced by the first entry.
                    for ( int i = 0; i < _items.Count; ++i )
                    {
                        if ( _availableItems.HasFlag( _items[i] ) )
                        {
                            // Goes through the setter so the related views refresh and the change
                            // is announced.
                            SelectedItem = _items[i];
                            break;
                        }
                    }
                }
            }
        }

        public NavigationItemType SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // A value not fully contained in the mask is ignored with no notification, while
                // None always passes.
                if (_availableItems.HasFlag( value ) )
                {
                    // A group entry refreshes all of its sub-views and a sub-entry refreshes only
                    // its own, all before the new value is stored.
                    if ( ( value == NavigationItemType.RemoteProvisioning ) || ( value == NavigationItemType.RpLicensing ) )
                        MainViewModel.RpLicensing.RefreshView();

                    if ( ( value == NavigationItemType.RemoteProvisioning ) || ( value == NavigationItemType.RpCertificateSetup ) )
                        MainViewModel.RpCertificateSetup.RefreshView();

                    if ( ( value == NavigationItemType.RemoteProvisioning ) || ( value == NavigationItemType.RpConfiguration ) )
                        MainViewModel.RpConfiguration.RefreshView();

                    if ( value == NavigationItemType.RemoteProvisioning || value == NavigationItemType.RpEMAConfiguration )
                        MainViewModel.RpEMAConfiguration.RefreshView();

                    if ( ( value == NavigationItemType.OobIndications ) || ( value == NavigationItemType.OobiPolicies ) )
                        MainViewModel.OobiPolicies.RefreshView();

                    if ( ( value == NavigationItemType.OobIndications ) || ( value == NavigationItemType.OobiConfigureSubscriptions ) )
                        MainViewModel.OobiConfigureSubscriptions.RefreshView();

                    if ( ( value == NavigationItemType.OobIndications ) || ( value == NavigationItemType.OobiSubscriptionsStatus ) )
                        MainViewModel.OobiSubscriptionsStatus.RefreshView();

                    _selectedItem = value;
                    RaisePropertyChanged( () => SelectedItem );
                }
            }
        }
    }
}
