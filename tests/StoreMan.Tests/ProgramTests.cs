/*
 * Checks two start-up helpers. FirstLoadLst.getProCount reads ProductCheckCount from appSettings,
 * and StartAppliction.StartProcess launches the updater with the client path and the version.
 * SetAppSetting rewrites the test host's config file and drops the cached configuration, so the
 * next read sees the new value. Each test restores what it changed in finally, and the assembly
 * attribute keeps tests sequential because they share that file, the working directory and static
 * FirstLoadLst fields.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

// Tests share the database, the stand-in and the test host's config file: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StoreMan.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Changes an appSettings value of the running test host in memory (Mono's configuration system:
        /// AppSettings is rebuilt from this section on every read).
        /// </summary>
        internal static void SetAppSetting(string key, string value)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            // The key must already exist in the config file: the indexer gives null for an unknown
            // key, and setting Value on it then throws.
            config.AppSettings.Settings[key].Value = value;
            config.Save();
            object configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Clears the private cached configuration object so the saved file is loaded again on
            // the next appSettings read.
            configSystem.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(configSystem, null);
        }

        [Fact]
        public void ProCountComesFromProductCheckCount()
        {
            try
            {
                SetAppSetting("ProductCheckCount", "350");
                FirstLoadLst.getProCount();
                Assert.Equal(350, FirstLoadLst.proCount);
                // A value that isn't a number falls back to 200, the same value the finally block
                // writes back for the tests that follow.
                SetAppSetting("ProductCheckCount", "abc");
                FirstLoadLst.getProCount();
                Assert.Equal(200, FirstLoadLst.proCount);
            }
            finally
            {
                SetAppSetting("ProductCheckCount", "200");
            }
        }

        [Fact]
        public void StartProcess_GivesTheUpdaterAPathWithSpacesAsOneArgument()
        {
            // The updater, started from the working directory, writes the arguments it gets one per line.
            string dir = Path.Combine(Path.GetTempPath(), "StartProcess-" + Guid.NewGuid().ToString("N"));
            string cwd = Directory.GetCurrentDirectory();
            string version = FirstLoadLst.version;
            Directory.CreateDirectory(Path.Combine(dir, "XmlConfig"));
            File.WriteAllText(Path.Combine(dir, "XmlConfig", "ver.xml"), "<root><ver>1.2.3</ver></root>");
            string updater = Path.Combine(dir, "StoreMan.Update.exe");
            // The script writes args.tmp and renames it, so args.txt only appears once every
            // argument is in it and the polling loop below never reads a half-written file.
            File.WriteAllText(updater, "#!/bin/sh\nfor a in \"$@\"; do echo \"$a\"; done > args.tmp && mv args.tmp args.txt\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + updater + "\"").WaitForExit();
            try
            {
                Directory.SetCurrentDirectory(dir);
                Assert.True(StartAppliction.StartProcess(Path.Combine(dir, "Store Man", "StoreMan.exe")));
                string args = Path.Combine(dir, "args.txt");
                // Waits at most 100 × 100 ms, about ten seconds, for the process that was started
                // in the background.
                for (int i = 0; i < 100 && !File.Exists(args); i++) Thread.Sleep(100);
                // The "Store Man" folder puts a space in the path, and it must arrive as one
                // argument, followed by the version that StartProcess took from XmlConfig/ver.xml
                // in the working directory.
                Assert.Equal(new[] { Path.Combine(dir, "Store Man", "StoreMan.exe"), "1.2.3" }, File.ReadAllLines(args));
                Assert.Equal("1.2.3", FirstLoadLst.version);
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                FirstLoadLst.version = version;
                Directory.Delete(dir, true);
            }
        }
    }
}
