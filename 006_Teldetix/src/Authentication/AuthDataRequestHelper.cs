using System;

namespace Teldetix
{
    /// <summary>
    /// The licence state of this copy, as the licence check last answered it.
    /// </summary>
    public class AuthDataRequestHelper
    {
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
    }
}
