/*
 * Drives a system discovery screen: the user picks a discovery method, may enter an IPv4 range,
 * runs a search that fills AvailableList, and then applies an add, update or clear action to
 * SelectedList. Search (DNS or IP range, through CoreTools.SystemDiscovery) and filter (KACE
 * retrieval, through KaceConnect) both run on background tasks. Both report each found host
 * through Discover_Progress, which hands it to the UI dispatcher. IsSearching and IsWorking gate
 * the commands, and the completion handlers clear them on the dispatcher and call
 * CommandManager.InvalidateRequerySuggested so CanExecute is checked again. Every change of method
 * or address reruns EvalDiscoveryMethod, whose DiscoveryMethodProblem result CanSearch and
 * CanFilter read.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Core.Settings;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI.Data;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Torritix.Command.vProOutOfBand.KaceUtils;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.CommonFramework.Logging;
using CoreTools = Torritix.Command.vProOutOfBand.Core;

#endregion

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Uses SelectedList and AvailableList from ClientsViewModel as the hosts chosen by the user
    /// and the hosts found by discovery.
    /// </summary>
    public class SystemDiscoveryViewModel : ClientsViewModel
    {
        #region Fields

        /// <summary>
        /// Nullable; a null method is treated like any method other than DNS, IpRange or KACEAll,
        /// so the command checks fall through to the range requirement.
        /// </summary>
        private DiscoveryMethodType? _discoveryMethod;
        private string _discoveryMethodMessage;
        private DiscoveryMethodProblemType? _discoveryMethodProblem;
        private string _ipRangeStart;
        private string _ipRangeEnd;
        private bool _isSearching;
        private DelegateCommand _searchCmd;
        private DelegateCommand _filterCmd;
        private SystemDiscoveryActionType? _action;
        private string _finishMessage;
        /// <summary>
        /// Asterisk is only the value before the first finish; DoFinishComplete replaces it with
        /// the result's icon.
        /// </summary>
        private MessageBoxImage _finishMessageType = MessageBoxImage.Asterisk;
        private DelegateCommand _finishCmd;
        private bool _isWorking;

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults are set through the property setters, so change notifications and range
        /// validation run during construction too.
        /// </summary>
        public SystemDiscoveryViewModel()
        {
            Initialize();
        }

        #endregion
        #region Base method implementations

        /// <summary>
        /// The addresses are cleared before the method is set, so the validation triggered by the
        /// DiscoveryMethod setter sees empty fields and reports no problem; KACE mode starts on
        /// KACEAll, any other mode on DNS.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            IpRangeStart = string.Empty;
            IpRangeEnd = string.Empty;
            if(IsKACE)
            {
                DiscoveryMethod = DiscoveryMethodType.KACEAll;
            }
            else
            {
                DiscoveryMethod = DiscoveryMethodType.DNS;
            }

            DiscoveryMethodProblem = null;
            DiscoveryMethodMessage = string.Empty;
            IsSearching = false;
            IsWorking = false;

            // OnlyAddNew is the default finish action, which adds only hosts not already stored.
            Action = SystemDiscoveryActionType.OnlyAddNew;
        }

        #endregion

        #region Discovery binding

        public DiscoveryMethodType? DiscoveryMethod
        {
            get
            {
                return _discoveryMethod;
            }
            set
            {
                _discoveryMethod = value;
                RaisePropertyChanged(() => DiscoveryMethod);
                // Revalidating here lets a switch away from IpRange clear any range error through
                // the else branch of EvalDiscoveryMethod.
                EvalDiscoveryMethod();
            }
        }

        public string DiscoveryMethodMessage
        {
            get
            {
                return _discoveryMethodMessage;
            }
            private set
            {
                _discoveryMethodMessage = value;
                RaisePropertyChanged(() => DiscoveryMethodMessage);
            }
        }

        /// <summary>
        /// Null means no problem; CanSearch and CanFilter require null for every path except DNS
        /// search and KACEAll filter.
        /// </summary>
        public DiscoveryMethodProblemType? DiscoveryMethodProblem
        {
            get
            {
                return _discoveryMethodProblem;
            }
            private set
            {
                _discoveryMethodProblem = value;
                RaisePropertyChanged(() => DiscoveryMethodProblem);
            }
        }

        public string IpRangeStart
        {
            get
            {
                return _ipRangeStart;
            }
            set
            {
                _ipRangeStart = value;
                RaisePropertyChanged(() => IpRangeStart);
                // Changing either address revalidates both, because the network check compares
                // start and end together.
                EvalDiscoveryMethod();
            }
        }
        
        public string IpRangeEnd
        {
            get
            {
                return _ipRangeEnd;
            }
            set
            {
                _ipRangeEnd = value;
                RaisePropertyChanged(() => IpRangeEnd);
                EvalDiscoveryMethod();
            }
        }

        /// <summary>
        /// Validation applies only to IpRange. Empty fields are not flagged, so partial input shows
        /// no error, but the command checks still require both fields. The start address is checked
        /// first, so only one format error is reported at a time.
        /// </summary>
        private void EvalDiscoveryMethod()
        {
            if (DiscoveryMethod != null && (DiscoveryMethod == DiscoveryMethodType.IpRange))
            {
                if (!string.IsNullOrEmpty(IpRangeStart) && !IsAddressFormatValid(IpRangeStart))
                {
                    DiscoveryMethodProblem = DiscoveryMethodProblemType.IpRangeStart;
                    DiscoveryMethodMessage = App.LoadResource<string>("localInvalidStartAddressErrorMessage");
                }
                else if (!string.IsNullOrEmpty(IpRangeEnd) && !IsAddressFormatValid(IpRangeEnd))
                {
                    DiscoveryMethodProblem = DiscoveryMethodProblemType.IpRangeEnd;
                    DiscoveryMethodMessage = App.LoadResource<string>("localInvalidEndAddressErrorMessage");
                }
                else
                {
                    DiscoveryMethodProblem = null;
                    DiscoveryMethodMessage = string.Empty;
                }

                IPAddress start;
                IPAddress end;

                // The network check runs after the format step and can overwrite its result,
                // because IPAddress.TryParse accepts some strings the regex rejects.
                if (!string.IsNullOrEmpty(IpRangeStart) && !string.IsNullOrEmpty(IpRangeEnd)
                    && IPAddress.TryParse(IpRangeStart, out start) && IPAddress.TryParse(IpRangeEnd, out end))
                {
                    var startArray = start.GetAddressBytes();
                    var endArray = end.GetAddressBytes();

                    for (int i = 0; i < startArray.Length - 1; i++)
                    {
                        if (startArray[i] != endArray[i])
                        {
                            DiscoveryMethodProblem = DiscoveryMethodProblemType.IpRangeEnd;
                            DiscoveryMethodMessage = App.LoadResource<string>("localInvalidNetWorkIDEndAddressErrorMessage");
                        }
                    }
                }
            }
            else
            {
                DiscoveryMethodProblem = null;
                DiscoveryMethodMessage = string.Empty;
            }
        }

        /// <summary>
        /// This method tests to see if the supplied IP address
        /// appears to be a valid v4 IP Address.
        /// </summary>
        /// <param name="ipString"></param>
        /// <returns></returns>
        private bool IsAddressFormatValid(string ipString)
        {
            byte validIPAddress;
            // Four dot-separated groups of one to three digits; this alone still accepts groups
            // such as 256 or 999.
            var ipRegex = new Regex(@"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$");

            if (!ipRegex.IsMatch(ipString))
                return false;

            // Base on the fact that regex is valid, so Split '.' should produce exactly four component strings.
            // However, this is not always true, embedded linefeeds may cause the IP string to be split into
            // multiple lines
            string[] ipRawArray = ipString.Split('.');
            // A count other than four is rejected, so a split result that differs from the regex's
            // four groups cannot pass.
            if (ipRawArray.Length != 4)
                return false;

            return ipRawArray.All(v => byte.TryParse(v, out validIPAddress));
        }

        #endregion

        #region Search binding

        /// <summary>
        /// Stays true from DoSearch or DoFilter until a completion handler runs, and disables both
        /// SearchCommand and FilterCommand meanwhile.
        /// </summary>
        public bool IsSearching
        {
            get
            {
                return _isSearching;
            }
            private set
            {
                _isSearching = value;
                RaisePropertyChanged(() => IsSearching);
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                if (_searchCmd == null)
                {
                    // Created once on first access; WPF asks CanSearch again whenever the command
                    // manager requeries.
                    _searchCmd = new DelegateCommand(DoSearch, CanSearch);
                }
                return _searchCmd;
            }
        }

        /// <summary>
        /// DNS needs no range, so it skips validation. Any other method, KACEAll included, needs no
        /// recorded problem and both addresses filled.
        /// </summary>
        private bool CanSearch()
        {
            if (IsSearching)
            {
                return false;
            }

            if (DiscoveryMethod != null && (DiscoveryMethod == DiscoveryMethodType.DNS))
            {
                return true;
            }

            return !DiscoveryMethodProblem.HasValue && !string.IsNullOrEmpty(IpRangeStart) && !string.IsNullOrEmpty(IpRangeEnd);
        }

        private void DoSearch()
        {
            // Set on the UI thread before the task starts so the commands disable at once; only
            // DoSearchComplete clears it.
            IsSearching = true;

            Task.Factory.StartNew(DoSearchWorker);
        }

        /// <summary>
        /// Runs on the thread pool. The boolean selects DNS search; otherwise SystemDiscovery gets
        /// the range fields. If StartSearch throws, the catch posts DoSearchComplete so IsSearching
        /// does not stay true and leave the commands disabled.
        /// </summary>
        private void DoSearchWorker()
        {
            try
            {
                CoreTools.SystemDiscovery discovery = new CoreTools.SystemDiscovery();

                CoreTools.DiscoveryProgressCallback progress = Discover_Progress;
                CoreTools.DiscoveryFatalErrorCallback error = Discover_Error;
                CoreTools.DiscoveryCompleteCallback complete = Discover_Complete;
                discovery.StartSearch(progress, error, complete,
                    (DiscoveryMethod != null && DiscoveryMethod == DiscoveryMethodType.DNS),
                    IpRangeStart, IpRangeEnd);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SDVM1", ApplicationErrorType.Error, true);
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(DoSearchComplete));
            }
        }

        /// <summary>
        /// Shared by the DNS/IP search and the KACE filter, so both end through DoSearchComplete;
        /// the isComplete argument is ignored.
        /// </summary>
        private void Discover_Complete(bool isComplete)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(DoSearchComplete));
        }

        /// <summary>
        /// Only logs; the search ends only when the complete callback fires.
        /// </summary>
        private void Discover_Error(Exception ex)
        {
            MainViewModel.ApplicationError(ex, "GUI-SDVM2", ApplicationErrorType.Error, false);
        }

        /// <summary>
        /// Called off the UI thread. The name is split at the first dot only: "pc01.sales.local"
        /// gives host "pc01" and domain "sales.local", while "pc01" gives an empty domain. The new
        /// New-status client is posted to the dispatcher so AvailableList changes on the UI thread.
        /// </summary>
        private void Discover_Progress(DiscoveredSystem client)
        {
            string[] names = client.HostName.Split(new[] { '.' }, 2);

            string hostName = names[0].ToString();
            string domain = names.Length > 1 ? names[1].ToString() : string.Empty;

            ClientSystem dialogClient = new ClientSystem(hostName, domain, string.Empty, string.Empty, string.Empty, ClientSystemStatus.New);
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<ClientSystem>(DoSearchFoundClient), dialogClient);

        }

        private void DoSearchFoundClient(ClientSystem client)
        {
            try
            {
                // Case-insensitive by name across both lists, so "PC01" is dropped if "pc01" is
                // already found or selected; duplicates are ignored without a message.
                if (!SelectedList.Any(x => x.Name.Equals(client.Name, StringComparison.OrdinalIgnoreCase))
                    && !AvailableList.Any(x => x.Name.Equals(client.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    AvailableList.Add(client);
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SDVM3", ApplicationErrorType.Error, false);
            }
        }

        private void DoSearchComplete()
        {
            IsSearching = false;
            // Clearing IsSearching does not make WPF recheck CanExecute by itself; this requery
            // enables the buttons again.
            CommandManager.InvalidateRequerySuggested();
        }

        public bool IsKACE
        {
            get
            {
                // Read from configuration on every access, not cached.
                return Utils.Settings.ProgramConfigData.AppModeConfig == AppModeType.KACE;
            }
        }

        #endregion

        #region Filter binding

        public ICommand FilterCommand
        {
            get
            {
                if (_filterCmd == null)
                {
                    _filterCmd = new DelegateCommand(DoFilter, CanFilter);
                }
                return _filterCmd;
            }
        }

        /// <summary>
        /// Mirrors CanSearch with KACEAll as the method that needs no range; IpRange filtering
        /// needs a valid, complete range.
        /// </summary>
        private bool CanFilter()
        {
            if (IsSearching)
            {
                return false;
            }

            if (DiscoveryMethod != null && (DiscoveryMethod == DiscoveryMethodType.KACEAll))
            {
                return true;
            }

            return !DiscoveryMethodProblem.HasValue && !string.IsNullOrEmpty(IpRangeStart) && !string.IsNullOrEmpty(IpRangeEnd);
        }

        private void DoFilter()
        {
            IsSearching = true;
            // Clears the text of an earlier KACE error, but DiscoveryMethodProblem remains until
            // EvalDiscoveryMethod next runs.
            DiscoveryMethodMessage = string.Empty;
            Task.Factory.StartNew(DoFilterWorker);
        }

        /// <summary>
        /// Reads the stored KACE settings on each call and connects with the proxy off and DNS on;
        /// the range is applied only when filterByIP is true.
        /// </summary>
        private void StartKaceRetrieval(KaceSystemRetrievedCallback progress, KaceFatalErrorCallback error,
            KaceRetrievalCompleteCallback complete,
            bool filterByIP = false, string ipStartAddress = "", string ipEndAddress = "")
        {
            KACESettings kaceSA = new KACESetUp().GetKaceSettings();

            KaceConnect kAceConnect = new KaceConnect()
            {
                Server = kaceSA.KACEServerName,
                UserName = kaceSA.UserName,
                SecurePassword = kaceSA.SecurePassword,
                UseProxy = false,
                UseDns = true
            };

            kAceConnect.GetSystems(progress, complete, error, filterByIP, ipStartAddress, ipEndAddress);
        }

        /// <summary>
        /// filterByIP is true only for IpRange; KACEAll retrieves all systems. Completion reuses
        /// Discover_Complete, so a normal finish goes through DoSearchComplete.
        /// </summary>
        private void DoFilterWorker()
        {
            try
            {
                KaceSystemRetrievedCallback progress = Discover_Progress;
                KaceFatalErrorCallback error = KaceDiscover_Error;
                KaceRetrievalCompleteCallback complete = Discover_Complete;

                StartKaceRetrieval(progress, error, complete,
                    (DiscoveryMethod != null && DiscoveryMethod == DiscoveryMethodType.IpRange),
                    IpRangeStart, IpRangeEnd);

            }
            catch(Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SDVM10", ApplicationErrorType.Error, true);
                // Only the exception path uses DoFilterComplete, so IsSearching is cleared even
                // when retrieval fails to start.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(DoFilterComplete));
            }
        }

        /// <summary>
        /// Unlike Discover_Error, this records a KACEDiscovery problem, which blocks non-DNS search
        /// and IP range filtering until a change of method or address reruns EvalDiscoveryMethod.
        /// </summary>
        private void KaceDiscover_Error(Exception ex)
        {
            Log.Write(LogLevelEnum.Error, ex, "GUI-SDVM21");
            DiscoveryMethodProblem = DiscoveryMethodProblemType.KACEDiscovery;
            DiscoveryMethodMessage = App.LoadResource<string>("localKACEErrorMessage");
        }

        private void DoFilterComplete()
        {
            IsSearching = false;
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion

        #region Finish binding
        /// <summary>
        /// Chooses what DoFinishWorker does with the selected systems; a null value matches no case
        /// and gives a failure with an empty message key.
        /// </summary>
        public SystemDiscoveryActionType? Action
        {
            get
            {
                return _action;
            }
            set
            {
                _action = value;
                RaisePropertyChanged(() => Action);
            }
        }

        public string FinishMessage
        {
            get
            {
                return _finishMessage;
            }
            set
            {
                _finishMessage = value;
                RaisePropertyChanged(() => FinishMessage);
            }
        }

        public MessageBoxImage FinishMessageType
        {
            get
            {
                return _finishMessageType;
            }
            private set
            {
                _finishMessageType = value;
                RaisePropertyChanged(() => FinishMessageType);
            }
        }

        public ICommand FinishCommand
        {
            get
            {
                if (_finishCmd == null)
                {
                    _finishCmd = new DelegateCommand(DoFinish, CanFinish);
                }
                return _finishCmd;
            }
        }

        /// <summary>
        /// Finish is available once at least one client is selected.
        /// </summary>
        private bool CanFinish()
        {
            return (SelectedList.Count > 0);
        }

        private void DoFinish()
        {
            try
            {
                // Select is deferred, so the projection runs when the worker enumerates it on the
                // background thread and reads SelectedList at that time.
                IEnumerable<DiscoveredSystem> systems = SelectedList.Select(client => new DiscoveredSystem(client.Name, String.Empty, client.Name, String.Empty, String.Empty, String.Empty, "true", client.Domain));

                FinishMessage = string.Empty;
                IsWorking = true;

                Task.Factory.StartNew(DoFinishWorker, systems);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SDVM4", ApplicationErrorType.Error, true);
                // Resets IsWorking only on this path; normally DoFinishComplete does it.
                IsWorking = false;
            }
        }

        /// <summary>
        /// message carries a resource key, not text. The Hand icon, empty key and false success are
        /// the result when the outer catch fires. The finally always posts DoFinishComplete, so
        /// IsWorking is cleared on every outcome.
        /// </summary>
        private void DoFinishWorker(object obj)
        {
            var success = false;
            var message = string.Empty;
            var messageType = MessageBoxImage.Hand;

            try
            {
                var systems = (IEnumerable<DiscoveredSystem>)obj;
                CoreTools.SystemDiscovery discovery = new CoreTools.SystemDiscovery();

                switch (Action)
                {
                    case SystemDiscoveryActionType.OnlyAddNew:
                    case SystemDiscoveryActionType.AddUpdate:
                        // Passes true only for AddUpdate, letting existing entries be updated. In
                        // the error cases success keeps the value written to the out parameter;
                        // only Success forces it to true.
                        SystemDiscoveryAddResultType addType = discovery.AddToAvailableSystems(
                                Action == SystemDiscoveryActionType.AddUpdate, systems, out success);

                        switch (addType)
                        {
                            case SystemDiscoveryAddResultType.Success:
                                messageType = MessageBoxImage.Information;
                                message = "localSelectedClientsAddedMessage";
                                success = true;
                                break;

                            case SystemDiscoveryAddResultType.CheckClientConnectionError:
                                messageType = MessageBoxImage.Hand;
                                message = "localUpdateAvailableClientsClientConnectionErrorMessage";
                                break;
                               
                            case SystemDiscoveryAddResultType.CheckClientAvailabilityError:
                                messageType = MessageBoxImage.Hand;
                                message = "localUpdateAvailableClientsClientUnavailableErrorMessage";
                                break;

                            default:
                                messageType = MessageBoxImage.Hand;
                                message = "localUpdateAvailableClientsErrorMessage";
                                break;
                        }

                        break;

                    case SystemDiscoveryActionType.Clear:
                        // The inner catch keeps a clear failure in this branch, with its own error
                        // code and a failure message key.
                        try
                        {
                            discovery.RemoveFromAvailableSystems(systems);
                            messageType = MessageBoxImage.Information;
                            message = "localSelectedClientsRemovedMessage";
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            MainViewModel.ApplicationError(ex, "GUI-SDVM6", ApplicationErrorType.Error, false);
                            messageType = MessageBoxImage.Hand;
                            message = "localUpdateAvailableClientsErrorMessage";
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SDVM5", ApplicationErrorType.Error, true);
            }
            finally
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<bool, string, MessageBoxImage>(DoFinishComplete), success, message, messageType);
            }
        }

        /// <summary>
        /// Runs on the UI thread and resolves the key with TryLoadResource. Only on success is the
        /// action copied to the shared ClientsViewModel.Action and the main window told that the
        /// clients changed.
        /// </summary>
        private void DoFinishComplete(bool isSuccess, string messageId, MessageBoxImage messageType)
        {
            IsWorking = false;
            FinishMessageType = messageType;
            FinishMessage = App.TryLoadResource<string>(messageId);
            CommandManager.InvalidateRequerySuggested();

            if (isSuccess)
            {
                // Reset the user action to the current action. 
                ClientsViewModel.Action = Action;

                // Update the main window.
                MainViewModel.ClientsChanged(this);
            }
        }
        #endregion
        /// <summary>
        /// True while the finish task runs; it is separate from IsSearching and not checked by
        /// CanSearch or CanFilter.
        /// </summary>
        public bool IsWorking
        {
            get
            {
                return _isWorking;
            }
            private set
            {
                _isWorking = value;
                RaisePropertyChanged(() => IsWorking);
            }
        }
    }
}
