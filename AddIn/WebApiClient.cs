/*
 * Posts each request to the web service and returns the deserialized answer. Every public method
 * is a one-line call naming its endpoint, so these names must match the service's method names.
 */
using Teldetix.Contracts;
using Teldetix.Properties;

namespace Teldetix
{
    /// <summary>
    /// The vendor's web service: each request is posted as DataContract XML to the method's
    /// address under the WebApiUrl setting.
    /// </summary>
    public class WebApiClient
    {
        public static WebApiClient Instance { get; } = new WebApiClient();

        private static TResponse Post<TResponse, TRequest>(string method, TRequest request)
        {
            // TrimEnd strips all trailing slashes before one is added, so a base ending in one
            // slash, several or none gives exactly one before the method name. A null setting
            // throws here.
            return WebClientExtended.PostAsXml<TResponse, TRequest>(Settings.Default.WebApiUrl.TrimEnd('/') + "/" + method, request);
        }

        public UpdateValues GetUpdateValues(UpdateValuesRequest request)
        {
            return Post<UpdateValues, UpdateValuesRequest>("GetUpdateValues", request);
        }

        public LogResponse SendLog(Log log)
        {
            return Post<LogResponse, Log>("SendLog", log);
        }

        public SendFeedbackResponse SendFeedback(Feedback feedback)
        {
            return Post<SendFeedbackResponse, Feedback>("SendFeedback", feedback);
        }

        public SendFeedbackResponse SendBugReport(BugReport bugReport)
        {
            return Post<SendFeedbackResponse, BugReport>("SendBugReport", bugReport);
        }

        public AuthResponse CheckKey(AuthData authData)
        {
            return Post<AuthResponse, AuthData>("CheckKey", authData);
        }
    }
}
