/*
 * Stores typed data as data-contract XML files, either under a per-user application-data folder
 * keyed by a tag name or at any path given for import and export. Every open goes through the
 * private GetLockedFileStream, which retries on IOException for about five seconds; reads share
 * the file with other readers, and any write access locks it exclusively. ReadData and WriteData
 * rewind the stream before use, and WriteData truncates whatever the new content does not cover,
 * so one stream can be read and then rewritten in place. For tag files opened with write access,
 * the file's FileSystemWatcher is switched off while the stream is open and back on when it
 * closes, and DataChanged subscribers hear about watcher events.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Teldetix.Errors;
using Teldetix.Utils;

namespace Teldetix
{
    [PublicAPI]
    public class FileDataManager : IDisposable
    {
        private const string FileExt = ".xml";
        private readonly string _folderPath;
        private readonly FilesWatcher _filesWatcher;

        /// <summary>
        /// The single shared instance, built by the static constructor; the static
        /// GetLockedFileStream resolves tags against its folder.
        /// </summary>
        public static readonly FileDataManager Instance;

        static FileDataManager()
        {
            Instance = new FileDataManager();
        }

        private FileDataManager()
        {
            // The folder is not created here; EnsureFolder creates it the first time a missing
            // file is opened, and watchers are only built later, when such a file is closed.
            _folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "N'counter", AddIn.ProgramName);
            _filesWatcher = new FilesWatcher(_folderPath);
        }

        /// <summary>
        /// Takes a full path and leaves watchers untouched; an empty file yields default(T).
        /// </summary>
        public T ImportFromFile<T>([NotNull] string filePath)
        {
            using (var fileStream = GetLockedFileStream(filePath, FileAccess.Read, useFileWatcher: false))
            {
                return ReadData<T>(fileStream);
            }
        }

        /// <summary>
        /// Resolves the tag through the static overload, which builds
        /// "&lt;folder&gt;\&lt;tag&gt;.xml".
        /// </summary>
        public T ReadData<T>([NotNull] string dataTag)
        {
            using (var fileStream = GetLockedFileStream(dataTag, FileAccess.Read))
            {
                return ReadData<T>(fileStream);
            }
        }

        public T ReadData<T>([NotNull] FileStream fileStream)
        {
            // A zero-length file, such as one just made by FileMode.OpenOrCreate, returns
            // default(T) (null for reference types) instead of failing deserialization.
            if (fileStream.Length == 0)
                return default(T);
            fileStream.Seek(0, SeekOrigin.Begin);
            // leaveOpen keeps the caller's stream alive, since closing it would also raise Closing
            // early; the reader detects a byte-order mark if present.
            using (var stream = new StreamReader(fileStream, Encoding.UTF8, true, 1024, leaveOpen: true))
            {
                return stream.DeserializeDataContract<T>();
            }
        }

        public void ExportToFile<T>([NotNull] string filePath, T data)
        {
            using (var fileStream = GetLockedFileStream(filePath, FileAccess.Write, useFileWatcher: false))
            {
                WriteData(fileStream, data);
            }
        }

        public void WriteData<T>([NotNull] string dataTag, T data)
        {
            using (var fileStream = GetLockedFileStream(dataTag, FileAccess.Write))
            {
                WriteData(fileStream, data);
            }
        }

        /// <summary>
        /// Overwrites from the start; the writer is flushed before Position is read so that
        /// buffered text is counted.
        /// </summary>
        public void WriteData<T>([NotNull] FileStream fileStream, T data)
        {
            fileStream.Seek(0, SeekOrigin.Begin);
            using (var stream = new StreamWriter(fileStream, Encoding.UTF8, 1024, leaveOpen: true))
            {
                data.SerializeDataContract(stream);
                stream.Flush();
                // Cuts off leftovers of longer old content, e.g. 500 old bytes and 300 new ones
                // leave a 300-byte file.
                fileStream.SetLength(fileStream.Position);
                fileStream.Flush(true);
            }
        }

        /// <summary>
        /// Handlers get the file name without extension, which is the tag, and run through
        /// AddIn.ExecSafeInMainThread.
        /// </summary>
        public event Action<string> DataChanged
        {
            add { _filesWatcher.FileChanged += value; }
            remove { _filesWatcher.FileChanged -= value; }
        }

        public void Dispose()
        {
            _filesWatcher.Dispose();
        }

        /// <summary>
        /// Defaults to ReadWrite so a caller can read and rewrite under one exclusive lock, as
        /// Logging does.
        /// </summary>
        public static LockedFileStream GetLockedFileStream(string dataTag, FileAccess fileAccess = FileAccess.ReadWrite)
        {
            var filePath = Path.Combine(Instance._folderPath, dataTag + FileExt);
            return Instance.GetLockedFileStream(filePath, fileAccess, useFileWatcher: true);
        }

        /// <summary>
        /// Retries every 200 ms; once more than 5000 ms have passed since the first try, the last
        /// IOException is wrapped in FileOperationFailedException. Other exception types propagate
        /// at once.
        /// </summary>
        private LockedFileStream GetLockedFileStream([NotNull] string filePath, FileAccess fileAccess, bool useFileWatcher)
        {
            LockedFileStream fileStream = null;
            var startTime = DateTime.Now;
            while (fileStream == null)
            {
                try
                {
                    if (!File.Exists(filePath))
                        EnsureFolder(filePath);
                    fileStream = new LockedFileStream(filePath, fileAccess);
                }
                catch (IOException e)
                {
                    if ((DateTime.Now - startTime).TotalMilliseconds > 5000)
                        throw new FileOperationFailedException(string.Format("Can't open file {0} for {1}", filePath, fileAccess), e);
                    Thread.Sleep(200);
                }
            }
            // The first time a tag is written, setting false does nothing because no watcher
            // exists yet; the Closing handler then creates one.
            if (useFileWatcher && fileAccess != FileAccess.Read)
            {
                var fileName = Path.GetFileNameWithoutExtension(filePath);
                _filesWatcher[fileName] = false;
                fileStream.Closing += () => _filesWatcher[fileName] = true;
            }
            return fileStream;
        }

        /// <summary>
        /// Ignores null or empty paths and paths with no directory part; CreateDirectory also
        /// creates any missing parent folders.
        /// </summary>
        public static void EnsureFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            var folderPath = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folderPath) && !Directory.Exists(folderPath))
                Directory.CreateDirectory(folderPath);
        }

        /// <summary>
        /// Runs the blocking read on the thread pool; its exceptions surface at the await.
        /// </summary>
        public async Task<T> ReadDataAsync<T>(string dataTag)
        {
            return await Task.Run(() => ReadData<T>(dataTag));
        }

        /// <summary>
        /// Fire-and-forget: callers cannot await completion, and failures are only reported through
        /// DebugOrTrace.Error.
        /// </summary>
        public void WriteDataAsync<T>(string dataTag, T data)
        {
            Task.Run(() =>
            {
                try
                {
                    WriteData(dataTag, data);
                }
                catch (Exception e)
                {
                    DebugOrTrace.Error(string.Format("Cannot save {0} to file {1}.", typeof(T), dataTag), e);
                }
            });
        }

        /// <summary>
        /// Opens or creates the file; read-only opens allow other readers, while Write or ReadWrite
        /// use FileShare.None, so competing opens fail with IOException and fall into the retry
        /// loop.
        /// </summary>
        public class LockedFileStream : FileStream
        {
            public LockedFileStream([NotNull] string filePath, FileAccess fileAccess = FileAccess.ReadWrite)
                : base(filePath, FileMode.OpenOrCreate, fileAccess, fileAccess == FileAccess.Read ? FileShare.Read : FileShare.None)
            {
            }

            public event Action Closing;

            /// <summary>
            /// Closing fires before the handle is released, so the watcher is back on while the
            /// lock is still held; using blocks reach this through Dispose.
            /// </summary>
            public override void Close()
            {
                Closing?.Invoke();
                base.Close();
            }

            public T ReadData<T>()
            {
                return Instance.ReadData<T>(this);
            }

            public void WriteData<T>(T data)
            {
                Instance.WriteData(this, data);
            }
        }

        /// <summary>
        /// Maps each tag to a watcher filtered on that single file name; the new bool indexer hides
        /// the dictionary's own indexer.
        /// </summary>
        private class FilesWatcher : ConcurrentDictionary<string, FileSystemWatcher>, IDisposable
        {
            private readonly string _folderPath;

            public FilesWatcher(string folderPath)
            {
                _folderPath = folderPath;
            }

            public new bool this[string fileName]
            {
                // True only when a watcher exists and is raising events.
                get { return ContainsKey(fileName) && base[fileName].EnableRaisingEvents; }
                // Existing watchers are just toggled; a missing one is created only when setting
                // true, and setting false on a missing one does nothing.
                set
                {
                    if (ContainsKey(fileName))
                    {
                        base[fileName].EnableRaisingEvents = value;
                    }
                    else if (value)
                    {
                        var fileWatcher = new FileSystemWatcher(_folderPath, fileName + FileExt);
                        fileWatcher.Changed += OnFileChanged;
                        fileWatcher.Created += OnFileChanged;
                        fileWatcher.Deleted += OnFileChanged;
                        fileWatcher.Renamed += OnFileChanged;
                        fileWatcher.EnableRaisingEvents = true;
                        base[fileName] = fileWatcher;
                    }
                }
            }

            public event Action<string> FileChanged;

            /// <summary>
            /// Changed, Created, Deleted and Renamed all report the tag; for a rename, e.Name is
            /// the new name.
            /// </summary>
            private void OnFileChanged(object sender, FileSystemEventArgs e)
            {
                AddIn.ExecSafeInMainThread(() =>
                {
                    var fileName = Path.GetFileNameWithoutExtension(e.Name);
                    FileChanged?.Invoke(fileName);
                });
            }

            /// <summary>
            /// Disposes every watcher but leaves the entries in the dictionary.
            /// </summary>
            public void Dispose()
            {
                foreach (var fileWatcher in Values)
                {
                    fileWatcher.Dispose();
                }
            }
        }
    }
}
