/*
 * Drives a multi-step remote provisioning screen. Selecting a tenant loads its tenant users, a
 * button then loads the endpoint groups for the chosen user into a list, and the apply button
 * downloads, checks and packages agent and policy files for each checked group. Each step starts
 * its work off the UI thread with Task.Factory.StartNew or Task.Run, and sends every control read
 * and view-model call back through Dispatcher.Invoke. The view model reports errors as strings
 * holding the marker "Exception:". The code strips that marker and shows the rest in an inline
 * message box or in the group's progress text. Each EPGroupInfo list item carries status flags
 * that the apply loop resets and then updates as it goes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using Torritix.Command.vProOutOfBand.GUI.Controls;
using Torritix.Command.vProOutOfBand.GUI.Tasks.Remote_Provisioning;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Torritix.CommonFramework.Files;
using Torritix.CommonFramework.Logging;
using Microsoft.Win32;
using System.CodeDom.Compiler;
using System.Threading.Tasks;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RpEMAConfigurationView.xaml
    /// </summary>
    public partial class RemoteProvisioningEMAConfigurationView : UserControl
    {
        /// <summary>
        /// Rebuilt for each endpoint group in GetEndPointGroups. Each list item keeps its own
        /// instance through OSTypes, so afterwards this field holds only the last group's list.
        /// </summary>
        List<KeyValuePair<string, string>> EndPointVal_OStype;
        public RemoteProvisioningEMAConfigurationView()
        {
            this.InitializeComponent();
            // The view binds to the shared instance held by MainViewModel, but the lookups below
            // each build a fresh RemoteProvisioningEMAConfigurationViewModel.
            this.DataContext = MainViewModel.RpEMAConfiguration;
            RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = string.Empty;
        }
        /// <summary>
        /// Fill tenant admins on selection change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Torritix_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = string.Empty;
            // Returns at once and runs GetTenantAdmins on a pool thread. That method wraps its
            // whole body in Dispatcher.Invoke, so the lookup itself runs on the UI thread.
            Task.Factory.StartNew(new Action(GetTenantAdmins));
        }
        /// <summary>
        /// GetTenant Admins
        /// </summary>
        private void GetTenantAdmins()
        {
            RemoteProvisioningEMAConfigurationViewModel EMAConfigView = new RemoteProvisioningEMAConfigurationViewModel();
            Dispatcher.Invoke(new Action(() =>
            {
                // Clears everything tied to the previous selection (tenant user password, endpoint
                // group list, download button and apply message), so no groups from before stay
                // listed.
                RpEMAConfigurationView_PasswordBox_TenentPWD.Clear();
                RpEMAConfigurationView_ListView_EndPointGroupsInfo.Items.Clear();
                RpEMAConfigurationView_TorritixButton_DownloadAgentFiles.IsEnabled = false;
                RpEMAConfigurationView_InlineMessageBox_ApplyBelrelia.Message = "";
                Parameter comboBoxValueKey = (Parameter)RpEMAConfigurationView_TorritixComboBox_Tenant.SelectedItem;
                if (comboBoxValueKey !=
                    null)
                {
                    // Uses the server URL, the selected tenant's Value, the global admin user name
                    // and the tenant password box. A null result leaves the tenant user combo box
                    // untouched.
                    IEnumerable<string> TenentAdmins = EMAConfigView.GetTenentAdmins(RpEMAConfigurationView_TextBox_EMAServerURL.Text,
                    comboBoxValueKey.Value, RpEMAConfigurationView_TextBox_GlobalAdminUserName.Text,
                    RpEMAConfigurationView_PasswordBox_Tenent.SecurePassword);

                    if (TenentAdmins != null)
                    {
                        RpEMAConfigurationView_TorritixComboBox_TenantAdmins.Items.Clear();
                        foreach (var name in TenentAdmins)
                        {
                            // An entry holding "Exception:" is an error text. It is shown without
                            // the marker and ends the loop, so for ["a", "Exception: timeout",
                            // "b"] the combo box holds only "a".
                            if (name.Contains("Exception:"))
                            {
                                RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = name.Replace("Exception:", "");
                                RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Icon = MessageBoxImage.Error;
                                break;
                            }
                            else
                                RpEMAConfigurationView_TorritixComboBox_TenantAdmins.Items.Add(name);
                        }
                        // Only an empty result shows this message. A result that holds just an
                        // error entry keeps the error message set above.
                        if (TenentAdmins.Count() == 0)
                        {
                            RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = "No Tenant Users Available";
                            RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Icon = MessageBoxImage.Information;
                        }
                    }
                }

                else
                {
                    // With no tenant selected, the tenant user list is emptied and focus returns
                    // to the tenant combo box.
                    RpEMAConfigurationView_TorritixComboBox_TenantAdmins.Items.Clear();
                    RpEMAConfigurationView_TorritixComboBox_Tenant.Focus();

                }
                
            }));
           
        }
        

       /// <summary>
       /// Call Get End Point Groups Info
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private void Torritix_Button_GetEndPointGrps_Click(object sender, EventArgs e)
        {
            RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = "";
            Task.Factory.StartNew(new Action(GetEndPointGroups)); 
               
        }
        /// <summary>
        /// Get End Point Groups
        /// </summary>
        private void GetEndPointGroups()
        {
            RemoteProvisioningEMAConfigurationViewModel EMAConfigView = new RemoteProvisioningEMAConfigurationViewModel();
            Dispatcher.Invoke(new Action(() =>
            {
                // Shown in its own Invoke call so the bar can render before the pause and the
                // blocking fetch that follow.
                RpEMAConfigurationView_Progressbar_EndPointGroupes.Visibility = Visibility.Visible;
            }));
            // A fixed four-second pause on the pool thread before the fetch starts.
            System.Threading.Thread.Sleep(4000);
            Dispatcher.Invoke(new Action(() =>
            {
                // If no tenant user is chosen, a message is shown and the fetch is skipped. The
                // progress bar is still hidden afterwards.
                if (RpEMAConfigurationView_TorritixComboBox_TenantAdmins.SelectedItem == null)
                {
                    RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = "Please select the Tenant User";
                    RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Icon = MessageBoxImage.Warning;
                    return;
                }
                // Authenticates with the selected tenant user and the tenant user password box
                // (TenentPWD), not the tenant password box used for the user lookup.
                List<EMA_APIS.EndPointGroup> EPInfo = EMAConfigView.GetEndPointGroupsInfo(RpEMAConfigurationView_TextBox_EMAServerURL.Text,
                RpEMAConfigurationView_TorritixComboBox_TenantAdmins.SelectedItem.ToString(), RpEMAConfigurationView_PasswordBox_TenentPWD.SecurePassword);

                if (EPInfo != null)
                {
                    
                    RpEMAConfigurationView_ListView_EndPointGroupsInfo.Items.Clear();
                    foreach (EMA_APIS.EndPointGroup name in EPInfo)
                    {
                        
                        // Same marker rule as for tenant users. The error is shown and any groups
                        // after it are not listed.
                        if (name.Name.Contains("Exception:"))
                        {
                            RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = name.Name.Replace("Exception:", "");
                            RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Icon = MessageBoxImage.Error;
                            break;
                        }
                        // Each group offers three entries, all keyed by its EndpointGroupId, with
                        // the values 64bit, 32bit and Both. DownloadAgent_PolicyFiles reads the
                        // chosen text back later and maps it to the architectures to process.
                        EndPointVal_OStype = new List<KeyValuePair<string, string>>();
                        EndPointVal_OStype.Add(new KeyValuePair<string, string>(name.EndpointGroupId, "64bit"));
                        EndPointVal_OStype.Add(new KeyValuePair<string, string>(name.EndpointGroupId, "32bit"));
                        EndPointVal_OStype.Add(new KeyValuePair<string, string>(name.EndpointGroupId, "Both"));


                        // ischecked starts false, so a group is processed by the apply handler
                        // only after the user ticks it.
                        RpEMAConfigurationView_ListView_EndPointGroupsInfo.Items.Add(new EPGroupInfo
                        {
                            EPName = name.Name,
                            OSTypes = EndPointVal_OStype,
                            OSTypes_SelectedValue = name.EndpointGroupId,
                            ischecked = false

                        });

                    }
                    if (EPInfo.Count() == 0)
                    {
                        RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = "No EndPoint Groups Available";
                        RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Icon = MessageBoxImage.Information;
                    }
                    // The download button is enabled only if at least one group was listed. If an
                    // error entry came first, the list stays empty and the button stays disabled.
                    if (RpEMAConfigurationView_ListView_EndPointGroupsInfo.Items.Count > 0)
                        RpEMAConfigurationView_TorritixButton_DownloadAgentFiles.IsEnabled = true;
                    else
                        RpEMAConfigurationView_TorritixButton_DownloadAgentFiles.IsEnabled = false;
                    
                }
            }));
            // The return inside the previous lambda only leaves that lambda, so this Invoke still
            // runs on both paths.
            Dispatcher.Invoke(new Action(() =>
            {
                RpEMAConfigurationView_Progressbar_EndPointGroupes.Visibility = Visibility.Collapsed;
            }));

        }

        /// <summary>
        /// To Apply End Point Groups to Belrelia
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Torritix_Button_EMA_ApplyRemoteProv_Click(object sender, RoutedEventArgs e)
        {
            RpEMAConfigurationView_InlineMessageBox_ApplyBelrelia.Message="";          
            // Counts the items whose ischecked is true. The cast expects every item to be an
            // EPGroupInfo, as GetEndPointGroups adds them.
            int EPcount = ((IEnumerable<EPGroupInfo>)(RpEMAConfigurationView_ListView_EndPointGroupsInfo.Items.Cast<EPGroupInfo>()
                .Where(x => x.ischecked.Equals(true)))).Count();

            if (EPcount > 0)
            {
               // The loop runs on a pool thread while the handler awaits it. Nothing follows the
               // await, so the handler completes when all groups are done.
               await Task.Run(new Action(() =>
                {
                    DownloadAgent_PolicyFiles();
                }));   
                
            }
            else
            {
                RpEMAConfigurationView_InlineMessageBox_ApplyBelrelia.Message = "Please select the EndPoint Groups";
                RpEMAConfigurationView_InlineMessageBox_ApplyBelrelia.Icon = MessageBoxImage.Warning;
            }

        }
        /// <summary>
        /// Download And Apply EMA Remote Provisioning Configuration
        /// </summary>
        private void DownloadAgent_PolicyFiles()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                RpEMAConfigurationView_Progressbar_downloadAgentFiles.Visibility = Visibility.Visible;
            }));
            // These locals are assigned inside Dispatcher.Invoke lambdas and read after each call.
            // Invoke is synchronous, so each value is set before it is checked.
            string FileLocation = String.Empty;
            string FilesDownloaded = String.Empty;
            string FilesSecurityCheck = String.Empty;
            bool IsEMAPackageCreated = false;
            bool IsEMATaskSequenceCreated = false;
            // Set when any check returns "Warning:" and never reset. It therefore carries over to
            // later architectures and later groups in the same run.
            bool isFileNotSigned = false;

            // Maps the chosen entry to the architectures processed in order. For Both, 64bit runs
            // before 32bit, and the last entry decides when the group gets its final status.
            Dictionary<string, List<string>> ConfigIntervalValues = new Dictionary<string, List<string>>();
            ConfigIntervalValues.Add("64bit", new List<string> { "64bit" });
            ConfigIntervalValues.Add("32bit", new List<string> { "32bit" });
            ConfigIntervalValues.Add("Both", new List<string> { "64bit", "32bit" });

            RemoteProvisioningEMAConfigurationViewModel EMAConfigView = new RemoteProvisioningEMAConfigurationViewModel();
            // Reads the ListView items and sets EPGroupInfo properties from the pool thread.
            // Control reads and the view-model and API calls go through Dispatcher.Invoke.
            foreach (EPGroupInfo EachEndPointGrp in RpEMAConfigurationView_ListView_EndPointGroupsInfo.Items)
            {
                // Status is cleared for every group, checked or not, so results from an earlier
                // run disappear before this one starts.
                EachEndPointGrp.EPBelreliaIsExecuting = false;
                EachEndPointGrp.EPBelreliaIsAppliedError = false;
                EachEndPointGrp.EPBelreliaIsAppliedSuccess = false;
                EachEndPointGrp.EPBelreliaIsAppliedWarning = false;
                EachEndPointGrp.EPBelreliaProgressText = "";
                if (EachEndPointGrp.ischecked == true)
                {
                    try
                    {
                        EachEndPointGrp.EPBelreliaIsExecuting = true;
                        // Keeps the text after the first comma with "]" and spaces removed. For
                        // text shaped like KeyValuePair's "[42, Both]" this gives "Both". An
                        // unknown value throws KeyNotFoundException on the next line, which the
                        // catch below handles.
                        string SelectedOStype=EachEndPointGrp.OSTypes_Selectedtext.Substring(EachEndPointGrp.OSTypes_Selectedtext.IndexOf(',') + 1).Replace("]","").Trim();
                        List<string> OSTypes = ConfigIntervalValues[SelectedOStype];
                        foreach (string OSType in OSTypes)
                        {
                           
                            EachEndPointGrp.EPBelreliaProgressText = "Started downloading " + OSType + " Agent and Policy Files";
                            System.Threading.Thread.Sleep(3000);
                            // The folder name joins the group id and the architecture, so group 42
                            // with 32bit gives a "42_32bit" folder under the temp path.
                            FileLocation = fn_CreateTempFolder(EachEndPointGrp.OSTypes_SelectedValue+"_"+OSType);
                            Dispatcher.Invoke(new Action(() =>
                            {
                                // Reads the server URL, the tenant user and the password on the UI
                                // thread. The returned string is then checked for the "Exception:"
                                // marker.
                                FilesDownloaded = EMAConfigView.DownloadAgentAndPolicyFiles(RpEMAConfigurationView_TextBox_EMAServerURL.Text,
                                    RpEMAConfigurationView_TorritixComboBox_TenantAdmins.SelectedItem.ToString(), RpEMAConfigurationView_PasswordBox_TenentPWD.SecurePassword,
                                    EachEndPointGrp.OSTypes_SelectedValue, OSType, FileLocation);
                            }));

                            // A failed download marks the group as failed and leaves the
                            // architecture loop, so for Both a 64bit failure skips 32bit. The loop
                            // over groups continues.
                            if (FilesDownloaded.Contains("Exception:"))
                            {
                                EachEndPointGrp.EPBelreliaIsExecuting = false;
                                EachEndPointGrp.EPBelreliaIsAppliedError = true;
                                EachEndPointGrp.EPBelreliaProgressText = FilesDownloaded.Replace("Exception:", "");
                                break;
                            }
                            else
                            {
                                EachEndPointGrp.EPBelreliaProgressText = "Files Downloaded Successfully";
                                System.Threading.Thread.Sleep(2000);
                                EachEndPointGrp.EPBelreliaProgressText = "Validating Downloaded EMA Agent and Policy Files";
                                System.Threading.Thread.Sleep(2000);
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    // The unsigned-files check box is passed to the check. An
                                    // "Exception:" result stops this group with advice to tick
                                    // that box and retry, while "Warning:" lets processing
                                    // continue.
                                    FilesSecurityCheck = EMAConfigView.SecurityCheckEmaAgentAndPolicyFiles(EachEndPointGrp.OSTypes_SelectedValue,
                                          FileLocation, RpEMAConfigurationView_TorritixCheckBox_isEMABinaryChecked.IsChecked.Value);
                                }));
                                if(FilesSecurityCheck.Contains("Exception:"))
                                {
                                    EachEndPointGrp.EPBelreliaIsExecuting = false;
                                    EachEndPointGrp.EPBelreliaIsAppliedError = true;
                                    EachEndPointGrp.EPBelreliaProgressText = "Download of an unverified Intel EMA Agent or Policy file fails, please check logs for more info."+"\nTo proceed, select the 'Digitally unsigned files' check box, and click Apply 'Remote Provisioning'";
                                    break;
                                }
                                   
                                else{
                                    if(FilesSecurityCheck.Contains("Warning:"))
                                    { 
                                        isFileNotSigned=true;
                                        EachEndPointGrp.EPBelreliaProgressText = "Warning: Intel EMA Agent or Policy file is not signed";
                                        System.Threading.Thread.Sleep(2000);
                                    }
                                    
                                EachEndPointGrp.EPBelreliaProgressText = "Downloaded EMA Agent and Policy Files Validation Completed";
                                System.Threading.Thread.Sleep(2000);
                                EachEndPointGrp.EPBelreliaProgressText = "EMA Package Creation is in Progress";
                                System.Threading.Thread.Sleep(2000);
                                RemoteProvisioningAPI remoteProvisioning = new RemoteProvisioningAPI();
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    IsEMAPackageCreated = remoteProvisioning.EMAPackageCreation(EachEndPointGrp.OSTypes_SelectedValue, EachEndPointGrp.EPName,
                                  OSType, FileLocation);
                                }));
                                if (IsEMAPackageCreated)
                                {
                                    EachEndPointGrp.EPBelreliaProgressText = "EMA Package Created Successfully";
                                    // The temp folder is removed once the package exists. The
                                    // failure branches above leave it in place.
                                    Directory.Delete(FileLocation, true);
                                    System.Threading.Thread.Sleep(2000);
                                    EachEndPointGrp.EPBelreliaProgressText = "EMA Task Sequence Creation is in Progress";
                                    System.Threading.Thread.Sleep(2000);
                                    Dispatcher.Invoke(new Action(() =>
                                    {
                                        IsEMATaskSequenceCreated = remoteProvisioning.EMATaskSequenceCreation(EachEndPointGrp.OSTypes_SelectedValue, EachEndPointGrp.EPName,
                                       OSType);
                                    }));
                                    if (IsEMATaskSequenceCreated)
                                    {
                                        EachEndPointGrp.EPBelreliaProgressText = "EMA Task Sequence Created Successfully";
                                        System.Threading.Thread.Sleep(2000);
                                        // Final status is set only after the last architecture in
                                        // the list. For Both, finishing 64bit leaves the group
                                        // executing and moves on to 32bit.
                                        if (OSType.Equals(OSTypes[OSTypes.Count - 1]))
                                        {
                                            // The warning status applies when any check so far in
                                            // this run reported "Warning:".
                                            if (isFileNotSigned)
                                            {
                                                EachEndPointGrp.EPBelreliaIsExecuting = false;
                                                EachEndPointGrp.EPBelreliaIsAppliedWarning = true;
                                                EachEndPointGrp.EPBelreliaProgressText = "Success. \n Warning: Intel EMA Agent or Policy file is not signed";
                                            }
                                            else
                                            {
                                                EachEndPointGrp.EPBelreliaIsExecuting = false;
                                                EachEndPointGrp.EPBelreliaIsAppliedSuccess = true;
                                                EachEndPointGrp.EPBelreliaProgressText = "Success";
                                                
                                            }
                                        }
                                    }
                                    else
                                    {
                                        EachEndPointGrp.EPBelreliaIsExecuting = false;
                                        EachEndPointGrp.EPBelreliaIsAppliedError = true;
                                        EachEndPointGrp.EPBelreliaProgressText = "EMA Task Sequence Creation Failed , please check logs for more info";
                                        break;

                                    }
                                }
                                else
                                {
                                    EachEndPointGrp.EPBelreliaIsExecuting = false;
                                    EachEndPointGrp.EPBelreliaIsAppliedError = true;
                                    EachEndPointGrp.EPBelreliaProgressText = "EMA Package Creation Failed , please check logs for more info";
                                    break;
                                }
                                   }
                                
                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        // Any exception thrown in the try marks only this group as failed, for
                        // example an unknown OS type or a null tenant user selection rethrown by
                        // Invoke. The loop then goes on to the next group.
                        EachEndPointGrp.EPBelreliaIsExecuting = false;
                        EachEndPointGrp.EPBelreliaIsAppliedError = true;
                        EachEndPointGrp.EPBelreliaProgressText = "Exception :" + ex.Message;

                    }
                }
            }
            // Runs after all groups, because each group's errors are caught inside the loop.
            Dispatcher.Invoke(new Action(() =>
            {
                RpEMAConfigurationView_Progressbar_downloadAgentFiles.Visibility = Visibility.Collapsed;
            }));

        }
        /// <summary>
        /// Create temp folder
        /// </summary>
        /// <param name="dirname"></param>
        /// <returns>temp folder location</returns>
        public string fn_CreateTempFolder(string dirname)
        {
            string tempFolder = System.IO.Path.GetTempPath();
            // CreateDirectory does nothing if the folder already exists, so a repeated group and
            // architecture reuses the same folder.
            Directory.CreateDirectory(tempFolder + "\\" + dirname);
            if (Directory.Exists(tempFolder + "\\" + dirname))
            {
                // The new folder's permissions are adjusted through DirectoryUtilities before any
                // files are downloaded into it.
                DirectoryUtilities.ProtectDirectoryFromInheritance(tempFolder + "\\" + dirname);
                DirectoryUtilities.RemoveBuiltinUsersGroupPermissionsFromDirectory(tempFolder + "\\" + dirname);
            }
            // The returned path ends with a backslash after dirname, and callers pass it straight
            // on as the download and package location.
            return tempFolder + "\\" + dirname + "\\";
        }
        private void Torritix_GetTenantButton_Click(object sender, RoutedEventArgs e)
        {
            // Only clears the inline message. No tenant lookup happens here.
            RpEMAConfigurationView_InlineMessageBox_GetEndPointInfo.Message = "";
        }
    }
}
