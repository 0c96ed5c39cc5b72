/*
 * Represents one snapshot row in a snapshot selector, holding its parent selector, the snapshot
 * and a selection flag. IsSelected raises a change only when the value actually differs, and the
 * parent selector listens for that. IsVisible mirrors the snapshot prototype and is re-raised when
 * the prototype reports an IsVisible change. SelectOnlyOne hands selection to the parent, which
 * clears the others. Dispose unhooks the prototype handler and drops both references, so IsVisible
 * and SelectOnlyOne cannot be used afterwards.
 */
using System;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    public class SurveySnapshotElementViewModel : ViewModel, IDisposable
    {
        #region Fields

        private SurveySnapshotSelectorViewModel m_Parent;
        private SurveySnapshot m_Snapshot;

        private bool m_IsSelected;

        #endregion

        #region Properties

        public SurveySnapshotSelectorViewModel Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public SurveySnapshot Snapshot
        {
            get
            {
                return m_Snapshot;
            }
        }

        public bool IsVisible
        {
            get
            {
                return m_Snapshot.Prototype.IsVisible;
            }
        }

        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                // The equality check stops a repeated value from raising a notification, so the
                // parent does not rebuild its requested snapshot needlessly.
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent("IsSelected");
                }
            }
        }

        #endregion

        #region Constructors & Destructor

        public SurveySnapshotElementViewModel(SurveySnapshotSelectorViewModel parent, SurveySnapshot snapshot,
            bool selected = false)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            if (snapshot == null)
            {
                throw new ParameterException("snapshot", snapshot);
            }

         m_Parent   = parent;
         m_Snapshot = snapshot;

         m_IsSelected = selected;

         // This subscription is removed in Dispose. Until then, the prototype holds a reference to
         // this element.
         m_Snapshot.Prototype.PropertyChanged += Prototype_PropertyChanged;
      }

      #endregion

      #region IDisposable

      public void Dispose()
      {
         m_Snapshot.Prototype.PropertyChanged -= Prototype_PropertyChanged;

         m_Parent   = null;
         m_Snapshot = null;
      }

      #endregion

      #region Methods

      public void SelectOnlyOne()
      {
         m_Parent.Select(this);
      }

      #endregion

      #region Event handlers

      private void Prototype_PropertyChanged(object sender, Core.PropertyChangedEventArgs args)
      {
         // Only an IsVisible change from a Snapshot sender is forwarded; other senders and
         // property names are ignored.
         if (sender is LorlaTo.Core.Data.Survey.Snapshot && args.PropertyName == "IsVisible")
         {
            RaisePropertyChangedEvent("IsVisible");
         }
      }

      #endregion
   }
}
