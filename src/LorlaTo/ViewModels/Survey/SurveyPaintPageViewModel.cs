namespace LorlaTo.ViewModels.Survey
{
    using System;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using BaseFramework.Exceptions;
    using BaseFramework.Modeling.Restoration;
    using BaseFramework.ViewModels;
    using LorlaTo.Controls;
    using LorlaTo.Controls.Survey;

    /// <summary>
    /// Wizard page for drawing a map: lines, rectangles and text painted over the blank map chosen
    /// when the zone was created. Its scale is the one chosen there; going on renders the drawing
    /// into the zone's map.
    /// </summary>
    public class SurveyPaintPageViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        private readonly MapViewBundle m_Bundle;

        private readonly MapScale m_MapScale;

        private readonly ICommand m_ExportCommand;

        private readonly MapViewElementCollection m_Elements;

        private readonly UndoRedoHistory m_History;

        private readonly MapViewPaintSelectionTool m_SelectionTool;

        private readonly MapViewPaintPolylineTool m_PolylineTool;

        private readonly MapViewPaintRectangleTool m_RectangleTool;

        private readonly MapViewPaintTextTool m_TextTool;

        private SurveyPaintToolType m_PaintToolTypeCurrent;

        public event EventHandler GoNextRequested;

        public MapViewBundle Bundle
            => m_Bundle;

        public MapScale MapScale
            => m_MapScale;

        public ICommand ExportCommand
            => m_ExportCommand;

        public ICommand GoNextCommand
            => Cmd.Create(() => GoNextRequested?.Invoke(this, EventArgs.Empty));

        public ICommand UndoCommand
            => Cmd.Create(m_History.Undo, () => m_History.CanUndo);

        public ICommand RedoCommand
            => Cmd.Create(m_History.Redo, () => m_History.CanRedo);

        /// <summary>
        /// The tool the map view works with; None leaves the map to be moved and zoomed only.
        /// </summary>
        public MapViewTool MapViewToolCurrent
        {
            get
            {
                switch (m_PaintToolTypeCurrent)
                {
                    case SurveyPaintToolType.Selection:
                        return m_SelectionTool;
                    case SurveyPaintToolType.Polyline:
                        return m_PolylineTool;
                    case SurveyPaintToolType.Rectangle:
                        return m_RectangleTool;
                    case SurveyPaintToolType.Text:
                        return m_TextTool;
                    default:
                        return null;
                }
            }
        }

        public SurveyPaintToolType PaintToolTypeCurrent
        {
            get => m_PaintToolTypeCurrent;
            set
            {
                if (!Enum.IsDefined(typeof(SurveyPaintToolType), value))
                {
                    throw new PropertyAssignmentException(value, "PaintToolTypeCurrent");
                }

                if (m_PaintToolTypeCurrent != value)
                {
                    m_PaintToolTypeCurrent = value;

                    RaisePropertyChangedEvent("PaintToolTypeCurrent");
                    RaisePropertyChangedEvent("MapViewToolCurrent");
                }
            }
        }

        public SurveyPaintPageViewModel(MapViewBundle bundle, MapScale scale, ICommand exportCommand)
        {
            if (bundle == null)
            {
                throw new ParameterException("bundle", bundle);
            }

            if (scale == null)
            {
                throw new ParameterException("scale", scale);
            }

            if (exportCommand == null)
            {
                throw new ParameterException("exportCommand", exportCommand);
            }

            m_IsDisposed = false;
            m_Bundle = bundle;
            m_MapScale = scale;
            m_ExportCommand = exportCommand;

            // All tools paint into one collection and one history, so an element drawn with one
            // tool is selected, moved or undone with another.
            m_Elements = new MapViewElementCollection();
            m_History = new UndoRedoHistory(100);
            m_SelectionTool = new MapViewPaintSelectionTool(m_Elements, m_History);
            m_PolylineTool = new MapViewPaintPolylineTool(m_Elements, m_History);
            m_RectangleTool = new MapViewPaintRectangleTool(m_Elements, m_History);
            m_TextTool = new MapViewPaintTextTool(m_Elements, m_History);

            m_PaintToolTypeCurrent = SurveyPaintToolType.Polyline;
        }

        /// <summary>
        /// Renders the map with everything painted on it, at the map's own pixel size.
        /// </summary>
        public BitmapSource GetRenderedImage()
        {
            var canvas = new MapViewAggregationTool();
            foreach (var element in m_Elements)
            {
                canvas.Elements.Add(element);
            }

            return canvas.RenderOnBitmap(m_Bundle.MapSource.Image, isBackgroundWhite: true);
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_History.Dispose();

                m_IsDisposed = true;
            }
        }
    }
}
