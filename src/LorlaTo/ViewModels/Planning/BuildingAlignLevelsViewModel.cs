/*
 * A view model for aligning one floor's zone onto a reference floor's zone, built around a
 * MapViewAlignLevelsTool that holds the working offset and its undo history. UpdateZones loads a
 * pair of zones into the tool, converting the stored reference offset into the tool's scaled units
 * and clearing history. The align commands and Undo/Redo then change that offset through the tool.
 * SaveAlignLevelToData converts the offset back and writes it to the reference zone. After Dispose
 * the tool is released: Undo, Redo and the commands do nothing, while UpdateZones and
 * SaveAlignLevelToData throw.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BaseFramework.ViewModels;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    public class BuildingAlignLevelsViewModel : ViewModel, IDisposable
    {
        // 𝘍𝘪𝘦𝘭𝘥𝘴

        private bool m_IsDisposed = false;

        /// <summary>
        /// Both zones are set together by UpdateZones, either both non-null or both null. The align
        /// commands read their prototypes without null checks.
        /// </summary>
        private ZoneViewModel m_AlignedZone = null;
        private ZoneViewModel m_ReferenceZone = null;
        private MapViewAlignLevelsTool m_MapViewTool = null;

        /// <summary>
        /// Set by UpdateZones when the reference zone had no saved alignment. HasChanges then stays
        /// true even before any edit.
        /// </summary>
        private bool m_IsInitiallyUnaligned = false;

        // 𝘊𝘰𝘯𝘴𝘵𝘢𝘯𝘵𝘴

        public const double MIN_ALIGN_SIZE = 3; // Meters
        /// <summary>
        /// The existing comment's "Meters" unit is converted into map units in UpdateZones as
        /// MIN_ALIGN_SIZE * MapScale; for MapScale 20 the tool's MinAlignedSize is 60.
        /// </summary>
        public const double MIN_ALIGN_MAX_SIDE_RATIO = 0.5; // 50 percent

        // 𝘗𝘳𝘰𝘱𝘦𝘳𝘵𝘪𝘦𝘴

        public ZoneViewModel AlignedZone
        {
            get { return m_AlignedZone; }
            // Raises PropertyChanged only when the reference differs. The constructor and Dispose
            // write the field directly and notify nothing.
            private set
            {
                if (m_AlignedZone != value)
                {
                    m_AlignedZone = value;
                    RaisePropertyChangedEvent(nameof(AlignedZone));
                }
            }
        }

        public ZoneViewModel ReferenceZone
        {
            get { return m_ReferenceZone; }
            private set
            {
                if (m_ReferenceZone != value)
                {
                    m_ReferenceZone = value;
                    RaisePropertyChangedEvent(nameof(ReferenceZone));
                }
            }
        }

        public MapViewAlignLevelsTool MapViewTool
        {
            get { return m_MapViewTool; }
        }

        public bool IsAlignLevelsChanged
        {
            // Mirrors CanUndo, so a keyboard move still in progress counts as a change before it
            // reaches History.
            get { return CanUndo; }
        }

        public bool HasChanges
        {
            get { return IsAlignLevelsChanged || m_IsInitiallyUnaligned; }
        }

        public bool CanUndo
        {
            // m_IsDisposed is tested first because Dispose nulls m_MapViewTool; after disposal
            // this returns false instead of dereferencing null.
            get { return !m_IsDisposed && (m_MapViewTool.History.CanUndo || m_MapViewTool.IsKeyMoving); }
        }

        public bool CanRedo
        {
            get { return !m_IsDisposed && m_MapViewTool.History.CanRedo; }
        }

        // 𝘊𝘰𝘮𝘮𝘢𝘯𝘥𝘴

        public ICommand AlignLeftCommand
        {
            get
            {
                // Cmd.Create runs on every read of the property. The execute body repeats the
                // disposal check because the command can still be invoked after Dispose.
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Only X is reset to 0; the current Y offset is kept so horizontal
                            // alignment leaves vertical placement untouched.
                            ApplyAlignOffset(new Vector(0, m_MapViewTool.OffsetReferenceFloor.Y));
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        public ICommand AlignCenterHorizontalCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            double alignedUnaligned_onePointFiveCenter = m_AlignedZone.Prototype.MapWidth / 2;
                            double referenceUnaligned_onePointFiveCenter = m_ReferenceZone.Prototype.MapWidth / 2;
                            // The half-width difference is scaled by the aligned zone's MapScale.
                            // For aligned width 100, reference width 60 and MapScale 2, X = (50 -
                            // 30) * 2 = 40, and Y stays as it is.
                            ApplyAlignOffset(new Vector((alignedUnaligned_onePointFiveCenter - referenceUnaligned_onePointFiveCenter) * m_AlignedZone.Prototype.MapScale, m_MapViewTool.OffsetReferenceFloor.Y));
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        public ICommand AlignRightCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Right edges meet when X is the full width difference times MapScale.
                            // With widths 100 and 60 and MapScale 2, X = 80.
                            ApplyAlignOffset(new Vector((m_AlignedZone.Prototype.MapWidth - m_ReferenceZone.Prototype.MapWidth) * m_AlignedZone.Prototype.MapScale, m_MapViewTool.OffsetReferenceFloor.Y));
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        public ICommand AlignTopCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Mirror of AlignLeftCommand: Y goes to 0 and the current X is kept.
                            ApplyAlignOffset(new Vector(m_MapViewTool.OffsetReferenceFloor.X, 0));
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        public ICommand AlignCenterVerticalCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            double alignedUnaligned_onePointFiveCenter = m_AlignedZone.Prototype.MapHeight / 2;
                            double referenceUnaligned_onePointFiveCenter = m_ReferenceZone.Prototype.MapHeight / 2;
                            // Same as the horizontal centre but on heights, and only Y changes.
                            ApplyAlignOffset(new Vector(m_MapViewTool.OffsetReferenceFloor.X, (alignedUnaligned_onePointFiveCenter - referenceUnaligned_onePointFiveCenter) * m_AlignedZone.Prototype.MapScale));
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        public ICommand AlignBottomCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            ApplyAlignOffset(new Vector(m_MapViewTool.OffsetReferenceFloor.X, (m_AlignedZone.Prototype.MapHeight - m_ReferenceZone.Prototype.MapHeight) * m_AlignedZone.Prototype.MapScale));
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        // 𝘊𝘰𝘯𝘴𝘵𝘳𝘶𝘤𝘵𝘰𝘳𝘴

        public BuildingAlignLevelsViewModel()
        {
            m_MapViewTool = new MapViewAlignLevelsTool();
            // The tool's map image visibility starts from the saved application setting.
            m_MapViewTool.IsMapImageVisible = AppSettings.Default.IsMapVisible;

            m_AlignedZone = null;
            m_ReferenceZone = null;

            m_IsDisposed = false;
        }

        // 𝘔𝘦𝘵𝘩𝘰𝘥𝘴

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The null check and the m_IsDisposed guard make repeated Dispose calls harmless.
                if (m_MapViewTool != null) { m_MapViewTool.Dispose(); m_MapViewTool = null; }
                m_AlignedZone = null;
                m_ReferenceZone = null;

                m_IsDisposed = true;
            }
        }

        public void UpdateZones(ZoneViewModel alignedZone = null, ZoneViewModel referenceZone = null)
        {
            // m_IsInitiallyUnaligned is reset before anything else, so a previous pair's unaligned
            // state never carries over.
            if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
            m_IsInitiallyUnaligned = false;

            // If 'alignedZone' and 'referenceZone' are not null
            if (alignedZone != null && referenceZone != null)
            {
                // Save alignment
                ZoneBase alignedZoneProto = alignedZone.Prototype;
                ZoneBase referenceZoneProto = referenceZone.Prototype;
                // Assigned through the properties so bindings see the new pair.
                AlignedZone = alignedZone;
                ReferenceZone = referenceZone;

                // Update the map view
                m_MapViewTool.AlignedFloorName = string.Format(Doc.LevelNameDefault, alignedZoneProto.Floor);
                m_MapViewTool.ReferenceFloorName = string.Format(Doc.LevelNameDefault, referenceZoneProto.Floor);
                // The view tool works in scaled units, so the minimum size is multiplied by the
                // aligned zone's MapScale.
                m_MapViewTool.MinAlignedSize = MIN_ALIGN_SIZE * alignedZone.Prototype.MapScale;

                // Pass zones as planning elements to the map view
                m_MapViewTool.AlignedFloorPlanningElement = alignedZone.MapViewPlanningElement;
                m_MapViewTool.ReferenceFloorPlanningElement = referenceZone.MapViewPlanningElement;

                // Compute alignment offset
                Vector alignOffset;
                // A saved offset is reused. Otherwise the reference starts at (0, 0) and the pair
                // is flagged as unaligned, so HasChanges reports it.
                if (referenceZoneProto.IsAligned)
                {
                    alignOffset = new Vector(referenceZoneProto.AlignOffset.X, referenceZoneProto.AlignOffset.Y);
                }
                else
                {
                    alignOffset = new Vector(0, 0);
                    m_IsInitiallyUnaligned = true;
                }

                // Update a map view tool
                m_MapViewTool.OffsetReferenceFloor = alignOffset * alignedZone.Prototype.MapScale;
                // Ratio of the two map scales, e.g. 10 / 5 = 2, which the tool uses to draw the
                // reference floor against the aligned one.
                m_MapViewTool.ScaleProportion = alignedZone.Prototype.MapScale / referenceZone.Prototype.MapScale;
                m_MapViewTool.ReferenceFloorImageMap = referenceZone.Prototype.Map.Image;
            }
            // Otherwise...
            else
            {
                // Empty alignment
                AlignedZone = null;
                ReferenceZone = null;

                // Empty the map view
                m_MapViewTool.AlignedFloorPlanningElement = null;
                m_MapViewTool.ReferenceFloorPlanningElement = null;
                m_MapViewTool.ScaleProportion = 0;
                m_MapViewTool.ReferenceFloorImageMap = null;
            }

            // Reset history
            m_MapViewTool.ResetHistory();
        }

        public void SaveAlignLevelToData()
        {
            if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
            // With no loaded pair this does nothing and does not throw.
            if (m_AlignedZone != null && m_ReferenceZone != null)
            {
                // Compute unscaled offset
                double x = m_MapViewTool.OffsetReferenceFloor.X / m_AlignedZone.Prototype.MapScale;
                double y = m_MapViewTool.OffsetReferenceFloor.Y / m_AlignedZone.Prototype.MapScale;

                // Save alignment
                m_ReferenceZone.Prototype.AlignOffset = new Core.Heatmaps.Shapes.Point(x, y);
                // Marking the zone aligned makes the next UpdateZones reuse this offset instead of
                // starting from zero.
                m_ReferenceZone.Prototype.IsAligned = true;
            }
        }

        public void Undo()
        {
            if (!m_IsDisposed)
            {
                // A pending keyboard move, which CanUndo already counts, is committed before
                // History is checked, so it can be undone.
                m_MapViewTool.CommitKeyMove();
                if (m_MapViewTool.History.CanUndo)
                {
                    m_MapViewTool.History.Undo();
                }
            }
        }

        public void Redo()
        {
            if (!m_IsDisposed)
            {
                // Committing first keeps any pending keyboard move in History before stepping
                // forward.
                m_MapViewTool.CommitKeyMove();
                if (m_MapViewTool.History.CanRedo)
                {
                    m_MapViewTool.History.Redo();
                }
            }
        }

        private void ApplyAlignOffset(Vector newOffset)
        {
            // Every align command goes through here, so each alignment is recorded by the tool as
            // one undoable step.
            m_MapViewTool.SetOffsetReferenceFloorWithHistory(newOffset);
        }
    }
}
