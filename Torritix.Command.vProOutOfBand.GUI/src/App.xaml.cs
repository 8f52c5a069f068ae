using Torritix.Clarity.Controls;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI.Utilities;
using Torritix.Command.vProOutOfBand.Utils;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Torritix.Command.vProOutOfBand.GUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Members
        /// <summary>
        /// <see cref="App.ReturnCodes"/> type holds the possible return code values
        /// </summary>
        public enum ReturnCodes
        {
            Normal = 0, //!< Return Code : Normal
            Error = 1, //!< Return Code : Error
            FatalError = 2, //!< Return Code : FatalError
            SetupCancelledByUser = 3, //!< Return Code : SetupCancelledByUser
            DatabaseAccessIssue = 4, //!< Return Code : DatabaseAccessIssue
        }
        #endregion

        /// <summary>
        /// App default constructor
        /// </summary>
        public App() : base()
        {
            // Dictionaries merged later take precedence on duplicate keys, so this order lets
            // application styles and templates override the shared library's.
            this.Resources = new ResourceDictionary();
            this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/Clarity;component/ResourceLibrary.xaml", UriKind.Relative) } );
            this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/Resources/Styles/Global.xaml", UriKind.Relative) });
            this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/Resources/DataTemplates/ClientSystem.xaml", UriKind.Relative) });
            this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/Resources/DataTemplates/Reports.xaml", UriKind.Relative) });
            this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/Resources/DataTemplates/Summary.xaml", UriKind.Relative) });
            // Must run before the lookups below, which use FindResource and throw if a string key
            // is missing; the default string dictionary supplies these keys.
            this.SetupLocalization();

            // These become shared defaults for every message box shown later through
            // ShowPopupAlertText.
            Torritix_MessageBox.DefaultTitle = this.FindResource("localApplicationTitle") as string;
            Torritix_MessageBox.DefaultIcon = this.FindResource("AppIcon") as ImageSource;
            Torritix_MessageBox.OkText = this.FindResource("localOKButton") as string;
            Torritix_MessageBox.CancelText = this.FindResource("localCancelButton") as string;
            Torritix_MessageBox.YesText = this.FindResource("localYesButton") as string;
            Torritix_MessageBox.NoText = this.FindResource("localNoButton") as string;
        }

        /// <inheritdoc/>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            SplashScreen s = null;
            if (IsIntegrationSuite)
            {
                s = new SplashScreen(@".\Resources\Images\splash-dcis.png");
            }
            else
            {
                s = new SplashScreen(@".\Resources\Images\splash-dciv.png");
            }
            // With autoClose true, the splash closes by itself once the application finishes
            // loading. It is shown before MainWindow is built so that it covers construction.
            s?.Show(true);

            // App.xaml sets no StartupUri, so the main window is created here. As the first window
            // created, it becomes Application.MainWindow, which Activate relies on.
            MainWindow mw = new MainWindow();
            mw.Show();
        }

        #region Properties
        /// <summary>
        /// Returns true when running in Integration Suite environment
        /// </summary>
        public static bool IsIntegrationSuite
        {
            [DebuggerStepThrough]
            get { return true; }
        }

        /// <summary>
        /// Returns the <see cref="Torritix.Command.vProOutOfBand.Defs.AppModeType"/> associated with the current environment
        /// </summary>
        public static AppModeType AppMode
        {
            [DebuggerStepThrough]
            get { return Utils.Settings.ProgramConfigData.AppModeConfig; }
        }

        /// <summary>
        /// locale information about the current session
        /// </summary>
        public static string Language { get; private set; } = null;
        #endregion

        #region Methods
        /// <summary>
        /// set up the locale resources for the current session,.
        /// falls back to default resource, if locale specific
        /// resource file is not found.
        /// </summary>
        private void SetupLocalization()
        {
            // load default in case we are able to 
            // get a locale specific one nested upon
            this.TryLoadResources("default");

            // first try Torritix specific locale override
            string name = RegistryPath.ReadValue(RegistryPath.UserInterface.LanguageOverride, String.Empty);
            // With no override, OS culture "fr-CA" gives "fr" here and "fr-CA" below.
            if (String.IsNullOrEmpty(name))
            {
                // then fallback to OS language setting
                name = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            }
            else
            {
                // first try generic match of override
                if (name.Contains("-"))
                    name = name.Split(new Char[] { '-' })[0];
            }

            this.TryLoadResources(name);

            // see if we need to try a regional resource override
            name = RegistryPath.ReadValue<string>(RegistryPath.UserInterface.LanguageOverride, String.Empty);
            if (String.IsNullOrEmpty(name))
            {
                name = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            }

            // now try a regional specific string override
            if (name.Contains("-"))
                this.TryLoadResources(name);
        }

        /// <summary>
        /// Attempt to load local resources from path with name pulled from language override
        /// </summary>
        /// <param name="name">name of language resource</param>
        protected void TryLoadResources(string name)
        {
            // Lowercased so "de-AT" maps to "de-at.xaml".
            string path = String.Format("/Resources/Strings/{0}.xaml", name.ToLower());
            bool useExternalResources = RegistryPath.ReadValue(RegistryPath.UserInterface.LoadExternalResources, false);

            // Setting Source loads the file at once and throws if it is missing or invalid.
            // Swallowing that leaves the earlier dictionaries in effect, which is how fallback
            // works.
            try
            {
                Uri uri = new Uri(path, UriKind.Relative);
                if (useExternalResources)
                {
                    // siteoforigin resolves against the application's launch location, so string
                    // files can be replaced beside the executable without rebuilding.
                    uri = new Uri("pack://siteoforigin:,,," + path, UriKind.Absolute);
                }

                this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = uri });
            }
            catch
            { }
        }

        /// <summary>
        /// Returns executable name without extension.
        /// </summary>
        public static string ExeName
        {
            [DebuggerStepThrough]
            get { return Path.GetFileNameWithoutExtension(ExePath); }
        }

        /// <summary>
        /// Returns full path of executing application.
        /// </summary>
        public static string ExePath
        {
            [DebuggerStepThrough]
            get
            {
                using (Process proc = Process.GetCurrentProcess())
                {
                    // Strips the Visual Studio hosting-process suffix so the name matches the real
                    // executable. The replace applies anywhere in the path.
                    return proc.MainModule.FileName.Replace(".vshost", String.Empty);
                }
            }
        }

        /// <summary>
        /// Returns directory where executable resides.
        /// </summary>
        public static string ExeDirectory
        {
            [DebuggerStepThrough]
            get { return Path.GetDirectoryName(ExePath); }
        }

        /// <summary>
        /// Activate the main window, if it's not already and put it foreground.
        /// </summary>
        public void Activate()
        {
            // Activate alone does not restore a minimized window, so the state is reset first.
            // MainWindow must already exist.
            if (this.MainWindow.WindowState == WindowState.Minimized)
            {
                this.MainWindow.WindowState = WindowState.Normal;
            }

            this.MainWindow.Activate();
        }

        /// <summary>
        /// popup an alert box with a return type for different result options.
        /// </summary>
        /// <param name="text">string to show as the alert description</param>
        /// <param name="msgBoxType">alert box icon/dialog box title you want to be show</param>
        /// <param name="button">set of buttons to use</param>
        /// <param name="defaultResult">preselected button on box</param>
        /// <param name="topmost">determines if the alert should be placed top-most in Z-order</param>
        /// <param name="width">determines width of message box window</param>
        /// <param name="height">determines height of message box window</param>
        /// <param name="prependDefaultTitle">determines if the default title should be added to the front of the alert title</param>
        /// <returns></returns>
        public static MessageBoxResult ShowPopupAlertText(string text, MessageBoxImage msgBoxType = MessageBoxImage.Warning, MessageBoxButton button = MessageBoxButton.OK, MessageBoxResult defaultResult = MessageBoxResult.None, bool topmost = false, double width = 0.0, double height = 0.0, bool prependDefaultTitle = false)
        {
            MessageBoxResult ret = MessageBoxResult.None;

            // create popup alert box for warnings/alerts
            string title = String.Empty;
            MessageBoxImage icon = MessageBoxImage.None;
            // MessageBoxImage values alias each other: Hand and Stop equal Error, and Asterisk
            // equals Information. Any other value, including Question and None, is shown as a
            // warning.
            switch (msgBoxType)
            {
                case MessageBoxImage.Error:
                    {
                        title = TryLoadResource<string>("localError");
                        icon = MessageBoxImage.Error;
                        break;
                    }
                case MessageBoxImage.Information:
                    {
                        title = TryLoadResource<string>("localInformation");
                        icon = MessageBoxImage.Information;
                        break;
                    }
                default:
                    {
                        title = TryLoadResource<string>("localWarning");
                        icon = MessageBoxImage.Warning;
                        break;
                    }
            }

            // Gives titles like "<application title> - Warning". The title may be null if the
            // resource key is missing.
            if (prependDefaultTitle && !String.IsNullOrEmpty(Torritix_MessageBox.DefaultTitle))
            {
                title = Torritix_MessageBox.DefaultTitle + " - " + title;
            }

            // Both dimensions must be non-zero; if either is zero, the default size is used.
            if (width != 0.0 && height != 0.0)
            {
                // DefaultSize is static and shared by all message boxes, so it is restored once
                // this box closes.
                Size originalMessageBoxSize = Torritix_MessageBox.DefaultSize;
                Torritix_MessageBox.DefaultSize = new Size(width, height);
                ret = Torritix_MessageBox.Show(title, text, button, icon, defaultResult, topmost);
                Torritix_MessageBox.DefaultSize = originalMessageBoxSize;
            }
            else
            {
                ret = Torritix_MessageBox.Show(title, text, button, icon, defaultResult, topmost);
            }

            return ret;
        }

        /// <summary>
        /// popup an alert box with a return type for different result options.
        /// </summary>
        /// <param name="resourceKey">locale specific key to use to look up string to show as the alert description</param>
        /// <param name="msgBoxType">alert box icon/dialog box title you want to be show</param>
        /// <param name="button">set of buttons to use</param>
        /// <param name="defaultResult">preselected button on box</param>
        /// <param name="topmost">determines if the alert should be placed top-most in Z-order</param>
        /// <param name="width">determines width of message box window</param>
        /// <param name="height">determines height of message box window</param>
        /// <param name="prependDefaultTitle">determines if the default title should be added to the front of the alert title</param>
        /// <returns></returns>
        public static MessageBoxResult ShowPopupAlert(string resourceKey, MessageBoxImage msgBoxType = MessageBoxImage.Warning, MessageBoxButton button = MessageBoxButton.OK, MessageBoxResult defaultResult = MessageBoxResult.None, bool topmost = false, double width = 0.0, double height = 0.0, bool prependDefaultTitle = false)
        {
            MessageBoxResult ret = MessageBoxResult.None;

            string text = TryLoadResource<string>(resourceKey);
            // A missing or empty string shows nothing and returns None. Callers cannot tell this
            // apart from a dismissed box.
            if (!String.IsNullOrEmpty(text))
            {
                ret = ShowPopupAlertText(text, msgBoxType, button, defaultResult, topmost, width, height, prependDefaultTitle);
            }

            return ret;
        }

        /// <summary>
        /// Attempt to load a resource by ID.
        /// </summary>
        /// <typeparam name="T">type of the resource to returns</typeparam>
        /// <param name="resourceId">name of resource to find</param>
        /// <returns></returns>
        public static T TryLoadResource<T>(string resourceId) where T:class
        {
            // Returns null when the key is missing or the resource is not a T.
            return (Application.Current.TryFindResource(resourceId) as T);
        }

        /// <summary>
        /// Find a resource by ID.
        /// </summary>
        /// <typeparam name="T">type of the resource to return</typeparam>
        /// <param name="resourceId">name of resource to find</param>
        /// <returns></returns>
        public static T LoadResource<T>(string resourceId)
        {
            // Throws when the key is missing, and throws InvalidCastException when the resource is
            // not a T.
            return (T)Application.Current.FindResource(resourceId);
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// GetConverterValue returns the value returned by the Convert method of the IValueConverter, or the value specified by resultOnError when any exception are raised. Use of this static method removes the need for exception
        /// handling within the caller and makes the code cleaner and easier to maintain.
        /// </summary>
        /// <typeparam name="C">type of conversion to exert, for example StringToGuidConverter</typeparam>
        /// <typeparam name="R">Expected result type returned, for Example Guid</typeparam>
        /// <typeparam name="V">Value to be converted, for example a string value</typeparam>
        /// <param name="value">Value to be converted by the IValueConverter</param>
        /// <param name="resultOnError">Value to be returned when an exception is raised</param>
        /// <param name="parameter">parameter that may be required by the IValueConverter of type C</param>
        /// <returns></returns>
        public static R GetConverterValue<C, R, V>(V value, R resultOnError, object parameter = null) where C : IValueConverter, new()
        {
            R result;

            try
            {
                // The cast is inside the try as well. A null or UnsetValue result for a value-type
                // R, or a wrong type, yields resultOnError. The UI culture is passed, not
                // CurrentCulture.
                result = (R)new C().Convert(value, typeof(R), parameter, System.Globalization.CultureInfo.CurrentUICulture);
            }
            catch (Exception)
            {
                result = resultOnError;
            }

            return result;
        }

        /// <summary>
        /// GetConverterValue returns the value returned by the method IValueConverter.Convert, or the value specified by resultOnError when any exception are raised. Use of this static method removes the need for exception
        /// handling within the caller and makes the code cleaner and easier to maintain.
        /// </summary>
        /// <typeparam name="R">Expected result type returned, for Example Guid</typeparam>
        /// <typeparam name="V">Value to be converted, for example a string value</typeparam>
        /// <param name="converter">IValueConverter to use, must implement public Convert method</param>
        /// <param name="value">Value to be converted by the IValueConverter</param>
        /// <param name="resultOnError">Value to be returned when an exception is raised</param>
        /// <param name="parameter">parameter that may be required by the IValueConverter</param>
        /// <returns></returns>
        public static R GetConverterValue<R, V>(IValueConverter converter, V value, R resultOnError, object parameter = null)
        {
            try
            {
                // A null converter raises NullReferenceException here, which is caught and yields
                // resultOnError.
                return (R)converter.Convert(value, typeof(R), parameter, System.Globalization.CultureInfo.CurrentUICulture);
            }
            catch (Exception)
            {
                return resultOnError;
            }
        }

        /// <summary>
        /// GetConverterValue returns the value returned by the Convert method of the IValueConverter, use of this static method makes the code cleaner and easier to maintain.
        /// </summary>
        /// <typeparam name="C">type of conversion to exert, for example StringToGuidConverter</typeparam>
        /// <typeparam name="R">Expected result type returned, for Example Guid</typeparam>
        /// <typeparam name="V">Value to be converted, for example a string value</typeparam>
        /// <param name="value">Value to be converted by the IValueConverter</param>
        /// <param name="parameter">parameter that may be required by the IValueConverter of type C</param>
        /// <returns></returns>
        public static R GetConverterValue<C, R, V>(V value, object parameter = null) where C : IValueConverter, new()
        {
            // Converter and cast exceptions propagate to the caller.
            return (R)new C().Convert(value, typeof(R), parameter, System.Globalization.CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// GetConverterValue returns the value returned by the method IValueConverter.Convert, use of this static method makes the code cleaner and easier to maintain.
        /// </summary>
        /// <typeparam name="R">Expected result type returned, for Example Guid</typeparam>
        /// <typeparam name="V">Value to be converted, for example a string value</typeparam>
        /// <param name="converter">IValueConverter to use, must implement public Convert method</param>
        /// <param name="value">Value to be converted by the IValueConverter</param>
        /// <param name="parameter">parameter that may be required by the IValueConverter</param>
        /// <returns></returns>
        public static R GetConverterValue<R, V>(IValueConverter converter, V value, object parameter = null)
        {
            // Checked explicitly so callers get ArgumentNullException rather than
            // NullReferenceException.
            if (converter == null)
            {
                throw new ArgumentNullException("converter", "converter cannot be null");
            }

            return (R)converter.Convert(value, typeof(R), parameter, System.Globalization.CultureInfo.CurrentUICulture);
        }
        #endregion
    }
}
