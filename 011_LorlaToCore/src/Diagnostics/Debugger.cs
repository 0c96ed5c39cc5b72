using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Threads;

namespace LorlaTo.Core.Diagnostics
{
    /// <summary>
    /// Represents programming api for making detailed logs in text repositories.
    /// </summary>
    public class Debugger : ComponentBase, IDebug, IDisposable
    {
        /// <summary>
        /// Describes a log-file found in the repository.
        /// </summary>
        private sealed class LogFileDescription : IComparable<LogFileDescription>
        {
            /// <summary>
            /// Path to the log-file.
            /// </summary>
            private string m_Path;

            /// <summary>
            /// Timestamp of the actual creation of the log-file.
            /// </summary>
            private DateTime m_CreationTime;

            /// <summary>
            /// Size in bytes of the log-file.
            /// </summary>
            private long m_BytesCount;

            /// <summary>
            /// Is it a path to the current log-file or not.
            /// </summary>
            private bool m_IsCurrent;

            /// <summary>
            /// Path to the log-file.
            /// </summary>
            public string Path
            {
                get { return m_Path; }
                set { m_Path = value; }
            }

            /// <summary>
            /// Timestamp of the actual creation of the log-file.
            /// </summary>
            public DateTime CreationTime
            {
                get { return m_CreationTime; }
                set { m_CreationTime = value; }
            }

            /// <summary>
            /// Size in bytes of the log-file.
            /// </summary>
            public long BytesCount
            {
                get { return m_BytesCount; }
                set { m_BytesCount = value; }
            }

            /// <summary>
            /// Is it a path to the current log-file or not.
            /// </summary>
            public bool IsCurrent
            {
                get { return m_IsCurrent; }
                set { m_IsCurrent = value; }
            }

            /// <summary>
            /// Initializes a new instance of <see cref="LogFileDescription"/> class.
            /// </summary>
            public LogFileDescription()
            {
                m_Path = null;
                m_CreationTime = DateTime.MinValue;
                m_IsCurrent = false;
                m_BytesCount = 0;
            }

            /// <summary>
            /// Compares the current instance with another object of the same type and returns an integer 
            /// that indicates whether the current instance precedes, follows, or occurs in the same position 
            /// in the sort order as the other object.
            /// Also > 0 if the other descriptor is null.
            /// </summary>
            /// <param name="descriptor">Another object to compare.</param>
            /// <returns>A value that indicates the relative order of the objects being compared.</returns>
            /// <include file="Documentation/Comments.xml" path="Comments/CompareTo/*" />
            public int CompareTo(LogFileDescription descriptor)
            {
                // A null descriptor sorts before every real one, so a List.Sort never fails on a
                // null entry.
                if (descriptor == null)
                    return 1;
                // Ordering is by creation time only, so after Sort the oldest files come first,
                // which is what the cleanup and the summary depend on.
                return m_CreationTime.CompareTo(descriptor.m_CreationTime);
            }
        }

        /// <summary>
        /// Represents an element of log repository.
        /// </summary>
        private sealed class LogRecord
        {
            /// <summary>
            /// The timestamp, corresponding to record creation time.
            /// </summary>
            private readonly DateTime m_Time;

            /// <summary>
            /// The importance level of log record.
            /// </summary>
            private readonly ImportanceType m_Level;

            /// <summary>
            /// The message of log record.
            /// </summary>
            private readonly string m_Message;

            /// <summary>
            /// Exception to log.
            /// </summary>
            private readonly Exception m_Exception;

            /// <summary>
            /// The timestamp, corresponding to record creation time.
            /// </summary>
            public DateTime Time
            {
                get { return m_Time; }
            }

            /// <summary>
            /// The importance level of log record.
            /// </summary>
            public ImportanceType Level
            {
                get { return m_Level; }
            }

            /// <summary>
            /// The message of log record.
            /// </summary>
            public string Message
            {
                get { return m_Message; }
            }

            /// <summary>
            /// Exception to log.
            /// </summary>
            public Exception Exception
            {
                get { return m_Exception; }
            }

