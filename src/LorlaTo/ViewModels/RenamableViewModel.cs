using System;
using System.Windows.Input;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// A base class for renamable view models.
    /// </summary>
    public class RenamableViewModel : ViewModel
    {
        #region Events

        /// <summary>
        /// Occurs when this item has been renamed.
        /// </summary>
        public event EventHandler Renamed;

        #endregion

        #region Private members

        private string m_Name;
        private bool m_CanRename;
        private bool m_IsRenameEnabled;
        private int m_MaxNameLength;
        private bool m_IsBold;
        private string m_ToolTipText;
        private Func<bool> m_CanRenamePostDelegate;
        private bool m_HasToolTip;

        #endregion

        #region Public members

        /// <summary>
        /// Gets or sets item's name.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                // Null names are rejected so that ToolTipText, which falls back to the name, never
                // returns null because of the name.
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(Name));

                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent(nameof(Name));

                    // While no custom tooltip is set, the tooltip mirrors the name, so its change
                    // must be raised too.
                    if (m_ToolTipText == null)
                        RaisePropertyChangedEvent(nameof(ToolTipText));

                    // Renamed fires only on an actual change, after the property change
                    // notifications.
                    OnRenamed(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets whether item can be renamed or not.
        /// </summary>
        public bool CanRename
        {
            get { return m_CanRename; }
            set
            {
                if (m_CanRename != value)
                {
                    m_CanRename = value;
                    RaisePropertyChangedEvent(nameof(CanRename));
                }
            }
        }

        /// <summary>
        /// Gets or sets additional check to be performed after checking CanRename flas on property changing.
        /// </summary>
        public Func<bool> CanRenamePostDelegate
        {
            get { return m_CanRenamePostDelegate; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(CanRenamePostDelegate));

                if (m_CanRenamePostDelegate != value)
                {
                    m_CanRenamePostDelegate = value;
                    RaisePropertyChangedEvent(nameof(CanRenamePostDelegate));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether renaming enabled or not.
        /// </summary>
        public bool IsRenameEnabled
        {
            get { return m_IsRenameEnabled; }
            set
            {
                if (m_IsRenameEnabled != value)
                {
                    // Disabling always goes through. Enabling also requires the post delegate to
                    // approve; otherwise the value is silently kept. The delegate is never null,
                    // because the setter and the constructor guarantee it.
                    if (!value || m_CanRenamePostDelegate())
                    {
                        m_IsRenameEnabled = value;
                        RaisePropertyChangedEvent(nameof(IsRenameEnabled));
                    }
                }
            }
        }

        /// <summary>
        /// Gets command that can enable renaming.
        /// </summary>
        public ICommand SetRenameEnabledCommand => Cmd.Create(() =>
        {
            // The command re-checks CanRename, since Execute can be invoked without consulting
            // CanExecute.
            if (m_CanRename)
                IsRenameEnabled = true;
        }, () => m_CanRename);

        /// <summary>
        /// Gets or sets maximum lengthe of the item's name.
        /// </summary>
        public int MaxNameLength
        {
            get { return m_MaxNameLength; }
            set
            {
                if (m_MaxNameLength != value)
                {
                    m_MaxNameLength = value;
                    RaisePropertyChangedEvent(nameof(MaxNameLength));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether item's name shuld be displayed as bold or not.
        /// </summary>
        public bool IsBold
        {
            get { return m_IsBold; }
            set
            {
                if (m_IsBold != value)
                {
                    m_IsBold = value;
                    RaisePropertyChangedEvent(nameof(IsBold));
                }
            }
        }

        /// <summary>
        /// Gets or sets text to display in tool tip (if custom tool tip is set). If it's not set, the item's Name value will be used.
        /// </summary>
        public string ToolTipText
        {
            // Setting the tooltip to null restores the fallback to Name.
            get { return m_ToolTipText ?? m_Name; }
            set
            {
                if (m_ToolTipText != value)
                {
                    m_ToolTipText = value;
                    RaisePropertyChangedEvent(nameof(ToolTipText));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the item has tool tip for the name.
        /// </summary>
        public bool HasToolTip
        {
            get => m_HasToolTip;
            set
            {
                if (m_HasToolTip != value)
                {
                    m_HasToolTip = value;
                    RaisePropertyChangedEvent(nameof(HasToolTip));
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// An overloaded constructor. Creates an instance of the class specifying item's name.
        /// </summary>
        /// <param name="name">Item's name.</param>
        public RenamableViewModel(string name)
        {
            if (name == null)
                throw new ParameterException(nameof(name), name);

            m_Name = name;

            m_CanRename = false;
            // Defaults: renaming is off, any post check passes, the length is unlimited, and the
            // tooltip follows the name and is shown.
            m_CanRenamePostDelegate = () => true;
            m_IsRenameEnabled = false;
            m_MaxNameLength = int.MaxValue;
            m_IsBold = false;
            m_ToolTipText = null;

            m_HasToolTip = true;
        }

        #endregion

        #region Protected members

        private void OnRenamed(EventArgs args)
        {
            if (Renamed != null)
                Renamed(this, args);
        }

        #endregion
    }
}
