/*
 * Stores and loads objects as XML through the data-contract extension methods, either by tag
 * inside a per-user application data folder or at any path for import and export. Opening a file
 * is retried every 200 ms on IOException and gives up with FileOperationFailedException after
 * about 5 seconds. Tag-based writes switch off the nested watcher for that file while writing and
 * switch it back on afterwards, and tag-based reads switch it on. Changes to watched files reach
 * DataChanged subscribers on the main thread, keyed by the tag. Static LockFile and ReleaseFile
 * serialize work between processes through an exclusively created file.
 */
using System;
using System.IO;
using System.Threading;
using Teldetix.Utils;

namespace Teldetix
{
  /// <summary>
  /// Класс для чтения и записи данных в файл
  /// </summary>
  public class FileDataManager : IDisposable
  {
    private const string FileExt = ".xml";
    /// <summary>
    /// Static but only assigned in the private constructor, so GetFullFilePath and LockFile need
    /// Instance to have been read first; before that Path.Combine gets null.
    /// </summary>
    private static string _folderPath;
    /// <summary>
    /// Keyed by file name without extension; holds one watcher per tag that has been read or
    /// written.
    /// </summary>
    private readonly FilesWatcher _filesWatcher;
    private static FileDataManager _instance;

    private FileDataManager()
    {
      _folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                 "N'counter", AddIn.ProgramName);
      _filesWatcher = new FilesWatcher(_folderPath);
    }

    public static FileDataManager Instance
    {
      get
      {
        if (_instance == null)
          _instance = new FileDataManager();
        return _instance;
      }
    }

    /// <summary>
    /// Builds folder + tag + ".xml", so the tag "settings" maps to "settings.xml"; returns
    /// default(T) when the file does not exist.
    /// </summary>
    public T ReadData<T>(string dataTag)
    {
      return ReadFromFile<T>(Path.Combine(_folderPath, dataTag + FileExt), true);
    }

    public T ImportFromFile<T>(string filePath)
    {
      return ReadFromFile<T>(filePath, false);
    }

    /// <summary>
    /// The existence check returns before the try block, so a missing file does not start watching
    /// it.
    /// </summary>
    private T ReadFromFile<T>(string filePath, bool useFileWatcher)
    {
      StreamReader sr = null;
      string fileName = Path.GetFileNameWithoutExtension(filePath);
      if (!File.Exists(filePath))
      {
        return default(T);
      }
      try
      {
        var beginTime = DateTime.Now;
        // With 200 ms sleeps the loop makes roughly 25 attempts before the 5000 ms limit throws.
        while (sr == null)
          try
          {
            sr = new StreamReader(filePath);
          }
          catch (IOException)
          {
            if ((DateTime.Now - beginTime).TotalMilliseconds > 5000)
              throw new Errors.FileOperationFailedException("Can't open file " + fileName + " to read");
            Thread.Sleep(200);
          }
        return sr.DeserializeDataContract<T>();
      }
      finally
      {
        // Runs on success and on failure, so even a failed or timed-out read leaves the tag
        // watched.
        if (useFileWatcher)
          _filesWatcher[fileName] = true;
        if (sr != null)
          sr.Close();
      }
    }

    public void WriteData<T>(string dataTag, T data)
    {
      WriteToFile(Path.Combine(_folderPath, dataTag + FileExt), data, true);
    }

    public void ExportToFile<T>(string filePath, T data)
    {
      WriteToFile(filePath, data, false);
    }

