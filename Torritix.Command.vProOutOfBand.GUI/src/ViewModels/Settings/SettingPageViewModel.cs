using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels.Settings
{
    /// <summary>
    /// This is the base ViewModel for the setting pages in the settings window.
    /// </summary>
    public abstract class SettingPageViewModel : ViewModel
    {
        /// <summary>
        /// HasErrors property this will be set as true if error occured.
        /// </summary>
        public abstract bool HasErrors { get; }

        /// <summary>
        /// Initalize the view model.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// This method is called when the commit is clicked. Setting properties are saved when they are called.
        /// </summary>
        public abstract void Save();
    }
}
