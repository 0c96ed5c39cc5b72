/*
 * Serves as the top node of a tree of element view models, built under the fixed label "Root". It
 * holds a required reference to the predictive access point list that owns it, exposed as Main.
 */
using System.Collections.Generic;
using BaseFramework.Exceptions;

namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveRootElementViewModel : TreeElementViewModel
    {
        private readonly PredictiveAccessPointListViewModel m_Main;

        public PredictiveAccessPointListViewModel Main
        {
            get
            {
                return m_Main;
            }
        }

        public PredictiveRootElementViewModel(PredictiveAccessPointListViewModel main, IEnumerable<TreeElementViewModel> items, IComparer<TreeElementViewModel> comparer = null)
            : base("Root", items, true, comparer)
        {
            // A null owner is rejected up front, so Main is never null for the life of the
            // element.
            if (null == main)
                throw new ParameterException("main", main);

            m_Main = main;
        }
    }
}
