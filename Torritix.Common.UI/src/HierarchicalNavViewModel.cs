using Torritix.Clarity.MVVM;
using System.Collections.ObjectModel;

namespace Torritix.Common.UI
{
    /// <summary>
    /// View-model of a navigation control, similar to the navigation tree in Win7's Windows Explorer
    /// (selects an item to show in a "content area" and represents the hierarchical structure of the items in a tree)
    /// </summary>
    public class HierarchicalNavViewModel : ViewModel
    {
        /// <summary>
        /// The constructor leaves ActiveSubViewModels unassigned, so it stays null until something
        /// sets it; code reading it must handle null.
        /// </summary>
        public HierarchicalNavViewModel()
        {
        }

        /// <summary>
        /// ViewModels of the navigation items currently deployed on screen
        /// (the navigable items require hierarchical ViewModels to display in a hierarchical structure)
        /// </summary>
        private ObservableCollection<ViewModel> ActiveSubViewModels { get; }
    }
}
