/*
 * Hosts a dialog in the console host that runs the WinPE runtime permission check when it loads,
 * prints the result and closes. The tests run it for the current Windows user holding a site role
 * with and without Full Administrator. Admins adds an SMS_Admin class to the site repository
 * naming that user with one role.
 */
using System;
using System.Security.Principal;
using Microsoft.ConfigurationManagement.AdminConsole;
using Torritix.CommandIntegrationSuite.UiCommon;
using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// A console feature that builds boot images checks, when it loads, that its user is an
    /// operating system administrator and a Configuration Manager Full Administrator (as the
    /// driver library import does), and closes when not.
    /// </summary>
    public class WinPEFeatureDialog : SmsCustomDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In the refused case the tests expect a RuntimePermissionsForm, whose label they name
            // and whose Cancel they press before the check returns.
            bool permitted = new RuntimePermissionsValidator("WinPE feature", "Error launching the WinPE feature: {0}").CheckRuntimeWinPEPermissions();
            // Printed so that the tests can read the outcome from the host's output; the dialog
            // then closes so the host can exit.
            System.Console.WriteLine("WinPE feature permitted: " + permitted);
            Close();
        }
    }

    public class PermissionTests
    {
        private const string Feature = "Console.Tests.WinPEFeatureDialog";

        /// <summary>
        /// The logon name is the current identity, so the permission check finds this user among
        /// the site's admins.
        /// </summary>
        private static string Admins(string role) => @",
    ""SMS_Admin"": { ""properties"": { ""LogonName"": ""string"", ""RoleNames"": ""string[]"", ""IsGroup"": ""boolean"" },
      ""instances"": [ { ""AdminID"": 1, ""LogonName"": """ + WindowsIdentity.GetCurrent().Name + @""", ""RoleNames"": [ """ + role + @""" ], ""IsGroup"": false } ] }";

        [Fact]
        public void AUserWithoutTheFullAdministratorRoleIsToldSoAndTheFeatureDoesNotStart()
        {
            using (var site = new ConsoleSite(Admins("Read-only Analyst")))
            {
                site.RunConsole("Console.Tests.dll", Feature, "--do", "RuntimePermissionsForm.permissionsTextLabel?", "--do", "RuntimePermissionsForm.cancelButton");

                Assert.Contains("'Full Administrator' security role", site.Output);
                Assert.Contains("WinPE feature permitted: False", site.Output);
            }
        }

        [Fact]
        public void AFullAdministratorStartsTheFeature()
        {
            using (var site = new ConsoleSite(Admins("Full Administrator")))
            {
                site.RunConsole("Console.Tests.dll", Feature);

                Assert.Contains("WinPE feature permitted: True", site.Output);
            }
        }
    }
}
