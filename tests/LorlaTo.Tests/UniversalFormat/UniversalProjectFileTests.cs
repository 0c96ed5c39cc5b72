using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Threading;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Infrastructure.UniversalProjectFormat;
using Xunit;

namespace LorlaTo.Tests.UniversalFormat
{
    /// <summary>
    /// Survey project files in the universal format (a zip of the empty database the formatter
    /// writes into, holding a project row), renamed as the start page renames a project from its
    /// card: ProjectManagement.UpdateProject hands them to the formatter registered for their
    /// extension. A ProjectManagement and the opening of a project need Cards, whose WPF fields
    /// Mono cannot load, so these go to the formatter as CompositionRoot makes it
    /// (UniversalProjectRoundTripTests open projects through ProjectManagement).
    /// </summary>
    public class UniversalProjectFileTests : IDisposable
    {
        internal static readonly DateTime Time = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);

        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "upf_" + Guid.NewGuid().ToString("N"));
        private readonly IProjectFormatter m_Formatter;

        public UniversalProjectFileTests()
        {
            Directory.CreateDirectory(m_Folder);
            m_Formatter = new SurveyUniversalProjectFormatter(m_Folder, new Version(1, 2, 3, 4));
        }

        public void Dispose() => Directory.Delete(m_Folder, true);

        /// <summary>
        /// A survey project file: the formatter's empty database with one project row.
        /// </summary>
        internal static string WriteProjectFile(string folder, string name, long version)
        {
            var root = Path.Combine(folder, name);
            var database = Path.Combine(Directory.CreateDirectory(root).FullName, "database.db3");
            using (var empty = typeof(SurveyUniversalProjectFormatter).Assembly.GetManifestResourceStream("LorlaTo.Infrastructure.UniversalProjectFormat.Survey.db3"))
            using (var file = File.Create(database))
                empty.CopyTo(file);
            using (var connection = new SQLiteConnection("Data Source = " + database))
            using (var command = new SQLiteCommand("insert into SurveyData (Name, Version, TimeCreated, TimeModified) values (@name, @version, @time, @time)", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@name", name);
                command.Parameters.AddWithValue("@version", version.ToString());
                command.Parameters.AddWithValue("@time", "2024-05-01 10:00:00");
                command.ExecuteNonQuery();
            }
            SQLiteConnection.ClearAllPools();
            ZipFile.CreateFromDirectory(root, root + ".netspu");
            return root + ".netspu";
        }

        private Dictionary<string, object> ReadProjectRow(string filepath)
        {
            var root = Path.Combine(m_Folder, Guid.NewGuid().ToString("N"));
            ZipFile.ExtractToDirectory(filepath, root);
            var row = new Dictionary<string, object>();
            using (var connection = new SQLiteConnection("Data Source = " + Path.Combine(root, "database.db3")))
            using (var command = new SQLiteCommand("select * from SurveyData", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    reader.Read();
                    for (var i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.GetValue(i);
                }
            }
            SQLiteConnection.ClearAllPools();
            return row;
        }

        [Fact]
        public void RenamedProjectFileHoldsTheNewNameTimeAndId()
        {
            var origin = WriteProjectFile(m_Folder, "Office", 6);
            var target = Path.Combine(m_Folder, "Head office.netspu");
            var guid = Guid.NewGuid();

            m_Formatter.RenameProject(origin, target, "Office", "Head office", Time.AddDays(1), guid, CancellationToken.None);

            var row = ReadProjectRow(target);
            Assert.Equal("Head office", row["Name"]);
            // The empty database types its columns, so the reader gets numbers and times back.
            Assert.Equal(6L, row["Version"]);
            Assert.Equal(Time.AddDays(1), DateTime.SpecifyKind((DateTime)row["TimeModified"], DateTimeKind.Utc));
            Assert.Equal(guid.ToString("D").ToUpper(), row["ProjectGuid"]);
            Assert.Equal("Office", ReadProjectRow(origin)["Name"]);
        }

        [Fact]
        public void ProjectOfAnUnknownFormatVersionIsLeftAsItIs()
        {
            var origin = WriteProjectFile(m_Folder, "Office", 7);
            var target = Path.Combine(m_Folder, "Head office.netspu");

            m_Formatter.RenameProject(origin, target, "Office", "Head office", Time, Guid.NewGuid(), CancellationToken.None);

            Assert.Equal("Office", ReadProjectRow(target)["Name"]);
        }

        [Fact]
        public void CorruptProjectFileIsAnErrorAndWritesNothing()
        {
            var root = Directory.CreateDirectory(Path.Combine(m_Folder, "Broken")).FullName;
            File.WriteAllText(Path.Combine(root, "database.db3"), "not a database");
            ZipFile.CreateFromDirectory(root, root + ".netspu");
            var target = Path.Combine(m_Folder, "Head office.netspu");

            var error = Assert.Throws<RuntimeException>(() => m_Formatter.RenameProject(root + ".netspu", target, "Broken", "Head office", Time, Guid.NewGuid(), CancellationToken.None));
            Assert.IsType<SQLiteException>(error.InnerException);
            Assert.False(File.Exists(target));
            // Nor is anything that is not a zip read.
            File.WriteAllText(root + ".netspu", "not a zip");
            Assert.Throws<RuntimeException>(() => m_Formatter.RenameProject(root + ".netspu", target, "Broken", "Head office", Time, Guid.NewGuid(), CancellationToken.None));
        }
    }
}
