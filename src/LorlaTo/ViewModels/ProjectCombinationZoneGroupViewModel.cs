/*
 * Holds one group of zones that can be merged into a single target. It keeps the origin elements
 * in their given order and a target list of the elements shown as the result.
 * UpdateZoneGroupElements treats the first checked element as the target and keeps its own
 * snapshot count. With merging on, later checked elements are hidden and their counts are added to
 * the target. Unchecked elements are always hidden with a count of 0, and the target list is
 * rebuilt from the new visibility.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace LorlaTo.ViewModels
{
    public class ProjectCombinationZoneGroupViewModel: ViewModel
    {
        private readonly Color m_BackgroundColor;
        private readonly ObservableCollection<ProjectCombinationZoneGroupElementViewModel> m_OriginElements;
        /// <summary>
        /// Starts with all elements; UpdateZoneGroupElements clears and refills it.
        /// </summary>
        private readonly ObservableCollection<ProjectCombinationZoneGroupElementViewModel> m_TargetElements;


        public Color BackgroundColor
        {
            get
            {
                return (m_BackgroundColor);
            }
        }

        public ReadOnlyObservableCollection<ProjectCombinationZoneGroupElementViewModel> OriginElements
        {
            get
            {
                return (new ReadOnlyObservableCollection<ProjectCombinationZoneGroupElementViewModel>(m_OriginElements));
            }
        }

        public ReadOnlyObservableCollection<ProjectCombinationZoneGroupElementViewModel> TargetElements
        {
            get
            {
                return (new ReadOnlyObservableCollection<ProjectCombinationZoneGroupElementViewModel>(m_TargetElements));
            }
        }

        public ProjectCombinationZoneGroupViewModel(Color background,
                                                    IEnumerable<ProjectCombinationZoneGroupElementViewModel> elements)
        {
            if ((elements == null) ||
                (elements.Any(o => o == null)))
            {
                throw (new ParameterException(nameof(elements), elements, null));
            }

            m_BackgroundColor = background;
            m_OriginElements = new ObservableCollection<ProjectCombinationZoneGroupElementViewModel>(elements);
            m_TargetElements = new ObservableCollection<ProjectCombinationZoneGroupElementViewModel>(elements);
        }

        /// <summary>
        /// Returns a new carousel over five fixed colors on each call.
        /// </summary>
        public static ColorCarousel GetDefaultColorCarousel()
        {
            return (new ColorCarousel(new[]
            {
                Color.FromArgb(31, 170, 254, 141),
                Color.FromArgb(31, 111, 214, 246),
                Color.FromArgb(31, 255, 243, 131),
                Color.FromArgb(31, 133, 255, 255),
                Color.FromArgb(31, 147, 158, 254)
            }));
        }

        public void UpdateZoneGroupElements(Boolean merging)
        {
            // Stays null until the first checked element, which becomes the one receiving merged
            // counts.
            ProjectCombinationZoneGroupElementViewModel target = null;
            foreach (var element in m_OriginElements)
            {
                if (element.IsChecked)
                {
                    if (target == null)
                    {
                        target = element;
                        element.IsVisible = true;
                        // Resetting the target to its own count before anything is added keeps
                        // repeated calls from stacking sums. For example, checked counts 3, 2 and
                        // 4 with merging give the first element 3+2+4=9 and the other two 0.
                        element.ZoneNewSnapshotCount = element.ZoneCurrentSnapshotCount;
                    }
                    else
                    {
                        element.IsVisible = !merging;
                        element.ZoneNewSnapshotCount = !merging ? element.ZoneCurrentSnapshotCount : 0;
                        // Each += goes through the setter, so the target raises change events once
                        // for every merged element.
                        target.ZoneNewSnapshotCount += !merging ? 0 : element.ZoneCurrentSnapshotCount;
                    }
                }
                else
                {
                    // Applies with or without merging, so an unchecked zone always shows 0
                    // snapshots.
                    element.IsVisible = false;
                    element.ZoneNewSnapshotCount = 0;
                }
            }

            m_TargetElements.Clear();
            foreach (var element in m_OriginElements)
            {
                // Without merging, every origin element goes into the target list, unchecked ones
                // included. With merging, only visible elements are added, which means just the
                // first checked one.
                if ((!merging) ||
                    element.IsVisible)
                {
                    m_TargetElements.Add(element);
                }
            }
        }
    }
}
