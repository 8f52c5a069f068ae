// Stand-in for Clarity's Torritix.Clarity.Controls.Torritix_MessageBox: the application's message box,
// a small window with the message, its icon and the buttons asked for, in the texts and size the
// application sets once at start.
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Size = System.Windows.Size;

namespace Torritix.Clarity.Controls
{
    public static class Torritix_MessageBox
    {
        public static string DefaultTitle { get; set; } = String.Empty;
        public static ImageSource DefaultIcon { get; set; }
        public static Size DefaultSize { get; set; } = new Size(400, 180);
        public static string OkText { get; set; } = "OK";
        public static string CancelText { get; set; } = "Cancel";
        public static string YesText { get; set; } = "Yes";
        public static string NoText { get; set; } = "No";

        /// <summary>Shows <paramref name="messageBoxText"/> with <paramref name="caption"/> as its title.</summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(caption, messageBoxText, button, icon, MessageBoxResult.None, false);
        }

        public static MessageBoxResult Show(string title, string text, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool topmost)
        {
            return Show(title, null, text, button, icon, defaultResult, topmost, DefaultSize);
        }

        /// <summary>Shows <paramref name="text"/> under the heading <paramref name="caption"/> in a box of the given size
        /// (an empty title gives the default title).</summary>
        public static MessageBoxResult Show(string title, string caption, string text, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool topmost, Size size)
        {
            MessageBoxResult result = button == MessageBoxButton.YesNo ? MessageBoxResult.No
                : button == MessageBoxButton.OK ? MessageBoxResult.OK : MessageBoxResult.Cancel;

            Torritix_Window box = new Torritix_Window
            {
                Title = String.IsNullOrEmpty(title) ? DefaultTitle : title,
                Icon = DefaultIcon,
                Width = size.Width,
                Height = size.Height,
                Topmost = topmost,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            Window owner = Application.Current?.MainWindow;
            if (owner != null && owner.IsLoaded && owner != box)
            {
                box.Owner = owner;
                box.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            DockPanel root = new DockPanel { Margin = new Thickness(10) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);

            ImageSource iconImage = IconImage(icon);
            if (iconImage != null)
            {
                System.Windows.Controls.Image image = new System.Windows.Controls.Image { Source = iconImage, Width = 32, Height = 32, Margin = new Thickness(0, 0, 10, 0), VerticalAlignment = VerticalAlignment.Top };
                DockPanel.SetDock(image, Dock.Left);
                root.Children.Add(image);
            }

            StackPanel message = new StackPanel();
            if (!String.IsNullOrEmpty(caption))
            {
                message.Children.Add(new TextBlock { Text = caption, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 6) });
            }
            message.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap });
            root.Children.Add(new ScrollViewer { Content = message, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });

            void AddButton(string content, MessageBoxResult value, bool isCancel)
            {
                Torritix_Button b = new Torritix_Button { Content = content, MinWidth = 75, Margin = new Thickness(6, 0, 0, 0), IsCancel = isCancel, IsDefault = value == defaultResult };
                b.Click += (s, e) => { result = value; box.Close(); };
                buttons.Children.Add(b);
            }

            switch (button)
            {
                case MessageBoxButton.OK:
                    AddButton(OkText, MessageBoxResult.OK, true);
                    break;
                case MessageBoxButton.OKCancel:
                    AddButton(OkText, MessageBoxResult.OK, false);
                    AddButton(CancelText, MessageBoxResult.Cancel, true);
                    break;
                case MessageBoxButton.YesNo:
                    AddButton(YesText, MessageBoxResult.Yes, false);
                    AddButton(NoText, MessageBoxResult.No, true);
                    break;
                case MessageBoxButton.YesNoCancel:
                    AddButton(YesText, MessageBoxResult.Yes, false);
                    AddButton(NoText, MessageBoxResult.No, false);
                    AddButton(CancelText, MessageBoxResult.Cancel, true);
                    break;
            }

            box.Content = root;
            box.ShowDialog();
            return result;
        }

        private static ImageSource IconImage(MessageBoxImage icon)
        {
            Icon systemIcon;
            switch (icon)
            {
                case MessageBoxImage.Error: systemIcon = SystemIcons.Error; break;
                case MessageBoxImage.Warning: systemIcon = SystemIcons.Warning; break;
                case MessageBoxImage.Information: systemIcon = SystemIcons.Information; break;
                case MessageBoxImage.Question: systemIcon = SystemIcons.Question; break;
                default: return null;
            }
            return Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