            /// <summary>
            /// Initializes a new instance of <see cref="LogRecord"/> class.
            /// </summary>
            /// <param name="time">The timestamp, corresponding to record creation time.</param>
            /// <param name="level">The importance level of log record.</param>
            /// <param name="message">The message of log record.</param>
            /// <param name="exception">The exception to log.</param>
            /// <exception cref="LorlaTo.Core.Exceptions.ParameterException">If any param is wrong (invalid value).</exception>
            /// <include file="Documentation/Comments.xml" path="Comments/Constructors/*" />
            public LogRecord(DateTime time, ImportanceType level, string message, Exception exception = null)
            {
                // The same checks as the public Log overloads, so a record can never carry an
                // undefined level or a null message.
                if (!Enum.IsDefined(typeof(ImportanceType), level))
                    throw new ParameterException("level", level);
                if (message == null)
                    throw new ParameterException("message", message);
                m_Time = time;
                m_Level = level;
                m_Message = message;
                m_Exception = exception;
            }

            /// <summary>
            /// Builds a string, that consists from the log record timestamp, log importance level, exception type and message. 
            /// Format: dd.MM.yyyy HH:mm:ss :: Info :: [ExceptionType] Message.
            /// </summary>
            /// <returns>String, representing the log record.</returns>
            /// <include file="Documentation/Comments.xml" path="Comments/SpecializedToString/*" />
            public override string ToString()
            {
                string emessage = m_Exception == null ? string.Empty : "[" + m_Exception.GetType().Name + "] ";
                // Long messages are cut for display: a 100-char message becomes its first 79 chars
                // plus an ellipsis, 80 chars in all. The file output goes through
                // GetFormattedRecord and is not cut.
                string message = m_Message.Length <= 80 ? m_Message : (m_Message.Substring(0, 79) + "…");
                return string.Format("{0:dd.MM.yyyy HH:mm:ss} :: {1} :: {2}{3}", m_Time, m_Level, emessage, message);
            }
        }

        /// <summary>
        /// Inner sync object.
        /// </summary>
        private readonly object m_SyncRoot;

        /// <summary>
        /// Path to the log-files repository.
        /// </summary>
        private readonly string m_RepositoryPath;

        /// <summary>
        /// Common prefix of log-files to find in the repository.
        /// </summary>
        private readonly string m_Prefix;

        /// <summary>
        /// Encoding of log-files.
        /// </summary>
        private readonly Encoding m_LogEncoding;

        /// <summary>
        /// Importance level. Only records of the same or lower importance would be written into the log.
        /// </summary>
        private volatile ImportanceType m_Level;

        /// <summary>
        /// False if the debugger has no any valid log-file path. True if the debugger is ready to add records to its log-file.
        /// </summary>
        private volatile bool m_IsRepositoryInitialized;

        /// <summary>
        /// The connection to a writing stream of the current log-file.
        /// </summary>
        private volatile FileStream m_CurrentLogFileStream;

        /// <summary>
        /// Path to the current log-file.
        /// </summary>
        private volatile string m_CurrentLogFilePath;

        /// <summary>
        /// Cached content of log-file if assigned; null if not cached.
        /// </summary>
        private volatile string m_Content;

        /// <summary>
        /// Queue of commands.
        /// </summary>
        private volatile QueueThread m_Cmds;

        /// <summary>
        /// Occurs each time a writing to the logs happens.
        /// </summary>
        public event LogEventHandler Logged;

