/*
 * Abstract map view element exposing a settable visualization element, which the cutting tool
 * fills with its preview points.
 */
namespace LorlaTo.Views.Controls
{
    public abstract class MapViewCommonElement : MapViewElement
    {
        public abstract MapViewVisualizationElement VisualizationElement
        {
            get;
            set;
        }

        protected MapViewCommonElement()
        {
        }
    }
}
