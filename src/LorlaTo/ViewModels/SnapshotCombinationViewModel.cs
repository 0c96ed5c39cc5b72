using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Entities;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using Doc = LorlaTo.Resources.Strings.Doc;
using WpfWindow = System.Windows.Window;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// ViewModel that provides data and operations for a <see cref="SnapshotCombinationWindow"/>.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class SnapshotCombinationViewModel : DataErrorInfoViewModel
    {
        #region Fields

        /// <summary>
        /// The name scope.
        /// </summary>
        private readonly StringScope m_NameScope;

        /// <summary>
        /// The entered name.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The maximum input length for the name text box.
        /// </summary>
        private int m_NameMaxLength;

        /// <summary>
        /// The collection of visual elements that represent snapshots.
        /// </summary>
        private readonly ObservableCollection<SnapshotCombinationElementViewModel> m_Elements;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Name");
                }

                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum input length for the name text box.
        /// </summary>
        public int NameMaxLength
        {
            get
            {
                return m_NameMaxLength;
            }

            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "NameMaxLength");
                }

                if (m_NameMaxLength != value)
                {
                    m_NameMaxLength = value;
                    RaisePropertyChangedEvent("NameMaxLength");
                }
            }
        }

        /// <summary>
        /// Gets a read-only collection of <see cref="SnapshotCombinationElementViewModel"/> elements.
        /// </summary>
        public ReadOnlyObservableCollection<SnapshotCombinationElementViewModel> Elements
        {
            // A new read-only wrapper is created on each read, but it reflects the same underlying
            // list.
            get { return new ReadOnlyObservableCollection<SnapshotCombinationElementViewModel>(m_Elements); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the command to close window when user confirms merge.
        /// </summary>
        public ICommand MergeCommand
        {
            get
            {
                var command = new Operation<WpfWindow>(window =>
                {
                    if (window != null && !HasDataErrors())
                    {
                        // At least two enabled selected snapshots are needed; the name check may
                        // show a dialog and rename before the dialog closes.
                        if (m_Elements.Count(o => o.IsEnabled && o.IsSelected) > 1 && IsNameLegal())
                        {
                            window.DialogResult = true;
                        }
                    }
                });

                // The condition omits the name-existence check, so the button can be enabled while
                // the merge is still refused by a clash.
                var condition = new Condition<WpfWindow>(
                    window => window != null && !HasDataErrors() && m_Elements.Count(o => o.IsEnabled && o.IsSelected) > 1);

                return Cmd.Create(command, condition);
            }
        }

        /// <summary>
        /// Gets a proper name for the body of <see cref="MergeCommand"/>.
        /// </summary>
        public string MergeCommandName
        {
            get { return string.Format(Doc.Button_MergeSnapshots, m_Elements.Count(o => o.IsEnabled && o.IsSelected)); }
        }

        /// <summary>
        /// Gets the tooltip of <see cref="MergeCommand"/>.
        /// </summary>
        public string MergeCommandHint
        {
            get
            {
                return m_Elements.Count(o => o.IsEnabled && o.IsSelected) >= 2 ? null : Doc.ToolTip_FewSnapshotsSelected;
            }
        }

        #endregion

        #region Constructor.

        /// <summary>
        /// Initializes a new instance of the <see cref="SnapshotCombinationViewModel"/> class.
        /// </summary>
        /// <param name="scope">The context scope to avoid name collisions.</param>
        /// <param name="elements">A collection of <see cref="SnapshotCombinationElementViewModel"/> elements to show.</param>
        /// <exception cref="ParameterException">If <paramref name="scope"/> is null.</exception>
        /// <exception cref="ParameterException">If <paramref name="elements"/> is null.</exception>
        public SnapshotCombinationViewModel(StringScope scope, IEnumerable<SnapshotCombinationElementViewModel> elements)
        {
            if (scope == null)
            {
                throw new ParameterException("scope", scope);
            }

            if (elements == null)
            {
                throw new ParameterException("elements", elements);
            }

            m_Elements = new ObservableCollection<SnapshotCombinationElementViewModel>();

            m_NameScope = scope;
            foreach (var element in elements)
            {
                m_Elements.Add(element);
                // Selection changes are tracked so the button text, hint and enabled state stay in
                // step.
                element.PropertyChanged += SnapshotCombinationElementViewModel_PropertyChanged;
            }

            // The default name counts the elements plus one and is made unique against every name
            // in the scope using the merging postfix.
            m_Name = Naming.Revise(DocHelper.GetDefaultSnapshotName(m_Elements.Count + 1), m_NameScope.GetAllStrings(), true, DocHelper.GetMergingPostfix(), true, Naming.Rule.Snapshot);
            m_NameMaxLength = 32;

            RegisterDataErrorInfoProperty("Name");
        }

        #endregion

        /// <inheritdoc />
        protected override string OnDataErrorInfoProperty(string name)
        {
            string result = null;

            // Legalizing name...
            if (name == "Name")
            {
                // Only illegal characters are reported here; duplicate names are handled when
                // merging.
                if (!Naming.IsLegal(m_Name, Naming.Rule.Snapshot))
                {
                    result = string.Format(Doc.Text_IllegalName, Naming.GetIllegalCharactersInString(Naming.Rule.Snapshot));
                }
            }

            return result;
        }

        #region Private zone

        /// <summary>
        /// Returns whether the entered name is legal. Shows dialogue in case of error.
        /// </summary>
        /// <returns>"true", if the entered name is legal otherwise "false".</returns>
        private bool IsNameLegal()
        {
            var result = false;

            // Checking for existence.
            if (m_NameScope.IsLegal(this, Name))
            {
                result = true;
            }
            else
            {
                // The suggested name is made unique against all names in the scope; if the user
                // declines, the merge does not proceed.
                var revisedName = Naming.Revise(Name, m_NameScope.GetAllStrings(), true, null, false, Naming.Rule.Snapshot);
                if (DgBoxButtonResult.OK == App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)))
                {
                    Name = revisedName;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a string representation of the current object.
        /// Provides a more readable representation while debugging.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this);
        }

        /// <summary>
        /// Handles a <see cref="SnapshotCombinationElementViewModel.PropertyChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of this event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        private void SnapshotCombinationElementViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var source = sender as SnapshotCombinationElementViewModel;
            if (source != null)
            {
                if (args.PropertyName == "IsSelected")
                {
                    RaisePropertyChangedEvent("MergeCommandName");
                    RaisePropertyChangedEvent("MergeCommandHint");

                    // Check if mergeCommand can be executed.
                    Cmd.RaiseCanExecuteChangedEvent();
                }
            }
        }

        #endregion
    }
}
