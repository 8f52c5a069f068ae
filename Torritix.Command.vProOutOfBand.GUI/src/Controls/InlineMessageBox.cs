/*
 * Shows a message with a 16-pixel system icon to its left, laid out in code. Message and Icon are
 * dependency properties that share the OnChanged callback, so a change to either one, by code or
 * by binding, reruns Update. Update copies the text, collapses the control while the text is null
 * or empty, and picks the icon that matches the kind.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace Torritix.Command.vProOutOfBand.GUI.Controls
{
    /// <summary>
    /// A message shown inside a screen (rather than in a window of its own), with the icon of its kind.
    /// It is hidden while the message is empty.
    /// </summary>
    public class InlineMessageBox : UserControl
    {
        /// <summary>
        /// The default is an empty string, so a new control stays collapsed until a message is set.
        /// </summary>
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message", typeof(string), typeof(InlineMessageBox), new PropertyMetadata(string.Empty, OnChanged));

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon", typeof(MessageBoxImage), typeof(InlineMessageBox), new PropertyMetadata(MessageBoxImage.Information, OnChanged));

        private readonly Image _image = new Image { Width = 16, Height = 16, Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Top };
        private readonly TextBlock _text = new TextBlock { TextWrapping = TextWrapping.Wrap };

        public InlineMessageBox()
        {
            var panel = new DockPanel { Margin = new Thickness(4) };
            // The icon is docked left. A DockPanel lets its last child, the text, fill the
            // remaining width, where it wraps.
            DockPanel.SetDock(_image, Dock.Left);
            panel.Children.Add(_image);
            panel.Children.Add(_text);
            Content = panel;
            // Update is called here because change callbacks run only when a value changes, so
            // without this call the defaults would never be applied to the text, visibility and
            // icon.
            Update();
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public MessageBoxImage Icon
        {
            get { return (MessageBoxImage)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((InlineMessageBox)d).Update();
        }

        private void Update()
        {
            _text.Text = Message;
            // Collapsed, unlike Hidden, gives the control no layout space.
            Visibility = string.IsNullOrEmpty(Message) ? Visibility.Collapsed : Visibility.Visible;

            Icon icon;
            switch (Icon)
            {
                case MessageBoxImage.Error: icon = SystemIcons.Error; break;
                case MessageBoxImage.Warning: icon = SystemIcons.Warning; break;
                case MessageBoxImage.Question: icon = SystemIcons.Question; break;
                case MessageBoxImage.Information: icon = SystemIcons.Information; break;
                // Hand, Stop, Exclamation and Asterisk share their values with Error, Warning and
                // Information, so the cases above cover them. None, which is 0, gets no image.
                default: icon = null; break;
            }
            // Int32Rect.Empty takes the whole icon rather than a part of it.
            _image.Source = icon == null ? null : Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
