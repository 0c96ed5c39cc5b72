/*
 * Groups zone rows under one background color and keeps two lists of the same row instances.
 * Origin holds every row given at construction and is not changed after that, while target is
 * rebuilt by UpdateZoneGroupElements. That method walks origin in order and keeps the first
 * checked row as the survivor. When merging, it folds later checked rows' snapshot counts into the
 * survivor and hides those rows, otherwise it leaves checked rows as they are. Unchecked rows are
 * hidden with a count of zero.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using LorlaTo.Core;

namespace LorlaTo.ViewModels
{
    public class ProjectCombinationZoneGroupViewModel : ViewModel
    {
        private readonly Color m_BackgroundColor;
        private readonly ObservableCollection<ProjectCombinationZoneGroupElementViewModel> m_OriginElements;
        private readonly ObservableCollection<ProjectCombinationZoneGroupElementViewModel> m_TargetElements;


        public Color BackgroundColor => m_BackgroundColor;

        /// <summary>
        /// Each read wraps the live collection in a new read-only view, so later Clear and Add
        /// calls on the collection still show through a wrapper obtained earlier.
        /// </summary>
        public ReadOnlyObservableCollection<ProjectCombinationZoneGroupElementViewModel> OriginElements => new ReadOnlyObservableCollection<ProjectCombinationZoneGroupElementViewModel>(m_OriginElements);

        public ReadOnlyObservableCollection<ProjectCombinationZoneGroupElementViewModel> TargetElements => new ReadOnlyObservableCollection<ProjectCombinationZoneGroupElementViewModel>(m_TargetElements);


        public ProjectCombinationZoneGroupViewModel(Color background, IEnumerable<ProjectCombinationZoneGroupElementViewModel> elements)
        {
            if (elements == null || elements.Any(o => o == null))
                throw new ParameterException(nameof(elements), elements);

            m_BackgroundColor = background;
            m_OriginElements = new ObservableCollection<ProjectCombinationZoneGroupElementViewModel>(elements);
            // This is a separate collection from origin, so clearing it leaves origin intact,
            // though both hold the same row objects.
            m_TargetElements = new ObservableCollection<ProjectCombinationZoneGroupElementViewModel>(elements);
        }


        /// <summary>
        /// Returns default color carousel.
        /// </summary>
        public static ColorCarousel GetDefaultColorCarousel()
        {
            return new ColorCarousel(new[] {
                Color.FromArgb(0x1f, 0xaa, 0xfe, 0x8d),
                Color.FromArgb(0x1f, 0x6f, 0xd6, 0xf6),
                Color.FromArgb(0x1f, 0xff, 0xf3, 0x83),
                Color.FromArgb(0x1f, 0x85, 0xff, 0xff),
                Color.FromArgb(0x1f, 0x93, 0x9e, 0xfe),
            });
        }
         
        /// <summary>
        /// Updates zone group's elements.
        /// </summary>
        public void UpdateZoneGroupElements(bool merging)
        {
            ProjectCombinationZoneGroupElementViewModel firstElement = null;

            foreach (var e in m_OriginElements)
            {
                if (e.IsChecked)
                {
                    if (firstElement == null)
                    {
                        firstElement = e;
                        e.IsVisible = true;
                        // The survivor is reset to its own current count before any additions, so
                        // calling this method again does not keep stacking counts.
                        e.ZoneNewSnapshotCount = e.ZoneCurrentSnapshotCount;
                    }
                    else
                    {
                        e.IsVisible = !merging;
                        // Example with merging and checked counts 2, 3 and 4: the survivor gets 2,
                        // then 5, then 9, while the later rows get 0 and are hidden; without
                        // merging, zero is added.
                        e.ZoneNewSnapshotCount = merging ? 0 : e.ZoneCurrentSnapshotCount;
                        firstElement.ZoneNewSnapshotCount += merging ? e.ZoneCurrentSnapshotCount : 0;
                    }
                }
                else
                {
                    e.IsVisible = false;
                    e.ZoneNewSnapshotCount = 0;
                }
            }

            m_TargetElements.Clear();
            foreach (var e in m_OriginElements)
            {
                // Without merging, every origin row goes to target, including unchecked ones that
                // were just hidden. With merging, only the survivor and no other row remains.
                if (!merging || e.IsVisible)
                {
                    m_TargetElements.Add(e);
                }
            }
        }
    }
}
