/*
 * Holds the display state of an inspector empty-state panel as change-notifying properties: an
 * icon, a header, a description and a button, each text part with its own visibility flag. Each
 * setter stores the value and raises a property-changed event only when the new value differs, so
 * assigning the same value again triggers no UI refresh. Callers choose a layout by calling one of
 * two preset methods. Each preset looks up an icon resource from the running application and
 * overwrites every property in one pass.
 */
using BaseFramework.Controls;
using BaseFramework.ViewModels;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// ViewModel for the EmptyState control.
    /// </summary>
    public class InspectorEmptyStateViewModel : ViewModel
    {
        private Icon m_Icon;
        public Icon Icon
        {
            get => m_Icon;
            set
            {
                // Skipping equal assignments avoids change notifications when nothing changed; for
                // strings the comparison is by content, so assigning an equal string raises no
                // event.
                if (m_Icon != value)
                {
                    m_Icon = value;
                    RaisePropertyChangedEvent(nameof(Icon));
                }
            }
        }

        private string m_Header;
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

        private bool m_IsHeaderVisible;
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

        private string m_Description;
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

        private bool m_IsDescriptionVisible;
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

        private string m_ButtonText;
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

        private ICommand m_ButtonCommand;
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

        private bool m_IsButtonVisible;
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

        /// <summary>
        /// Assigns the fields directly rather than through the properties, so no change events fire
        /// during construction. m_IsButtonVisible is not set here and keeps its default of false,
        /// so header, description and button all start hidden.
        /// </summary>
        public InspectorEmptyStateViewModel()
        {
            m_Icon = null;
            m_Header = null;
            m_IsHeaderVisible = false;
            m_Description = null;
            m_IsDescriptionVisible = false;
            m_ButtonText = null;
            m_ButtonCommand = null;
        }

        /// <summary>
        /// Sets all the properties to default values, where they are empty with
        /// the exeption of the Description.
        /// </summary>
        /// <param name="description">The description of the empty state.</param>
        public void SetForEmptyByFilter(string description)
        {
            // Icon ends up null in three cases: when Application.Current is null (no running WPF
            // application), when the key is not found, or when the resource is not an Icon.
            Icon = System.Windows.Application.Current?.TryFindResource("InspectorEmptyStateIconKey") as Icon;
            // The header is cleared to an empty string rather than null, so after construction
            // this assignment changes null to "" and raises an event.
            Header = string.Empty;
            IsHeaderVisible = false;
            Description = description;
            IsDescriptionVisible = true;
            ButtonText = string.Empty;
            // Clearing the command drops any command left over from a previous error state, so the
            // hidden button keeps no reference to it.
            ButtonCommand = null;
            IsButtonVisible = false;
        }

        /// <summary>
        /// Sets the properties for an error state, showing the header, the
        /// description and the button.
        /// </summary>
        /// <param name="header">The header of the empty state.</param>
        /// <param name="description">The description of the empty state.</param>
        /// <param name="button">The button of the empty state.</param>
        /// <param name="command">The method called when the user pushes the button.</param>
        public void SetForEmptyByError(string header, string description, string button, ICommand command)
        {
            // Uses the same lookup as the filter preset but with the error icon key, with the same
            // null results when the application or the resource is missing.
            Icon = System.Windows.Application.Current?.TryFindResource("InspectorEmptyStateByErrorIconKey") as Icon;
            Header = header;
            IsHeaderVisible = true;
            Description = description;
            IsDescriptionVisible = true;
            ButtonText = button;
            // The command is stored as given without a null check, and IsButtonVisible is still
            // set to true afterwards.
            ButtonCommand = command;
            IsButtonVisible = true;
        }
    }
}
