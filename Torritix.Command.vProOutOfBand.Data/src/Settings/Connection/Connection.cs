/*
 * Holds the settings for reaching a machine's management interface: WS-Man user and password,
 * Kerberos and TLS switches, a Windows user and password, and an address. It also builds a WS-Man
 * client from explicit arguments. Both passwords are stored only in the form
 * Cryptor.ProtectPassword returns. The plain-text properties convert on every get and set, while
 * the Encrypted properties read and write the stored form unchanged.
 */
using System;
using Torritix.CommonFramework.Logging;
using Intel.Management.Wsman;
using Torritix.Command.vProOutOfBand.Utils.Encryption;
using System.Security;
using ServiceContracts.Security;

namespace Torritix.Command.vProOutOfBand.Data.Settings.Connection
{
    public class Connection
    {
        #region Private Fields

        // Holds the corresponding encrypted value of Password
        private string _password;

        // Holds the corresponding encrypted value of WinPassword
        private SecureString _secureWinPassword;

        #endregion

        #region Public Properties
        public string Username { get; set; }

        /// <summary>
        /// Each read calls Cryptor.UnprotectPassword on the stored form, and each write stores what
        /// Cryptor.ProtectPassword returns.
        /// </summary>
        public string Password
        {
            get
            {
                return Cryptor.UnprotectPassword(_password);
            }

            set
            {
                _password = Cryptor.ProtectPassword(value);
            }
        }

        /// <summary>
        /// Reads or replaces the stored form without calling Cryptor, so a value set here must
        /// already be protected.
        /// </summary>
        public string PasswordEncrypted
        {
            get { return _password; }
            set { _password = value; }
        }

        public bool Kerberos { get; set; }

        public bool Tls { get; set; }

        public string WinUsername { get; set; }

        /// <summary>
        /// The getter returns an empty SecureString when nothing or an empty value is stored;
        /// otherwise it unprotects the stored form into a new SecureString. The setter stores an
        /// empty SecureString for null or empty input without protecting it, and otherwise protects
        /// the plain text.
        /// </summary>
        public SecureString SecureWinPassword
        {
            get
            {
                if (this._secureWinPassword == null || this._secureWinPassword.Length == 0)
                {
                    return (string.Empty).ToSecureString();
                }
                else
                {
                    return Cryptor.UnprotectPassword(this._secureWinPassword.ToUnsecureString()).ToSecureString();
                }
            }

            set
            {
                if (value == null || value.Length == 0)
                {
                    this._secureWinPassword = (string.Empty).ToSecureString();
                    return;
                }                
                this._secureWinPassword = Cryptor.ProtectPassword(value.ToUnsecureString()).ToSecureString();
            }
        }

        /// <summary>
        /// Exposes the stored protected Windows password as a plain string; the getter relies on
        /// _secureWinPassword being set, which both constructors do through SecureWinPassword.
        /// </summary>
        public string WinPasswordEncrypted
        {
            get { return _secureWinPassword.ToUnsecureString(); }
            set { _secureWinPassword = value.ToSecureString(); }
        }
        
        public string NetworkAddress { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Password goes through its setter, so _password holds whatever ProtectPassword returns
        /// for empty text.
        /// </summary>
        public Connection()
        {
            this.Username = string.Empty;
            this.Password = string.Empty;
            this.Kerberos = false;
            this.Tls = false;
            this.WinUsername = string.Empty;
            //Since we are initializing secure string with empty value, 
            //NO need to call ProtectPassword. 
            this.SecureWinPassword = string.Empty.ToSecureString();
            this.NetworkAddress = string.Empty;
        }

        /// <summary>
        /// Copies through the plain-text properties, so each password is unprotected from the
        /// source and protected again for this instance; a null source throws.
        /// </summary>
        public Connection(Connection connection)
        {
            this.Username = connection.Username;
            this.Password = connection.Password;
            this.Kerberos = connection.Kerberos;
            this.Tls = connection.Tls;
            this.WinUsername = connection.WinUsername;
            this.SecureWinPassword = connection.SecureWinPassword;
            this.NetworkAddress = connection.NetworkAddress;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Omits both passwords and their stored forms.
        /// </summary>
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "Username: " + Username + Log.STR_DELIM +
                "Kerberos: " + Kerberos + Log.STR_DELIM +
                "Tls: " + Tls + Log.STR_DELIM +
                "WinUsername: " + WinUsername + Log.STR_DELIM +
                "NetworkAddress: " + NetworkAddress + 
                Log.CLASS_END;
        }

        /// <summary>
        /// Builds a WS-Man client from the arguments alone and does not read this instance's
        /// properties. TLS selects https on port 16993, otherwise http on 16992, which are the
        /// Intel AMT WS-Man ports. Kerberos selects Negotiate authentication, otherwise Digest. Any
        /// exception during setup is logged at DEBUG and rethrown.
        /// </summary>
        public IWsmanConnection CreateConnection(string hostName, string username, string password, Boolean isTLS, Boolean isKerberos)
        {
            IWsmanConnection client = null;

            try
            {
                client = new WsmanConnection();
                client.Options.Timeout = 70000;
                Log.Write(LogLevelEnum.DEBUG, "CONNT-CCN2", "Object wsmanClient is created.");
                string URL = null;
                if (isTLS)
                {
                    URL = "https://" + hostName + ":16993/wsman";
                }
                else
                {
                    URL = "http://" + hostName + ":16992/wsman";
                }

                client.Address = URL;
                client.Username = username;
                client.Password = password;
                if (isKerberos)
                {
                    client.AuthenticationScheme = "Negotiate";
                }
                else
                {
                    client.AuthenticationScheme = "Digest";
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.DEBUG, "CONNT-CCN3", "Exception occured.{0}" + ex.Message);
                throw ex;
            }

            Log.Write(LogLevelEnum.DEBUG, "CONNT-CCN1", "Success creating connection ");
            return client;
        }
        #endregion

    }
}
