/*
 * Represents one zone row of the combination dialog: its project, project and zone names, display
 * names, preview image, snapshot counts, and check, visible and floor flags. The current name and
 * count are fixed at construction. The new display name and new snapshot count start equal to them
 * and are rewritten from outside: ProjectCombinationZoneGroupViewModel sets visibility and counts,
 * and ProjectCombinationViewModel sets DisplayNewName. IsChecked is the only state the user
 * drives, and its change event is what ProjectCombinationViewModel listens to for non-floor zones.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;
using System;
using System.Windows.Media;

namespace LorlaTo.ViewModels
{
    public class ProjectCombinationZoneGroupElementViewModel: ViewModel
    {
        /// <summary>
        /// Used as the dictionary key when GetSelection groups zone names by project.
        /// </summary>
        private readonly ProjectBase m_Project;
        private readonly String m_ProjectName;
        private readonly String m_ZoneName;
        /// <summary>
        /// Fixed; DisplayNewName starts with the same text, but ProjectCombinationViewModel later
        /// revises it starting from ZoneName rather than from this value.
        /// </summary>
        private readonly String m_DisplayCurrentName;
        private String m_DisplayNewName;
        private readonly ImageSource m_ZonePreviewImage;
        private readonly Int32 m_ZoneCurrentSnapshotCount;
        /// <summary>
        /// Set to 0 for elements hidden by merging or left unchecked, and to the summed count for
        /// the element that receives merged zones.
        /// </summary>
        private Int32 m_ZoneNewSnapshotCount;
        private Boolean m_IsChecked;
        private Boolean m_IsVisible;
        private readonly Boolean m_IsFloor;


        public ProjectBase Project
        {
            get
            {
                return (m_Project);
            }
        }

        public String ProjectName
        {
            get
            {
                return (m_ProjectName);
            }
        }

        public String ZoneName
        {
            get
            {
                return (m_ZoneName);
            }
        }

        public String DisplayCurrentName
        {
            get
            {
                return (m_DisplayCurrentName);
            }
        }

        public String DisplayNewName
        {
            get
            {
                return (m_DisplayNewName);
            }

            set
            {
                // Null is rejected, while an empty string is accepted.
                if (value == null)
                {
                    throw (new PropertyAssignmentException(value, nameof(DisplayNewName)));
                }

                if (m_DisplayNewName != value)
                {
                    m_DisplayNewName = value;
                    RaisePropertyChangedEvent(nameof(DisplayNewName));
                }
            }
        }

        public ImageSource ZonePreviewImage
        {
            get
            {
                return (m_ZonePreviewImage);
            }
        }

        public Int32 ZoneCurrentSnapshotCount
        {
            get
            {
                return (m_ZoneCurrentSnapshotCount);
            }
        }

        public Int32 ZoneNewSnapshotCount
        {
            get
            {
                return (m_ZoneNewSnapshotCount);
            }

            set
            {
                // Negative counts are rejected, but zero is allowed and is what the zone group
                // writes into hidden elements.
                if (value < 0)
                {
                    throw (new PropertyAssignmentException(value, nameof(ZoneNewSnapshotCount)));
                }

                if (m_ZoneNewSnapshotCount != value)
                {
                    m_ZoneNewSnapshotCount = value;
                    RaisePropertyChangedEvent(nameof(ZoneNewSnapshotCount));
                    // The info text is derived from the count, so it is announced as well;
                    // otherwise a binding to it would keep showing the old count.
                    RaisePropertyChangedEvent(nameof(ZoneNewSnapshotCountInfo));
                }
            }
        }

        public String ZoneNewSnapshotCountInfo
        {
            get
            {
                // Formatting is left to DocHelper.FormatSnapshotCount.
                return (DocHelper.FormatSnapshotCount(m_ZoneNewSnapshotCount));
            }
        }

        public Boolean IsChecked
        {
            get
            {
                return (m_IsChecked);
            }

            set
            {
                // Zone groups read this to decide which element receives merged zones. For
                // non-floor elements a change also makes ProjectCombinationViewModel recompute the
                // whole dialog.
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent(nameof(IsChecked));
                }
            }
        }

        public Boolean IsVisible
        {
            get
            {
                return (m_IsVisible);
            }

            // Written by ProjectCombinationZoneGroupViewModel.UpdateZoneGroupElements; when
            // merging it decides which elements stay in the target list.
            set
            {
                if (m_IsVisible != value)
                {
                    m_IsVisible = value;
                    RaisePropertyChangedEvent(nameof(IsVisible));
                }
            }
        }

        public Boolean IsFloor
        {
            get
            {
                return (m_IsFloor);
            }
        }

        public ProjectCombinationZoneGroupElementViewModel(ProjectBase project,
                                                           String pName,
                                                           String zName,
                                                           String displayName,
                                                           ImageSource zPreviewImage,
                                                           Int32 zCurrentSnapshotCount,
                                                           Boolean isFloor)
        {
            // Every reference argument must be non-null; only isFloor is taken as given.
            if (project == null)
            {
                throw (new ParameterException(nameof(project), project, null));
            }

            if (pName == null)
            {
                throw (new ParameterException(nameof(pName), pName, null));
            }

            if (zName == null)
            {
                throw (new ParameterException(nameof(zName), zName, null));
            }

            if (displayName == null)
            {
                throw (new ParameterException(nameof(displayName), displayName, null));
            }

            if (zPreviewImage == null)
            {
                throw (new ParameterException(nameof(zPreviewImage), zPreviewImage, null));
            }

            // Zero is a valid starting count; only negatives are refused.
            if (zCurrentSnapshotCount < 0)
            {
                throw (new ParameterException(nameof(zCurrentSnapshotCount), zCurrentSnapshotCount, null));
            }

            m_Project = project;
            m_ProjectName = pName;
            m_ZoneName = zName;
            m_DisplayCurrentName = displayName;
            m_DisplayNewName = displayName;
            m_ZonePreviewImage = zPreviewImage;
            m_ZoneCurrentSnapshotCount = zCurrentSnapshotCount;
            m_ZoneNewSnapshotCount = zCurrentSnapshotCount;
            // Starts checked and visible, matching the building row, which also starts checked.
            m_IsChecked = true;
            m_IsVisible = true;
            m_IsFloor = isFloor;
        }
    }
}
