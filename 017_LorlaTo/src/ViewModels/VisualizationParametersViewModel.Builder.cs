/*
 * Serves as an abstract base for visualization parameter view models of the survey or predictive
 * appearance. Each instance owns a LegendViewModel created in the constructor, and Dispose
 * disposes it once. An override of Dispose that skips the base call leaves the legend subscribed
 * to the shared settings.
 */
using System;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;

namespace LorlaTo.ViewModels
{
    public abstract class VisualizationParametersViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;
        private readonly AppearanceType m_Appearance;
        private readonly LegendViewModel m_Legend;

        public AppearanceType Appearance
        {
            get
            {
                return m_Appearance;
            }
        }

        public LegendViewModel Legend
        {
            get
            {
                return m_Legend;
            }
        }

        protected VisualizationParametersViewModel(AppearanceType appearance)
        {
            // Uses the same check as LegendViewModel, so an invalid appearance fails here before
            // any legend is built.
            if (appearance != AppearanceType.Survey && appearance != AppearanceType.Predictive)
            {
                throw new BaseFramework.Core.Exceptions.ParameterException("appearance", appearance);
            }

            m_IsDisposed = false;
            m_Appearance = appearance;

            m_Legend = new LegendViewModel(appearance);
        }

        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Legend.Dispose();
                m_IsDisposed = true;
            }
        }
    }
}
