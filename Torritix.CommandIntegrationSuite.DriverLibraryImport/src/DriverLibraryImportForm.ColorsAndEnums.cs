/*
 * Defines the theme colors and the page and navigation enumerations for this partial import
 * dialog. The colors are taken from SystemColors, so they follow the user's Windows color scheme
 * rather than fixed values.
 */
using Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties;
using Torritix.CommandIntegrationSuite.OSDMLLib;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    public partial class DriverLibraryImportForm : SmsCustomDialog
    {
        /// <summary>
        /// These are static readonly rather than const because Color is a struct that is read from
        /// SystemColors at run time, and it cannot be a compile-time constant.
        /// </summary>
        private static readonly Color BACKCOLOR_HIGHLIGHT = SystemColors.MenuHighlight;
        private static readonly Color FORECOLOR_HIGHLIGHT = SystemColors.HighlightText;
        private static readonly Color BACKCOLOR_DEFAULT = SystemColors.Control;
        private static readonly Color FORECOLOR_DEFAULT = SystemColors.WindowText;
        private static readonly Color BACKCOLOR_NONE = SystemColors.Window;
        private static readonly Color COLOR_HIGHLIGHT = SystemColors.Highlight;

        /// <summary>
        /// Enum page name
        /// </summary>
        private enum AppWizardPages
        {
            /// <summary>
            /// The members take the implicit values 0 through 4 in declaration order, so SourcePage
            /// is 0 and ProgressPage is 4; reordering them changes those numbers.
            /// </summary>
            SourcePage,
            FilterPage,
            ConfigurationPage,
            SummaryPage,
            ProgressPage
        }

        /// <summary>
        /// Navigation direction
        /// </summary>
        private enum NavigationDirection
        {
            /// <summary>
            /// None is 0, so it is the value that an unassigned field of this type holds.
            /// </summary>
            None,
            Backward,
            Forward,
            Random
        }
    }
}
