/*
 * Holds one selectable zone entry taken from a project file. The path, project name, zone name and
 * preview image are fixed when it is built, and only the checked flag can change afterwards, which
 * notifies bound views.
 */
using LorlaTo.Core.Exceptions;
using System.Windows.Media;

namespace LorlaTo.ViewModels
{
    public sealed class ProjectCombinationZoneElementViewModel : ViewModel
    {
        private readonly string m_FilePath;
        public string FilePath => m_FilePath;

        private readonly string m_ProjectName;
        public string ProjectName => m_ProjectName;

        private readonly string m_ZoneName;
        public string ZoneName => m_ZoneName;

        private readonly ImageSource m_ZonePreviewImage;
        public ImageSource ZonePreviewImage => m_ZonePreviewImage;

        private bool m_IsChecked;
        public bool IsChecked
        {
            get => m_IsChecked;
            set
            {
                // The event is raised only on a real change, so setting the same value again sends
                // no redundant notification to bound views.
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    this.RaisePropertyChangedEvent(nameof(this.IsChecked));
                }
            }
        }

        /// <summary>
        /// Each reference argument must be non-null, or a ParameterException names it; isChecked
        /// defaults to true, so entries start selected unless the caller says otherwise.
        /// </summary>
        public ProjectCombinationZoneElementViewModel(   string filepath,
                                                         string projectName,
                                                         string zoneName,
                                                         ImageSource zonePreviewImage,
                                                         bool isChecked = true) : base()
        {
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);
            if (projectName == null) throw new ParameterException(nameof(projectName), projectName);
            if (zoneName == null) throw new ParameterException(nameof(zoneName), zoneName);
            if (zonePreviewImage == null) throw new ParameterException(nameof(zonePreviewImage), zonePreviewImage);
            m_FilePath = filepath;
            m_ProjectName = projectName;
            m_ZoneName = zoneName;
            m_ZonePreviewImage = zonePreviewImage;
            // Writing the field rather than the IsChecked property means construction raises no
            // property-change event.
            m_IsChecked = isChecked;
        }
    }
}
