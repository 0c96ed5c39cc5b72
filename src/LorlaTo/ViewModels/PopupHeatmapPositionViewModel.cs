/*
 * Holds a fixed caption and a fixed list of element rows for a heatmap position popup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
  public class PopupHeatmapPositionViewModel : ViewModel
  {
    private readonly string m_Caption;
    private readonly List<PopupHeatmapPositionElementViewModel> m_Elements;

    public string Caption => m_Caption;
    public IEnumerable<PopupHeatmapPositionElementViewModel> Elements => new ReadOnlyCollection<PopupHeatmapPositionElementViewModel>(m_Elements);
    public bool HasElements => m_Elements.Count > 0;

    public PopupHeatmapPositionViewModel(string caption, IEnumerable<PopupHeatmapPositionElementViewModel> elements)
      : base()
    {
      if (caption == null)
        throw new ParameterException(nameof(caption), caption);
      // The sequence is enumerated here and again when it is copied below, so a lazy sequence is
      // evaluated twice.
      if (elements == null || elements.Any(o => o == null))
        throw new ParameterException(nameof(elements), elements);

      m_Caption = caption;
      // Copied into a private list, so later changes to the caller's sequence do not reach
      // Elements or HasElements.
      m_Elements = new List<PopupHeatmapPositionElementViewModel>(elements);
    }

  }
}
