/*
 * Holds a pair of strings, Text and Value, as a plain mutable object with no validation or change
 * notification; both stay null until set.
 */
using System.Security;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Security.Cryptography;

using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using WPFInternals = Torritix.Clarity.Controls.Internal;
using Torritix.Command.vProOutOfBand.Common;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.GUI.Views.MessageBox;
using Torritix.Command.vProOutOfBand.Clusters;
using System.Diagnostics.Eventing.Reader;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class Parameter
    {
        #region Constructor & Destructor

        /// <summary>
        /// The explicit parameterless constructor lets instances be built with object-initializer
        /// syntax.
        /// </summary>
        public Parameter() { }

        #endregion

        #region Properties and events

        public string Text { get; set; }

        public string Value { get; set; }

        #endregion
    }
}
