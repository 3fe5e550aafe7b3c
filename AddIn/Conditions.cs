using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Teldetix
{
	/// <summary>
	/// Name and path checks for Windows. Each returns false instead of throwing on null, empty or
	/// whitespace input, because the blank test comes first and short-circuits.
	/// </summary>
	public static class Conditions
	{
		#region UNSUPPORTED_FILENAMES

		/// <summary>
		/// Regular expression Pattern for matching unsupported file and
		/// directory names. They are prohibited by Windows OS.
		/// </summary>
		private const string UnsupportedNamePattern = "^(" +
									  "PRN" + "|" +
									  "AUX" + "|" +
									  "NUL" + "|" +
									  "CON" + "|" +
									  "COM[1-9]" + "|" +
									  "LPT[1-9]" +
									  ")(\\.|$)";

		/// <summary>
		/// Regular expression for matching unsupported file and directory names.
		///
		/// For performance reasons, we reuse their instance several times.
		/// </summary>
		private static readonly Regex UnsupportedRegex = new Regex(UnsupportedNamePattern,
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		#endregion

		/// <summary>
		/// A name like "prn.TXT" or "prn" is rejected because the regex matches a reserved device
		/// name alone or followed by a dot, with case ignored.
		/// </summary>
		public static bool FileOrDirNameIsValid(string name)
		{
			return                          // All conditions must be met:
				!string.IsNullOrWhiteSpace(name) &&                  // => Name is not null, empty or whitespace
				name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&  // => Name does not contain invalid characters
				CheckFileOrDirName(name);			// => Name is supported
		}

		/// <summary>
		/// Only the last segment of the path gets the name checks. A path ending in a separator,
		/// such as "C:\dir\", yields an empty name and so returns false.
		/// </summary>
		public static bool PathIsValid(string path)
		{
			return                            // All conditions must be met:
				!string.IsNullOrWhiteSpace(path) &&                    // => Path name is not null, empty or whitespace
				path.IndexOfAny(Path.GetInvalidPathChars()) < 0 &&    // => Path does not contain invalid characters
				FileOrDirNameIsValid(Path.GetFileName(path));       // => Name in the path is valid
		}

		/// <summary>
		/// The file system is touched only after the path passes the checks. Either an existing
		/// file or an existing folder counts.
		/// </summary>
		public static bool PathIsValidAndExists(string path)
		{
			return PathIsValid(path) && (File.Exists(path) || Directory.Exists(path));
		}

		private static bool CheckFileOrDirName(string name)
		{
			return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
				   !UnsupportedRegex.IsMatch(name);
		}
	}
}
