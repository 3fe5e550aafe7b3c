/*
 * Creates a uniquely named empty folder under the system temp path and deletes it on Dispose.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace Teldetix.Utils
{
	public class TempDirectory : IDisposable
	{
		[NotNull]
		public string DirPath {get;}

		private readonly bool _keepFiles;

		public TempDirectory(bool keepFiles = false)
		{
			_keepFiles = keepFiles;
			do
			{
				// Picks random names until neither a folder nor a file already uses one.
				var path = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
				DirPath = Path.Combine(Path.GetTempPath(), path);
			} while (Directory.Exists(DirPath) || File.Exists(DirPath));
			Directory.CreateDirectory(DirPath);
		}

		[NotNull]
		public string AddFile(string fileName)
		{
			var filePath = Path.Combine(DirPath, fileName);
			if (File.Exists(filePath))
				throw new IOException($"File {filePath} already exists.");
			return filePath;
		}

		public void Dispose()
		{
			try
			{
				// With keepFiles set, the delete is non-recursive, so it fails on a non-empty
				// folder and the folder and its files stay.
				Directory.Delete(DirPath, recursive: !_keepFiles);
			}
			catch
			{
				// ignored
			}
		}
	}
}
