/*
 * Backs the feedback and bug report forms. A model collects the message, e-mail and copy flag, and
 * Fill copies them together with AddIn.GeneralInfo onto a request. Send then posts that request
 * through WebApiClient.Instance and returns the Message of the answer. FeedbackModel adds a rating
 * and an optional file read from disk, and BugReportModel adds the exception wrapped in
 * SerializableExceptionWrapper. Feedbacks and BugReports each hold one instance that Init must
 * create before ShowForm is called, and each ShowForm opens a SendForm pane with a fresh model, so
 * nothing typed earlier carries over.
 */
using System;
using System.IO;
using Teldetix.Contracts;

namespace Teldetix.FeedbackAndBugReport
{
    /// <summary>
    /// What a person fills in on the feedback and bug report forms.
    /// </summary>
    public abstract class SendFormModel : NotifyPropertyChangedClass
    {
        public string Message { get; set; }

        public string Email { get; set; }

        public bool SendMeCopy { get; set; }

        /// <summary>
        /// Returns the same object it was given, typed as the caller's request type, so Send can
        /// create, fill and post a request in one expression.
        /// </summary>
        protected T Fill<T>(T request) where T : FeedbackAndBugReportCommon
        {
            request.Message = Message;
            request.Email = Email;
            request.SendMeCopy = SendMeCopy;
            request.GeneralInfo = AddIn.GeneralInfo;
            return request;
        }

        /// <summary>
        /// Sends the form to the vendor and returns the answer to show.
        /// </summary>
        public abstract string Send();
    }

    public class FeedbackModel : SendFormModel
    {
        public Feedback.RatingEnum Rating { get; set; }

        public string AttachedFilePath { get; set; }

        public override string Send()
        {
            // Rating is set in the initializer before Fill runs, and Fill hands back the Feedback
            // so the attachment can be added to it.
            var feedback = Fill(new Feedback { Rating = Rating });
            if (!string.IsNullOrEmpty(AttachedFilePath))
            {
                feedback.AttachedFileName = Path.GetFileName(AttachedFilePath);
                // Reads the whole file into memory. A missing or locked file throws here, the
                // exception leaves Send, and nothing is posted.
                feedback.AttachedFileData = File.ReadAllBytes(AttachedFilePath);
            }
            // Blocks until the service answers, which is why SendForm calls Send on a worker
            // thread.
            return WebApiClient.Instance.SendFeedback(feedback).Message;
        }
    }

    public class BugReportModel : SendFormModel
    {
        public Exception Exception { get; set; }

        public override string Send()
        {
            var bugReport = Fill(new BugReport { ExceptionWrapper = new SerializableExceptionWrapper(Exception) });
            return WebApiClient.Instance.SendBugReport(bugReport).Message;
        }
    }

    public class Feedbacks
    {
        /// <summary>
        /// Stays null until Init runs, so every ShowForm call depends on Init having been called
        /// first.
        /// </summary>
        public static Feedbacks Instance { get; private set; }

        public static void Init()
        {
            Instance = new Feedbacks();
        }

        public void ShowForm()
        {
            new SendForm { Title = "Send Feedback", Model = new FeedbackModel() }.ShowTaskPane();
        }
    }

    public class BugReports
    {
        public static BugReports Instance { get; private set; }

        public static void Init()
        {
            Instance = new BugReports();
        }

        public void ShowForm(Exception exception)
        {
            new SendForm { Title = "Send bug report", Model = new BugReportModel { Exception = exception } }.ShowTaskPane();
        }
    }
}
