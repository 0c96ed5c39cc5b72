/*
 * Holds what the Inspector shows when it has no access points to list: an icon, a header, a
 * description and a button, each with its own visibility flag. Each property setter raises a
 * change notification only when the value differs, so bound views update one property at a time.
 * The two Set methods switch the whole state at once, either to a view with only a description or
 * to an error view with a header, a description and an action button.
 */
using BaseFramework.Controls;
using BaseFramework.ViewModels;
using System.Windows.Input;
using Application = System.Windows.Application;

namespace LorlaTo.ViewModels.Inspector
{
    /// <summary>
    /// <see cref="InspectorEmptyStateViewModel"/> is a view model that represents state of Inspector
    /// when there is no access points and nothing to show
    /// </summary>
    public class InspectorEmptyStateViewModel : ViewModel
    {
        #region Fields

        /// <summary>
        /// Backing fields for the bindable properties below; after construction they are written
        /// only through the setters, so change notifications are raised.
        /// </summary>
        private Icon m_Icon;
        private string m_Header;
        private bool m_IsHeaderVisible;
        private string m_Description;
        private bool m_IsDescriptionVisible;
        private string m_ButtonText;
        private ICommand m_ButtonCommand;
        private bool m_IsButtonVisible;

        #endregion

        #region Properties

        public Icon Icon
        {
            get => m_Icon;
            set
            {
                // Assigning a value equal to the current one raises no event; every setter below
                // uses the same guard.
                if (m_Icon != value)
                {
                    m_Icon = value;
                    RaisePropertyChangedEvent(nameof(Icon));
                }
            }
        }

        public string Header
        {
            get => m_Header;
            set
            {
                if (m_Header != value)
                {
                    m_Header = value;
                    RaisePropertyChangedEvent(nameof(Header));
                }
            }
        }

        public bool IsHeaderVisible
        {
            get => m_IsHeaderVisible;
            set
            {
                if (m_IsHeaderVisible != value)
                {
                    m_IsHeaderVisible = value;
                    RaisePropertyChangedEvent(nameof(IsHeaderVisible));
                }
            }
        }

        public string Description
        {
            get => m_Description;
            set
            {
                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent(nameof(Description));
                }
            }
        }

        public bool IsDescriptionVisible
        {
            get => m_IsDescriptionVisible;
            set
            {
                if (m_IsDescriptionVisible != value)
                {
                    m_IsDescriptionVisible = value;
                    RaisePropertyChangedEvent(nameof(IsDescriptionVisible));
                }
            }
        }

        public string ButtonText
        {
            get => m_ButtonText;
            set
            {
                if (m_ButtonText != value)
                {
                    m_ButtonText = value;
                    RaisePropertyChangedEvent(nameof(ButtonText));
                }
            }
        }

        public ICommand ButtonCommand
        {
            get => m_ButtonCommand;
            set
            {
                if (m_ButtonCommand != value)
                {
                    m_ButtonCommand = value;
                    RaisePropertyChangedEvent(nameof(ButtonCommand));
                }
            }
        }

        public bool IsButtonVisible
        {
            get => m_IsButtonVisible;
            set
            {
                if (m_IsButtonVisible != value)
                {
                    m_IsButtonVisible = value;
                    RaisePropertyChangedEvent(nameof(IsButtonVisible));
                }
            }
        }

        #endregion

        public InspectorEmptyStateViewModel()
        {
            // Starts with everything unset and hidden; m_IsButtonVisible keeps its default of
            // false.
            m_Icon = null;
            m_Header = null;
            m_IsHeaderVisible = false;
            m_Description = null;
            m_IsDescriptionVisible = false;
            m_ButtonText = null;
            m_ButtonCommand = null;
        }

        /// <summary>
        /// Shows only the given description: the header and button text are emptied, the command is
        /// dropped and both are hidden.
        /// </summary>
        public void SetForEmptyByFilter(string description)
        {
            // TryFindResource returns null for a missing key, and the ?. operator yields null when
            // there is no current Application; the as cast also gives null for a resource that is
            // not an Icon, so Icon may end up null.
            Icon = Application.Current?.TryFindResource("Icon_EmptyState") as Icon;
            Header = string.Empty;
            IsHeaderVisible = false;
            Description = description;
            IsDescriptionVisible = true;
            ButtonText = string.Empty;
            ButtonCommand = null;
            IsButtonVisible = false;
        }

        /// <summary>
        /// Shows every part: the header, description, button caption and command are taken as
        /// given, and all three visibility flags are set.
        /// </summary>
        public void SetForEmptyByError(string header, string description, string button, ICommand command)
        {
            // Same lookup as in SetForEmptyByFilter under a different resource key, with the same
            // null fallbacks.
            Icon = Application.Current?.TryFindResource("Icon_EmptyStateByError") as Icon;
            Header = header;
            IsHeaderVisible = true;
            Description = description;
            IsDescriptionVisible = true;
            ButtonText = button;
            ButtonCommand = command;
            IsButtonVisible = true;
        }
    }
}
