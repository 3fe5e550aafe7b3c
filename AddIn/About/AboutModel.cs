/*
 * Backs an about view with bindable program name, version and licence fields, returning fixed
 * placeholders when AddIn reports design mode. It runs website, email and update-check actions
 * through AddIn.ExecSafe. It also watches typed keys: ProcessKey appends each key to a buffer and
 * fires any registered action whose sequence matches the end of that buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Teldetix.Utils;

namespace Teldetix.About
{
	public class AboutModel : NotifyPropertyChangedClass
	{
		public string ProgramName
		{
			get
			{
				if (AddIn.IsInDesignMode)
				{
					return "N'something";
				}
				return AddIn.ProgramName;
			}
		}

		public string Version
		{
			get
			{
				if (AddIn.IsInDesignMode)
				{
					return "0.0.0.0";
				}
				return AddIn.Version.ToString();
			}
		}

		private bool _isActivated;

		public bool IsActivated
		{
			get { return _isActivated; }
			set
			{
				_isActivated = value;
				NotifyPropertyChanged("IsActivated");
			}
		}

		/// <summary>
		/// Built from Key and Expires on every read, but no change notification is raised for this
		/// property, so bindings see new values only when they re-read it.
		/// </summary>
		public string KeyInfo
		{
			get
			{
				return Key + ", valid until " + Expires.ToString("d MMM yyyy, HH:mm");
			}
		}

		private string _key;

		public string Key
		{
			get
			{
				if (AddIn.IsInDesignMode)
				{
					return "XXXX-XXXX-XXXX-XXXX";
				}
				return _key;
			}
			set
			{
				_key = value;
				NotifyPropertyChanged("Key");
			}
		}

		private DateTime _expires;

		public DateTime Expires
		{
			get
			{
				if (AddIn.IsInDesignMode)
				{
					return DateTime.Now;
				}
				return _expires;
			}
			set
			{
				_expires = value;
				NotifyPropertyChanged("Expires");
			}
		}

		public void OpenTeldetixWebsite()
		{
			AddIn.ExecSafe(() => Util.LaunchURL("http://vendor.example/"));
		}

		public void OpenEmail()
		{
			AddIn.ExecSafe(() => Util.LaunchURL("mailto:support@vendor.example"));
		}

		public void CheckForUpdates()
		{
			AddIn.ExecSafe(Updates.UpdateManager.Check);
		}

		public Dictionary<string, Action> SpecialKeySequences { get; set; }

		private readonly List<char> _currentSequence = new List<char>();

		/// <summary>
		/// Letter keys become their uppercase character codes, so sequences should be written in
		/// capitals. SpecialKeySequences must be assigned before keys arrive.
		/// </summary>
		public void ProcessKey(Key key)
		{
			AddIn.ExecSafe(() =>
			               {
				               char c = (char) KeyInterop.VirtualKeyFromKey(key);

				               _currentSequence.Add(c);

				               foreach (var sequence in SpecialKeySequences)
				               {
					               if (CompareKeySequenceWithCurrent(sequence.Key))
					               {
						               //Found!
						               _currentSequence.Clear();
						               // The buffer is cleared before the action runs, so later
						               // sequences in this same pass are compared against an empty
						               // buffer.
						               sequence.Value();
					               }
				               }
			               });
		}

		/// <summary>
		/// Checks only the last sequence.Length buffered characters: with buffer "ABXYZ" and
		/// sequence "XYZ", two characters are skipped and the rest match.
		/// </summary>
		private bool CompareKeySequenceWithCurrent(string sequence)
		{
			var current = _currentSequence;

			//if current is too short
			if (_currentSequence.Count < sequence.Length)
			{
				return false;
			}

			//Skip the chars at the beginning
			current = current.Skip(_currentSequence.Count - sequence.Length).ToList();

			for (int i = 0; i < sequence.Length; i++)
			{
				if (current[i] != sequence[i])
				{
					return false;
				}
			}


			return true;
		}
	}
}
