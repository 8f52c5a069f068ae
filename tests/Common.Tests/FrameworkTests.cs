/*
 * Checks two shared helpers against real resources: the static logger's level filter, writing to a
 * temp folder, and the registry wrapper's write, read, default and delete behaviour under a unique
 * current-user key.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Registry;
using Xunit;

namespace Common.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void LogKeepsEntriesAtOrAboveTheConfiguredLevelAndDropsTheRest()
        {
            string folder = Path.Combine(Path.GetTempPath(), "logtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Log is static, so these settings remain in force for anything in the process that
            // logs later.
            Log.LogLocation = folder;
            Log.LogFileName = "test.log";
            Log.LogLevel = LogLevelEnum.Normal;

            Log.Write(LogLevelEnum.Error, "T-01", "an error entry");
            Log.Write(LogLevelEnum.WARN, "T-02", "a warning entry");
            Log.Write(LogLevelEnum.Information, "T-03", "an info entry");
            Log.Write(LogLevelEnum.Verbose, "T-04", "a verbose entry");
            Log.Write(LogLevelEnum.TRACE, "T-05", "a trace entry");
            // At Normal, the error, warning and information entries are kept, and the verbose,
            // trace and none entries are dropped.
            Log.Write(LogLevelEnum.NONE, "T-06", "a none entry");

            string text = File.ReadAllText(Path.Combine(folder, "test.log"));
            Assert.Contains("T-01: an error entry", text);
            Assert.Contains("T-02: a warning entry", text);
            Assert.Contains("T-03: an info entry", text);
            Assert.DoesNotContain("T-04", text);
            Assert.DoesNotContain("T-05", text);
            Assert.DoesNotContain("T-06", text);

            // A level change applies from the next write: Warning is dropped under Error, and
            // Detailed is kept under Debug.
            Log.LogLevel = LogLevelEnum.Error;
            Log.Write(LogLevelEnum.Warning, "T-07", "dropped below error");
            Log.LogLevel = LogLevelEnum.Debug;
            Log.Write(LogLevelEnum.Detailed, "T-08", "kept at debug");
            text = File.ReadAllText(Path.Combine(folder, "test.log"));
            Assert.DoesNotContain("T-07", text);
            Assert.Contains("T-08: kept at debug", text);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RegistryHelperWritesAndReadsBackAndGivesTheDefaultWhenMissing()
        {
            var registry = new SystemRegistry();
            string key = @"HKEY_CURRENT_USER\Software\TorritixTests\" + Guid.NewGuid().ToString("N");
            // Here the last path segment is the value name; the next call passes the key and the
            // value name separately.
            registry.SetRegValue(key + @"\Name", "value one", RegistryValueKind.String);
            registry.SetRegValue(key, "Count", 7, RegistryValueKind.DWord);

            Assert.Equal("value one", registry.GetRegValue(key + @"\Name"));
            Assert.Equal(7, registry.GetRegValue(key, "Count", 0));
            Assert.Equal("fallback", registry.GetRegValue(key + @"\Missing", "fallback"));
            // There is no separator before Absent, so this names a sibling key that does not
            // exist, and the default is returned for a missing key just as for a missing value.
            Assert.Equal("fallback", registry.GetRegValue(key + @"Absent\Name", "fallback"));
            // Deletes the key and its values, then confirms it is gone.
            registry.DeleteRegKey(key);
            Assert.False(registry.RegKeyExists(key));
        }
    }
}
