using System.Collections.Generic;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    #region Using derictives

    #endregion // Using derictives

    /// <summary>
    /// XRoot element view model.
    /// </summary>
    public class PredictiveRootElementViewModel : TreeElementViewModel
    {
        #region Private members

        /// <summary>
        /// Main access point list view model
        /// </summary>
        private readonly PredictiveAccessPointListViewModel m_Main;
        #endregion // Private members


        #region Construction/destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveRootElementViewModel" /> class.
        /// </summary>
        /// <param name="main">Main access point list view model</param>
        /// <param name="items">children elements</param>
        /// <param name="comparer">Elements comparer (or null)</param>
        /// <exception cref="ParameterException">main</exception>
        public PredictiveRootElementViewModel
            (PredictiveAccessPointListViewModel main, IEnumerable<TreeElementViewModel> items, IComparer<TreeElementViewModel> comparer = null)
            : base("Root", items, comparer)
        {
            // The base constructor has already run with the children and comparer before this
            // check, so a null main still throws but only after the tree node is built.
            if (main == null)
            {
                throw new ParameterException(nameof(main), main);
            }

            // Held for the node's lifetime; the root never replaces its owning list view model, so
            // Main stays the same instance.
            this.m_Main = main;
        }
        /// <summary>
        /// Gets the main.
        /// </summary>
        /// <value>The main.</value>
        public PredictiveAccessPointListViewModel Main
        {
            get { return this.m_Main; }
        }
        #endregion // Construction/destruction
    }
}
