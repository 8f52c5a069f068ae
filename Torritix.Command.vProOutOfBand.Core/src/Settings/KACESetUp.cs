/*
 * Saves and reads KACE server settings through the shared storage. Save packs the server name,
 * username and SecureString password into a dictionary keyed by KACESettingsName member names and
 * hands it to storage. Both methods log any exception and return false or null instead of
 * throwing.
 */
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.Security;

namespace Torritix.Command.vProOutOfBand.Core.Settings
{
    public class KACESetUp
    {
        public bool Save(string kaceServerName, string userName, SecureString securePassword)
        {
            try
            {
                IStorage storage = StorageFacade.GetStorage();
                Dictionary<string, object> kaceSettings = new Dictionary<string, object>();
                // Each key is the enum member name as a string; for example, Server.ToString()
                // gives "Server".
                kaceSettings.Add(KACESettingsName.Server.ToString(), kaceServerName);
                kaceSettings.Add(KACESettingsName.Username.ToString(), userName);
                kaceSettings.Add(KACESettingsName.Password.ToString(), securePassword);
                return storage.SetKACESettings(kaceSettings);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, e, "KSU-SAVE01");
                return false;
            }
        }

        public KACESettings GetKaceSettings()
        {
            try
            {
                return StorageFacade.GetStorage().GetKACESettings();
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, e, "KSU-GET01");
                // A null result means the read failed, so callers must check it before use.
                return null;
            }
        }
    }
}
