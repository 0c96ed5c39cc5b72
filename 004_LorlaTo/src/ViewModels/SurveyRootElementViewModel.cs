using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Activation;
using System;
using System.Collections.Generic;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Представляет ViewModel корневого элемента коллекции точек доступа в UI.
    /// </summary>
    /// <remarks>
    /// Объект корневого элемента отражает коллекцию точек доступа
    /// в проекте в структуре данных для представления в TreeView.
    /// </remarks>
    public class SurveyRootElementViewModel : TreeElementViewModel, IDisposable
    {
        /// <summary>
        /// Выполняется ли уничтожение объекта в настоящий момент?
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Основная ViewModel: коллекция точек доступа в UI.
        /// </summary>
        private SurveyAccessPointListViewModel m_Main;
        /// <summary>
        /// Возвращает основную ViewModel: коллекция точек доступа в UI.
        /// </summary>
        public SurveyAccessPointListViewModel Main
        {
            get { return m_Main; }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="SurveyRootElementViewModel" />
        /// </summary>
        /// <param name="main">
        /// Основная ViewModel: коллекция точек доступа в UI.
        /// </param>
        /// <param name="items">Список вложенных элементов.</param>
        /// <param name="comparer">
        /// Интерфейс для метода сравнения элементов рассматриваемого типа.
        /// </param>
        public SurveyRootElementViewModel(SurveyAccessPointListViewModel main, IEnumerable<TreeElementViewModel> items, IComparer<TreeElementViewModel> comparer = null) : base("Root", items, comparer)
        {
            // A null main view model is rejected because the check-state logic dereferences it.
            if (main == null)
            {
                throw new ParameterException("main", main);
            }

            m_IsDisposed = false;
            m_Main = main;
        }

        /// <summary>
        /// Освобождает все неуправляемые ресурсы.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The flag is set before children are disposed, so a repeated Dispose call returns
                // at once and never disposes children twice.
                m_IsDisposed = true;

                m_Main = null;

                // Every child must implement IDisposable, or the cast in this loop throws.
                foreach (IDisposable item in Items)
                {
                    item.Dispose();
                }
            }
        }

        protected override bool CanSetCheckState(bool state)
        {
            // Unchecking is never restricted; only turning the check on needs permission.
            if (state)
            {
                // Checking is gated by the licensing layer, which is told whether the snapshot's
                // project is a sample and how many access point descriptions it holds. Without a
                // snapshot, the request counts as a non-sample project with zero access points.
                return Root.Default.UsingFeature(FeatureOptions.CreateSurveyAccessPointCheck(m_Main.Snapshot?.Parent.Parent.IsSample ?? false, m_Main.Snapshot?.AccessPointDescriptions.Count ?? 0));
            }

            return true;
        }
    }
}
