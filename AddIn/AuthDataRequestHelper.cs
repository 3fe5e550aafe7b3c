using System;
using System.Net;
using Teldetix.Contracts;

namespace Teldetix
{
    /// <summary>
    /// The licence state of this copy, as the vendor's licence check answered it.
    /// </summary>
    public class AuthDataRequestHelper
    {
        private static readonly Random Random = new Random();
        private bool _isAuthenticated;

        public string Key { get; private set; }

        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
            private set
            {
                if (_isAuthenticated == value)
                    return;
                _isAuthenticated = value;
                IsAuthenticatedChanged?.Invoke(value);
            }
        }

        public event Action<bool> IsAuthenticatedChanged;

        /// <summary>
        /// Asks the licence server about the key. Its answer counts only when it carries back the
        /// number sent with the request.
        /// </summary>
        public void CheckKey(string key, out bool allow, out string message)
        {
            GeneralInfo generalInfo = AddIn.GeneralInfo;
            generalInfo.Key = key;
            var request = new AuthData { Random = Random.Next(), GeneralInfo = generalInfo };
            try
            {
                AuthResponse response = WebApiClient.Instance.CheckKey(request);
                allow = response.Allow && response.Random == request.Random;
                message = response.Message;
            }
            catch (WebException)
            {
                allow = false;
                message = "The licence server does not respond. Please check your Internet connection and try again.";
            }
            if (allow)
            {
                Key = key;
                IsAuthenticated = true;
            }
        }
    }
}
