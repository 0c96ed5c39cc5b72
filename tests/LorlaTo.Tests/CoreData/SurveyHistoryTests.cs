/*
 * Builds a survey project, zone and snapshot by hand and drives the snapshot's UndoRedoHistory
 * with data-point, checked-BSSID and alias change elements. The first test bundles the three into
 * one AggregateUndoRedoElement, so a single Undo or Redo reverts or reapplies them all. The second
 * shows that a replaced or removed point returns to its old position when undone, and that a point
 * outside the snapshot is refused.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Core.Scan;
using Xunit;

namespace LorlaTo.Tests.CoreData
{
    /// <summary>
    /// A survey project built and changed as the survey view models do it: data points, checks and
    /// aliases go through the snapshot's history as Change*UndoRedoElement steps.
    /// </summary>
    public class SurveyHistoryTests
    {
        /// <summary>
        /// The one BSSID whose check state and alias the tests change.
        /// </summary>
        private static readonly Mac BSSID = new Mac("00:11:22:33:44:55");

        /// <summary>
        /// CompositionRoot gives the management a ProjectAutosave; nothing here is saved.
        /// </summary>
        internal sealed class NoAutosave : IProjectAutosave
        {
            public string FilePath => string.Empty;
            public TimeSpan TimeInterval { get; set; }
            /// <summary>
            /// Initialize ignores its source, so no backup is ever made.
            /// </summary>
            public void Initialize(IProjectAutosaveSource source) { }
            public void UpdateBackup() { }
            public void DeleteBackup() { }
            public void Dispose() { }
        }

        private static Snapshot NewSnapshot()
        {
            // The management gets no formatters and the autosave that does nothing.
            var management = new ProjectManagement(new IProjectFormatter[0], "cards", new NoAutosave());
            var project = new Project(management, new Card(AppearanceType.Survey), "Office");
            var zone = new Zone(project, "Floor 1");
            var snapshot = (Snapshot)zone.CreateSnapshot("Snapshot 1");
            // The snapshot and the zone are each added to their parent's list after they are
            // created.
            zone.Snapshots.Add(snapshot);
            project.Zones.Add(zone);
            return snapshot;
        }

        /// <summary>
        /// Each point gets index 0, the given x with y 1.0, the current UTC time and an empty scan
        /// result, so points differ only by x.
        /// </summary>
        private static DataPoint NewPoint(Snapshot snapshot, double x) =>
            new DataPoint(snapshot, 0, new Point(x, 1.0), DateTime.UtcNow, new ScanResult());

        [Fact]
        public void ScanStepAddsPointCheckAndAliasAndUndoesThemTogether()
        {
            var snapshot = NewSnapshot();
            var project = snapshot.Parent.Parent;
            // The alias is set outside the history, so undo has to bring back "old" rather than
            // clear it.
            project.AliasStorageDefault.Set(BSSID, "old");
            var point = NewPoint(snapshot, 1.0);

            // A null old point makes the data-point element an add.
            snapshot.History.Do(new AggregateUndoRedoElement(
                new ChangeDataPointUndoRedoElement(snapshot, null, point),
                new ChangeSnapshotCheckedBssidsUndoRedoElement(snapshot, new ReadOnlyDictionary<Mac, bool>(new Dictionary<Mac, bool> { { BSSID, true } })),
                new ChangeProjectAliasesUndoRedoElement(project, new ReadOnlyDictionary<Mac, string>(new Dictionary<Mac, string> { { BSSID, "lobby" } }))));
            Assert.Equal(new[] { point }, snapshot.DataPoints);
            Assert.True(snapshot.GetCheckStateOrDefault(BSSID));
            Assert.Equal("lobby", project.AliasStorageDefault.Get(BSSID));

            snapshot.History.Undo();
            Assert.Empty(snapshot.DataPoints);
            // After undo the BSSID reads as unchecked and its alias is "old" again.
            Assert.False(snapshot.GetCheckStateOrDefault(BSSID));
            Assert.Equal("old", project.AliasStorageDefault.Get(BSSID));

            // Redo reapplies all three changes.
            snapshot.History.Redo();
            Assert.Equal(new[] { point }, snapshot.DataPoints);
            Assert.Equal("lobby", project.AliasStorageDefault.Get(BSSID));
        }

        [Fact]
        public void MovedAndRemovedPointsComeBackAtTheirPlace()
        {
            var snapshot = NewSnapshot();
            var first = NewPoint(snapshot, 1.0);
            var second = NewPoint(snapshot, 2.0);
            snapshot.History.Do(new ChangeDataPointUndoRedoElement(snapshot, null, first));
            snapshot.History.Do(new ChangeDataPointUndoRedoElement(snapshot, null, second));
            var moved = NewPoint(snapshot, 3.0);

            // With first as the old point, moved takes its slot: {moved, second}.
            snapshot.History.Do(new ChangeDataPointUndoRedoElement(snapshot, first, moved));
            Assert.Equal(new[] { moved, second }, snapshot.DataPoints);
            snapshot.History.Undo();
            // After that undo, first with a null new point removes it.
            snapshot.History.Do(new ChangeDataPointUndoRedoElement(snapshot, first, null));
            Assert.Equal(new[] { second }, snapshot.DataPoints);
            snapshot.History.Undo();
            // Undoing the removal puts first back at index 0, before second.
            Assert.Equal(new[] { first, second }, snapshot.DataPoints);

            // A point that is not in the snapshot can be neither moved nor removed.
            Assert.Throws<ParameterException>(() => new ChangeDataPointUndoRedoElement(snapshot, moved, null));
        }
    }
}
