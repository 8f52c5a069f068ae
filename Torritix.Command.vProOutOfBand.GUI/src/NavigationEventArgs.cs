/*
 * Event data carrying one NavigationItemType, set by the constructor and read-only afterwards, for
 * handlers of navigation events.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.Windows;
using System.Windows.Controls;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(NavigationItemType item)
        {
            this.NavigationItem = item;
        }

        public NavigationItemType NavigationItem { get; private set; }
    }
}
