using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;

using LorlaTo.Base.Entities;
using LorlaTo.Core;
using LorlaTo.Core.Data;

namespace LorlaTo.Infrastructure.UniversalProjectFormat
{
    /// <summary>
    /// Collection of helper methods that directly accesses to database.
    /// </summary>
    public static class Helpers
    {
        // Field
        // The provider's own instance: no config registers System.Data.SQLite with DbProviderFactories.
        private static readonly SQLiteFactory s_DatabaseFactory = SQLiteFactory.Instance;

        /// <summary>
        /// Opens a <see cref="SQLiteConnection"/> to the specified project file.
        /// </summary>
        /// <param name="filepath"> The path to desired database. </param>
        /// <returns>
        /// Returned SQLite connection.
        /// </returns>
        public static SQLiteConnection OpenDatabaseConnection(string filepath)
        {
            var connection = (SQLiteConnection) s_DatabaseFactory.CreateConnection();
            // The path is appended to the connection string unquoted.
            connection.ConnectionString = "Data Source = " + filepath;
            // The caller owns the open connection and must dispose of it.
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Returns value indicating whether database table exists or not.
        /// </summary>
        /// <param name="connection"> </param>
        /// <param name="table"> </param>
        /// <returns>
        /// <c> True </c> if table is exist in database, otherwise returns
        /// <c> false </c> .
        /// </returns>
        public static bool IsDatabaseTableExists(SQLiteConnection connection, string table)
        {
            // The table name is bound as a parameter rather than placed in the SQL text.
            using (var reader = (SQLiteDataReader) SQLiteCommand.Execute("select name from sqlite_master where type='table' and name=?", SQLiteExecuteType.Reader, CommandBehavior.Default, connection, table))
            {
                // StepCount is nonzero only when the query returned a row, so a zero count maps to
                // false.
                return Convert.ToBoolean(reader.StepCount);
            }
        }

        /// <summary>
        /// Executes the sqlite command and reads result rows to memory.
        /// </summary>
        /// <param name="connection"> The SQL database connection. </param>
        /// <param name="command"> The SQL command. </param>
        /// <param name="behavior"> Behavior options for the reading. </param>
        /// <returns>
        /// List of read rows.
        /// </returns>
        public static List<IReadOnlyDictionary<string, object>> ReadRows(SQLiteConnection connection, string command, CommandBehavior behavior = CommandBehavior.Default)
        {
            using var reader = (SQLiteDataReader) SQLiteCommand.Execute(command, SQLiteExecuteType.Reader, behavior, connection);
            var rows = new List<IReadOnlyDictionary<string, object>>();
            // With no rows the result is an empty list, never null.
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    var dict = new Dictionary<string, object>(reader.FieldCount);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // A column that throws while it is read is left out of the row. Callers
                        // then see it as a missing key and get the default value.
                        try
                        {
                            var key = reader.GetName(i);
                            // DBNull is turned into null so that the typed getters below fall back
                            // to their default.
                            var value = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            dict.Add(key, value);
                        }
                        catch (Exception)
                        { }
                    }

                    // Each row gets its own dictionary, sized to the column count.
                    rows.Add(dict);
                }
            }

