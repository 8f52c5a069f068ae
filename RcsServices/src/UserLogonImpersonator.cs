/*
 * Runs code under another Windows account: the constructor logs the user on with a password,
 * duplicates the resulting token and impersonates it on the current thread, and Dispose reverts to
 * the previous identity, so the type is meant for a using block. Any failing Win32 call throws a
 * Win32Exception carrying the last error code, and both native token handles are closed whether
 * impersonation starts or fails.
 */
namespace RcsServices
{
    using ServiceContracts.Security;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Principal;

    /// <summary>
    /// Impersonates a user
    /// </summary>
    public class UserLogonImpersonator : IDisposable
    {
        /// <summary>
        /// Returns nonzero on success and writes the new logon token into phToken.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int LogonUser(
            string lpszUserName,
            string lpszDomain,
            string lpszPassword,
            int dwLogonType,
            int dwLogonProvider,
            ref IntPtr phToken);

        /// <summary>
        /// Returns nonzero on success; the second argument is the impersonation level of the copied
        /// token.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int DuplicateToken(
            IntPtr hToken,
            int impersonationLevel,
            ref IntPtr hNewToken);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool RevertToSelf();

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// LOGON_INTERACTIVE is also passed to DuplicateToken as the impersonation level, so
        /// changing it affects both calls.
        /// </summary>
        private const int LOGON_INTERACTIVE = 2;
        private const int PROVIDER_DEFAULT = 0;

        /// <summary>
        /// Stays null if the constructor throws, so Dispose then does nothing.
        /// </summary>
        private WindowsImpersonationContext _impersonationContext;

        /// <summary>
        /// Constructor. Starts the impersonation with the given credentials.
        /// </summary>
        /// <param name="userName">User to impersonate.</param>
        /// <param name="domainName">Domain of the user.</param>
        /// <param name="password">The user's password.</param>
        public UserLogonImpersonator(string userName, string domainName, SecureString password)
        {
            ImpersonateValidUser(userName, domainName, password);
        }

        /// <summary>
        /// Stops the impersonation.
        /// </summary>
        public void Dispose()
        {
            UndoImpersonation();
        }

        private void ImpersonateValidUser(string userName, string domainName, SecureString password)
        {
            IntPtr logonToken = IntPtr.Zero;
            IntPtr impersonationToken = IntPtr.Zero;

            // RevertToSelf first drops any impersonation already active on the thread, so
            // LogonUser runs under the process identity.
            try
            {
                // revert before impersonating
                if (!RevertToSelf())
                    throw new Win32Exception(Marshal.GetLastWin32Error());

                // The SecureString is converted to a plain string because LogonUser takes a plain
                // string password.
                if (LogonUser(
                    userName,
                    domainName,
                    password.ToUnsecureString(),
                    LOGON_INTERACTIVE,
                    PROVIDER_DEFAULT,
                    ref logonToken) != 0)
                {
                    CreateImpersonationContext(logonToken, ref impersonationToken);
                }
                else
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                // Runs on both success and failure; handles still at IntPtr.Zero are skipped.
                CloseTokens(logonToken, impersonationToken);
            }
        }

        private void CloseTokens(IntPtr logonToken, IntPtr impersonationToken)
        {
            if (logonToken != IntPtr.Zero)
            {
                CloseHandle(logonToken);
            }

            if (impersonationToken != IntPtr.Zero)
            {
                CloseHandle(impersonationToken);
            }
        }

        private void CreateImpersonationContext(IntPtr logonToken, ref IntPtr impersonationToken)
        {
            var winIdentity = default(WindowsIdentity);

            // On failure the exception propagates through ImpersonateValidUser, whose finally
            // still closes the logon token.
            if (DuplicateToken(logonToken, LOGON_INTERACTIVE, ref impersonationToken) != 0)
            {
                winIdentity = new WindowsIdentity(impersonationToken);
                
                _impersonationContext = winIdentity.Impersonate();
            }
            else
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Returns the thread to the identity it had when impersonation began.
        /// </summary>
        private void UndoImpersonation()
        {
            if (_impersonationContext != null)
            {
                _impersonationContext.Undo();
            }
        }
    }
}
