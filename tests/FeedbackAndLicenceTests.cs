/*
 * Sends feedback, bug reports and licence checks from the add-in's models through the real client
 * to a running web service whose address comes from WEBSERVICE_URL. It then reads back the files
 * the service stored under WEBSERVICE_STORAGE. The constructor and Dispose both reset WebApiUrl
 * because one test points it elsewhere and Settings.Default is shared by every test. The AddIn
 * collection keeps these tests from running in parallel with the others in it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Teldetix;
using Teldetix.Authentication;
using Teldetix.FeedbackAndBugReport;
using Teldetix.Properties;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Feedback, bug reports and the licence check against the web service stand-in.
    /// </summary>
    [Collection("AddIn")]
    public class FeedbackAndLicenceTests : IDisposable
    {
        private static readonly string Storage = Environment.GetEnvironmentVariable("WEBSERVICE_STORAGE");

        public FeedbackAndLicenceTests()
        {
            TestAddIn.Init();
            Settings.Default.WebApiUrl = Environment.GetEnvironmentVariable("WEBSERVICE_URL");
        }

        public void Dispose()
        {
            Settings.Default.WebApiUrl = Environment.GetEnvironmentVariable("WEBSERVICE_URL");
        }

        private static string Stored(string answer)
        {
            // The answer ends with the stored file's name and a full stop, so the last
            // space-separated word without that stop is the name, such as Feedback-(time).xml.
            string name = answer.Split(' ').Last().TrimEnd('.');
            return File.ReadAllText(Path.Combine(Storage, name));
        }

        [Fact]
        public void FeedbacksAndBugReportsAreSentAndStored()
        {
            string answer = new FeedbackModel { Message = "Tables look great", Email = "me@example.org", Rating = Teldetix.Contracts.Feedback.RatingEnum.Happy }.Send();
            string feedback = Stored(answer);
            Assert.Contains("Tables look great", feedback);
            Assert.Contains("Happy", feedback);

            Exception exception;
            try
            {
                // Thrown and caught so the exception carries a stack trace and an inner exception;
                // the report must hold both messages.
                throw new InvalidOperationException("The table has no rows", new FormatException("Bad number"));
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            string report = Stored(new BugReportModel { Exception = exception, Message = "It crashed" }.Send());
            Assert.Contains("It crashed", report);
            Assert.Contains("The table has no rows", report);
            Assert.Contains("Bad number", report);
        }

        [Fact]
        public void AKeyIsCheckedAndRefused()
        {
            var auth = new AuthDataRequestHelper();
            int sent = 0;
            var model = new AuthModel
            {
                CheckKeyProc = (string key, out bool allow, out string message) =>
                {
                    Interlocked.Increment(ref sent);
                    auth.CheckKey(key, out allow, out message);
                }
            };

            // A blank key is rejected before any check is sent.
            model.Key = "   ";
            Assert.Equal(0, sent);
            Assert.False(model.ValueIsChecked);

            model.Key = "ABCD-1234-EFGH-5678";
            // The check completes after the setter returns, so the test polls for up to 100 × 50
            // ms, five seconds.
            for (int i = 0; i < 100 && !model.ValueIsChecked; i++)
                Thread.Sleep(50);
            Assert.True(model.ValueIsChecked);
            Assert.Equal(1, sent);
            Assert.False(model.IsCorrect);
            Assert.Equal("This licence server stand-in accepts no key.", model.Message);
            // A refused key leaves the helper unauthenticated and with no key saved.
            Assert.False(auth.IsAuthenticated);
            Assert.Null(auth.Key);
        }

        [Fact]
        public void ALicenceServerThatDoesNotAnswerRefusesTheKey()
        {
            Settings.Default.WebApiUrl = "http://127.0.0.1:9/";
            new AuthDataRequestHelper().CheckKey("ABCD-1234-EFGH-5678", out bool allow, out string message);
            Assert.False(allow);
            Assert.Contains("does not respond", message);
        }
    }
}
