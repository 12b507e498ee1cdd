using System;
using System.Configuration;
using System.Reflection;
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
            config.AppSettings.Settings[key].Value = value;
            config.Save();
            object configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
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
                SetAppSetting("ProductCheckCount", "abc");
                FirstLoadLst.getProCount();
                Assert.Equal(200, FirstLoadLst.proCount);
            }
            finally
            {
                SetAppSetting("ProductCheckCount", "200");
            }
        }
    }
}