    /// <summary>
    /// Watching is off during the write so the manager's own write does not raise DataChanged; the
    /// finally block switches it back on, or creates the watcher on a first write.
    /// </summary>
    private void WriteToFile<T>(string filePath, T data, bool useFileWatcher)
    {
      StreamWriter sw = null;
      string fileName = Path.GetFileNameWithoutExtension(filePath);
      try
      {
        var beginTime = DateTime.Now;
        //отключение слежения за файлом
        if (useFileWatcher)
          _filesWatcher[fileName] = false;
        // A fresh profile has no data folder yet, and a missing folder would fail every retry.
        if (useFileWatcher)
          Directory.CreateDirectory(_folderPath);
        while (sw == null)
          try
          {
            // Passing false overwrites any existing content instead of appending.
            sw = new StreamWriter(filePath, false);
          }
          catch (IOException)
          {
            if ((DateTime.Now - beginTime).TotalMilliseconds > 5000)
              throw new Errors.FileOperationFailedException("Can't open file " + fileName + " to write");
            Thread.Sleep(200);
          }
        data.SerializeDataContract(sw);
        // The writer flush pushes text into the FileStream, and Flush(true) then asks the OS to
        // write its buffers to disk before watching resumes.
        sw.Flush();
        ((FileStream) sw.BaseStream).Flush(true);
      }
      finally
      {
        //включение следения за файлом
        if (useFileWatcher)
          _filesWatcher[fileName] = true;
        if (sw != null)
          sw.Dispose();
      }
    }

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
    /// fileName may hold subfolders; their parent directory is created if missing before the full
    /// path is returned.
    /// </summary>
    public static string GetFullFilePath(string fileName)
    {
      string path = Path.Combine(_folderPath, fileName);
      string directory = Path.GetDirectoryName(path);
      if (!Directory.Exists(directory))
        Directory.CreateDirectory(directory);
      return path;
    }

    /// <summary>
    /// File.Create opens with no sharing, so while one holder keeps the stream open every other
    /// attempt gets IOException and waits 600 ms; there is no timeout, so the loop waits until the
    /// holder calls ReleaseFile.
    /// </summary>
    public static FileStream LockFile(string lockFileName)
    {
      FileStream lockFileStream = null;
      try
      {
        string fullLockFilePath = GetFullFilePath(lockFileName);
        while (lockFileStream == null)
          try
          {
            lockFileStream = File.Create(fullLockFilePath);
          }
          catch (IOException)
          {
            Thread.Sleep(600);
          }
      }
      catch
      {
        if (lockFileStream != null)
          lockFileStream.Close();
        throw;
      }
      return lockFileStream;
    }

    public static void ReleaseFile(FileStream lockFileStream)
    {
      lockFileStream.Close();
    }

    #region Nested type: FilesWatcher

    /// <summary>
    /// Doubles as the dictionary of FileSystemWatchers it owns and disposes.
    /// </summary>
    private class FilesWatcher : System.Collections.Generic.Dictionary<string, FileSystemWatcher>, IDisposable
    {
      private readonly string _folderPath;
      /// <summary>
      /// Starts as a no-op delegate, so _fileChanged can be invoked with no subscribers and needs
      /// no null check.
      /// </summary>
      private Action<string> _fileChanged = param0 => { };

      public FilesWatcher(string folderPath)
      {
        _folderPath = folderPath;
      }

      /// <summary>
      /// Get is true only for an existing, enabled watcher. Set toggles an existing watcher; false
      /// for an unknown name does nothing, and true creates a watcher filtered to name + ".xml".
      /// </summary>
      public new bool this[string fileName]
      {
        get { return ContainsKey(fileName) && base[fileName].EnableRaisingEvents; }
        set
        {
          if (ContainsKey(fileName))
          {
            base[fileName].EnableRaisingEvents = value;
            return;
          }
          if (!value) return;
          var watcher = new FileSystemWatcher(_folderPath, fileName + FileExt);
          watcher.Changed += OnFileChanged;
          watcher.Created += OnFileChanged;
          watcher.Deleted += OnFileChanged;
          watcher.Renamed += OnFileChanged;
          watcher.EnableRaisingEvents = true;
          base[fileName] = watcher;
        }
      }

      private void OnFileChanged(object sender, FileSystemEventArgs e)
      {
        // The extension is stripped, so handlers get the same tag ReadData and WriteData take; for
        // a rename e.Name is the new name.
        AddIn.ExecSafeInMainThread(() => { _fileChanged(Path.GetFileNameWithoutExtension(e.Name)); }, false);
      }

      public event Action<string> FileChanged
      {
        add { _fileChanged += value; }
        remove { _fileChanged -= value; }
      }

      public void Dispose()
      {
        foreach (FileSystemWatcher watcher in Values)
          watcher.Dispose();
      }
    }

    #endregion Nested type: FilesWatcher
  }
}
