/*
 * Holds the settings for connecting to an EMA server, fetches its tenants, and supplies helpers
 * that fetch endpoint groups and tenant users and that download and validate the agent and policy
 * files. Each setter for the server address or global admin credentials re-checks whether tenants
 * can be fetched. The tenant-fetch command runs GetTenentInfo on a background task, which gets an
 * access token and then the tenant list and publishes the result through Tenants,
 * CreateTenantMessage and CreateTenantMessageType. The EMA_APIS calls report failure as text
 * containing "Exception:" rather than by throwing, so every step checks for that marker before
 * going on and hands the text back to its caller.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torritix.Command.vProOutOfBand.GUI.Views;
using System.Threading.Tasks;
using System.Threading;
using Torritix.Clarity.MVVM;
using Torritix.CommonFramework.Logging;
using System.Net;
using System.Security;
using System.Windows.Input;
using System.Net.Sockets;
using System.Security.Cryptography.Pkcs;
using Newtonsoft.Json;
using EMA_APIS;
using AdminToolkit;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Linq;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The view model for <see cref="RemoteProvisioningConfigurationView"/>.
    /// </summary>
    public class RemoteProvisioningEMAConfigurationViewModel : RpLicensedViewModel
    {
        #region Variables
        /// <summary>
        /// Defaults to this machine's DNS host name, which is looked up when the view model is
        /// constructed.
        /// </summary>
        private string _emaServerURL = Dns.GetHostEntry(Environment.MachineName).HostName;

        private string _createTenantMessage;

        /// <summary>
        /// Starts as an empty string, so the tenant-fetch readiness check treats the name as
        /// missing until the user types one.
        /// </summary>
        private string globalAdminUserName = string.Empty;
        private SecureString globalAdminPassword;

        /// <summary>
        /// Asterisk is the informational icon; failed fetches switch it to Error, and an empty
        /// tenant list sets Asterisk again.
        /// </summary>
        private System.Windows.MessageBoxImage _createTenantMessageType = MessageBoxImage.Asterisk;

        private ObservableCollection<Parameter> _tenants;

        private bool _isFetchInProgress;

        private ObservableCollection<string> _tenantAdmins;

        private string _selectedTenantAdmin;

        /// <summary>
        /// -1 means nothing is selected in the bound list; GetTenentInfo resets to this after each
        /// fetch because the old indices no longer apply.
        /// </summary>
        private int _selectedIndex = -1;

        /// <summary>
        /// Read by CanGetTenents and recomputed by EvaltenantSelections whenever the server URL or
        /// global admin credentials change.
        /// </summary>
        private bool _isGetTenantsready = false;
        /// <summary>
        /// Read by CanGetEndPointGrps and recomputed by EvalTenantUserDetailSelections when the
        /// tenant admin or its password changes.
        /// </summary>
        private bool _isGetEndpointGroupready = false;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the view-model.
        /// </summary>
        public RemoteProvisioningEMAConfigurationViewModel()
        {
            this.Initialize();
            // Each database change re-runs RefreshView on this instance.
            MainViewModel.OnDatabaseChanged += this.MainViewModel_OnDatabaseChanged;
        }

        ~RemoteProvisioningEMAConfigurationViewModel()
        {
        }

        /// <summary>
        /// Initializes the view-model.
        /// </summary>
        /// <remarks>
        /// The method is extracted from the constructor, so we can override it in derived classes.
        /// </remarks>
        private void Initialize()
        {
            RefreshView();
        }

        public void RefreshView()
        {
        }

        private void MainViewModel_OnDatabaseChanged(object sender, EventArgs e)
        {
            this.RefreshView();
        }
        #endregion

        #region Input
        public string EMAServerURL
        {
            get
            {
                return _emaServerURL;
            }
            set
            {                
                // The value is stored before readiness is re-evaluated, because
                // EvaltenantSelections reads it back through the property.
                _emaServerURL = value;
                EvaltenantSelections();
                this.RaisePropertyChanged(() => this.EMAServerURL);

            }
        }


        public string GlobalAdminUserName
        {
            get
            {
                return globalAdminUserName;
            }
            set
            {
                globalAdminUserName = value;
                EvaltenantSelections();
                this.RaisePropertyChanged(() => this.GlobalAdminUserName);
            }
        }


        public MessageBoxImage CreateTenantMessageType
        {
            get
            {
                return _createTenantMessageType;
            }
            private set
            {
                _createTenantMessageType = value;
                this.RaisePropertyChanged(() => this.CreateTenantMessageType);
            }
        }

        public string CreateTenantMessage
        {
            get
            {
                return _createTenantMessage;
            }
            set
            {
                _createTenantMessage = value;
                this.RaisePropertyChanged(() => this.CreateTenantMessage);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                this.RaisePropertyChanged(() => this.SelectedIndex);
            }
        }
       
        public SecureString GlobalAdminPassword
        {
            get
            {
                return globalAdminPassword;
            }
            set
            {                
                // A null password or one of length zero both count as missing in
                // EvaltenantSelections.
                globalAdminPassword = value;
                EvaltenantSelections();
                this.RaisePropertyChanged(() => this.GlobalAdminPassword);
            }
        }
        
        public ObservableCollection<Parameter> Tenants
        {
            get
            {
                // The getter never returns null: after GetTenentInfo sets the collection to null
                // on failure, the next read creates an empty one, so that failure appears to
                // readers as a count of zero.
                if (_tenants == null)
                {
                    _tenants = new ObservableCollection<Parameter>();
                }
                return _tenants;
            }
            private set
            {
                _tenants = value;
                this.RaisePropertyChanged(() => this.Tenants);
            }
        }
        

        public bool IsFetchInProgress
        {
            get
            {
                return _isFetchInProgress;
            }
            set
            {
                _isFetchInProgress = value;
                this.RaisePropertyChanged(() => this.IsFetchInProgress);
            }
        }
        #endregion
        #region Options
        public ObservableCollection<string> TenantAdmins
        {
            get
            {
                if (_tenantAdmins == null)
                {
                    _tenantAdmins = new ObservableCollection<string>();
                }
                return _tenantAdmins;
            }
            private set
            {
                _tenantAdmins = value;
                this.RaisePropertyChanged(() => this.TenantAdmins);
            }
        }

        /// <summary>
        /// A plain auto-property, so replacing the list raises no change notification.
        /// </summary>
        public List<string> EndPointGroups { get; set; }

        public string SelectedTenantAdmin{

            get
            {
                return _selectedTenantAdmin;
            }
            set
            {
                _selectedTenantAdmin = value;
                EvalTenantUserDetailSelections();
                this.RaisePropertyChanged(() => this.SelectedTenantAdmin);
            }
            
        }

        /// <summary>
        /// TenentAdminPassword reads and writes this property, and setting it directly skips both
        /// the readiness re-check and the change notification.
        /// </summary>
        public SecureString _tenantAdminPassword { get; set; }

        public SecureString TenentAdminPassword{

            get
            {
                return _tenantAdminPassword;
            }
            set
            {                
                _tenantAdminPassword = value;
                EvalTenantUserDetailSelections();
                this.RaisePropertyChanged(() => this.TenentAdminPassword);
            }
        }
        #endregion
        private DelegateCommand _getEndPoints;
        public ICommand GetEndPoints
        {
            get
            {
                // Created on first read and cached, so bindings always get the same command
                // instance.
                return _getEndPoints ?? (_getEndPoints = new DelegateCommand(doGetEndPointGrps, CanGetEndPointGrps));
            }
        }

        private void doGetEndPointGrps()
        {
            
        }
        private bool CanGetEndPointGrps()
        {
            return _isGetEndpointGroupready;
        }
        /// <summary>
        /// The flag is cleared first, so the command stays disabled unless tenants are loaded, a
        /// tenant admin is selected and the password is non-empty.
        /// </summary>
        private void EvalTenantUserDetailSelections()
        {
            _isGetEndpointGroupready = false;
            if (Tenants == null)
            {
                return;
            }
            if (Tenants.Count == 0)
            {
                return;
            }
            if(SelectedTenantAdmin==null)
            {
                return;
            }
            if(TenentAdminPassword==null)
            {
                return;
            }
            if(TenentAdminPassword.Length==0)
            {
                return;
            }

            _isGetEndpointGroupready = true;
            // Asks WPF to query CanExecute again, so the endpoint-group command enables itself
            // without further user input.
            CommandManager.InvalidateRequerySuggested();

        }


        private DelegateCommand _getTenents;
        public ICommand GetTenants
        {
            get
            {
                // Created on first read and cached; whether it can run is decided by
                // CanGetTenents.
                return _getTenents ?? (_getTenents = new DelegateCommand(DoGetTenents, CanGetTenents));
            }
        }
        /// <summary>
        /// Whether or not we can fetch the tenants.
        /// </summary>
        /// <returns></returns>
        private bool CanGetTenents()
        {
            return _isGetTenantsready;
        }

        private void EvaltenantSelections()
        {
            _isGetTenantsready = false;
            // Only an empty string counts as missing here; a null URL or user name passes this
            // check.
            if(EMAServerURL==string.Empty)
            {
                return;
            }
            if(GlobalAdminUserName==string.Empty)
            {
                return;
            }
            if(GlobalAdminPassword ==null)
            {
                return;
            }

            if(GlobalAdminPassword.Length==0)
            {
                return;
            }

            _isGetTenantsready = true;


        }


        /// <summary>
        /// Clears the previous message, then runs the fetch on a thread-pool task and returns at
        /// once; the task is not awaited, so exceptions inside it never reach this method.
        /// </summary>
        public void DoGetTenents()
        {
            CreateTenantMessage = string.Empty;
            Task.Factory.StartNew(this.GetTenentInfo);
        }

        /// <summary>
        /// Runs three blocking calls in order: token, agent file, then policy file. It stops at the
        /// first step whose text contains "Exception:" and returns that text; otherwise it returns
        /// the policy download's result.
        /// </summary>
        public string DownloadAgentAndPolicyFiles(string strEMAServerURL,string SelectedTenentAdmin,SecureString TenentAdminPassword,string EndPointGroup,string type, string FileLocation)
        {
            Log.Write(LogLevelEnum.Info, "RPEMACVM-DANPF-01", "Downloading the Agent and Policy File.");

            // Wrapping the SecureString in a NetworkCredential with an empty user name gives its
            // plain-text value through the Password property.
            EMA_APIS.AccessTokenResponse ret = EMA_APIS.AccessTokens.GetToken(strEMAServerURL, SelectedTenentAdmin, new System.Net.NetworkCredential(string.Empty, TenentAdminPassword).Password).Result;
            if (!ret.access_token.Contains("Exception:"))
            {
                string retVal = EMA_APIS.AgentFiles.downloadAgentFile(ret, strEMAServerURL, type, FileLocation).Result;
                if (!retVal.Contains("Exception:"))
                {
                    string polVal = EMA_APIS.AgentFiles.downloadPolicyFile(ret, strEMAServerURL, EndPointGroup, FileLocation).Result;
                    Log.Write(LogLevelEnum.Info, "RPEMACVM-DANPF-02", polVal ?? "");
                    return polVal;
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "RPEMACVM-DANPF-03", "Exception in downloading the Agent File:" + retVal);
                    return retVal;
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Info, "RPEMACVM-DANPF-04", "Exception in getting the token:" + ret.access_token);
                return ret.access_token;
            }

        }

        /// <summary>
        /// Returns an empty string when every check passes. When the agent signature fails and
        /// isEMABinaryChecked is true, it returns a "Warning:" text and goes on to the policy
        /// checks. If the policy ID then mismatches, the exception text is appended, so both are
        /// returned. FileLocation is joined to the file names directly, so it must end with a path
        /// separator.
        /// </summary>
        public string SecurityCheckEmaAgentAndPolicyFiles(string EndPointGroup,string FileLocation, bool isEMABinaryChecked)
        {
            string returnString = string.Empty;
            try
            {
                Log.Write(LogLevelEnum.Info, "RPEMACVM-SCEANPF-01", "Validating downloaded EMA Agent and EMA Policy Files.");
                //if file is exist and not signed with verified certificate
                if (File.Exists(FileLocation + @"EmaAgent.exe"))
                {
                    // Both checks run on the same file; if either fails, verification fails.
                    bool isESigned = new SignedBinaryChecker().IsAuthenticodeSigned(FileLocation + @"EmaAgent.exe");
                    bool issignedByVerifiedSigner = VerifyEMAAgentSignerName(FileLocation + @"EmaAgent.exe");

                    if (!isESigned || !issignedByVerifiedSigner)
                    {
                        if (isEMABinaryChecked)
                        {
                            returnString = "Warning: Intel EMA Agent Digital Sign verification failed. \n";
                            Log.Write(LogLevelEnum.Info, "RPEMACVM-SCEANPF-02", "Warning: Intel EMA Agent Digital Sign verification failed.");
                        }
                        else
                        {
                            returnString = "Exception: Intel EMA Agent Digital Sign verification failed. \n";
                            Log.Write(LogLevelEnum.Info, "RPEMACVM-SCEANPF-02", "Exception: Intel EMA Agent Digital Sign verification failed.");
                            // Deletes every file at the top level of FileLocation, not only the
                            // two downloaded files, so the next step finds nothing to use.
                            System.Array.ForEach(Directory.GetFiles(FileLocation), File.Delete);
                            return returnString;
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Info, "RPEMACVM-SCEANPF-02", "Intel EMA Agent Digital Sign verification Passed.");
                    }

                    //if file is exist and endpointgroupID is not matched with selected Endpoint Group
                    if (File.Exists(FileLocation + @"EmaAgent.msh"))
                    {
                        // Runs only after the agent file has passed its checks or has been
                        // accepted with a warning.
                        var bytes = File.ReadAllBytes(FileLocation + @"EmaAgent.msh");
                        // The policy file starts with 40 bytes of header data in front of the PKCS#7 signed content.
                        var pkcs7Data = new byte[bytes.Length - 40];
                        Buffer.BlockCopy(bytes, 40, pkcs7Data, 0, pkcs7Data.Length);

                        SignedCms signedCms = new SignedCms();
                        signedCms.Decode(pkcs7Data);
                        //Verifies the digital signature for this object
                        signedCms.CheckSignature(true);
                        // Takes content bytes 32 through 63. For example, 32 bytes become
                        // "AB-01-..." from BitConverter (95 characters), then 64 upper-case hex
                        // characters once the dashes are removed.
                        var endpointDomainHash = signedCms.ContentInfo.Content.Skip(32).Take(32).ToArray();
                        string endpointDomainName = "";
                        endpointDomainName = BitConverter.ToString(endpointDomainHash.ToArray());
                        endpointDomainName = endpointDomainName.Replace("-", string.Empty);

                        // The comparison ignores case, so a lower-case hex ID from the caller
                        // still matches; a null EndPointGroup throws and ends up in the catch.
                        if (!EndPointGroup.Equals(endpointDomainName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            returnString += "Exception: Intel EMA Policy File, EndpointGroupID does not match with the selected EndpointGroupID.";
                            Log.Write(LogLevelEnum.Info, "RPEMACVM-SCEANPF-03", "Exception: Intel EMA Policy File, EndpointGroupID does not match with the selected EndpointGroupID.");
                            System.Array.ForEach(Directory.GetFiles(FileLocation), File.Delete);
                            return returnString;
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Info, "RPEMACVM-SCEANPF-03", "Intel EMA Policy File, EndpointGroupID validation Passed.");
                            return returnString;
                        }
                    }
                    else
                    {
                        returnString = "Exception: Intel EMA Policy File not found , please check logs for more info";
                        Log.Write(LogLevelEnum.Info, "RPEMACVM-SCEANPF", returnString + "\n FileLocation: " + FileLocation);
                        return returnString;
                    }
                }
                else
                {
                    returnString = "Exception: Intel EMA Agent File not found , please check logs for more info";
                    Log.Write(LogLevelEnum.Info, "RPEMACVM-SCEANPF", returnString + "\n FileLocation: " + FileLocation);
                    return returnString;
                }
            }
            catch (Exception ex)
            {
                // Files are not deleted on this path, unlike the explicit signature and ID
                // failures.
                returnString = "Exception: Encountered during Intel EMA Agent and Policy files validation , please check logs for more info";
                Log.Write(LogLevelEnum.Error, "RPEMACVM-SCEANPF-00", "Exception: Encountered during Intel EMA Agent and Policy files validation: \n" + ex.Message);
                return returnString;
            }
        }

        /// <summary>
        /// Returns true only when the file's signing certificate subject contains the expected
        /// organisation text. Contains is an ordinal, case-sensitive match. An unsigned or
        /// unreadable file makes CreateFromSignedFile throw, which is logged and gives false.
        /// </summary>
        public bool VerifyEMAAgentSignerName(string strEMAAgentFile) {
            bool retVal = false;
            Log.Write(LogLevelEnum.Info, "RPEMACVM-VISN-01", "Validating Intel EMA Agent Signer Name.");
            try
            {
                X509Certificate cert = X509Certificate.CreateFromSignedFile(strEMAAgentFile);
                if (cert.Subject.Contains("Intel Corporation")) {
                    retVal = true;
                    Log.Write(LogLevelEnum.Info, "RPEMACVM-VISN-02", "Intel EMA Agent Signer Name Verified Successfully.");
                }
            } catch (Exception ex) {
                Log.Write(LogLevelEnum.Error, "RPEMACVM-VISN-00", "Exception: Encountered during EMA Agent Signer Name Verification:\n" + ex.Message);
                return retVal;
            }
            return retVal;
        }

        /// <summary>
        /// Blocks on the token and group requests. If getting the token fails, it returns a
        /// one-item list whose Name holds the error text, so callers must check Name for
        /// "Exception:" instead of expecting an empty list.
        /// </summary>
        public List<EMA_APIS.EndPointGroup> GetEndPointGroupsInfo(string strEMAServerURL, string SelectedTenentAdmin, SecureString TenentAdminPassword)
        {
            Log.Write(LogLevelEnum.Info, "RPEMACVM-GEPG-01", "Getting the end point group info.");

            EMA_APIS.AccessTokenResponse ret = EMA_APIS.AccessTokens.GetToken(strEMAServerURL, SelectedTenentAdmin, new System.Net.NetworkCredential(string.Empty, TenentAdminPassword).Password).Result;
            if (!ret.access_token.Contains("Exception:"))
            {
                return EMA_APIS.EndPointGroup.getEndPointGroups(ret, strEMAServerURL).Result;

            }
            else
            {
                Log.Write(LogLevelEnum.Info, "RPEMACVM-GEPG-02", "Exception in fetching the token:" + ret.access_token);
                return new List<EMA_APIS.EndPointGroup>() { new EMA_APIS.EndPointGroup() { Name = ret.access_token } };
            }

        }

        /// <summary>
        /// Runs on the background task started by DoGetTenents. It shows progress, waits three
        /// seconds, then gets a token with the global admin credentials and requests the tenant
        /// list. Every outcome ends by publishing Tenants, clearing the selection and hiding the
        /// progress indicator.
        /// </summary>
        private void GetTenentInfo()
        {
            Log.Write(LogLevelEnum.Info, "RPEMACVM-GTI-01", "Getting the tenant info.");

            IsFetchInProgress = true;
            this.RaisePropertyChanged(() => this.IsFetchInProgress);
            Thread.Sleep(3000);

            EMA_APIS.AccessTokenResponse ret = EMA_APIS.AccessTokens.GetToken(EMAServerURL, GlobalAdminUserName, new System.Net.NetworkCredential(string.Empty, GlobalAdminPassword).Password).Result;
            if (!ret.access_token.Contains("Exception:"))
            {
                List<EMA_APIS.Tenant> retVal =
                EMA_APIS.Tenant.getTenants(ret, EMAServerURL).Result;
                if (retVal.Count > 0)
                {
                    // A fresh collection replaces the old one, so tenants from an earlier fetch
                    // never mix with the new ones.
                    Tenants = new ObservableCollection<Parameter>();
                    foreach (EMA_APIS.Tenant ten in retVal)
                    {
                        // A tenant whose name carries the marker is how the API reports a failure.
                        // Any tenants added before it are discarded, because the collection is set
                        // to null.
                        if (ten.Name.Contains("Exception:"))
                        {
                            Tenants = null;
                            // The marker is stripped so the message shows only the server's text.
                            CreateTenantMessage = ten.Name.Replace("Exception:", "");
                            CreateTenantMessageType = MessageBoxImage.Error;
                            Log.Write(LogLevelEnum.Info, "RPEMACVM-GTI-02", "Exception in fetching the tenants:" + CreateTenantMessage);
                            break;
                        }
                        Tenants.Add(new Parameter()
                        {
                            Text = ten.Name,
                            Value = ten.TenantId
                        });
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "RPEMACVM-GTI-03", "No tenants found");
                    Tenants = null;
                    CreateTenantMessage = "No Tenants Available";
                    CreateTenantMessageType = MessageBoxImage.Asterisk;
                }
            }
            else
            {
                Tenants = null;
                // The failure text comes back in the access_token field itself, hence the marker
                // check and strip.
                CreateTenantMessage = ret.access_token.ToString().Replace("Exception:", "");
                CreateTenantMessageType = MessageBoxImage.Error;
                Log.Write(LogLevelEnum.Info, "RPEMACVM-GTI-04", "Exception in getting the token:" + CreateTenantMessage);
            }
            // Raised once more after all branches, so the view re-reads the list whether it was
            // filled, emptied or set to null.
            this.RaisePropertyChanged(() => this.Tenants);
            SelectedIndex = -1;
            this.RaisePropertyChanged(() => this.SelectedIndex);
            IsFetchInProgress = false;
            this.RaisePropertyChanged(() => this.IsFetchInProgress);
        }

        /// <summary>
        /// Gets a token with the given credentials, then passes the raw token string, not the
        /// response object, to the user lookup for TenentID. If the token fails, it returns a
        /// one-item list holding the error text, which callers must recognise by its "Exception:"
        /// marker.
        /// </summary>
        public IEnumerable<string> GetTenentAdmins(string strEMAServerURL, string TenentID, string UserName, SecureString Password)
        {
            Log.Write(LogLevelEnum.Info, "RPEMACVM-GTA-01", "Getting the Tenant Users");
            EMA_APIS.AccessTokenResponse ret = EMA_APIS.AccessTokens.GetToken(strEMAServerURL, UserName, new System.Net.NetworkCredential(string.Empty, Password).Password).Result;
            if (!ret.access_token.Contains("Exception:"))
            {
                var usernames = EMA_APIS.AccessTokens.GetAllUsersForTenent(strEMAServerURL, ret.access_token, TenentID).Result;
                return usernames;
            }
            else
            {
                Log.Write(LogLevelEnum.Info, "RPEMACVM-GTA-02", "Exception in getting the token:" + ret.access_token);
                return new List<string> { ret.access_token };
            }
        }

    }
}
