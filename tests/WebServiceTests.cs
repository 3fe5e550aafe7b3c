using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Teldetix;
using Teldetix.Contracts;
using Teldetix.Properties;
using Teldetix.Updates;
using Teldetix.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The add-in against the web service stand-in that build.sh starts on 127.0.0.1.
    /// </summary>
    [Collection("AddIn")]
    public class WebServiceTests : IDisposable
    {
        /// <summary>
        /// Directory where the service stores uploaded journals; the upload test searches it for
        /// Log-*.xml files.
        /// </summary>
        private static readonly string Storage = Environment.GetEnvironmentVariable("WEBSERVICE_STORAGE");

        public WebServiceTests()
        {
            TestAddIn.Init();
            Settings.Default.WebApiUrl = Environment.GetEnvironmentVariable("WEBSERVICE_URL");
        }

        public void Dispose()
        {
            Settings.Default.WebApiUrl = Environment.GetEnvironmentVariable("WEBSERVICE_URL");
        }

        private static UpdateValues CheckForUpdates()
        {
            // Invoked with false as its only argument; reflection wraps any exception in
            // TargetInvocationException.
            var checking = typeof(UpdateManager).GetMethod("CheckingProcess", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                return (UpdateValues)checking.Invoke(null, new object[] { false });
            }
            catch (TargetInvocationException ex)
            {
                // Rethrowing the inner exception lets callers assert on its own type, such as
                // WebException.
                throw ex.InnerException;
            }
        }

        private static void SendLog()
        {
            typeof(Logging).GetMethod("SendLog", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void ANewerVersionIsOfferedOnlyWhenTheServerHasOne()
        {
            UpdateValues values = CheckForUpdates();
            Assert.True(values.HasNewVersion);
            Assert.Equal(new Version(2, 0, 0, 0), values.NewVersion);
            Assert.NotNull(values.UpdateUrl);

            GeneralInfo current = AddIn.GeneralInfo;
            // Reporting the offered version back makes the same service answer that nothing is
            // newer.
            current.Version = values.NewVersion;
            Assert.False(WebApiClient.Instance.GetUpdateValues(new UpdateValuesRequest { GeneralInfo = current }).HasNewVersion);
        }

        [Fact]
        public void TheJournalIsUploadedAndEmptied()
        {
            FileDataManager.Instance.WriteData("Log", new Log { new Log.Item { Event = "Error", Details = "uploaded" } });
            SendLog();
            Assert.Empty(FileDataManager.Instance.ReadData<Log>("Log"));
            // Passes only if some stored file contains the uploaded detail text.
            Assert.Contains(Directory.GetFiles(Storage, "Log-*.xml"), f => File.ReadAllText(f).Contains("uploaded"));
        }

        [Fact]
        public void ARefusedLogIsKept()
        {
            var log = new Log();
            // 101 entries, which the service refuses, so the upload must leave the journal
            // untouched.
            log.AddRange(Enumerable.Range(0, 101).Select(i => new Log.Item { Event = "Info", Details = "item " + i }));
            FileDataManager.Instance.WriteData("Log", log);
            SendLog();
            Assert.Equal(101, FileDataManager.Instance.ReadData<Log>("Log").Count);
            // Empties the journal so later tests start from a clean log.
            FileDataManager.Instance.WriteData("Log", new Log());
        }

        [Fact]
        public void AServerThatDoesNotAnswerFailsTheCheck()
        {
            // Nothing is expected to answer here, so the check must fail with a WebException.
            Settings.Default.WebApiUrl = "http://127.0.0.1:9/";
            Assert.ThrowsAny<WebException>(() => CheckForUpdates());
        }
    }
}
