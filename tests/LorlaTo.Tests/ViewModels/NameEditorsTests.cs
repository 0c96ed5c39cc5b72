/*
 * Checks the error text that the name-editing view models return through their string indexer. An
 * editor judges its value by the naming rule it is given. The new-project form proposes an unused
 * default name and judges its name and description.
 */
using LorlaTo.Resources.Strings;
using LorlaTo.ViewModels;
using Xunit;
using Naming = LorlaTo.Base.Helpers.Constraints.Naming;

namespace LorlaTo.Tests.ViewModels
{
    // WPF's bindings ask for a property's error through IDataErrorInfo (null: none)
    public class NameEditorsTests
    {
        [Fact]
        public void NameEditorRefusesNamesItsRuleForbids()
        {
            // The zone rule refuses this starting value; the value set below differs from it only
            // by the colon.
            var zone = new EditNameViewModel(Doc.Caption_Default, Doc.Text_NameProperty, Doc.TextBox_ZoneName, "Hall: 1", Naming.Rule.Zone);
            Assert.NotNull(zone[nameof(zone.Value)]);
            zone.Value = "Hall 1";
            Assert.Null(zone[nameof(zone.Value)]);

            // an alias may hold any character, but not be blank
            var alias = new EditNameViewModel(Doc.Caption_Default, Doc.Text_NameProperty, string.Empty, "Hall: 1", Naming.Rule.Common);
            Assert.Null(alias[nameof(alias.Value)]);
            alias.Value = " ";
            Assert.NotNull(alias[nameof(alias.Value)]);
        }

        [Fact]
        public void NewProjectFormOffersAFreeNameAndChecksItsTexts()
        {
            // The default name and its " (2)" form are both taken, so the first free suffix is
            // (3).
            var project = new NewProjectViewModel(NewProjectDialogSubjectType.Project, new[] { Doc.ProjectNameDefault, Doc.ProjectNameDefault + " (2)" });
            Assert.Equal(Doc.ProjectNameDefault + " (3)", project.Name);
            Assert.Null(project[nameof(project.Name)]);

            // A name with a slash and a description of 257 characters must both get an error.
            project.Name = "a/b";
            project.Description = new string('x', 257);
            Assert.NotNull(project[nameof(project.Name)]);
            Assert.NotNull(project[nameof(project.Description)]);
        }
    }
}
