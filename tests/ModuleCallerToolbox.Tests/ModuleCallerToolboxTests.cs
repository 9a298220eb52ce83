/*
 * Runs the module-service client classes against a ModuleServiceHost started in-process, which
 * answers from JSON files under a data folder and records the requests that send data. One test
 * makes LicenseService read the service address from an application .config inside a separate
 * AppDomain. One calls each client and checks both the answers and the recorded writes. One serves
 * a reduced copy of the data folder to show how failures reach the caller, and Dispose stops the
 * host and deletes that copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using ModuleCallerToolbox.Entities.Models;
using ModuleService;
using Xunit;

namespace ModuleCallerToolbox.Tests
{
    /// <summary>
    /// Runs the services against the module-service stand-in, started in-process on a free port of 127.0.0.1.
    /// </summary>
    public class ModuleCallerToolboxTests : IDisposable
    {
        /// <summary>
        /// The folder is found next to the test assembly, so the path does not depend on the
        /// working directory.
        /// </summary>
        private static readonly string DataFolder =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModuleServiceData");

        /// <summary>
        /// Port 0 lets the host choose a free port, and BaseAddress reports it. The field is not
        /// readonly because the error test replaces the host.
        /// </summary>
        private ModuleServiceHost _host = new ModuleServiceHost(0, DataFolder);
        /// <summary>
        /// Only the error test sets this; otherwise it stays null and Dispose deletes nothing.
        /// </summary>
        private string _copiedData;

        public void Dispose()
        {
            _host.Dispose();
            if (_copiedData != null)
                Directory.Delete(_copiedData, true);
        }

        [Fact]
        public void LicenceCheck_BothProgramCodesAreRefusedByTheServiceOfTheSetting()
        {
            // The program passes no base address: the setting ModuleServiceUrl of its .config points the
            // service at this machine. The check runs in a domain whose .config holds that setting.
            var config = Path.GetTempFileName();
            // The .config holds only the ModuleServiceUrl setting, pointing at this test's host.
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings>" +
                                      $"<add key=\"ModuleServiceUrl\" value=\"{_host.BaseAddress}\" />" +
                                      "</appSettings></configuration>");
            // A domain takes its .config from its setup, so a new domain gives LicenseService this
            // setting without touching the test's own .config. ApplicationBase stays the test
            // folder so the assemblies still load.
            var domain = AppDomain.CreateDomain("Program", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config
            });
            try
            {
                // A static method is passed, and its results come back through SetData and GetData
                // as strings that can cross the domain boundary.
                domain.DoCallBack(CheckLicenceAsTheProgram);

                Assert.Equal(_host.BaseAddress, domain.GetData("BaseAddress"));
                // Both program codes come back invalid with no properties.
                Assert.Equal("False, 0 properties", domain.GetData("42010"));
                Assert.Equal("False, 0 properties", domain.GetData("42020"));
            }
            finally
            {
                // Unloading and deleting sit in finally, so they run even when an assertion fails.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        private static void CheckLicenceAsTheProgram()
        {
            // No base address is passed, so ls.BaseAddress has to come from the domain's setting.
            var ls = new LicenseService("YOUR_APP_ID", "Spring", "YOUR_APP_KEY", 1234, "DEB12345");
            AppDomain.CurrentDomain.SetData("BaseAddress", ls.BaseAddress);
            foreach (var programCode in new[] { 42010, 42020 })
            {
                // Result blocks on the async call, so any failure would surface wrapped in an
                // AggregateException.
                var result = ls.IsLicenseValidV4(programCode, false, true, "1.0.0.0").Result;
                AppDomain.CurrentDomain.SetData(programCode.ToString(),
                    $"{result.IsValid}, {result.Properties.Count()} properties");
            }
        }

        [Fact]
        public void Services_ReadAndSendTheDataOfTheModuleService()
        {
            var address = _host.BaseAddress;

            var downloads = new DownloadService("api", "client", "secret", address);
            // The counts come from the host's JSON data: two downloads here, and two news items
            // and two plugins below.
            Assert.Equal(2, downloads.GetDownloads().Result.Count());
            Assert.NotNull(downloads.GetProgramDownloadByProgramCodeAndInterfaceName(42010, "BankAfstemning").Result);

            var site = new DownloadSiteService("api", "client", "secret", address);
            Assert.Equal(2, site.HentNyheder().Result.Count());
            Assert.True(site.GemNotifikationer(new NotifikationInfo()).Result.Result);

            var plugins = new DaTechPluginsService("api", "client", "secret", 1234, "DEB12345", address);
            Assert.NotNull(plugins.GetPlugin(42010).Result);
            Assert.Equal(2, plugins.GetAllPlugins().Result.Count());

            var pluginLog = new PluginLogService("api", "client", "secret", 1234, "DEB12345", address);
            // The plugin log entries come back in stored order, the first valid and the second
            // not.
            Assert.Equal(new[] { true, false },
                pluginLog.GetPluginLog(new DateTime(2024, 1, 1), new DateTime(2024, 2, 1)).Result.Select(l => l.Valid));
            Assert.True(pluginLog.SimplifiedPluginLog(3, 1, "Indlæst").Result.Result);

            var logMessages = new LogMessageService("api", "client", "secret", 1234, "DEB12345", address);
            Assert.True(logMessages.PostMessage(new LogMessage()).Result);
            Assert.Equal("Normal drift", logMessages.GetStatus(0, 42010).Result);

            var customer = new CustomerService("api", "client", "secret", 1234, "DEB12345", address);
            Assert.Equal("Boligselskabet Eksempel", customer.GetCustomerName().Result);

            var usage = new PluginUsageService("api", "client", "secret", 1234, "DEB12345", address);
            Assert.True(usage.LogUsageAsync(42010, 1, "hash", "ABC", new DateTime(2024, 3, 5)).Result.Result);

            // Only the four write calls appear, in the order the test made them; the reads made
            // above leave no entry.
            var received = _host.Received.Select(r => r.Method + " " + r.Path).ToList();
            Assert.Equal(new[]
            {
                "POST Notifikation/Post", "PUT PluginLog/Post", "POST Log/PostMessage", "POST PluginUsage/Post"
            }, received);
            // Index 1 is the PluginLog PUT and index 3 the PluginUsage POST. Their JSON bodies
            // carry the customer number from the constructor and the call arguments in camelCase.
            Assert.Contains("\"customerNo\":\"DEB12345\"", _host.Received[1].Body);
            Assert.Contains("\"pluginMessage\":\"Indlæst\"", _host.Received[1].Body);
            Assert.Contains("\"logKey\":\"hash\"", _host.Received[3].Body);
            Assert.Contains("\"programCode\":42010", _host.Received[3].Body);
        }

        [Fact]
        public void ErrorAnswers_ReachTheCallerTheWayTheServicesHandleThem()
        {
            // A service without the PostMessage path and without the download that is asked for
            _copiedData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // Copies every JSON file under its relative path, so the copy gives the same answers
            // except for the two files deleted below.
            foreach (var file in Directory.GetFiles(DataFolder, "*.json", SearchOption.AllDirectories))
            {
                // The remainder after DataFolder starts with a separator, so plain concatenation
                // gives a valid path.
                var target = _copiedData + file.Substring(DataFolder.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.Delete(Path.Combine(_copiedData, "Log", "PostMessage.json"));
            File.Delete(Path.Combine(_copiedData, "Download", "GetDownloadByProgramCodeAndInterfaceName.json"));
            // The first host is disposed before a new one serves the copied folder; Dispose later
            // stops the second.
            _host.Dispose();
            _host = new ModuleServiceHost(0, _copiedData);

            // A failed post is put on the older path instead
            var logMessages = new LogMessageService("api", "client", "secret", 1234, "DEB12345", _host.BaseAddress);
            // The failed POST is recorded before the PUT, and the call still reports true.
            Assert.True(logMessages.PostMessage(new LogMessage()).Result);
            Assert.Equal(new[] { "POST Log/PostMessage", "PUT Log/Post" },
                _host.Received.Select(r => r.Method + " " + r.Path));

            // A download that is not found
            var downloads = new DownloadService("api", "client", "secret", _host.BaseAddress);
            var notFound = Assert.Throws<AggregateException>(() =>
                downloads.GetProgramDownloadByProgramCodeAndInterfaceName(42010, "Ukendt").Result);
            // A missing download surfaces as a NullReferenceException inside the
            // AggregateException from Result, not as an HTTP error.
            Assert.IsType<NullReferenceException>(notFound.InnerException);

            // Decryption is refused
            var encryption = new EncryptionService("api", "client", "secret", 1234, "DEB12345", _host.BaseAddress);
            var refused = Assert.Throws<AggregateException>(() => encryption.DecryptString("hemmelig").Result);
            // Unlike the missing download, a refused decryption surfaces as an
            // HttpRequestException.
            Assert.IsType<HttpRequestException>(refused.InnerException);
        }
    }
}