            return rows;
        }

        /// <summary>
        /// Gets the value by specified key from the row and tries to convert it
        /// to valid string or default value if it fails.
        /// </summary>
        /// <param name="row"> </param>
        /// <param name="column"> The column. </param>
        /// <param name="unknown"> The default value. </param>
        /// <returns>
        /// Value for the specified key.
        /// </returns>
        public static string GetStringOrDefault(IReadOnlyDictionary<string, object> row, string column, string unknown = null)
        {
            return (row.TryGetValue(column, out var uncasted) && uncasted is string casted) ? casted : unknown;
        }

        /// <summary>
        /// Gets the value by specified key from the row and tries to convert it
        /// to valid long or default value if it fails.
        /// </summary>
        /// <param name="row"> </param>
        /// <param name="column"> The column name. </param>
        /// <param name="unknown"> The default value. </param>
        /// <returns>
        /// Value for the specified key.
        /// </returns>
        public static long GetLongOrDefault(IReadOnlyDictionary<string, object> row, string column, long unknown = 0L)
        {
            // Only a boxed long matches. An Int32 or a numeric string gives the default instead of
            // being converted.
            return (row.TryGetValue(column, out var uncasted) && uncasted is long casted) ? casted : unknown;
        }

        /// <summary>
        /// Gets the value by specified key from the row and tries to convert it
        /// to valid double or default value if it fails.
        /// </summary>
        /// <param name="row"> </param>
        /// <param name="column"> The column name. </param>
        /// <param name="unknown"> The default value. </param>
        /// <returns>
        /// Value for the specified key.
        /// </returns>
        public static double GetDoubleOrDefault(IReadOnlyDictionary<string, object> row, string column, double unknown = 0.0)
        {
            // Only a boxed double matches. An integer value such as 5L gives the default rather
            // than 5.0.
            return (row.TryGetValue(column, out var uncasted) && uncasted is double casted) ? casted : unknown;
        }

        /// <summary>
        /// Gets the value by specified key from the row and tries to convert it
        /// to valid boolean or default value if it fails.
        /// </summary>
        /// <param name="row"> </param>
        /// <param name="column"> The column name. </param>
        /// <param name="unknown"> The default value. </param>
        /// <returns>
        /// Value for the specified key.
        /// </returns>
        public static bool GetBooleanOrDefault(IReadOnlyDictionary<string, object> row, string column, bool unknown = false)
        {
            // Booleans are stored as integers, so only a long is accepted; any nonzero value is
            // true. A stored bool or string gives the default.
            return (row.TryGetValue(column, out var uncasted) && uncasted is long casted) ? Convert.ToBoolean(casted) : unknown;
        }

        /// <summary>
        /// Gets the value by specified key from the row and tries to convert it
        /// to valid byte[] or default value if it fails.
        /// </summary>
        /// <param name="row"> </param>
        /// <param name="column"> The column name. </param>
        /// <param name="unknown"> The default value. </param>
        /// <returns>
        /// Value for the specified key.
        /// </returns>
        public static byte[] GetBlobOrDefault(IReadOnlyDictionary<string, object> row, string column, byte[] unknown = null)
        {
            return (row.TryGetValue(column, out var uncasted) && uncasted is byte[] casted) ? casted : unknown;
        }

        /// <summary>
        /// Gets the value by specified key from the row and tries to convert it
        /// to valid <see cref="DateTime"/> by UTC or default value if it fails.
        /// </summary>
        /// <param name="row"> </param>
        /// <param name="column"> The column name. </param>
        /// <param name="unknown"> The default value. </param>
        /// <returns>
        /// Value for the specified key.
        /// </returns>
        public static DateTime GetDateTimeOrDefault(IReadOnlyDictionary<string, object> row, string column, DateTime unknown = default)
        {
            // The stored value is relabelled as UTC without shifting it, so 10:00 unspecified
            // becomes 10:00 UTC.
            return (row.TryGetValue(column, out var uncasted) && uncasted is DateTime casted) ? DateTime.SpecifyKind(casted, DateTimeKind.Utc) : unknown;
        }

        /// <summary>
        /// Gets the value by specified key from the row and tries to convert it
        /// to valid Guid or default value if it fails.
        /// </summary>
        /// <param name="row"> </param>
        /// <param name="column"> The column name. </param>
        /// <param name="unknown"> The default value. </param>
        /// <returns>
        /// Value for the specified key.
        /// </returns>
        public static Guid GetGuidOrDefault(IReadOnlyDictionary<string, object> row, string column, Guid unknown = default)
        {
            // The Guid must be stored as text. A blob, or text that fails to parse, gives the
            // default.
            return (row.TryGetValue(column, out var uncasted) && uncasted is string casted && Guid.TryParse(casted, out var d)) ? d : unknown;
        }

        /// <summary>
        /// Gets the value by specified key from the row and tries to convert it
        /// to valid Mac or default value if it fails.
        /// </summary>
        /// <param name="row"> </param>
        /// <param name="column"> The column name. </param>
        /// <param name="unknown"> The default value. </param>
        /// <returns>
        /// Value for the specified key.
        /// </returns>
        public static Mac GetMacOrDefault(IReadOnlyDictionary<string, object> row, string column, Mac unknown = default)
        {
            // The value must be text that Mac.TryParse accepts; anything else gives the default.
            return (row.TryGetValue(column, out var uncasted) && uncasted is string casted && Mac.TryParse(casted, out var d)) ? d : unknown;
        }

        /// <summary>
        /// Insert a new row.
        /// </summary>
        /// <param name="connection"> </param>
        /// <param name="table"> The table. </param>
        /// <param name="columns"> The dictionary of column name-value pairs. </param>
        public static void WriteRow(SQLiteConnection connection, string table, IReadOnlyDictionary<string, object> columns)
        {
            // Table and column names go into the SQL text as given; only the values are bound.
            // Each column's parameter name is "@" followed by the column key.
            var sql = new SQLiteCommand($"insert into {table} ({String.Join(", ", columns.Keys)}) values ({String.Join(", ", columns.Keys.Select(o => $"@{o}"))})", connection);

            foreach (var kvp in columns)
            {
                // Byte arrays are bound as binary. Every other value is declared as a string,
                // whatever its runtime type.
                var dbType = (kvp.Value is byte[]) ? DbType.Binary : DbType.String;
                sql.Parameters.Add($"@{kvp.Key}", dbType).Value = kvp.Value;
            }

            // Nothing is returned from the insert. Call GetLastId on the same connection to get
            // the new row's id.
            sql.ExecuteNonQuery();
        }

        /// <summary>
        /// Gets the last identified of table's row.
        /// </summary>
        /// <param name="connection"> The SQL database connection. </param>
        /// <returns>
        /// The last identifier.
        /// </returns>
        public static long GetLastId(SQLiteConnection connection)
        {
            // last_insert_rowid is tracked per connection, so this must use the connection that
            // did the insert. SQLite returns 0 if that connection has not inserted anything.
            return (long) SQLiteCommand.Execute("select last_insert_rowid()", SQLiteExecuteType.Scalar, CommandBehavior.Default, connection);
        }

        /// <summary>
        /// Returns path to non-existent directory in temporary folder.
        /// </summary>
        /// <param name="root"> The root temporary folder path. </param>
        /// <param name="prefix"> The prefix that will be added to a directory name. </param>
        /// <returns>
        /// Returned path to non-existent directory.
        /// </returns>
        public static string GenerateTemporaryPath(string root, string prefix)
        {
            string path;
            do
            {
                // The "N" format gives 32 hex digits without dashes. The loop only retries if a
                // directory by that name already exists, and it never creates the directory.
                path = System.IO.Path.Combine(root, $"{prefix}_{Guid.NewGuid():N}");
            }
            while (Directory.Exists(path));
            return path;
        }

        /// <summary>
        /// Deletes the specified directory.
        /// </summary>
        /// <param name="dirpath"> The path to directory to be deleted. </param>
        public static void DeleteDirectorySilently(string dirpath)
        {
            try
            {
                if (Directory.Exists(dirpath))
                {
                    // The delete is recursive. Any failure, such as a locked file, is swallowed
                    // and the directory may be left in place.
                    Directory.Delete(dirpath, true);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Converts all file names in the specified directory
        /// to Normalize Form C.
        /// </summary>
        /// <param name="directory"> The path to directory. </param>
        /// <remarks>
        /// This might be required on some platforms to avoid FileNotFoundException's.
        /// </remarks>
        public static void NormalizeFileNamesInDirectory(string directory)
        {
            // A missing directory is ignored rather than reported.
            if (Directory.Exists(directory))
            {
                foreach (var oldfilepath in Directory.EnumerateFiles(directory))
                {
                    // Only the name without its extension is normalized to Form C; the extension
                    // and the folder part are kept as they are.
                    var newfilepath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(oldfilepath), $"{System.IO.Path.GetFileNameWithoutExtension(oldfilepath).Normalize()}{System.IO.Path.GetExtension(oldfilepath)}");

                    // Every file is moved, including those whose name is already normalized.
                    System.IO.File.Move(oldfilepath, newfilepath);
                }
            }
        }

        /// <summary>
        /// Tries to read MapSource from the specified files.
        /// </summary>
        /// <param name="png"> Path to cached map image. </param>
        /// <param name="orig"> Path to original map image. </param>
        /// <returns>
        /// Restored MapSource, if FAILED then returns <see cref="MapSource.Default"/>.
        /// </returns>
        public static MapSource GetMapSourceOrDefault(string png, string orig)
        {
            var cachedSource = GetMapImageSourceOrDefault(png);
            // When both paths are the same, the file is read once and the first result is reused
            // for the original.
            var originalSource = (orig != png) ? GetMapImageSourceOrDefault(orig) : cachedSource;

            // The cached image is tried first. The original is loaded only if the cached one is
            // missing, unreadable or fails the size checks.
            if (!TryGetBitmapSource(cachedSource, out var image))
            {
                if (!TryGetBitmapSource(originalSource, out image))
                {
                    // Default is returned only when neither file yields an image that passes the
                    // checks.
                    return MapSource.Default;
                }
            }

            // Both sources are kept even when only one decoded, so either may still be
            // MapImageSource.Default here.
            return new MapSource(image, cachedSource, originalSource);
        }

        private static MapImageSource GetMapImageSourceOrDefault(string filepath)
        {
            try
            {
                // The extension is stored in lower case, dot included, and
                // TryGetOrRestoreImageBytes later uses it as the asset suffix. Any read failure,
                // including a null path, gives Default.
                return new MapImageSource(System.IO.File.ReadAllBytes(filepath), System.IO.Path.GetExtension(filepath).ToLower());
            }
            catch (Exception)
            {
                return MapImageSource.Default;
            }
        }

        private static bool TryGetBitmapSource(MapImageSource imgsrc, out BitmapSource image)
        {
            try
            {
                // Default marks a file that could not be read, so it is not decoded.
                if (imgsrc != MapImageSource.Default)
                {
                    image = ImageManagement.GetImage(imgsrc.Bytes);

                    // Both dimensions must be at least 256 pixels. The aspect test divides two
                    // ints, so the quotient is truncated: 1000 by 300 gives 3, not 3.33.
                    if (image.PixelWidth < 256.0 || image.PixelHeight < 256.0 || Math.Max(image.PixelWidth, image.PixelHeight) / Math.Min(image.PixelWidth, image.PixelHeight) > 183.10546875)
                    {
                        image = null;
                    }
                }
                else
                {
                    image = null;
                }
            }
            catch (Exception)
            {
                // Any decode error counts as a missing image rather than being thrown.
                image = null;
            }

            return image != null;
        }

        /// <summary>
        /// Gets the valid bytes and asset for the specified map image data.
        /// </summary>
        /// <param name="name"> The asset name. </param>
        /// <param name="imgsrc"> The map image source. </param>
        /// <param name="image"> The loaded and fixed map image. </param>
        /// <param name="asset"> If success, returns asset that can be used in UPF file. </param>
        /// <param name="bytes"> If success, returns valid bytes from map image source files or backup as PNG. </param>
        /// <returns>
        /// <c> True </c> if assets are valid and ready to be written into UPF file, otherwise <c> false </c> .
        /// </returns>
        /// <exception cref="ParameterException"> </exception>
        public static bool TryGetOrRestoreImageBytes(string name, MapImageSource imgsrc, BitmapSource image, out string asset, out byte[] bytes)
        {
            if (name == null)
            {
                throw new ParameterException(nameof(name), name, null);
            }
            if (imgsrc == null)
            {
                throw new ParameterException(nameof(imgsrc), imgsrc, null);
            }
            if (image == null)
            {
                throw new ParameterException(nameof(image), image, null);
            }

            // Readable original bytes are written as they are, under their own extension.
            if (imgsrc != MapImageSource.Default)
            {
                asset = $"{name}{imgsrc.Extension}";
                bytes = imgsrc.Bytes;
            }
            else
            {
                // Otherwise the decoded image is encoded again; the asset name gets .png.
                bytes = ImageManagement.GetImageBytes(image, ImageManagement.ImageFormat.Png);
                // On failure the asset name is empty and the method returns false.
                asset = (bytes != null) ? $"{name}.png" : String.Empty;
            }

            return bytes != null;
        }
    }
}
