using System.Windows;
using Torritix.Clarity.Controls;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>Opening a screen's dialog over the main window, and closing a dialog from its command.</summary>
    internal static class Dialogs
    {
        /// <summary>Shows the window as a dialog of the main window, which is shaded while it is open.</summary>
        public static void ShowOverMainWindow(Torritix_Window view)
        {
            if (Application.Current.MainWindow is Torritix_Window owner && owner != view)
            {
                owner.ShadeDown();
                view.ShowDialog(owner);
                owner.ShadeUp();
            }
            else
            {
                view.ShowDialog();
            }
        }

        /// <summary>Closes the dialog the command was given (its result set to true).</summary>
        public static void Close(Torritix_Window dialog)
        {
            if (dialog != null)
            {
                dialog.DialogResult = true;
                dialog.Close();
            }
        }
    }
}
