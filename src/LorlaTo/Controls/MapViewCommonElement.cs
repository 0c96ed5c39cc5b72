/*
 * Abstract map view element that exposes a settable, abstract visualization element for derived
 * classes.
 */
using System.Windows;

namespace LorlaTo.Controls
{
    public abstract class MapViewCommonElement : MapViewElement
    {
        public abstract MapViewVisualizationElement VisualizationElement { get; set; }

        protected MapViewCommonElement()
        {

        }
    }
}
