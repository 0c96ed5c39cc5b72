/*
 * Writes log records to files named prefix_*.log in one directory, and can read them all back. The
 * first Write calls Init, which trims old files and creates a new randomly named file; Write then
 * reuses that open writer. Reset closes the writer and deletes the matching files, and the next
 * Write starts a new file. Find lists the files oldest first and is shared by Trim and Content.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using BaseFramework.Exceptions;
using BaseFramework.Extensions;

namespace BaseFramework.Diagnostics;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public sealed class DebugRepositoryListener : IDebugListener, IDisposable
{
    private bool m_IsDisposed;
    private readonly string m_Directory;
    private readonly string m_Prefix;
    private StreamWriter? m_Writer;
    /// <summary>
    /// True only while m_Writer holds an open stream. Init sets it; Reset and Dispose clear it.
    /// </summary>
    private bool m_IsReady;

    /// <summary>
    /// Joins every matching file into one text, oldest first, with a header line before each file.
    /// The file being written is moved to the end and marked "(current)".
    /// </summary>
    public string Content
    {
        get
        {
            var o = new StringBuilder();
            var files = Find();
            // The current file is found by matching its full path against the name of the writer's
            // FileStream. With no writer, no file is marked.
            var current = m_Writer != null ? files.SingleOrDefault(m => string.Equals(m.FullName, ((FileStream) m_Writer.BaseStream).Name)) : null;
                
            if ( current != null && files.Last() != current )
            {
                files.Remove(current);
                files.Add(current);
            }

            int parsed = 0;
            foreach (var file in files)
            {
                string content;
                o.Append($"========================= {Path.GetFileName(file.FullName)}");
                if (file == current)
                    o.Append(" (current)");
                o.AppendLine(":");
                    
                try
                {
                    // FileShare.ReadWrite is needed because this listener's own writer may still
                    // hold the file open for writing.
                    using var sr = new StreamReader(new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8);
                    content = sr.ReadToEnd();
                    parsed++;
                }
                catch (Exception exception)
                {
                    // A file that cannot be read keeps its header and this placeholder but is not
                    // counted. With one failure among three files, the footer says "Contains 2 of
                    // 3 file(s)."
                    content = "An error occurred while reading file.";
                    exception.WriteToDebug();
                }
                    
                o.AppendLine(content);
                o.AppendLine();
            }
                
            o.AppendLine($"Contains {parsed} of {files.Count} file(s).");
                
            return o.ToString();
        }
    }

    /// <exception cref="ParameterException">
    /// directory is null.-or-
    /// prefix is null.
    /// </exception>
    public DebugRepositoryListener(string? directory, string prefix)
    {
        if (directory == null)
            throw new ParameterException(nameof(directory), directory);

        if (prefix == null)
            throw new ParameterException(nameof(prefix), prefix);

        m_IsDisposed = false;
        m_Directory = directory;
        m_Prefix = prefix;
        m_Writer = null;
        m_IsReady = false;
    }

    /// <summary>
    /// The finalizer only marks the object disposed. The writer is closed only by an explicit
    /// Dispose or by Reset.
    /// </summary>
    ~DebugRepositoryListener() 
        => Dispose(false);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if ( m_IsDisposed )
            return;

        if ( disposing && m_IsReady )
        {
            m_Writer!.Close();
            m_Writer = null;
            m_IsReady = false;
        }
        m_IsDisposed = true;
    }

    /// <summary>
    /// Sets up lazily. If no file can be created, m_IsReady stays false, the record is dropped, and
    /// the next Write tries again, including the trim.
    /// </summary>
    private bool Init()
    {
        if ( m_IsDisposed )
            return false;

        if ( m_IsReady )
            return true;

        // Deletes the oldest files while their total is at least 10485760 bytes or there are at
        // least 20 of them. With 20 small files, one is deleted, so with the new file there are 20
        // again.
        Trim(10485760, 20);
        if ( TryGetStream(out m_Writer) )
            m_IsReady = true;

        return m_IsReady;
    }

    public void Reset()
    {
        if ( m_IsDisposed )
            return;

        if ( !m_IsReady )
            return;

        m_Writer!.Close();
        m_Writer = null;
        // A byte limit of 0 is always reached, so every matching file that can be deleted is
        // removed.
        Trim(0, 0);
        m_IsReady = false;
    }

    public void Write(LogRecord record)
    {
        if (!Init())
            return;

        m_Writer!.Write(record.ToString());
        // Flushing after each record keeps the file on disk complete, which Content reads through
        // a separate stream.
        m_Writer.Flush();
    }

    private bool TryGetStream(out StreamWriter? writer)
    {
        writer = null;

        try
        {
            if ( !Directory.Exists(m_Directory) )
                Directory.CreateDirectory(m_Directory);

            // Makes up to five attempts. Each one picks a name from Hashing.GetRandomString(5)
            // that does not exist yet.
            for ( int i = 0; i < 5; i++ )
            {
                string path;
                do
                {
                    path = Path.Combine(m_Directory, $"{m_Prefix}_{Hashing.GetRandomString(5)}.log");
                } while (File.Exists(path));

                try
                {
                    // CreateNew fails if the path was created after the File.Exists check, and the
                    // loop then tries another name. FileShare.Read lets Content open the file
                    // while it is written.
                    writer = new StreamWriter(new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read), Encoding.UTF8);
                    break;
                }
                catch (Exception exception)
                {
                    exception.WriteToDebug();
                }
            }
        }
        catch (Exception exception)
        {
            exception.WriteToDebug();
        }

        // Returns false if the directory cannot be created or all five attempts fail.
        return writer != null;
    }

    private void Trim(int byteLimit, int maxCount)
    {
        var files = Find();
        long bytes = files.Sum(o => o.Length);
        long count = files.Count;

        // Find returns the oldest files first, so those are deleted first. A failed delete leaves
        // the totals unchanged, and the loop goes on to the next file.
        for ( int i = 0; i < files.Count && (byteLimit <= bytes || maxCount <= count); i++ )
        {
            try
            {
                File.Delete(files[i].FullName);
                bytes -= files[i].Length;
                count--;
            }
            catch (Exception exception)
            {
                exception.WriteToDebug();
            }
        }
    }

    /// <summary>
    /// Returns an empty list if the directory is missing. Files that fail during enumeration are
    /// skipped.
    /// </summary>
    private IList<FileInfo> Find()
    {
        var o = new List<FileInfo>();

        if ( Directory.Exists(m_Directory) )
        {
            try
            {
                foreach ( var file in Directory.EnumerateFiles(m_Directory, $"{m_Prefix}_*.log", SearchOption.TopDirectoryOnly) )
                {
                    try
                    {
                        o.Add(new FileInfo(file));
                    }
                    catch (Exception exception)
                    {
                        exception.WriteToDebug();
                    }
                }
            }
            catch (Exception exception)
            {
                exception.WriteToDebug();
            }
        }

        // Creation time orders the files, so both Trim and Content treat the first entry as the
        // oldest.
        o.Sort((o, t) => o.CreationTime.CompareTo(t.CreationTime));

        return o;
    }

    private string GetDebuggerDisplay()
    {
        return this.GetDebugName()
            .And(m_Directory);
    }
}
