/*
 * Holds one zone from one project as a row in a combination view. The project path, project name,
 * zone name, preview image and snapshot count are fixed at construction, alongside an editable new
 * name, new snapshot count, check state and visibility. The editable name and count start as
 * copies of the fixed ones, so an untouched row reports no change. Each setter raises a property
 * change only when the value really differs.
 */
using System.Windows.Media;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using LorlaTo.Resources.Strings;


namespace LorlaTo.ViewModels
{
    public class ProjectCombinationZoneGroupElementViewModel : ViewModel
    {
        private readonly string m_ProjectFilePath;
        private readonly string m_ProjectName;
        private readonly string m_ZoneCurrentName;
        /// <summary>
        /// Editable copy of m_ZoneCurrentName, which keeps the name as it was given to the
        /// constructor.
        /// </summary>
        private string m_ZoneNewName;
        private readonly ImageSource m_ZonePreviewImage;
        private readonly int m_ZoneCurrentSnapshotCount;
        private int m_ZoneNewSnapshotCount;
        private bool m_IsChecked;
        private bool m_IsVisible;


        public string ProjectFilePath => m_ProjectFilePath;

        public string ProjectName => m_ProjectName;

        public string ZoneCurrentName => m_ZoneCurrentName;

        public string ZoneNewName
        {
            get => m_ZoneNewName;
            set
            {
                // Null is rejected, but an empty string passes this check.
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(ZoneNewName));
                if (m_ZoneNewName != value)
                {
                    m_ZoneNewName = value;
                    RaisePropertyChangedEvent(nameof(ZoneNewName));
                }
            }
        }

        public ImageSource ZonePreviewImage => m_ZonePreviewImage;

        public int ZoneCurrentSnapshotCount => m_ZoneCurrentSnapshotCount;

        public int ZoneNewSnapshotCount
        {
            get => m_ZoneNewSnapshotCount;
            set
            {
                // Zero is allowed and is the value the group logic assigns to rows it hides.
                if (value < 0)
                    throw new PropertyAssignmentException(value, nameof(ZoneNewSnapshotCount));
                if (m_ZoneNewSnapshotCount != value)
                {
                    m_ZoneNewSnapshotCount = value;
                    RaisePropertyChangedEvent(nameof(ZoneNewSnapshotCount));
                    // ZoneNewSnapshotCountInfo has no backing field and is computed from the
                    // count, so it must be announced here or bound views keep showing the old
                    // text.
                    RaisePropertyChangedEvent(nameof(ZoneNewSnapshotCountInfo));
                }
            }
        }

        public string ZoneNewSnapshotCountInfo => DocHelper.FormatSnapshotCount(m_ZoneNewSnapshotCount);

        public bool IsChecked
        {
            get => m_IsChecked;
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent(nameof(IsChecked));
                }
            }
        }

        public bool IsVisible
        {
            get => m_IsVisible;
            set
            {
                if (m_IsVisible != value)
                {
                    m_IsVisible = value;
                    RaisePropertyChangedEvent(nameof(IsVisible));
                }
            }
        }


        /// <summary>
        /// Every reference argument must be non-null and the count non-negative, checked in this
        /// order, so the first failing argument is the one reported.
        /// </summary>
        public ProjectCombinationZoneGroupElementViewModel(string pFilePath, string pName, string zCurrentName, ImageSource zPreviewImage, int zCurrentSnapshotCount)
        {
            if (pFilePath == null)
                throw new ParameterException(nameof(pFilePath), pFilePath);
            if (pName == null)
                throw new ParameterException(nameof(pName), pName);
            if (zCurrentName == null)
                throw new ParameterException(nameof(zCurrentName), zCurrentName);
            if (zPreviewImage == null)
                throw new ParameterException(nameof(zPreviewImage), zPreviewImage);
            if (zCurrentSnapshotCount < 0)
                throw new ParameterException(nameof(zCurrentSnapshotCount), zCurrentSnapshotCount);

            m_ProjectFilePath = pFilePath;
            m_ProjectName = pName;
            m_ZoneCurrentName = zCurrentName;
            // The new name and new count are seeded from the current values, so the group logic
            // can later reset a row by copying the current count back.
            m_ZoneNewName = zCurrentName;
            m_ZonePreviewImage = zPreviewImage;
            m_ZoneCurrentSnapshotCount = zCurrentSnapshotCount;
            m_ZoneNewSnapshotCount = zCurrentSnapshotCount;
            // Rows start checked and visible, so a group built from fresh rows treats every zone
            // as selected.
            m_IsChecked = true;
            m_IsVisible = true;
        }
    }
}