        /// <summary>
        /// Importance level. Only records of the same or lower importance would be written into the log.
        /// </summary>
        public ImportanceType Level
        {
            get { return m_Level; }
            set
            {
                // Undefined values are rejected here, so the comparison "level <= m_Level" in Log
                // always runs against a defined level.
                if (!Enum.IsDefined(typeof(ImportanceType), value))
                    throw new PropertyAssignmentException(value, "Level");
                // The event is raised only on a real change, so setting the same level twice stays
                // silent.
                if (m_Level != value)
                {
                    m_Level = value;
                    RaisePropertyChangedEvent("Level");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Debugger"/> class.
        /// </summary>
        /// <param name="repository">Path to directory, where logs will be saved.</param>
        /// <param name="prefix">Common log-files name prefix (e. g. "FileSystem").
        /// To avoid any confusion, overlapping with application own files, using capital letters is recommended.</param>
        /// <exception cref="ParameterException">If any param is wrong (invalid value).</exception>
        /// <include file="Documentation/Comments.xml" path="Comments/Constructors/*" />
        public Debugger(string repository, string prefix)
        {
            if (repository == null)
                throw new ParameterException("repository", repository);
            if (prefix == null)
                throw new ParameterException("prefix", prefix);

            m_SyncRoot = new object();
            m_RepositoryPath = repository;
            m_Prefix = prefix;
            // Debug is the default, so every level not above Debug passes the "level <= m_Level"
            // filter until Level is lowered.
            m_Level = ImportanceType.Debug;
            m_Content = null;
            m_IsRepositoryInitialized = false;
            m_CurrentLogFileStream = null;
            m_CurrentLogFilePath = null;
            // Every read and write of the current file goes through this one encoding, so
            // GetContent decodes exactly what Log wrote.
            m_LogEncoding = Encoding.UTF8;
            m_Cmds = null;
        }

        /// <summary>
        /// Gracefully releases resources. Closes connection to repository but does not delete it.
        /// </summary>
        /// <include file="Documentation/Comments.xml" path="Comments/Dispose/*" />
        public void Dispose()
        {
            CloseRepository();
        }

        /// <summary>
        /// Connects to the existing log repository or creates new one if not exists.
        /// Does nothing if the repository is already connected.
        /// </summary>
        /// <include file="Documentation/Comments.xml" path="Comments/MethodDoesNot/*" />
        public void InitRepository()
        {
            // The whole setup runs under the sync root, so a second caller sees either no
            // repository or a complete one, never a half-open one.
            lock (m_SyncRoot)
            {
                if (m_IsRepositoryInitialized == false)
                {
                    try
                    {
                        // A failure here is only recorded. The Directory.Exists check further down
                        // decides whether a file gets opened at all.
                        Directory.CreateDirectory(m_RepositoryPath);
                    }
                    catch (Exception exception)
                    {
                        WriteExceptionToDebug(exception);
                    }

                    // Cleaning
                    List<LogFileDescription> descriptors = FindLogFiles();
                    // Oldest first, so the loop below removes the oldest files until the limits
                    // hold.
                    descriptors.Sort();
                    long totalBytesCount = descriptors.Sum((o) => o.BytesCount);    // ±10 MB
                    long totalFilesCount = descriptors.Count;
                    // Deletion goes on while the total is at least 10 MB or there are at least 20
                    // files. For example, 25 small files lose their 6 oldest, leaving 19. A file
                    // that cannot be deleted is skipped, and its size and count still stay in the
                    // totals.
                    for (int index = 0; index < descriptors.Count && (10 * 1024 * 1024 <= totalBytesCount || 20 <= totalFilesCount); index++)
                    {
                        try
                        {
                            File.Delete(descriptors[index].Path);
                            totalBytesCount -= descriptors[index].BytesCount;
                            totalFilesCount--;
                        }
                        catch (Exception exception)
                        {
                            WriteExceptionToDebug(exception);
                        }
                    }

                    // Found / Created
                    if (Directory.Exists(m_RepositoryPath))
                    {
                        // Up to five tries with a fresh random name each time, so a name clash or
                        // a failed open does not stop the setup at once.
                        for (int counter = 0; counter < 5 && m_CurrentLogFileStream == null; counter++)
                        {
                            try
                            {
                                string hashcode = CreateReadableHashCode();
                                string filename = m_Prefix + "_" + hashcode + ".log";
                                string path = Path.Combine(m_RepositoryPath, filename);
                                if (!File.Exists(path))
                                {
                                    // CreateNew never overwrites an existing file, even if the
                                    // file appears after the Exists check. FileShare.Read lets
                                    // other readers open the log while it is being written.
                                    m_CurrentLogFileStream = new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read);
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

                    // Queue thread
                    if (m_CurrentLogFileStream != null)
                    {
                        // The writer thread is started only once a file is open, because queued
                        // records are written straight into that stream.
                        for (int counter = 0; counter < 5 && m_Cmds == null; counter++)
                        {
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

                    // Inited or not
                    if (m_Cmds != null)
                        m_IsRepositoryInitialized = true;
                    // If the queue thread could not be created, the open stream is released, so a
                    // failed setup never leaves a file locked.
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
        /// Closes connection to log repository (files). If param is true - resets all the log-files content.
        /// Does nothing if the repository is already closed.
        /// </summary>
        /// <param name="reset">If <b>true</b> log-files content will be cleared.</param>
        /// <include file="Documentation/Comments.xml" path="Comments/MethodDoesNot/*" />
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
                    cmds = m_Cmds;
                }
            }

            // Waiting lets all queued records finish writing before the stream they use is
            // disposed.
            cmds?.Wait();

            lock (m_SyncRoot)
            {
                if (cmds != null && m_Cmds == cmds && !m_IsRepositoryInitialized)
                {
                    m_Cmds.Dispose();
                    m_Cmds = null;
                    // Closing
                    m_CurrentLogFileStream.Dispose();
                    m_CurrentLogFileStream = null;
                    m_CurrentLogFilePath = null;
                    m_Content = null;
                    m_IsRepositoryInitialized = false;
                    // Resetting content
                    if (reset)
                    {
                        // The search runs after the path was cleared, so no file is marked current
                        // and every matching file, including the one just closed, is deleted.
                        List<LogFileDescription> descriptors = FindLogFiles();
                        foreach (LogFileDescription descriptor in descriptors)
                        {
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
        }

        /// <summary>
        /// Reads the content of the current log-file in this repository and returns it as a string.
        /// </summary>
        /// <returns>The current log-file content as a string.</returns>
        public string GetContent()
        {
            // This first check runs without the lock and returns the cached text. Each write
            // clears the cache, so the next call reads the file again.
            if (m_Content == null)
            {
                lock (m_SyncRoot)
                {
                    if (m_IsRepositoryInitialized)
                    {
                        // The stream lock is shared with the writer thread, so a read never
                        // interleaves with a write. Taking m_SyncRoot first also keeps the stream
                        // from being closed during the read.
                        lock (m_CurrentLogFileStream)
                        {
                            try
                            {
                                byte[] bytes = new byte[m_CurrentLogFileStream.Length];
                                // Reading moves the position to the end of the data, where the
                                // next append is expected. On failure the catch puts the position
                                // back at the end explicitly.
                                m_CurrentLogFileStream.Seek(0, SeekOrigin.Begin);
                                m_CurrentLogFileStream.Read(bytes, 0, bytes.Length);
                                m_Content = m_LogEncoding.GetString(bytes);
                            }
                            catch (Exception exception)
                            {
                                WriteExceptionToDebug(exception);
                                try
                                {
                                    // The position is restored to the end so later records are
                                    // still appended and do not overwrite earlier content.
                                    m_CurrentLogFileStream.Seek(0, SeekOrigin.End);
                                }
                                catch (Exception e)
                                {
                                    WriteExceptionToDebug(e);
                                }
                            }
                        }
                    }
                }
            }
            // Returns null when the repository is not open or the read failed.
            return m_Content;
        }

        /// <summary>
        /// Reads the content all log-files in this repository and creates a combined content (summary) as a string.
        /// Intended for sending to developers.
        /// </summary>
        /// <returns>The content of all log-files in this repository as a string.</returns>
        public string CreateRepositorySummary()
        {
            // The summary is empty when the repository is not open.
            StringBuilder sb = new StringBuilder();
            int innerCounter = 0;
            lock (m_SyncRoot)
            {
                if (m_IsRepositoryInitialized)
                {
                    List<LogFileDescription> descriptors = FindLogFiles();
                    descriptors.Sort();
                    foreach (LogFileDescription descriptor in descriptors)
                    {
                        // Files are read straight from disk in creation order. The current file is
                        // skipped here and read from its open stream below, after all the older
                        // ones.
                        if (!descriptor.IsCurrent)
                        {
                            string filename = Path.GetFileName(descriptor.Path);
                            sb.AppendLine("========================= " + filename + ":");
                            string content;
                            try
                            {
                                content = File.ReadAllText(descriptor.Path);
                            }
                            catch (Exception exception)
                            {
                                WriteExceptionToDebug(exception);
                                // Counts failed reads for the "Errors" line at the end of the
                                // summary.
                                innerCounter++;
                                content = "Error! Unable to read the file: " + descriptor.Path;
                            }
                            sb.AppendLine(content);
                            sb.AppendLine();

                        }
                    }

                    lock (m_CurrentLogFileStream)
                    {
                        string filename = Path.GetFileName(m_CurrentLogFilePath);
                        sb.AppendLine("========================= " + filename + " (current):");
                        string content;
                        try
                        {
                            byte[] bytes = new byte[m_CurrentLogFileStream.Length];
                            m_CurrentLogFileStream.Seek(0, SeekOrigin.Begin);
                            m_CurrentLogFileStream.Read(bytes, 0, bytes.Length);
                            content = m_LogEncoding.GetString(bytes);
                        }
                        catch (Exception exception)
                        {
                            WriteExceptionToDebug(exception);
                            innerCounter++;
                            try
                            {
                                m_CurrentLogFileStream.Seek(0, SeekOrigin.End);
                            }
                            catch (Exception e)
                            {
                                WriteExceptionToDebug(e);
                            }
                            content = "Error! Unable to read the file from stream.";
                        }
                        sb.AppendLine(content);
                        sb.AppendLine();
                    }
                    // This total counts the current file too.
                    sb.AppendLine(string.Format("Total log-files: {0}", descriptors.Count));
                    sb.AppendLine(string.Format("Errors: {0}", innerCounter));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Enumerates the log files in this repository, fills file descriptors.
        /// </summary>
        /// <returns>List of log-files descriptors in this repository.</returns>
        private List<LogFileDescription> FindLogFiles()
        {
            // The capacity 20 matches the file-count limit used in InitRepository.
            List<LogFileDescription> descriptors = new List<LogFileDescription>(20);
            if (Directory.Exists(m_RepositoryPath))
            {
                try
                {
                    // The pattern only picks up files named with this prefix, an underscore and
                    // ".log", which is the shape InitRepository uses when it creates files.
                    foreach (string path in Directory.EnumerateFiles(m_RepositoryPath, m_Prefix + "_*.log", SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            FileInfo info = new FileInfo(path);
                            LogFileDescription descriptor = new LogFileDescription();
                            descriptor.Path = path;
                            descriptor.CreationTime = info.CreationTime;
                            descriptor.BytesCount = info.Length;
                            // This is an exact, case-sensitive comparison with the path that
                            // InitRepository built, so only that one file is marked current.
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
        /// Creates 5-char length hash string.
        /// Simple and fast readable hash code generator for file names.
        /// </summary>
        /// <returns>5-chars long hash code.</returns>
        private string CreateReadableHashCode()
        {
            // The first 5 hex chars of a random GUID give 16^5, about one million, possible names.
            // A clash is handled by the Exists check and the retries in InitRepository.
            return Guid.NewGuid().ToString("N").Substring(0, 5);
        }

        /// <summary>
        /// Adds log record (simple message string) to the repository.
        /// </summary>
        /// <param name="level">Log record importanse level (such as Debug, Info, Warning or Error).</param>
        /// <param name="message">Log record message.</param>
        /// <exception cref="LorlaTo.Core.Exceptions.ParameterException">If any param is wrong (invalid value).</exception>
        /// <include file="Documentation/Comments.xml" path="Comments/MethodDoesNot/*" />
        public void Log(ImportanceType level, string message)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException("level", level);
            if (message == null)
                throw new ParameterException("message", message);

            // The level is filtered before any lock is taken, so filtered-out calls cost nothing.
            // A lower value means more important.
            if (level <= m_Level)
            {
                lock (m_SyncRoot)
                {
                    // Calls made while the repository is closed are dropped without an error.
                    if (m_IsRepositoryInitialized)
                    {
                        // Records are stamped in UTC, and that UTC time is what appears in the
                        // file.
                        LogRecord record = new LogRecord(DateTime.UtcNow, level, message);
                        // The actual write happens later on the queue thread, in the private
                        // Log(LogRecord) overload.
                        m_Cmds.Enqueue(new Action<LogRecord>(Log), record);    // use same method
                    }
                }
            }
        }

        /// <summary>
        /// Adds log record (formatted string) to the repository.
        /// </summary>
        /// <param name="level">Log record importanse level (such as Debug, Info, Warning or Error).</param>
        /// <param name="format">Message format string.</param>
        /// <param name="args">Parameters of formatted message.</param>
        /// <exception cref="LorlaTo.Core.Exceptions.ParameterException">If any param is wrong (invalid value or format string is incompatible with args).</exception>
        /// <include file="Documentation/Comments.xml" path="Comments/MethodDoesNot/*" />
        public void Log(ImportanceType level, string format, params object[] args)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException("level", level);
            if (format == null)
                throw new ParameterException("format", format);
            if (args == null)
                throw new ParameterException("args", args);

            if (level <= m_Level)
            {
                lock (m_SyncRoot)
                {
                    if (m_IsRepositoryInitialized)
                    {
                        string message;
                        try
                        {
                            // Formatting happens on the caller's thread, so a bad format string
                            // raises an exception to the caller instead of failing in the
                            // background.
                            message = string.Format(format, args);
                        }
                        catch (FormatException formatException)
                        {
                            throw new ParameterException("format", format, formatException);
                        }
                        LogRecord record = new LogRecord(DateTime.UtcNow, level, message);
                        m_Cmds.Enqueue(new Action<LogRecord>(Log), record);    // use same method
                    }
                }
            }
        }

        /// <summary>
        /// Adds log record (exception) to the repository.
        /// </summary>
        /// <param name="level">Log record importanse level (such as Debug, Info, Warning or Error).</param>
        /// <param name="exception">Exception to log.</param>
        /// <exception cref="LorlaTo.Core.Exceptions.ParameterException">If any param is wrong (invalid value).</exception>
        /// <include file="Documentation/Comments.xml" path="Comments/MethodDoesNot/*" />
        public void Log(ImportanceType level, Exception exception)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException("level", level);
            if (exception == null)
                throw new ParameterException("exception", exception);

            if (level <= m_Level)
            {
                lock (m_SyncRoot)
                {
                    if (m_IsRepositoryInitialized)
                    {
                        // An exception-only record carries an empty message, so its first line
                        // ends right after ">".
                        LogRecord record = new LogRecord(DateTime.UtcNow, level, string.Empty, exception);
                        m_Cmds.Enqueue(new Action<LogRecord>(Log), record);    // use same method
                    }
                }
            }
        }

        /// <summary>
        /// Adds log record (exception and message) to the repository.
        /// </summary>
        /// <param name="level">Log record importanse level (such as Debug, Info, Warning or Error).</param>
        /// <param name="exception">Exception to log.</param>
        /// <param name="message">Message to log.</param>
        /// <exception cref="LorlaTo.Core.Exceptions.ParameterException">If any param is wrong (invalid value).</exception>
        /// <include file="Documentation/Comments.xml" path="Comments/MethodDoesNot/*" />
        public void Log(ImportanceType level, Exception exception, string message)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException("level", level);
            if (exception == null)
                throw new ParameterException("exception", exception);
            if (message == null)
                throw new ParameterException("message", message);

            if (level <= m_Level)
            {
                lock (m_SyncRoot)
                {
                    if (m_IsRepositoryInitialized)
                    {
                        LogRecord record = new LogRecord(DateTime.UtcNow, level, message, exception);
                        m_Cmds.Enqueue(new Action<LogRecord>(Log), record);    // use same method
                    }
                }
            }
        }

        /// <summary>
        /// Adds log record (exception and formatted string) to the repository.
        /// </summary>
        /// <param name="level">Log record importanse level (such as Debug, Info, Warning or Error).</param>
        /// <param name="exception">Exception to log.</param>
        /// <param name="format">Message format string.</param>
        /// <param name="args">Parameters of formatted message.</param>
        /// <exception cref="LorlaTo.Core.Exceptions.ParameterException">If any param is wrong (invalid value or format string is incompatible with args).</exception>
        /// <include file="Documentation/Comments.xml" path="Comments/MethodDoesNot/*" />
        public void Log(ImportanceType level, Exception exception, string format, params object[] args)
        {
            if (!Enum.IsDefined(typeof(ImportanceType), level))
                throw new ParameterException("level", level);
            if (exception == null)
                throw new ParameterException("exception", exception);
            if (format == null)
                throw new ParameterException("format", format);
            if (args == null)
                throw new ParameterException("args", args);

            if (level <= m_Level)
            {
                lock (m_SyncRoot)
                {
                    if (m_IsRepositoryInitialized)
                    {
                        string message;
                        try
                        {
                            message = string.Format(format, args);
                        }
                        catch (FormatException formatException)
                        {
                            throw new ParameterException("format", format, formatException);
                        }
                        LogRecord record = new LogRecord(DateTime.UtcNow, level, message, exception);
                        m_Cmds.Enqueue(new Action<LogRecord>(Log), record);    // use same method
                    }
                }
            }
        }

        /// <summary>
        /// Adds log record to the repository, rises up log updated event.
        /// </summary>
        /// <param name="record">Log record to add into repository.</param>
        private void Log(LogRecord record)
        {
            // Writing to the file, updating cache
            string formatedRecord = GetFormattedRecord(record);
            // This runs on the queue thread without m_SyncRoot, so the stream lock alone keeps it
            // apart from GetContent and CreateRepositorySummary.
            lock (m_CurrentLogFileStream)
            {
                try
                {
                    byte[] bytes = m_LogEncoding.GetBytes(formatedRecord);
                    m_CurrentLogFileStream.Write(bytes, 0, bytes.Length);
                    m_CurrentLogFileStream.Flush();
                    // Clearing the cache makes GetContent read the file again and include this
                    // record.
                    m_Content = null;
                }
                catch (Exception exception)
                {
                    WriteExceptionToDebug(exception);
                }
            }

            // Notifying
            LogEventArgs args = new LogEventArgs(formatedRecord);
            // Handlers run on the queue thread, not on the thread that called Log.
            OnLogged(args);
        }

        /// <summary>
        /// Builds a string with all needed information about log-record, prepared to be written into log-file.
        /// </summary>
        /// <param name="record">Log record to format.</param>
        /// <returns>String with all needed information about log-record, prepared to be written into log-file.</returns>
        private string GetFormattedRecord(LogRecord record)
        {
            // Creating chunk
            StringBuilder sb = new StringBuilder();
            string levelString = record.Level.ToString();
            // Only the first letter of the level name is written, for example "Error" becomes
            // "(E)".
            string line = string.Format("{0:dd.MM.yyyy HH:mm:ss} ({1}) > {2}", record.Time, levelString[0], record.Message);
            sb.AppendLine(line);
            if (record.Exception != null)
            {
                List<Exception> exs = new List<Exception>();
                for (Exception exception = record.Exception; exception != null; exception = exception.InnerException)
                    exs.Add(exception);
                // Reversed so the innermost exception, the root cause, is written first and the
                // outermost last.
                exs.Reverse();
                foreach (Exception exception in exs)
                {
                    Type type = exception.GetType();
                    line = "[" + type.Name + "]: " + exception.Message;
                    sb.AppendLine(line);
                    if (exception.StackTrace == null)
                        line = "(no stacktrace)";
                    else
                        line = exception.StackTrace;
                    sb.AppendLine(line);
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Intended to save exceptions messages of the inner logger only.
        /// </summary>
        /// <param name="exception">Exception to log (null is OK).</param>
        private void WriteExceptionToDebug(Exception exception)
        {
            if (exception != null)
            {
                for (Exception e = exception; e != null; e = e.InnerException)
                {
                    Type type = e.GetType();
                }
            }
        }

        /// <summary>
        /// Returns a string, representing the instance.
        /// </summary>
        /// <returns>A string that represents the instance.</returns>
        /// <include file="Documentation/Comments.xml" path="Comments/SpecializedToString/*" />
        public override string ToString()
        {
            return string.Format("{0}: {1}", nameof(Debugger), m_Level);
        }

        #region Event firing members

        /// <summary>
        /// Raises up the Logged event.
        /// </summary>
        /// <param name="args">Additional event arguments.</param>
        private void OnLogged(LogEventArgs args)
        {
            if (Logged != null)
            {
                Delegate[] arr = Logged.GetInvocationList();
                // The invocation list is a snapshot, and each handler gets its own try/catch, so
                // one failing or unsubscribing handler does not stop the others.
                foreach (LogEventHandler handler in arr)
                {
                    try
                    {
                        handler(this, args);
                    }
                    catch (Exception exception)
                    {
                        WriteExceptionToDebug(exception);
                    }
                }
            }
        }
        #endregion //Event firing members
    }
}
