// Stand-in for Clarity's Torritix.Clarity.Controls.Torritix_Window: the application's window. It keeps
// the list of open windows (CloseAll), shades itself while a dialog is over it and opens a dialog
// over an owner.
using System;
using System.Collections.Generic;
using System.Windows;

namespace Torritix.Clarity.Controls
{
    public class Torritix_Window : Window
    {
        private static readonly List<Torritix_Window> OpenWindows = new List<Torritix_Window>();

        public Torritix_Window()
        {
            OpenWindows.Add(this);
            Closed += (s, e) => OpenWindows.Remove(this);
        }

        /// <summary>Name under which the window is known in the window stack.</summary>
        public string WindowStackId { get; set; }

        /// <summary>Dims and locks the window while a dialog is shown over it.</summary>
        public void ShadeDown()
        {
            Opacity = 0.6;
            IsEnabled = false;
        }

        /// <summary>Undoes <see cref="ShadeDown"/>.</summary>
        public void ShadeUp()
        {
            IsEnabled = true;
            Opacity = 1.0;
        }

        /// <summary>Shows this window as a dialog of <paramref name="owner"/>.</summary>
        public bool? ShowDialog(Window owner)
        {
            if (owner != null && owner != this && owner.IsLoaded)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            return ShowDialog();
        }

        /// <summary>Closes every open window.</summary>
        public static void CloseAll()
        {
            foreach (Torritix_Window window in OpenWindows.ToArray())
            {
                window.Close();
            }
        }
    }
}
