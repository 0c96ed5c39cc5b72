/*
 * Imports, exports and renames project archives, which are zip files holding a SQLite database
 * named database.db3 plus asset files. Each public operation goes through Zip, which extracts the
 * archive into a fresh scratch directory or starts with an empty one for export, runs the work,
 * and for export and rename zips the directory back to the target. Inside that work, SqLiteConnect
 * wraps one transaction around the subclass hooks ReadProject or WriteProject, or around the
 * rename update. The subclass supplies the appearance type, which picks the template database and
 * the accepted version range, and supplies the table and column names through BaseNames. Static
 * helpers read rows, match stored names to entities, load map images and convert PHY type text.
 */
using BaseFramework;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace LorlaTo.Infrastructure.UniversalProjectFormat
{
    /// <summary>
    /// Instance state is set once in the constructor and not changed afterwards: the scratch parent
    /// folder, an application version and the table and column names.
    /// </summary>
    public abstract class BaseUniversalProjectFormatter : IProjectFormatter
    {
        /// <summary>
        /// The backslashes make each colon a literal character, so the output does not depend on
        /// the culture's time separator; hours use the 24-hour form.
        /// </summary>
        protected const String TIME_FORMAT = "yyyy-MM-dd HH\\:mm\\:ss";
        protected const String NO_VALUE = "";
        protected const Int64 MIN_VERSION_WITH_TIMESTAMPS = 6;

        /// <summary>
        /// Parent folder under which Zip creates one randomly named scratch directory per
        /// operation.
        /// </summary>
        protected readonly String m_TemporaryPath;
        protected readonly Version m_AppVersion;

        /// <summary>
        /// Source of the table and column names that RenameProjectInternal builds its SQL from.
        /// </summary>
        protected readonly BaseNames m_BaseNames;

        /// <summary>
        /// Selects the embedded template database, the accepted version range and the
        /// empty-database version; any value other than Survey or Planning makes every version
        /// unsupported and the empty version -1.
        /// </summary>
        public abstract AppearanceType AppearanceTypeCurrent { get; }
        public abstract String FileExtension { get; }

        /// <summary>
        /// Called inside the open transaction with the extracted archive root; an exception here
        /// rolls the transaction back, and ImportProject wraps it as Unknown unless it is a
        /// cancellation or a ProjectImportingException.
        /// </summary>
        protected abstract ProjectBase ReadProject(String root, SQLiteConnection connection, ProjectManagementBase management, Card card, CancellationToken? token, ProjectImportPurposeType purpose, IProgress<Double> progress);

        /// <summary>
        /// Fills assets with relative paths and file bytes; ExportProjectCore writes those files
        /// only after this call has returned and the transaction has committed.
        /// </summary>
        protected abstract Object WriteProject(SQLiteConnection connection, ProjectBase project, IDictionary<String, Byte[]> assets, CancellationToken? token);

        /// <summary>
        /// Each argument is checked only for null, and the temporary folder is not checked for
        /// existence.
        /// </summary>
        protected BaseUniversalProjectFormatter(String temporary, Version version, BaseNames names)
        {
            if (temporary == null) throw new ParameterException(nameof(temporary), temporary);
            if (version == null) throw new ParameterException(nameof(version), version);
            if (names == null) throw new ParameterException(nameof(names), names);

            this.m_TemporaryPath = temporary;
            this.m_AppVersion = version;
            m_BaseNames = names;
        }


        /// <summary>
        /// Runs operation on a scratch directory and returns its result. With origin set, the
        /// archive is extracted there first; with target set, the directory is zipped to a
        /// temporary file next to target, reopened as a check, and then moved or swapped into
        /// place. In every case, finally removes the scratch directory and any leftover temporary
        /// file, so a failing operation leaves target as it was.
        /// </summary>
        protected static Object Zip(String origin, String target, String temporary, Func<String, Object> operation)
        {
            Object result;
            String directory;
            String temp = null;

            // A 32-character random suffix is retried until no directory of that name exists yet.
            do
                directory = Path.Combine(temporary, "Project_" + Hashing.GetRandomString(32));
            while (Directory.Exists(directory));

            try
            {
                Directory.CreateDirectory(directory);

                // A null origin leaves the directory empty, which is how export starts.
                if (origin != null)
                    ZipFile.ExtractToDirectory(origin, directory, Encoding.UTF8);

                result = operation(directory);

                // Если задан путь для сохранения свежей архивированной версии.
                if (target != null)
                {
                    // A bare file name such as "a.zip" has an empty directory part, so the current
                    // folder "." is used.
                    var folder = Path.GetDirectoryName(target);

                    if (String.IsNullOrEmpty(folder))
                        folder = ".";

                    // Creates the target folder if it is missing; the temporary archive is then
                    // built in that same folder before it is moved.
                    Directory.CreateDirectory(folder);

                    while (File.Exists(temp = Path.Combine(folder, Path.GetFileName(target) + "." + Hashing.GetRandomString(16) + ".tmp")));

                    // Если файл существует перезаписываем.
                    ZipFile.CreateFromDirectory(directory, temp, CompressionLevel.Optimal, false, Encoding.UTF8);

                    // Проверяем архив на целостность.
                    ZipFile.OpenRead(temp).Dispose();

                    // File.Replace needs an existing destination, so a plain move is used when
                    // target is absent; no backup file is kept.
                    if (!File.Exists(target))
                        File.Move(temp, target);
                    else
                        File.Replace(temp, target, null);

                    // Clearing temp stops the finally block from deleting the file that now sits
                    // at target.
                    temp = null;
                }
            }
            finally
            {
                // Cleanup errors are swallowed so that they replace neither the returned result
                // nor an exception already in flight.
                try
                {
                    if (Directory.Exists(directory))
                        Directory.Delete(directory, true);
                }
                catch (Exception) { }

                try
                {
                    // temp is still set only when a failure happened after the temporary archive
                    // name was chosen but before the move.
                    if (temp != null && File.Exists(temp))
                        File.Delete(temp);
                }
                catch (Exception) { }
            }

            return result;
        }

        /// <summary>
        /// File names are compared ordinally, which means a letter like "Č" may be different from "C" with an accent separately.
        /// </summary>
        protected static void NormalizeFileNamesInDirectory(String directory)
        {
            // Only files directly in the folder are renamed, not those in subfolders, and only the
            // name part is normalized, to Unicode form C. For example, "C" followed by a combining
            // caron becomes the single letter "Č", matching names built from composed text.
            if (Directory.Exists(directory))
                foreach (var filepath in Directory.EnumerateFiles(directory))
                {
                    // Converting the filename’s unicode representation, otherwise images will not be found in the file system.
                    var newpath = Path.Combine(Path.GetDirectoryName(filepath), Path.GetFileNameWithoutExtension(filepath).Normalize() + Path.GetExtension(filepath));
                    File.Move(filepath, newpath);
                }
        }

        /// <summary>
        /// Opens the database file, runs operation inside one transaction, and commits on success;
        /// on any exception it rolls back and rethrows. On every exit path the finally block forces
        /// a garbage collection and waits for pending finalizers before control returns to the
        /// caller, for example before Zip deletes the scratch directory.
        /// </summary>
        protected static Object SqLiteConnect(String database, Func<SQLiteConnection, Object> operation)
        {
            try
            {
                using (var connection = new SQLiteConnection("Data Source = " + database, true))
                {
                    connection.Open();

                    using (var transaction = connection.BeginTransaction())
                    {
                        Object result;

                        try
                        {
                            result = operation(connection);
                            transaction.Commit();
                        }
                        catch (Exception)
                        {
                            transaction.Rollback();
                            throw;
                        }

                        // Closed before the result is returned; the using blocks dispose the
                        // connection and transaction afterwards.
                        connection.Close();

                        return result;
                    }
                }
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Looks the table up in sqlite_master and returns true when the reader has stepped over at
        /// least one row. Plain '=' in SQLite compares case-sensitively here, unlike
        /// IsColumnExists. The name is escaped, so "a'b" becomes 'a''b' inside the literal.
        /// </summary>
        protected static Boolean IsTableExists(SQLiteConnection connection, String table)
        {
            using (var reader = (SQLiteDataReader)SQLiteCommand.Execute("select name from sqlite_master where type='table' and name='" + EscapeSqlLiteral(table) + "'", SQLiteExecuteType.Reader, CommandBehavior.Default, connection))
                return Convert.ToBoolean(reader.StepCount);
        }

        protected static Boolean IsColumnExists(SQLiteConnection connection, String table, String column)
        {
            Boolean result = false;

            foreach (var row in ReadRows(connection, "PRAGMA table_info('" + EscapeSqlLiteral(table) + "')"))
                if (row.GetStringOrDefault("name", String.Empty).Equals(column, StringComparison.OrdinalIgnoreCase))
                {
                    result = true;
                    break;
                }

            return result;
        }

        /// <summary>
        /// Reads every result row into a frozen Row keyed by column name, with database NULL stored
        /// as null. A column whose read throws is left out of that row, and no rows gives an empty
        /// list. The reader is disposed when the method ends, so the returned rows do not depend on
        /// it.
        /// </summary>
        protected static List<Row> ReadRows(SQLiteConnection connection, String command, CommandBehavior behavior = CommandBehavior.Default)
        {
            using var reader = (SQLiteDataReader)SQLiteCommand.Execute(command, SQLiteExecuteType.Reader, behavior, connection);
            var result = new List<Row>();

            if (reader.HasRows)
                while (reader.Read())
                {
                    var row = new Row(reader.FieldCount);

                    for (int i = 0; i < reader.FieldCount; i++)
                        try
                        {
                            var key = reader.GetName(i);
                            var value = reader.IsDBNull(i) ? null : reader.GetValue(i);

                            row.Add(key, value);
                        }
                        catch (Exception) { }

                    row.Freeze();
                    result.Add(row);
                }

            return result;
        }

        /// <summary>
        /// Returns nameColumn values ordered by idColumn, with String.Empty as the default for
        /// each, or an empty list when the table is absent. whereClause is inserted verbatim
        /// between the table and "order by", so it must include its own "where" keyword, e.g.
        /// "where zone_id=3".
        /// </summary>
        protected static List<String> ReadOrderedNames(SQLiteConnection connection, String table, String nameColumn, String idColumn, String whereClause = null)
        {
            var list = new List<String>();

            if (IsTableExists(connection, table))
            {
                var command = String.IsNullOrEmpty(whereClause) ? "select " + nameColumn + " from " + table + " order by " + idColumn : "select " + nameColumn + " from " + table + " " + whereClause + " order by " + idColumn;

                foreach (var row in ReadRows(connection, command))
                    list.Add(row.GetStringOrDefault(nameColumn, String.Empty));
            }

            return list;
        }

        /// <summary>
        /// With equal counts, pairs are made by position and names are not compared, so duplicates
        /// simply follow list order. Otherwise each stored name takes the first unused entity whose
        /// name equals it, ignoring case under invariant culture, and unmatched items are left out.
        /// Example: stored [A, B, C] with entities [b, X] gives only (B, b).
        /// </summary>
        protected static List<(String StoredName, T Item)> MatchStoredNames<T>(IList<String> storedNames, IList<T> entities, Func<T, String> getName)
        {
            var matches = new List<(String, T)>();

            if (storedNames.Count == entities.Count)
            {
                // Same count means stored metadata can be paired positionally, including duplicates.
                for (var i = 0; i < storedNames.Count; i++)
                    matches.Add((storedNames[i], entities[i]));
            }
            else
            {
                // These flags let each stored name and each entity be used at most once, so two
                // equal stored names pair with two different entities.
                var matchedStored = new Boolean[storedNames.Count];
                var matchedEntities = new Boolean[entities.Count];

                // Prefer name matches first.
                for (var i = 0; i < storedNames.Count; i++)
                    for (var j = 0; j < entities.Count; j++)
                        if (!matchedStored[i] && !matchedEntities[j] && String.Equals(storedNames[i], getName(entities[j]), StringComparison.InvariantCultureIgnoreCase))
                        {
                            matches.Add((storedNames[i], entities[j]));
                            matchedStored[i] = true;
                            matchedEntities[j] = true;
                            break;
                        }

                var unmatchedStored = new List<Int32>();
                var unmatchedEntities = new List<Int32>();

                for (var i = 0; i < storedNames.Count; i++)
                    if (!matchedStored[i])
                        unmatchedStored.Add(i);

                for (var i = 0; i < entities.Count; i++)
                    if (!matchedEntities[i])
                        unmatchedEntities.Add(i);

                // If the remainders have the same count, pair them positionally.
                if (unmatchedStored.Count == unmatchedEntities.Count)
                {
                    for (var i = 0; i < unmatchedStored.Count; i++)
                        matches.Add((storedNames[unmatchedStored[i]], entities[unmatchedEntities[i]]));
                }
            }

            return matches;
        }

        /// <summary>
        /// Builds a name that begins with a control character, followed by "ns", the index in
        /// invariant digits, "_" and 12 random characters. For index 3 it is that character, then
        /// "ns3_", then the random part, so it cannot equal any name that lacks the control
        /// character.
        /// </summary>
        protected static String CreateMetadataTempName(Int32 index)
        {
            return "\x01ns" + index.ToString(CultureInfo.InvariantCulture) + "_" + Hashing.GetRandomString(12);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s; null gives an empty string.
        /// </summary>
        protected static String EscapeSqlLiteral(String value)
        {
            var result = String.Empty;

            if (value != null)
                result = value.Replace("'", "''");

            return result;
        }


        /// <summary>
        /// Column names are joined verbatim into the insert, and each value is bound as an "@"
        /// parameter named after its column. Byte arrays are bound as binary and all other values
        /// as Object, so keys must be valid identifiers and valid parameter names.
        /// </summary>
        protected static void WriteRow(SQLiteConnection connection, String table, IReadOnlyDictionary<String, Object> columns)
        {
            var command = new SQLiteCommand("insert into " + table + " (" + String.Join(", ", columns.Keys) + ") values (" + String.Join(", ", columns.Keys.Select(o => "@" + o)) + ")", connection);
            
            foreach (var column in columns)
                command.Parameters.Add("@" + column.Key, column.Value is Byte[] ? DbType.Binary : DbType.Object).Value = column.Value;

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the rowid of the latest insert on this connection, so it must run right after
        /// the WriteRow it belongs to, on the same connection.
        /// </summary>
        protected static Int64 GetLastId(SQLiteConnection connection)
        {
            return (Int64)SQLiteCommand.Execute("select last_insert_rowid()", SQLiteExecuteType.Scalar, CommandBehavior.Default, connection);
        }


        // ========================================================================================================================= Importing
        public ProjectBase ImportProject(String filepath, ProjectManagementBase management, Card card, CancellationToken? token, ProjectImportPurposeType purpose, IProgress<Double> progress = null)
        {
            // The file must already exist; the remaining checks are null checks plus a check that
            // purpose is a defined enum member.
            if (!File.Exists(filepath)) throw new ParameterException(nameof(filepath), filepath);
            if (management == null) throw new ParameterException(nameof(management), management);
            if (card == null) throw new ParameterException(nameof(card), card);
            if (!Enum.IsDefined(typeof(ProjectImportPurposeType), purpose)) throw new ParameterException(nameof(purpose), purpose);

            try
            {
                // Cancellation is checked once before extraction; later checks depend on
                // ReadProject using the token.
                token?.ThrowIfCancellationRequested();

                // No target is given, so the extracted copy is read and then discarded, and the
                // source archive is never rewritten.
                return (ProjectBase)Zip(filepath, null, m_TemporaryPath, root => ImportProjectCore(root, management, card, token, purpose, progress));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ProjectImportingException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Cancellation and ProjectImportingException pass through unchanged, and every
                // other failure is reported as Unknown with the original exception kept inside.
                throw new ProjectImportingException(ProjectImportingErrorType.Unknown, e);
            }
        }

        /// <summary>
        /// File names are normalized before the database is opened, so image paths that ReadProject
        /// builds from composed text match the files on disk.
        /// </summary>
        private Object ImportProjectCore(String root, ProjectManagementBase management, Card card, CancellationToken? token, ProjectImportPurposeType purpose, IProgress<Double> progress)
        {
            var database = Path.Combine(root, "database.db3");

            // Converting the filename’s unicode representation, otherwise images will not be found in the file system.
            NormalizeFileNamesInDirectory(root);

            return SqLiteConnect(database, connection => ReadProject(root, connection, management, card, token, purpose, progress));
        }

        /// <summary>
        /// Both appearance types accept versions 1 through 6 inclusive, so 0 or 7 gives false, and
        /// any other appearance type gives false. RenameProjectInternal skips project rows for
        /// which this is false.
        /// </summary>
        protected Boolean IsProjectVersionSupported(Int64 version)
        {
            switch (AppearanceTypeCurrent)
            {
                case AppearanceType.Survey: return 1 <= version && version <= 6;
                case AppearanceType.Planning: return 1 <= version && version <= 6;
            }

            return false;
        }

        // ========================================================================================================================= Exporting
        public void ExportProject(ProjectBase project, String filepath, CancellationToken? token)
        {
            // Only null is checked; argument errors are thrown before the try block, so they are
            // not wrapped.
            if (project == null) throw new ParameterException(nameof(project), project);
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);

            try
            {
                token?.ThrowIfCancellationRequested();

                // With no origin, Zip starts from an empty directory; the operation's result is
                // discarded.
                Zip(null, filepath, m_TemporaryPath, root => ExportProjectCore(root, project, token));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Every failure except cancellation reaches the caller as a RuntimeException that
                // wraps the original.
                throw new RuntimeException(e);
            }
        }

        /// <summary>
        /// Copies the template database, lets WriteProject fill it in one transaction, and then
        /// writes the collected assets under the root. If WriteProject throws, no assets are
        /// written. An asset key of "maps/a.png" becomes root/maps/a.png, and its folder is created
        /// first.
        /// </summary>
        private Object ExportProjectCore(String root, ProjectBase project, CancellationToken? token)
        {
            var database = Path.Combine(root, "database.db3");
            var assets = new Dictionary<String, Byte[]>();

            CreateEmptyDatabase(database);
            var result = SqLiteConnect(database, connection => WriteProject(connection, project, assets, token));

            foreach (var item in assets)
            {
                var filepath = Path.Combine(root, item.Key);

                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                File.WriteAllBytes(filepath, item.Value);
            }

            return result;
        }

        /// <summary>
        /// Copies the embedded template database chosen by the appearance type into filepath;
        /// File.Create overwrites any existing file.
        /// </summary>
        private void CreateEmptyDatabase(String filepath)
        {
            var assembly = Assembly.GetExecutingAssembly();

            String source;

            switch (AppearanceTypeCurrent)
            {
                case AppearanceType.Survey: source = "LorlaTo.Infrastructure.UniversalProjectFormat.Survey.db3"; break;
                case AppearanceType.Planning: source = "LorlaTo.Infrastructure.UniversalProjectFormat.Planning.db3"; break;
                default: source = String.Empty; break;
            }

            using (var manifest = assembly.GetManifestResourceStream(source))
            using (var file = File.Create(filepath))
                manifest.CopyTo(file);
        }

        /// <summary>
        /// Version of the template databases, 6 for both appearance types, which equals the upper
        /// bound that IsProjectVersionSupported accepts; -1 otherwise.
        /// </summary>
        protected Int64 GetEmptyDatabaseVersion()
        {
            switch (AppearanceTypeCurrent)
            {
                case AppearanceType.Survey: return 6;
                case AppearanceType.Planning: return 6;
            }

            return -1;
        }

        // ========================================================================================================================= Renaming

        public void RenameProject(String origin, String target, String oldName, String newName, DateTime time, Guid guid, CancellationToken token)
        {
            try
            {
                // Cancellation is checked only here, before extraction; the rename itself does not
                // observe the token.
                token.ThrowIfCancellationRequested();

                // origin is fully extracted before target is written, so target may be the same
                // path as origin and is then replaced.
                Zip(origin, target, m_TemporaryPath, root => RenameProjectCore(root, oldName, newName, time, guid));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new RuntimeException(e);
            }
        }

        private Object RenameProjectCore(String root, String oldName, String newName, DateTime time, Guid guid)
        {
            var database = Path.Combine(root, "database.db3");

            // Converting the filename’s unicode representation, otherwise images will not be found in the file system.
            NormalizeFileNamesInDirectory(root);

            // Runs the update inside SqLiteConnect, so a failure rolls it back and Zip then leaves
            // target as it was.
            return SqLiteConnect(database, connection => RenameProjectInternal(connection, oldName, newName, time, guid));
        }

        /// <summary>
        /// Updates every projects row whose name equals oldName exactly and whose version is
        /// supported; unsupported rows are left unchanged. newName is bound as a parameter, while
        /// the time, GUID and id are formatted into the SQL text. When the table is absent, nothing
        /// is updated but the archive is still written to target. Always returns null.
        /// </summary>
        private Object RenameProjectInternal(SQLiteConnection connection, String oldName, String newName, DateTime time, Guid guid)
        {
            if (IsTableExists(connection, m_BaseNames.Table_Projects))
                foreach (var row in ReadRows(connection, "select * from " + m_BaseNames.Table_Projects + " where " + m_BaseNames.Col_Projects_Name + "='" + EscapeSqlLiteral(oldName) + "'"))
                {
                    var id = row.GetLongOrDefault(m_BaseNames.Col_Projects_Id);
                    var version = row.GetLongOrDefault(m_BaseNames.Col_Projects_Version);

                    // Versions 1 and 2 set only the name and changing time; versions 3 through 6
                    // take the other branch.
                    if (IsProjectVersionSupported(version))
                        if (version <= 2)
                        {
                            // The time is formatted with TIME_FORMAT, giving text of the form
                            // yyyy-MM-dd HH:mm:ss.
                            var command = new SQLiteCommand("update " + m_BaseNames.Table_Projects + " set " + m_BaseNames.Col_Projects_Name + "=@newname, " + m_BaseNames.Col_Projects_ChangingTime + "='" + time.ToString(TIME_FORMAT) + "' " + String.Format("where {0}='{1}'", m_BaseNames.Col_Projects_Id, id));
                            command.Parameters.AddWithValue("@newname", newName);
                            command.Connection = connection;
                            command.ExecuteNonQuery();
                        }
                        else
                        {
                            // In version 3 and higher, the project GUID is updated too.
                            var command = new SQLiteCommand("update " + m_BaseNames.Table_Projects + " set " + m_BaseNames.Col_Projects_Name + "=@newname, " + m_BaseNames.Col_Projects_ChangingTime + "='" + time.ToString(TIME_FORMAT) + "', " + m_BaseNames.Col_Projects_ProjectGuid + "='" + guid.ToString("D").ToUpper() + "' " + String.Format("where {0}='{1}'", m_BaseNames.Col_Projects_Id, id));
                            command.Parameters.AddWithValue("@newname", newName);
                            command.Connection = connection;
                            command.ExecuteNonQuery();
                        }
                }

            return null;
        }

        // ========================================================================================================================= Images

        protected static MapSource GetMapSourceOrDefault(String png, String orig)
        {
            // When both paths are equal, the file is read once and reused. The bitmap comes from
            // the PNG source first and falls back to the original. If neither decodes and passes
            // the size checks, MapSource.Default is returned, and both sources are otherwise kept
            // in the result.
            var mapimgsrc = GetMapImageSourceOrDefault(png);
            var origimgsrc = orig != png ? GetMapImageSourceOrDefault(orig) : mapimgsrc;

            if (!TryGetBitmapSource(mapimgsrc, out var image) && !TryGetBitmapSource(origimgsrc, out image)) return MapSource.Default;
            return new MapSource(image, mapimgsrc, origimgsrc);
        }

        /// <summary>
        /// Any failure, such as a missing folder, an unreadable file or a null path, gives
        /// MapImageSource.Default. The extension is kept lowercased with its dot, so ".PNG" becomes
        /// ".png".
        /// </summary>
        private static MapImageSource GetMapImageSourceOrDefault(String filepath)
        {
            try
            {
                // Takes the file name as stored in the directory, which may differ in its unicode representation.
                foreach (var file in Directory.EnumerateFiles(Path.GetDirectoryName(filepath)))
                    if (String.Equals(file, filepath, StringComparison.InvariantCulture))
                    {
                        filepath = file;
                        break;
                    }

                return new MapImageSource(File.ReadAllBytes(filepath), Path.GetExtension(filepath).ToLower());
            }
            catch (Exception)
            {
                return MapImageSource.Default;
            }
        }

        /// <summary>
        /// Returns true only for a decoded image that is at least 256 pixels on each side and whose
        /// side ratio does not exceed the constant. The ratio uses integer division: 1000 by 300
        /// gives 3, while 256 by 255 is rejected on size alone. A decode exception also gives
        /// false.
        /// </summary>
        private static Boolean TryGetBitmapSource(MapImageSource imgsrc, out System.Windows.Media.Imaging.BitmapSource image)
        {
            try
            {
                if (imgsrc != MapImageSource.Default)
                {
                    image = ImageManagement.GetImage(imgsrc.Bytes);

                    if (image.PixelWidth < 256 || image.PixelHeight < 256 || 183.10546875 < Math.Max(image.PixelWidth, image.PixelHeight) / Math.Min(image.PixelWidth, image.PixelHeight))
                        image = null;
                }
                else
                    image = null;
            }
            catch (Exception)
            {
                image = null;
            }
           
            return image != null;
        }

        /// <summary>
        /// With a real source, its bytes are reused and its extension is kept, so name "map" with
        /// ".jpg" becomes "map.jpg". Otherwise the bitmap is encoded as PNG under "map.png". If
        /// encoding yields null, asset is empty and false is returned. Null arguments throw.
        /// </summary>
        protected static Boolean TryGetOrRestoreImageBytes(String name, MapImageSource imgsrc, System.Windows.Media.Imaging.BitmapSource image, out String asset, out Byte[] bytes)
        {
            if (name == null) throw new ParameterException(nameof(name), name);
            if (imgsrc == null) throw new ParameterException(nameof(imgsrc), imgsrc);
            if (image == null) throw new ParameterException(nameof(image), image);

            if (imgsrc != MapImageSource.Default)
            {
                asset = name + imgsrc.Extension;
                bytes = imgsrc.Bytes;
            }
            else
            {
                bytes = ImageManagement.GetImageBytes(image, ImageManagement.ImageFormat.Png);
                asset = bytes != null ? name + ".png" : String.Empty;
            }

            return bytes != null;
        }


        // The provider's own instance: no config registers System.Data.SQLite with DbProviderFactories.
        private static readonly System.Data.SQLite.SQLiteFactory s_DatabaseFactory = System.Data.SQLite.SQLiteFactory.Instance;


        // ========================================================================================================================= Encoding

        protected static OsType ParseOsType(String value)
        {
            // Matching ignores case through ToLower. The value must not be null, and unrecognised
            // text gives -1 cast to OsType.
            switch (value.ToLower())
            {
                case "lorlato for windows": return OsType.Windows;
                case "lorlato for mac": return OsType.Mac;
                case "lorlato for android": return OsType.Android;
                case "lorlato for ios": return OsType.Ios;
            }

            return (OsType)(-1);
        }

        /// <summary>
        /// Splits on '/' and ORs the matching flags together, so "b/g/n" sets B, G and N. Unknown
        /// or padded tokens such as " g" are ignored, and an empty string stays Unknown.
        /// </summary>
        protected static PhyType ParsePhyTypes(String value)
        {
            var result = PhyType.Unknown;

            foreach (var type in value.ToLower().Split('/'))
                switch (type)
                {
                    case "a": result |= PhyType.A_Ofdm; break;
                    case "b": result |= PhyType.B_HrDsss; break;
                    case "g": result |= PhyType.G_Erp; break;
                    case "n": result |= PhyType.N_Ht; break;
                    case "ac": result |= PhyType.Ac_Vht; break;
                    case "ax": result |= PhyType.Ax_He; break;
                    case "be": result |= PhyType.Be_Eht; break;
                }

            return result;
        }

        /// <summary>
        /// Checks every PhyType value in the order Enum.GetValues returns them and joins the codes
        /// of the flags that are set with '/'. Values without a code are skipped, and no flags set
        /// gives "". The output order follows that enum order, not the order of any parsed text, so
        /// a parse and encode round trip can reorder tokens.
        /// </summary>
        protected static String Encode(PhyType type)
        {
            var types = new List<String>();

            foreach (PhyType one in Enum.GetValues(typeof(PhyType)))
                if (type.HasFlag(one))
                {
                    String code;
                    switch (one)
                    {
                        case PhyType.A_Ofdm: code = "a"; break;
                        case PhyType.B_HrDsss: code = "b"; break;
                        case PhyType.G_Erp: code = "g"; break;
                        case PhyType.N_Ht: code = "n"; break;
                        case PhyType.Ac_Vht: code = "ac"; break;
                        case PhyType.Ax_He: code = "ax"; break;
                        case PhyType.Be_Eht: code = "be"; break;

                        default: code = null; break;
                    }

                    if (code != null)
                        types.Add(code);
                }

            return String.Join("/", types);
        }
    }
}
