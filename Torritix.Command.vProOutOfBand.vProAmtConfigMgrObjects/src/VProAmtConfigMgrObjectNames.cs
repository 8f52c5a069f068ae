/*
 * Builds and recognizes versioned ConfigMgr object names: the plain base name stands for version
 * 1, and "base vN" stands for any other version. ConstructVProObjectName produces these names, and
 * the other methods accept either an exact match on the base name or a regex match on "base vN". A
 * name built for version 3 therefore parses back to 3. The class holds no state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using System.Text.RegularExpressions;

using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    internal class VProAmtConfigMgrObjectNames
    {
        /// <summary>
        /// For example, ("EMA-HOST1-Win-Package", 1) returns the base name unchanged and version 2
        /// returns "EMA-HOST1-Win-Package v2". Any value other than 1, including 0 or a negative
        /// number, gets a suffix such as " v0".
        /// </summary>
        internal string ConstructVProObjectName(string baseName, int version)
        {
            if (version == 1)
            {
                return baseName;
            }

            return String.Format("{0} v{1}", baseName, version);
        }

        /// <summary>
        /// An exact match on the base name counts before the regex is built. Otherwise the names
        /// are scanned in order and the first regex match returns true, and an empty list returns
        /// false.
        /// </summary>
        internal bool DoAnyNamesMeetVProAmtObjectsNamingConvention(List<string> names, string baseName)
        {
            if (names.Contains(baseName))
            {
                return true;
            }

            Regex pattern = CreateVProAmtObjectNamesPattern(baseName);

            foreach (string name in names)
            {
                if (pattern.IsMatch(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps the input order. The pattern is built before the loop, so a null baseName throws
        /// ArgumentNullException even when the list is empty.
        /// </summary>
        internal List<String> GetListOfNamesThatMeetVProAmtObjectsNamingConvention(List<string> names, string baseName)
        {
            List<string> listOfAmtObjectNames = new List<string>();

            Regex pattern = CreateVProAmtObjectNamesPattern(baseName);

            foreach (string name in names)
            {
                if (name.Equals(baseName))
                {
                    listOfAmtObjectNames.Add(name);
                    continue;
                }

                if (pattern.IsMatch(name))
                {
                    listOfAmtObjectNames.Add(name);
                    continue;
                }
            }

            return listOfAmtObjectNames;
        }

        /// <summary>
        /// For example, baseName "Pkg" and name "Pkg v12" match, and Substring(3 + 2) skips the
        /// space and the "v" to give "12". TryParse can still fail when the digits overflow Int32,
        /// for example "Pkg v99999999999", which leads to the second ArgumentException.
        /// </summary>
        internal int ParseVersionNumberOutOfVProAmtObjectName(string name, string baseName)
        {
            if (name.Equals(baseName))
            {
                return 1;
            }

            if (!CreateVProAmtObjectNamesPattern(baseName).IsMatch(name))
            {
                String errorMsg = "A vPro-AMT object name string does not follow the expected naming convention. Cannot parse a numeric " +
                                    "version value out of the string. Object name is: " + name;

                Log.Write(LogLevelEnum.Error, "VPACMON-PVNOOVPAON01", "Error: " + errorMsg);

                throw new ArgumentException(errorMsg, "name");
            }

            Int32 version;
            if (!Int32.TryParse(name.Substring(baseName.Length + 2), out version))
            {
                String errorMsg = "Failed to parse a numeric version value out of a vPro-AMT object name. Object name is: " + name;

                Log.Write(LogLevelEnum.Error, "VPACMON-PVNOOVPAON02", "Error: " + errorMsg);

                throw new ArgumentException(errorMsg, "name");
            }

            return version;
        }

        private Regex CreateVProAmtObjectNamesPattern(string baseName)
        {
            if (baseName == null)
            {
                Log.Write(LogLevelEnum.Error, "VPACMON-CVPAONP01", "Error: The \"baseName\" input argument is null.");

                throw new ArgumentNullException("baseName");
            }

            // Anchored at both ends, so "base v2 extra" and "base v" do not match. Exactly one
            // space, then "v", then one or more ASCII digits are required.
            return new Regex(@"^" + baseName + @"[ ]v[0-9]+$");
        }
    }
}
