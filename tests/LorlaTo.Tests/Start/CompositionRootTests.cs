/*
 * Runs the start-up registration against a Composer and a temporary folder, resolves the services
 * it registers, and round-trips a survey and a planning project through export and import.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BaseFramework.Composition;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Scan;
using Xunit;
using Planning = LorlaTo.Core.Data.Planning;
using SurveyModel = LorlaTo.Core.Data.Survey;

namespace LorlaTo.Tests.Start
{
    /// <summary>
    /// The start as App() joins it. Register reads AppSettings, whose settings are WPF types (window
    /// state, grid lengths), so this runs where WPF does.
    /// </summary>
    public class CompositionRootTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, which Dispose deletes with everything in it.
        /// </summary>
        private readonly string m_Root = Path.Combine(Path.GetTempPath(), "LorlaTo.Start." + Guid.NewGuid().ToString("N"));

        public void Dispose() => Directory.Delete(m_Root, true);

        [Fact]
        public void RegisterResolvesTheStartServicesAndItsProjectManagementsSaveAndOpen()
        {
            var ioc = new Composer();
            // The folder function makes a subfolder for each requested type under m_Root, so
            // whatever the registered services write stays inside it.
            new CompositionRoot(ioc, type => Directory.CreateDirectory(Path.Combine(m_Root, type.ToString())).FullName,
                new SynchronizationContext(), true, "LorlaTo", new Version(1, 0, 0, 0), "client").Register();

            Assert.NotNull(ioc.GetOne<ScanManagement>());
            Assert.NotNull(ioc.GetOne<IperfServiceManagement>());
            // A fresh registration has no licence, so the activator reports Unknown.
            Assert.Equal(LicenseType.Unknown, ioc.GetOne<KeyActivator>().License.CurrentLicenseType);
            Assert.NotNull(ioc.GetOne<Features>());
            Assert.NotNull(ioc.GetOne<HeatmapRenderer>());
            Assert.NotNull(ioc.GetOne<FastHeatmapRenderer>());
            Assert.NotNull(ioc.GetOne<RasterHeatmapRenderer>());

            var survey = ioc.GetOne<SurveyModel.ProjectManagement>();
            var path = Path.Combine(m_Root, "Office.netspu");
            var project = survey.CreateProject(new Card(AppearanceType.Survey), "Office");
            project.Zones.Add(project.CreateZone("Floor 1"));
            // Export writes the project to the file; importing it into a new card must give back
            // the one zone with its name.
            survey.ExportProject(project, path);
            Assert.Equal("Floor 1", survey.ImportProject(path, new Card(AppearanceType.Survey)).Zones.Single().Name);

            var planning = ioc.GetOne<Planning.ProjectManagement>();
            // Planning projects use their own extension and their own ProjectManagement, resolved
            // separately from the survey one.
            path = Path.Combine(m_Root, "Office.netspp");
            project = planning.CreateProject(new Card(AppearanceType.Planning), "Office");
            project.Zones.Add(project.CreateZone("Floor 1"));
            planning.ExportProject(project, path);
            Assert.Equal("Floor 1", planning.ImportProject(path, new Card(AppearanceType.Planning)).Zones.Single().Name);
        }
    }
}
