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
    }
}
