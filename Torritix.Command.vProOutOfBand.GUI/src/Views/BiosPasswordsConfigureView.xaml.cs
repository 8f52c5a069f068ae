using System.Windows.Controls;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for BiosPasswordsConfigureView.xaml
    /// </summary>
    public partial class BiosPasswordsConfigureView : UserControl
    {
        public BiosPasswordsConfigureView()
        {
            // Loads the paired XAML; named elements exist only after this.
            InitializeComponent();
        }

        // A PasswordBox gives its password only as a SecureString, so the wizard's password
        // properties are set from here.
        private void NewPassword_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataContext is ViewModels.BiosPasswordsViewModel viewModel)
            {
                viewModel.SecureNewPassword = newPassword.SecurePassword;
            }
        }

        private void NewPasswordConfirmation_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataContext is ViewModels.BiosPasswordsViewModel viewModel)
            {
                viewModel.SecureNewPasswordConfirmation = newPasswordConfirmation.SecurePassword;
            }
        }
    }
}
