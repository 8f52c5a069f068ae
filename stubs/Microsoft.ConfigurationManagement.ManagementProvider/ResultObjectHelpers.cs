// Stand-in for the ConfigMgr SDK (Microsoft.ConfigurationManagement.ManagementProvider): helpers on
// provider values. A NAL path reads ["Display=\\SERVER\"]MSWNET:["SMS_SITE=ABC"]\\SERVER\SHARE\.
using System;
using System.Text.RegularExpressions;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public static partial class ResultObjectHelpers
    {
        /// <summary>Splits a NAL path into its network type, site code, server name and share.</summary>
        public static void DecodeNalPath(ConnectionManagerBase connection, string nalPath, out string networkType, out string siteCode, out string serverName, out string shareName)
        {
            if (string.IsNullOrEmpty(nalPath))
            {
                throw new ArgumentException("The NAL path is empty.", nameof(nalPath));
            }
            Match match = Regex.Match(nalPath, @"^(\[""[^""]*""\])?(?<type>[^:\[]+):(\[""SMS_SITE=(?<site>[^""]*)""\])?\\\\(?<server>[^\\]+)\\?(?<share>[^\\]*)", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new SmsException("The NAL path '" + nalPath + "' cannot be read.");
            }
            networkType = match.Groups["type"].Value;
            siteCode = match.Groups["site"].Value;
            serverName = match.Groups["server"].Value;
            shareName = match.Groups["share"].Value;
        }
    }
}
