/*
 * Holds a key and checks it through the CheckKeyProc delegate, publishing the outcome as
 * change-notifying properties. Setting Key clears ValueIsChecked, then for a non-blank key either
 * reuses a cached result under 30 seconds old or runs a new check through AddIn.ExecAsync. Results
 * are cached per instance by key string, and a finished check updates the visible properties only
 * if Key has not changed meanwhile. CheckKeyProc must be assigned before a non-blank Key is set.
 */
namespace Teldetix.Authentication {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;

    public class AuthModel : NotifyPropertyChangedClass {
        /// <summary>
        /// Cache entry holding one check's outcome and the time it was stored, used for the
        /// 30-second reuse window.
        /// </summary>
        private class KeyInfo {
            public string Key { get; set; }
            public bool IsCorrect { get; set; }
            public string Message { get; set; }
            public DateTime LastCheck { get; set; }
        }

        /// <summary>
        /// The check routine receives the key and reports through out parameters whether it is
        /// accepted and a message.
        /// </summary>
        public delegate void CheckKeyDelegate(string key, out bool allow, out string message);

        private string _key;
        private string _message;
        private bool _isCorrect;
        private bool _checkingIsInProgress;
        private bool _valueIsChecked;

        public string ProgramName { get { return AddIn.ProgramName; } }
        public string Key {
            get {
                return _key;
            }
            set {
                if (_key != value) {
                    _key = value;
                    NotifyPropertyChanged("Key");
                    // Reset first so a new key never shows the previous key's verdict as checked;
                    // a blank key skips the check and leaves the flag false.
                    ValueIsChecked = false;
                    if (!IsEmpty)
                        CheckKey();
                }
            }
        }
        private void CheckKey() {
            // If the KEY was checked AND NOT in the last 30 seconds we remove the KEY from the dictionary
            if (checkedDictionaries.ContainsKey(Key)) {
                var k = checkedDictionaries[_key];
                // Example: a result stored 20 seconds ago is reused at once; one stored 40 seconds
                // ago is removed and the key is checked again.
                if (DateTime.Now - k.LastCheck < TimeSpan.FromSeconds(30)) {
                    IsCorrect = k.IsCorrect;
                    Message = k.Message;
                    ValueIsChecked = true;
                    return;
                }
                else
                    checkedDictionaries.Remove(_key);
            }

            // If not we will check the KEY async and if return with a result then we update the
            // dictionary and set the values ony IF the KEY is still equal
            var key = Key;
            // The key captured just above is what gets checked and cached, even if Key changes
            // before the check completes.
            AddIn.ExecAsync(() => {
                bool allow;
                string message;
                AddIn.ExecSafeInMainThread(() => {
                    CheckingIsInProgress = true;
                    return true;
                }, false);
                CheckKeyProc(key, out allow, out message);

                AddIn.ExecSafeInMainThread(() => {
                    checkedDictionaries[key] = new KeyInfo { Key = key, IsCorrect = allow, Message = message, LastCheck = DateTime.Now };
                    // A result for an older key is still cached but cannot overwrite the current
                    // key's properties.
                    if (key == Key) {
                        IsCorrect = allow;
                        Message = message;
                        ValueIsChecked = true;
                    }
                }, false);
                AddIn.ExecSafeInMainThread(() => {
                    CheckingIsInProgress = false;
                    return false;
                }, false);
            });
        }

        public CheckKeyDelegate CheckKeyProc { get; set; }
        public string Message {
            get {
                return _message;
            }
            set {
                if (_message != value) {
                    _message = value;
                    NotifyPropertyChanged("Message");
                }
            }
        }
        private bool IsEmpty { get { return _key.IsNullOrWhiteSpace(); } }
        public bool IsCorrect {
            get {
                // Reads false for a blank key whatever the stored flag holds.
                return !IsEmpty && _isCorrect;
            }
            set {
                if (_isCorrect != value) {
                    _isCorrect = value;
                    NotifyPropertyChanged("IsCorrect");
                }
            }
        }
        public bool CheckingIsInProgress {
            get {
                return !IsEmpty && _checkingIsInProgress;
            }
            set {
                // Raises a notification on every assignment, even when the value is unchanged.
                _checkingIsInProgress = value;
                NotifyPropertyChanged("CheckingIsInProgress");
            }
        }
        public bool ValueIsChecked {
            get {
                return !IsEmpty && _valueIsChecked;
            }
            set {
                _valueIsChecked = value;
                NotifyPropertyChanged("ValueIsChecked");
            }
        }

        /// <summary>
        /// Each completed check adds or replaces an entry; a stale entry is removed only when its
        /// key is looked up again.
        /// </summary>
        Dictionary<string, KeyInfo> checkedDictionaries = new Dictionary<string, KeyInfo>();

    }
}
