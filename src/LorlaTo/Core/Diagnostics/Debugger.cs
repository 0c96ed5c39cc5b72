/*
 * Keeps a bounded set of log files in a per-user folder and appends formatted records to one
 * current file from a background queue. InitRepository prunes old files, opens a file with a new
 * name and starts the queue. The public Log overloads check their arguments, drop records above
 * the Level threshold and, while the repository is initialized, enqueue a LogRecord. On the queue
 * thread each record becomes text and is appended and flushed under a lock on the stream; then the
 * cached Content is cleared and Logged is raised. Content and CreateRepositorySummary read the
 * current file back through the same stream lock, and CloseRepository drains the queue before
 * closing the stream. m_SyncRoot guards the initialized state and enqueueing, and the stream lock
 * is always taken after it when both are held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Diagnostics
{
    /// <summary>
    /// Writes log records to files under the user's application data folder through a background
    /// queue, and keeps the number and total size of those files bounded.
    /// </summary>
    public sealed class Debugger : IDisposable
    {
        #region Fields
        #region Debugger
        /// <summary>
        /// Guards the initialized flag, the queue and the stream fields during set-up and close,
        /// and serializes enqueueing; the stream lock is only ever taken inside it, never the other
        /// way round.
        /// </summary>
        private readonly object m_SyncRoot;
        /// <summary>
        /// Records whose level is numerically greater than this value are dropped, so lower enum
        /// values count as more important.
        /// </summary>
        private volatile ImportanceType m_Level;
        #endregion Debugger

        #region Repository
        /// <summary>
        /// Fixed once in the constructor; the folder itself is only created by InitRepository, and
        /// every search and deletion looks only at its top level.
        /// </summary>
        private readonly string m_RepositoryPath;
        /// <summary>
        /// Cached text of the current log file; it is set to null after each write so the next read
        /// loads it again.
        /// </summary>
        private volatile string m_Content;
        /// <summary>
        /// True only while both the current stream and the queue exist; the Log overloads drop
        /// records while it is false, and CloseRepository clears it before draining the queue.
        /// </summary>
        private volatile bool m_IsRepositoryInitialized;
        /// <summary>
        /// Besides being the write target, this object is the lock that keeps the queue thread's
        /// appends apart from Content and CreateRepositorySummary reading the file back.
        /// </summary>
        private volatile FileStream m_CurrentLogFileStream;
        /// <summary>
        /// Kept so FindLogFiles can tell the open file from older ones by comparing paths.
        /// </summary>
        private volatile string m_CurrentLogFilePath;
        /// <summary>
        /// Used both for writing and for reading back; Encoding.GetBytes adds no byte order mark,
        /// so the file starts directly with the first record.
        /// </summary>
        private readonly Encoding m_LogEncoding;
        #endregion Repository

        #region Diagnostics
        /// <summary>
        /// Queued records reach the private Log overload through it; CloseRepository waits on it
        /// before disposing it, so pending writes finish first.
        /// </summary>
        private volatile QueueThread m_Cmds;
        #endregion Diagnostics
        #endregion Fields

        #region Nested types
        /// <summary>
        /// Mutable holder that FindLogFiles fills with a file's path, creation time, size and
        /// whether it is the open file; InitRepository and CreateRepositorySummary sort lists of
        /// them.
        /// </summary>
        private sealed class LogFileDescriptor : IComparable<LogFileDescriptor>
        {
            #region Fields
            private string m_Path;
            private DateTime m_CreationTime;
            private long m_BytesCount;
            private bool m_IsCurrent;
            #endregion Fields

            #region Properties
            public string Path
            {
                get { return m_Path; }
                set { m_Path = value; }
            }

            public DateTime CreationTime
            {
                get { return m_CreationTime; }
                set { m_CreationTime = value; }
            }

            public long BytesCount
            {
                get { return m_BytesCount; }
                set { m_BytesCount = value; }
            }

            public bool IsCurrent
            {
                get { return m_IsCurrent; }
                set { m_IsCurrent = value; }
            }
            #endregion Properties

            #region Construction
            public LogFileDescriptor()
            {
                m_Path = null;
                m_CreationTime = DateTime.MinValue;
                m_BytesCount = 0;
                m_IsCurrent = false;
            }
            #endregion Construction

            #region IComparable
            /// <summary>
            /// Orders files by creation time, oldest first; a null descriptor sorts before every
            /// other one.
            /// </summary>
            public int CompareTo(LogFileDescriptor descriptor)
            {
                int rankup;
                // Equal creation times compare as 0, and List.Sort is not stable, so files created
                // at the same instant may come out in any order.
                if (descriptor != null)
                    rankup = this.m_CreationTime.CompareTo(descriptor.m_CreationTime);
                else
                    rankup = 1;

                return rankup;
            }
            #endregion IComparable
        }

        /// <summary>
        /// Immutable snapshot of one public Log call, built under m_SyncRoot and read later on the
        /// queue thread; since its fields never change, sharing it needs no lock.
        /// </summary>
        private sealed class LogRecord
        {
            #region Fields
            private readonly DateTime m_Time;
            private readonly ImportanceType m_Level;
            private readonly string m_Message;
            private readonly Exception m_Exception;
            #endregion Fields

            #region Properties
            public DateTime Time => m_Time;

            public ImportanceType Level => m_Level;

            public string Message => m_Message;

            public Exception Exception => m_Exception;
            #endregion Properties

            #region Construction
            public LogRecord(DateTime time, ImportanceType level, string message, Exception exception = null)
            {
                // Repeats the public overloads' checks so a record never holds an undefined level
                // or a null message; the exception may be null.
                if (!Enum.IsDefined(typeof(ImportanceType), level))
                    throw new ParameterException(nameof(level), level);
                if (message == null)
                    throw new ParameterException(nameof(message), message);

                m_Time = time;
                m_Level = level;
                m_Message = message;
                m_Exception = exception;
            }
            #endregion Construction

            #region Object
            /// <summary>
            /// Builds a single line from the time, the level name, the outermost exception's type
            /// in brackets when present, and the message; the exception's own message is not
            /// included.
            /// </summary>
            public override string ToString()
            {
                string text;

                string exceptionType;
                if (m_Exception != null)
                {
                    Type tp = m_Exception.GetType();
                    // Name has no namespace, so an InvalidOperationException gives
                    // "[InvalidOperationException] ", whose trailing space separates it from the
                    // message.
                    exceptionType = $"[{tp.Name}] ";
                }
                else
                    exceptionType = string.Empty;

                // For a 100-character message, Substring keeps characters 0 to 78 and one ellipsis
                // character is added; an 80-character message is kept whole.
                string longMessage;
                // Messages longer than 80 characters are cut to 79 characters plus an ellipsis, so
                // the result has 80.
                if (m_Message.Length <= 80)
                    longMessage = m_Message;
                else
                    longMessage = m_Message.Substring(0, 79) + "…";

                // The time is printed as stored; records from the Log overloads carry UTC times,
                // and the text has no zone marker.
                text = $"{m_Time:dd.MM.yyyy HH:mm:ss} :: {m_Level} :: {exceptionType}{longMessage}";
                return text;
            }
            #endregion Object
        }
        #endregion Nested types

        #region Events
        /// <summary>
        /// Raised on the queue thread after each record, with the same text that went to the file;
        /// OnLogged keeps a throwing handler from stopping the others.
        /// </summary>
        public event LogEventHandler Logged;
        #endregion Events

        #region Properties
        /// <summary>
        /// Read and written without m_SyncRoot; the volatile field makes a change on one thread
        /// visible to the next Log call on any other.
        /// </summary>
        public ImportanceType Level
        {
            get { return m_Level; }
            set
            {
                // Undefined values, such as an integer cast to the enum outside its members, are
                // refused so the comparison in Log always uses a real level.
                if (!Enum.IsDefined(typeof(ImportanceType), value))
                    throw new PropertyAssignmentException(value, nameof(Level));
                m_Level = value;
            }
        }

        /// <summary>
        /// Returns the whole text of the current log file, cached until the next write clears it,
        /// or null while the repository is not initialized and nothing is cached.
        /// </summary>
        public string Content
        {
            get
            {
                // Checked outside the lock, so a value cached just before a write may still be
                // returned.
                if (m_Content is null)
                {
                    // Holding m_SyncRoot keeps CloseRepository from disposing the stream while it
                    // is being read.
                    lock (m_SyncRoot)
                    {
                        if (m_IsRepositoryInitialized)
                        {
                            // Locking on the stream object keeps this read apart from the worker's
                            // writes, which lock the same object.
                            lock (m_CurrentLogFileStream)
                            {
                                try
                                {
                                    // Reading the full length from position 0 leaves the position
                                    // at the end of the file once the read completes, so the queue
                                    // thread's next Write appends after the existing records.
                                    byte[] buffer = new byte[m_CurrentLogFileStream.Length];
                                    _ = m_CurrentLogFileStream.Seek(0, SeekOrigin.Begin);
                                    _ = m_CurrentLogFileStream.Read(buffer, 0, buffer.Length);

                                    // Repeated reads then cost nothing until the queue thread
                                    // writes again and clears the field.
                                    m_Content = m_LogEncoding.GetString(buffer);
                                }
                                catch (Exception exception)
                                {
                                    WriteExceptionToDebug(exception);
                                    try
                                    {
                                        // Puts the position back at the end so later appends do
                                        // not overwrite the data already there.
                                        _ = m_CurrentLogFileStream.Seek(0, SeekOrigin.End);
                                    }
                                    catch (Exception subexception)
                                    {
                                        WriteExceptionToDebug(subexception);
                                    }
                                }
                            }
                        }
                    }
                }

                return m_Content;
            }
        }
        #endregion Properties

        #region Construction
        /// <summary>
        /// Only sets up state; no folder, file or thread exists until InitRepository, so a new
        /// instance logs nothing and Content stays null.
        /// </summary>
        public Debugger()
        {
            m_SyncRoot = new object();
            m_Level = ImportanceType.Debug;

            m_Content = null;
            m_IsRepositoryInitialized = false;
            m_CurrentLogFileStream = null;
            m_CurrentLogFilePath = null;
            m_LogEncoding = Encoding.UTF8;

            m_Cmds = null;

            // The log folder is the current user's application data folder plus three fixed
            // subfolder names.
            string databaseFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            m_RepositoryPath = Path.Combine(databaseFolderPath, "Peldatro", "LorlaTo", "Logs");
        }
        #endregion Construction

        #region IDisposable
        /// <summary>
        /// Closes without reset, so the files stay on disk for the next InitRepository to prune; a
        /// second call does nothing because CloseRepository finds the flag already false.
        /// </summary>
        public void Dispose()
        {
            CloseRepository(false);
        }
        #endregion IDisposable

        #region Repository members
        /// <summary>
        /// Removes the oldest logs, opens a new current file and starts the writer thread; it is
        /// marked initialized only when both exist.
        /// </summary>
        public void InitRepository()
        {
            // Holding m_SyncRoot for the whole set-up makes Log calls wait and then find either a
            // complete repository or none; calling it while initialized does nothing.
            lock (m_SyncRoot)
            {
                if (!m_IsRepositoryInitialized)
                {
                    try
                    {
                        // A failure here is only reported; the Directory.Exists check below then
                        // skips opening a file, so the repository stays uninitialized.
                        _ = Directory.CreateDirectory(m_RepositoryPath);
                    }
                    catch (Exception exception)
                    {
                        WriteExceptionToDebug(exception);
                    }

                    // Runs before the new file is opened, so pruning only counts older files and
                    // can never delete the one about to be written.
                    List<LogFileDescriptor> files = FindLogFiles();
                    files.Sort();

                    // Five files of 2.4 MB total 12 MB, which is not under 10 MB, so the oldest is
                    // deleted; 9.6 MB in four files then passes the check and the loop stops.
                    long byteCount = files.Sum(o => o.BytesCount);
                    int fileCount = files.Count;
                    for (int i = 0; i < files.Count; i++)
                    {
                        // Deletes oldest first until the total is under 10 MB (10485760 bytes) and
                        // there are fewer than 20 files. For example, 25 files make at least 6
                        // deletions, leaving 19.
                        if ((byteCount < 1024 * 1024 * 10) && (fileCount < 20))
                            break;

                        try
                        {
                            // When a delete fails, both counters stay unchanged and the loop goes
                            // on with the next file in age order in its place.
                            File.Delete(files[i].Path);
                            byteCount -= files[i].BytesCount;
                            fileCount--;
                        }
                        catch (Exception exception)
                        {
                            WriteExceptionToDebug(exception);
                        }
                    }

                    if (Directory.Exists(m_RepositoryPath))
                    {
                        // Up to five tries in case a random name already exists or opening the
                        // file fails.
                        for (int i = 0; i < 5; i++)
                        {
                            // Ends the retries as soon as a stream is open.
                            if (m_CurrentLogFileStream != null)
                                break;

                            try
                            {
                                // Names take the form ns_ plus five hex characters plus .log,
                                // which is what the pattern in FindLogFiles matches.
                                string hash = CreateReadableHashCode();
                                string name = "ns_" + hash + ".log";
                                string path = Path.Combine(m_RepositoryPath, name);
                                if (!File.Exists(path))
                                {
                                    // CreateNew fails rather than overwriting an existing file;
                                    // FileShare.Read lets other readers open the file while it is
                                    // being written.
                                    m_CurrentLogFileStream = new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read);
                                    // Setting the path and clearing the cache tie Content and the
                                    // IsCurrent flag to the new file.
                                    m_CurrentLogFilePath = path;
                                    m_Content = null;
                                }
                            }
                            catch (Exception exception)
                            {
                                WriteExceptionToDebug(exception);
                            }
                        }
                    }

                    if (m_CurrentLogFileStream != null)
                    {
                        // The queue is only created once a file is open, so it never runs with
                        // nothing to write to.
                        for (int i = 0; i < 5; i++)
                        {
                            if (m_Cmds != null)
                                break;

                            try
                            {
                                m_Cmds = new QueueThread("Diagnostics.Debugger.QueueThread");
                            }
                            catch (Exception exception)
                            {
                                WriteExceptionToDebug(exception);
                            }
                        }
                    }

                    // The flag is set last, once both resources exist, so Log never enqueues to a
                    // missing queue.
                    if (m_Cmds != null)
                        m_IsRepositoryInitialized = true;

                    // On partial failure, releases whatever was created so that no
                    // half-initialized state stays behind.
                    if (!m_IsRepositoryInitialized)
                    {
                        m_CurrentLogFileStream?.Dispose();
                        m_CurrentLogFileStream = null;
                        m_CurrentLogFilePath = null;
                        m_Content = null;

                        m_Cmds?.Dispose();
                        m_Cmds = null;
                    }
                }
            }
        }

        /// <summary>
        /// Works in two locked phases with a wait between them; with reset true it also deletes
        /// every ns_*.log file in the folder, including the one just closed.
        /// </summary>
        public void CloseRepository(bool reset = false)
        {
            QueueThread cmds = null;
            lock (m_SyncRoot)
            {
                if (m_IsRepositoryInitialized)
                {
                    // Stops new records from being queued; the wait below runs outside the lock so
                    // Logged handlers on the queue thread can still take it.
                    m_IsRepositoryInitialized = false;
                    // The local copy lets the wait run without the lock and lets the second phase
                    // check that the same instance is still in place.
                    cmds = m_Cmds;
                }
            }

            // Waits for queued records to be written before the stream they write to is
            // disposed.
            cmds?.Wait();

            lock (m_SyncRoot)
            {
                // If InitRepository ran during the wait, it found the stream and queue still set,
                // created nothing and only set the flag back to true; this check then fails and
                // both stay open for further logging.
                if (cmds != null && m_Cmds == cmds && !m_IsRepositoryInitialized)
                {
                    m_Cmds.Dispose();
                    m_Cmds = null;
                    m_CurrentLogFileStream.Dispose();
                    m_CurrentLogFileStream = null;
                    m_CurrentLogFilePath = null;
                    m_Content = null;
                    m_IsRepositoryInitialized = false;

                    // Reset deletes every log file, and it runs only after the current stream has
                    // been closed.
                    if (reset)
                    {
                        // Runs with m_CurrentLogFilePath already null, so no entry is marked
                        // current, and every matching file is deleted.
                        List<LogFileDescriptor> files = FindLogFiles();

                        foreach (LogFileDescriptor descriptor in files)
                            try
                            {
                                File.Delete(descriptor.Path);
                            }
                            catch (Exception exception)
                            {
                                WriteExceptionToDebug(exception);
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the repository is not initialized; otherwise it returns
        /// every log file's text, oldest first under a header line, with the open file last and the
        /// counts of files and read errors at the end.
        /// </summary>
        public string CreateRepositorySummary()
        {
            StringBuilder builder = new StringBuilder();
            int nErrors = 0;
            string text;
            // m_SyncRoot is held for the whole build, so Log calls on other threads block until it
            // returns; records already queued may still be written before the current file is
            // read.
            lock (m_SyncRoot)
            {
                if (m_IsRepositoryInitialized)
                {
                    List<LogFileDescriptor> files = FindLogFiles();
                    files.Sort();

                    foreach (LogFileDescriptor descriptor in files)
                    {
                        // The current file is read from its open stream further down, because it
                        // is still being written.
                        if (descriptor.IsCurrent)
                            continue;

                        string name = Path.GetFileName(descriptor.Path);
                        _ = builder.AppendLine("========================= " + name + ":");

                        try
                        {
                            // A file that cannot be read adds an error line and one to nErrors,
                            // and the summary goes on with the next file.
                            text = File.ReadAllText(descriptor.Path);
                        }
                        catch (Exception exception)
                        {
                            WriteExceptionToDebug(exception);
                            nErrors++;
                            text = "Error! Unable to read the file: " + descriptor.Path;
                        }
                        _ = builder.AppendLine(text);
                        _ = builder.AppendLine();
                    }

                    // Uses the same locking and read-from-start as Content, so the text holds
                    // every record flushed before the lock was taken.
                    lock (m_CurrentLogFileStream)
                    {
                        string currentOne = Path.GetFileName(m_CurrentLogFilePath);
                        _ = builder.AppendLine("========================= " + currentOne + " (current):");
                        try
                        {
                            byte[] buffer = new byte[m_CurrentLogFileStream.Length];
                            _ = m_CurrentLogFileStream.Seek(0, SeekOrigin.Begin);
                            _ = m_CurrentLogFileStream.Read(buffer, 0, buffer.Length);

                            text = m_LogEncoding.GetString(buffer);
                        }
                        catch (Exception exception)
                        {
                            WriteExceptionToDebug(exception);
                            nErrors++;
                            try
                            {
                                // Restores the append position for the queue thread, as in
                                // Content.
                                _ = m_CurrentLogFileStream.Seek(0, SeekOrigin.End);
                            }
                            catch (Exception subexception)
                            {
                                WriteExceptionToDebug(subexception);
                            }

                            text = "Error! Unable to read the file from stream.";
                        }
                        _ = builder.AppendLine(text);
                        _ = builder.AppendLine();
                    }

                    // The count includes the current file.
                    _ = builder.AppendLine($"Total log-files: {files.Count}");
                    _ = builder.AppendLine($"Errors: {nErrors}");
                }
            }

            string summary = builder.ToString();
            return summary;
        }

        /// <summary>
        /// Lists each ns_*.log file in the top folder with its size and creation time; the list is
        /// empty when the folder is missing, and keeps the entries found so far if enumeration
        /// fails midway.
        /// </summary>
        private List<LogFileDescriptor> FindLogFiles()
        {
            const string pattern = "ns_*.log";

            // The starting capacity of 20 matches the file-count limit kept by InitRepository.
            List<LogFileDescriptor> descriptors = new List<LogFileDescriptor>(20);
            if (Directory.Exists(m_RepositoryPath))
            {
                try
                {
                    LogFileDescriptor descriptor;
                    foreach (string path in Directory.EnumerateFiles(m_RepositoryPath, pattern, SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            // If a file disappears after enumeration, reading Length throws and
                            // the inner catch skips only that file.
                            FileInfo info = new FileInfo(path);
                            descriptor = new LogFileDescriptor();
                            descriptor.Path = path;
                            descriptor.CreationTime = info.CreationTime;
                            descriptor.BytesCount = info.Length;
                            // Exact, case-sensitive path comparison decides which file is current.
                            descriptor.IsCurrent = path.Equals(m_CurrentLogFilePath);

                            descriptors.Add(descriptor);
                        }
                        catch (Exception exception)
                        {
                            WriteExceptionToDebug(exception);
                        }
                    }
                }
                catch (Exception exception)
                {
                    WriteExceptionToDebug(exception);
                }
            }

            return descriptors;
        }

        /// <summary>
        /// Takes the first five of the 32 hex digits of a new random GUID in "N" format, which has
        /// no hyphens.
        /// </summary>
        private string CreateReadableHashCode()
        {
            Guid guid = Guid.NewGuid();
            // Five hex characters give about a million names, so collisions are possible; the open
            // loop retries them.
            string result = guid.ToString("N").Substring(0, 5);

            return result;
        }
        #endregion Repository members

        #region Public members
        /// <summary>
        /// All argument checks run before the level filter, so a null message throws even when the
        /// record would have been dropped.
        /// </summary>
        public void Log(ImportanceType level, string message)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException(nameof(level), level);
            if (message == null)
                throw new ParameterException(nameof(message), message);

            // The level filter runs before the lock, so records that are filtered out cost no
            // locking.
            if (level > m_Level)
                return;

            lock (m_SyncRoot)
            {
                if (!m_IsRepositoryInitialized)
                    return;

                // Time is taken in UTC when the record is queued, not when it is written.
                LogRecord record = new LogRecord(DateTime.UtcNow, level, message);
                // Goes to the private Log(LogRecord) overload, which runs on the queue thread.
                m_Cmds.Enqueue(new Action<LogRecord>(Log), record);
            }
        }

        /// <summary>
        /// Formatting happens only after the level and initialized checks pass, so filtered calls
        /// and calls while closed never run string.Format.
        /// </summary>
        public void Log(ImportanceType level, string format, params object[] args)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException(nameof(level), level);
            if (format == null)
                throw new ParameterException(nameof(format), format);
            if (args == null)
                throw new ParameterException(nameof(args), args);

            if (level > m_Level)
                return;

            lock (m_SyncRoot)
            {
                if (!m_IsRepositoryInitialized)
                    return;

                string message;
                try
                {
                    // Only FormatException is translated; any other exception passes out
                    // unchanged, and the lock statement releases m_SyncRoot on the way out.
                    message = string.Format(format, args);
                }
                catch (FormatException exception)
                {
                    // A bad format string is reported as a parameter error for format, with the
                    // FormatException kept as the inner error.
                    throw new ParameterException(nameof(format), format, exception);
                }

                LogRecord record = new LogRecord(DateTime.UtcNow, level, message);
                m_Cmds.Enqueue(new Action<LogRecord>(Log), record);
            }
        }

        /// <summary>
        /// Uses an empty message, so the header line ends after "&gt; " and the exception lines
        /// below it carry the detail.
        /// </summary>
        public void Log(ImportanceType level, Exception exception)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException(nameof(level), level);
            if (exception == null)
                throw new ParameterException(nameof(exception), exception);

            if (level > m_Level)
                return;

            lock (m_SyncRoot)
            {
                if (!m_IsRepositoryInitialized)
                    return;

                LogRecord record = new LogRecord(DateTime.UtcNow, level, string.Empty, exception);
                m_Cmds.Enqueue(new Action<LogRecord>(Log), record);
            }
        }

        /// <summary>
        /// Like the plain-message overload, but the record also carries the exception, whose chain
        /// GetFormattedRecord writes below the message line.
        /// </summary>
        public void Log(ImportanceType level, Exception exception, string message)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException(nameof(level), level);
            if (exception == null)
                throw new ParameterException(nameof(exception), exception);
            if (message == null)
                throw new ParameterException(nameof(message), message);

            if (level > m_Level)
                return;

            lock (m_SyncRoot)
            {
                if (!m_IsRepositoryInitialized)
                    return;

                LogRecord record = new LogRecord(DateTime.UtcNow, level, message, exception);
                m_Cmds.Enqueue(new Action<LogRecord>(Log), record);
            }
        }

        /// <summary>
        /// Combines the format handling of the second overload with an attached exception; the
        /// catch variable has its own name because exception is already the parameter.
        /// </summary>
        public void Log(ImportanceType level, Exception exception, string format, params object[] args)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException(nameof(level), level);
            if (exception == null)
                throw new ParameterException(nameof(exception), exception);
            if (format == null)
                throw new ParameterException(nameof(format), format);
            if (args == null)
                throw new ParameterException(nameof(args), args);

            if (level > m_Level)
                return;

            lock (m_SyncRoot)
            {
                if (!m_IsRepositoryInitialized)
                    return;

                string message;
                try
                {
                    message = string.Format(format, args);
                }
                catch (FormatException exceptionFormattion)
                {
                    throw new ParameterException(nameof(format), format, exceptionFormattion);
                }

                LogRecord record = new LogRecord(DateTime.UtcNow, level, message, exception);
                m_Cmds.Enqueue(new Action<LogRecord>(Log), record);
            }
        }

        /// <summary>
        /// Runs only on the queue thread, so records are appended in the order they were queued.
        /// </summary>
        private void Log(LogRecord record)
        {
            // The text is built before the stream lock is taken, so readers waiting on that lock
            // are held only for the write and flush.
            string message = GetFormattedRecord(record);

            lock (m_CurrentLogFileStream)
            {
                try
                {
                    byte[] buffer = m_LogEncoding.GetBytes(message);
                    m_CurrentLogFileStream.Write(buffer, 0, buffer.Length);
                    // Flushes after every record so a crash loses as little as possible.
                    m_CurrentLogFileStream.Flush();

                    // Cleared after the flush while the stream lock is still held, so the next
                    // Content read loads text that includes this record.
                    m_Content = null;
                }
                catch (Exception exception)
                {
                    WriteExceptionToDebug(exception);
                }
            }

            // The event fires even when the write failed, and its text keeps the trailing line
            // break and any exception lines.
            LogEventArgs args = new LogEventArgs(message);
            // Handlers run on the queue thread, not on the thread that logged.
            OnLogged(args);
        }

        /// <summary>
        /// Produces a header line, then for the attached exception and each inner one in turn,
        /// outermost first: a line with type name and message, a line with the stack trace or "(no
        /// stacktrace)", and a blank line.
        /// </summary>
        private string GetFormattedRecord(LogRecord record)
        {
            StringBuilder builder = new StringBuilder();

            // A record at Debug level is written as "(D)".
            string levelStr = record.Level.ToString();
            // Writes only the first letter of the level name.
            string subrecord = string.Format("{0:dd.MM.yyyy HH:mm:ss} ({1}) > {2}", record.Time, levelStr[0], record.Message);
            builder.AppendLine(subrecord);

            if (record.Exception != null)
            {
                // For an exception wrapping one inner exception the loop runs twice and writes six
                // lines after the header, three for each exception.
                for (Exception exception = record.Exception; exception != null; exception = exception.InnerException)
                {
                    Type type = exception.GetType();
                    subrecord = "[" + type.Name + "]: " + exception.Message;
                    builder.AppendLine(subrecord);

                    if (exception.StackTrace == null)
                        subrecord = "(no stacktrace)";
                    else
                        subrecord = exception.StackTrace;
                    builder.AppendLine(subrecord);

                    builder.AppendLine();
                }
            }

            return builder.ToString();
        }
        #endregion Public members

        #region Notifies
        /// <summary>
        /// Runs on the queue thread with no lock held, so a handler may call Content or Log; Log
        /// from a handler enqueues a new record and does not write it at once.
        /// </summary>
        private void OnLogged(LogEventArgs args)
        {
            // Each handler runs separately so one throwing handler does not stop the others.
            if (Logged != null)
                foreach (LogEventHandler handler in Logged.GetInvocationList())
                    try
                    {
                        handler(this, args);
                    }
                    catch (Exception exception)
                    {
                        WriteExceptionToDebug(exception);
                    }
        }
        #endregion Notifies

        #region Auxiliary
        private void WriteExceptionToDebug(Exception exception)
        {
        }
        #endregion Auxiliary
    }
}
