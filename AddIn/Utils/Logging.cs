/*
 * Keeps a log journal in the "Log" data file through FileDataManager, appending entries on
 * background tasks and uploading the collected journal with WebApiClient. Init starts an upload
 * and registers a trace listener that turns Error and Critical trace events into important
 * entries. SendLog empties the file before uploading and merges the entries back in if the upload
 * fails; a journal that ends up with more than 1000 entries is dropped and replaced by one
 * overflow entry. Every file and network failure is swallowed.
 */
using System;
using JetBrains.Annotations;
using Teldetix.Errors;

namespace Teldetix.Utils
{
    [PublicAPI]
    public static class Logging
    {
        private const string FileName = "Log";

        public static void Init()
        {
            SendLogAsync();
            System.Diagnostics.Trace.Listeners.Add(new ErrorLogger());
        }

        public static void SendLogAsync()
        {
            AddIn.ExecAsync(SendLog);
        }

        public static void Add(string @event, string details = null, bool isImportant = false, string fileId = null, TimeSpan? duration = default(TimeSpan?))
        {
            Add(new Contracts.Log.Item { Event = @event, Details = details, IsImportant = isImportant, FileId = fileId, Duration = duration });
        }
        /// <summary>
        /// Reads, appends and rewrites under one exclusive ReadWrite stream, so concurrent Adds
        /// wait on the lock. A new or empty file reads as null and starts a fresh journal. If the
        /// lock cannot be taken within the retry window, the entry is silently lost.
        /// </summary>
        public static void Add(Contracts.Log.Item log)
        {
            AddIn.ExecAsync(() =>
            {
                try
                {
                    using (var fileStream = FileDataManager.GetLockedFileStream(FileName))
                    {
                        var logJournal = fileStream.ReadData<Contracts.Log>() ?? new Contracts.Log();
                        log.GeneralInfo = AddIn.GeneralInfo;
                        logJournal.Add(log);
                        fileStream.WriteData(logJournal);
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// The file is cleared before the network call so that entries added during the upload land
        /// in it. On failure, those newer entries are appended after the unsent ones and the
        /// combined journal is written back.
        /// </summary>
        private static void SendLog()
        {
            Contracts.Log log = null;
            try
            {
                using (var fileStream = FileDataManager.GetLockedFileStream(FileName))
                {
                    log = fileStream.ReadData<Contracts.Log>();
                    if (log == null || log.Count == 0)
                        return;
                    fileStream.WriteData(new Contracts.Log());
                }
                var answer = WebApiClient.Instance.SendLog(log);
                if (answer.Success)
                {
                    // Clearing keeps the size check in finally from firing after a successful
                    // upload.
                    log.Clear();
                }
                else
                {
                    using (var fileStream = FileDataManager.GetLockedFileStream(FileName))
                    {
                        log.AddRange(fileStream.ReadData<Contracts.Log>());
                        fileStream.WriteData(log);
                    }
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                // Only a journal still held here, such as one whose upload failed, can trip this:
                // 1200 unsent entries leave an empty file plus one overflow entry.
                if (log?.Count > 1000)
                {
                    try
                    {
                        log.Clear();
                        FileDataManager.Instance.WriteData(FileName, log);
                        Add(@event: "Error", details: "Log file was overflowed and reseted", isImportant: true);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Write is ignored, so only WriteLine output becomes an entry.
        /// </summary>
        private class ErrorLogger : System.Diagnostics.TraceListener
        {
            public ErrorLogger() : base("ErrorLogger")
            {
                Filter = new ErrorsFilter();
            }

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                Add(@event: "Error", details: message, isImportant: true);
            }

            private class ErrorsFilter : System.Diagnostics.TraceFilter
            {
                public override bool ShouldTrace(System.Diagnostics.TraceEventCache cache, string source, System.Diagnostics.TraceEventType eventType, int id, string formatOrMessage, object[] args, object data1, object[] data)
                {
                    // Passes only events whose type has the Error or Critical flag bit set.
                    return (eventType & (System.Diagnostics.TraceEventType.Error | System.Diagnostics.TraceEventType.Critical)) > 0;
                }
            }
        }
    }
}
