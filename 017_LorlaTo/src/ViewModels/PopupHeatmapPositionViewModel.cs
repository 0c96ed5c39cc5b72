/*
 * Pairs a caption with a fixed list of heatmap position elements for display in a popup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using JetBrains.Annotations;

namespace LorlaTo.ViewModels {
    public class PopupHeatmapPositionViewModel : ViewModel {

        [NotNull]
        private readonly string m_Caption;

        [NotNull]
        private readonly List<PopupHeatmapPositionElementViewModel> m_Elements;

        [NotNull]
        public string Caption {
            get { return m_Caption; }
        }

        /// <summary>
        /// Wraps the list in a new ReadOnlyCollection on each read, so callers cannot add or remove
        /// elements. The elements themselves can still be changed.
        /// </summary>
        [NotNull]
        public IEnumerable<PopupHeatmapPositionElementViewModel> Elements {
            get { return new ReadOnlyCollection<PopupHeatmapPositionElementViewModel>(m_Elements); }
        }

        /// <summary>
        /// Reads the private list directly, and is false when the constructor received an empty
        /// sequence.
        /// </summary>
        public bool HasElements {
            get { return m_Elements.Count != 0; }
        }

        /// <summary>
        /// Elements is enumerated once to check for null entries and again to copy it into a
        /// private list. Later changes to the caller's collection are not seen here.
        /// </summary>
        public PopupHeatmapPositionViewModel([NotNull] string caption, [NotNull] IEnumerable<PopupHeatmapPositionElementViewModel> elements) {
            if (caption == null) {
                throw new ParameterException("caption", caption);
            }
            if ((elements == null) ||
                elements.Any(o => o == null)) {

                throw new ParameterException("elements", elements);
            }

            m_Caption = caption;
            m_Elements = new List<PopupHeatmapPositionElementViewModel>(elements);
        }

    }

}
