// Stand-in for Clarity's controls (Torritix.Clarity.Controls): the WPF controls in the library's look.
// Here each is the plain WPF control; the header shows the title of its window.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Torritix.Clarity.Controls
{
    public class Torritix_Button : Button { }

    public class Torritix_CheckBox : CheckBox { }

    public class Torritix_ComboBox : ComboBox { }

    public class Torritix_ListView : ListView { }

    public class Torritix_ProgressBar : ProgressBar { }

    public class Torritix_RadioButton : RadioButton { }

    public class Torritix_TabControl : TabControl { }

    public class Torritix_TextBox : TextBox { }

    /// <summary>The header line of a window: its title.</summary>
    public class Torritix_WindowHeader : Label
    {
        public Torritix_WindowHeader()
        {
            FontSize = 16;
            SetBinding(ContentProperty, new Binding("Title")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(Window), 1)
            });
        }
    }
}
