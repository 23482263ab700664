/*
 * Tests the add-in module by connecting it to a fake Outlook application with a chosen
 * userSetting.json, then checking the ribbon controls it builds, what their clicks write to the
 * log, how settings reload, and its registry entries. Each test gets a fresh module and temp
 * folder, and Dispose deletes both.
 */
using System;
using System.IO;
using System.Linq;
using AddinExpress.MSO;
using ElreNo.BusinessLogic;
using Microsoft.Win32;
using Xunit;

namespace ElreNo.Tests
{
    public class AddinModuleTests : IDisposable
    {
        private class OutlookApplication : Microsoft.Office.Interop.Outlook._Application { }

        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly AddinModule _module = new AddinModule();

        public AddinModuleTests()
        {
            // XDG_CONFIG_HOME points at a fresh temp folder before SettingsFolder is read. Where
            // the application-data path follows that variable, each test gets its own settings
            // file and log.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);
            Directory.CreateDirectory(DavSettings.SettingsFolder);
            // Replaces the static settings so urls and the caption from an earlier test don't
            // carry over; a new Settings has no urls and the caption "Search1 OWS".
            AddinModule._settings = new Settings();
        }

        public void Dispose()
        {
            _module.Dispose();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// With null json no file is written, so the module connects with no settings file at all.
        /// </summary>
        private OutlookApplication Load(string json)
        {
            var app = new OutlookApplication();
            if (json != null)
            {
                File.WriteAllText(DavSettings.SettingsFile, json);
            }
            _module.OnConnection(app);
            return app;
        }

        private T Control<T>() where T : ADXRibbonControl
        {
            // Returns the first component of type T. For ADXRibbonButton the tests treat it as the
            // large button.
            return _module.GetContainer().Components.OfType<T>().First();
        }

        private static string Log()
        {
            // FileShare.ReadWrite lets the read share the log with a trace listener that still has
            // it open for writing.
            using (var reader = new StreamReader(new FileStream(BusinessLogic.Debug.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void LabelledUrlsFillTheMenuInOrder_AndAClickedItemOpensItsUrl_UntilUnloaded()
        {
            // URL2 has no label, so only A and C become menu items. Their ids are numbered 0 and 1
            // by item, not by url number.
            OutlookApplication app = Load("{\"URL1\":\"http://a\",\"LABLE1\":\"A\",\"URL2\":\"http://b\",\"URL3\":\"http://c\",\"LABLE3\":\"C\",\"RIBBUTTON\":\"Find\"}");

            Assert.Same(_module, AddinModule.CurrentInstance);
            Assert.Same(app, _module.OutlookApp);
            ADXRibbonMenu menu = Control<ADXRibbonMenu>();
            Assert.True(menu.Visible);
            // With more than one item the menu shows and the large button is hidden; test two
            // covers the single-url case.
            Assert.False(Control<ADXRibbonButton>().Visible);
            Assert.Equal("Find", menu.Caption);
            Assert.Equal("Find", Control<ADXRibbonButton>().Caption);
            var items = menu.Controls.Cast<ADXRibbonButton>().ToList();
            Assert.Equal(new[] { "A", "C" }, items.Select(b => b.Caption));
            Assert.Equal(new[] { "http://a", "http://c" }, items.Select(b => b.SuperTip));
            Assert.Equal(new[] { "adxRibbonBtnDymUrl_0", "adxRibbonBtnDymUrl_1" }, items.Select(b => b.Id));

            items[1].Click();
            // The click is seen to reach the url-opening code through the error it logs.
            Assert.Contains("Error in LoadIEWindow()", Log());

            _module.OnDisconnection();
            _module.Dispose();
            // After unloading and disposal the container holds no controls, and the dynamic items
            // are sited nowhere.
            Assert.Empty(_module.GetContainer().Components);
            Assert.Null(items[1].Site);
        }

        [Fact]
        public void OneUrlShowsTheLargeButton_WhoseClickOpensIt()
        {
            Load("{\"URL1\":\"http://a\",\"LABLE1\":\"A\"}");

            Assert.True(Control<ADXRibbonButton>().Visible);
            Assert.False(Control<ADXRibbonMenu>().Visible);
            Control<ADXRibbonButton>().Click();
            Assert.Contains("Error in LoadIEWindow()", Log());
        }

        [Fact]
        public void NoSettingsFileGivesAnEmptyMenu_AndTheLargeButtonLogsItsError()
        {
            Load(null);

            ADXRibbonMenu menu = Control<ADXRibbonMenu>();
            Assert.True(menu.Visible);
            Assert.Empty(menu.Controls);
            Assert.Equal("Search1 OWS", menu.Caption);
            // The failed read of the missing file is logged with the file's name.
            Assert.Contains("userSetting.json", Log());
            Control<ADXRibbonButton>().Click();
            Assert.Contains("Error in adxRibSearchEMCArchive_OnClick", Log());
            Assert.DoesNotContain("LoadIEWindow", Log());
        }

        [Fact]
        public void LoadingSettingsAgainReplacesThem_AndAnUnreadableFileLeavesNone()
        {
            Load("{\"URL1\":\"http://a\"}");
            File.WriteAllText(DavSettings.SettingsFile, "x");

            // The file now holds "x", which isn't JSON, so reloading drops the URL1 loaded at
            // connection.
            DavSettings.LoadDavSettings();

            Assert.Null(DavSettings.GetDavValue("URL1"));
            Assert.Contains("error in LoadDavSettings()", Log());
        }

        [Fact]
        public void RegisteringRecordsTheAddinForOutlook_AndUnregisteringRemovesIt()
        {
            // The expected key name is the ProgId formed from the namespace and class name. The
            // test looks for it under the local machine, so the module is expected to register for
            // all users.
            const string key = ADXAddinModule.AddinsKey + "ElreNo.AddinModule";

            AddinModule.AddinRegister(typeof(AddinModule));
            using (RegistryKey registration = Registry.LocalMachine.OpenSubKey(key))
            {
                Assert.Equal("Search1 OWS Plugin", registration.GetValue("FriendlyName"));
                Assert.Equal(3, registration.GetValue("LoadBehavior"));
            }
            AddinModule.AddinUnregister(typeof(AddinModule));
            Assert.Null(Registry.LocalMachine.OpenSubKey(key));
        }
    }
}
