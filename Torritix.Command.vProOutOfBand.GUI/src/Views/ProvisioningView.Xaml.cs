using System;
using System.Windows;
using System.Windows.Input;
using System.Media;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for ProvisioningView.xaml
    /// </summary>
    public partial class ProvisioningView
    {
        //  CTOR
        public ProvisioningView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.Provisioning;
        }

        /// <summary>
        /// Filters typed text before it reaches the box, so only input that parses as an integer
        /// gets through.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // try convert the value to an integer
            try
            {
                // Only the parse outcome matters here; the converted value is discarded.
                Convert.ToInt32(e.Text);
                e.Handled = false;

            }
            catch
            {
                // if the value cannot be converted the data is not valid
                SystemSounds.Beep.Play();
                // Marking the event handled drops the typed text and plays a beep, so non-numeric
                // characters never reach the box.
                e.Handled = true;
            }

        }

        /// <summary>
        /// Space must be blocked here, because space does not raise PreviewTextInput and would
        /// otherwise get past the integer filter.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // If the user presses the space bar do not allow it
            if (e.Key == Key.Space)
            {
                SystemSounds.Beep.Play();
                e.Handled = true;

            }
            else
            {
                e.Handled = false;
            }

        }
    }
}
