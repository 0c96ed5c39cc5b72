using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

using static LorlaTo.Base.Helpers.Constraints;

using Strings = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels
{
    /// <summary>A view model representing the model of a window used to edit names of objects of the application.</summary>
    public class EditNameViewModel : DataErrorInfoViewModel
    {
        private readonly string m_Caption;
        private readonly string m_Name;
        private string m_Message;
        private readonly string m_Placeholder;
        private string m_Value;
        private string m_ButtonText;

        /// <summary>
        /// Chosen once at construction; the same rule drives the legality check in the error text
        /// and the maximum length below.
        /// </summary>
        private readonly Naming.Rule m_Rule;
        /// <summary>
        /// Computed from the rule but never read in this class, so the text box length limit has to
        /// come from elsewhere.
        /// </summary>
        private readonly int m_MaxLength;

        /// <summary>
        /// Compared case-insensitively with the invariant culture, so "Office" and "office" count
        /// as the same name.
        /// </summary>
        private List<string> m_IllegalNames;
        /// <summary>
        /// A subset of the forbidden names for which the user is offered to replace the existing
        /// object instead of only renaming.
        /// </summary>
        private List<string> m_IllegalReplacingNames;

        /// <summary>Gets a value indicating the caption of a window.</summary>
        /// <value>The caption of a window.</value>
        public string Caption { get { return m_Caption; } }

        /// <summary>Gets a value indicating a description of a value requiring input.</summary>
        /// <value>A description of a value requiring input.</value>
        public string Name { get { return m_Name; } }

        /// <summary>Gets or sets a value indicating an additional message to be shown to a user.</summary>
        /// <value>An additional message to be shown to a user.</value>
        /// <exception cref="PropertyAssignmentException">When the specified value is <c>null</c>.</exception>
        public string Message
        {
            get { return m_Message; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "Message");

                // Raising events only on a real change keeps bindings from refreshing needlessly;
                // HasMessage depends on the message, so it is raised as well.
                if (m_Message != value)
                {
                    m_Message = value;
                    RaisePropertyChangedEvent("Message");
                    RaisePropertyChangedEvent("HasMessage");
                }
            }
        }

        /// <summary>Gets a value indicating whether the message is assigned.</summary>
        /// <value>An indicator of whether the message is assigned.</value>
        public bool HasMessage { get { return m_Message != string.Empty; } }

        /// <summary>Gets a value indicating a placeholder in a text box that remains visible until a value is entered.</summary>
        /// <value>A placeholder in a text box.</value>
        public string Placeholder { get { return m_Placeholder; } }

        /// <summary>Gets or sets a text value to be edited.</summary>
        /// <value>A text value.</value>
        /// <exception cref="PropertyAssignmentException">When the specified value is <c>null</c>.</exception>
        public string Value
        {
            get { return m_Value; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "Value");

                if (m_Value != value)
                {
                    m_Value = value;
                    RaisePropertyChangedEvent("Value");
                }
            }
        }

        /// <summary>Gets or sets a text value of a button originating an apply command.</summary>
        /// <value>A text value of a button originating an apply command.</value>
        /// <exception cref="PropertyAssignmentException">When the specified value is <c>null</c>.</exception>
        public string ButtonText
        {
            get { return m_ButtonText; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "ButtonText");

                if (m_ButtonText != value)
                {
                    m_ButtonText = value;
                    RaisePropertyChangedEvent("ButtonText");
                }
            }
        }

        /// <summary>Gets an implementation of the <see cref="ICommand"/> interface that can be bound to an <see cref="IDialogView"/> for performing an apply operation.</summary>
        /// <value>An instance of the <see cref="ICommand"/> interface.</value>
        public ICommand ApplyCommand
        {
            get
            {
                // The execute delegate checks again for data errors and a window, because a
                // command may run without its CanExecute being queried first.
                return Cmd.Create<Window>(window =>
                    {
                        if ((window != null) && (HasDataErrors() == false))
                        {
                            // The dialog closes with true only when the name is unique or the user
                            // settles the conflict in the alert; otherwise it stays open.
                            if (CheckNameForUniqueness())
                                window.DialogResult = true;
                        }
                    },
                    window => (window != null) && (HasDataErrors() == false));
            }
        }

        /// <summary>Gets an implementation of the <see cref="ICommand"/> interface that can be bound to an <see cref="IDialogView"/> for performing a cancel operation.</summary>
        /// <value>An instance of the <see cref="ICommand"/> interface.</value>
        public ICommand CancelCommand
        {
            get
            {
                // Cancel always closes the dialog with false, whatever state the value is in.
                void Do(Window window)
                {
                    if (window != null)
                        window.DialogResult = false;
                }
                bool CanDo(Window window) => window != null;

                return Cmd.Create<Window>(Do, CanDo);
            }
        }

        /// <summary>Initializes a new instance of the <see cref="EditNameViewModel"/> class.</summary>
        /// <param name="caption">The caption of a window.</param>
        /// <param name="name">A description of a value requiring input.</param>
        /// <param name="placeholder">A placeholder in a text box.</param>
        /// <param name="value">A text value to be edited.</param>
        /// <param name="rule">A rule of naming legality.</param>
        /// <exception cref="ParameterException">When the parameter <paramref name="caption"/> is <c>null</c>.</exception>
        /// <exception cref="ParameterException">When the parameter <paramref name="name"/> is <c>null</c>.</exception>
        /// <exception cref="ParameterException">When the parameter <paramref name="placeholder"/> is <c>null</c>.</exception>
        /// <exception cref="ParameterException">When the parameter <paramref name="value"/> is <c>null</c>.</exception>
        public EditNameViewModel(string caption, string name, string placeholder, string value, Naming.Rule rule)
        {
            if (caption == null)
                throw new ParameterException("caption", caption);
            if (name == null)
                throw new ParameterException("name", name);
            if (placeholder == null)
                throw new ParameterException("placeholder", placeholder);
            if (value == null)
                throw new ParameterException("value", value);

            m_Caption = caption;
            m_Name = name;
            // Starts empty rather than null so that HasMessage reads false and the setter's
            // non-null rule already holds.
            m_Message = string.Empty;
            m_Placeholder = placeholder;
            m_Value = value;
            // Defaults to the generic OK label; callers may override it through ButtonText.
            m_ButtonText = Strings.Button_Ok;

            m_Rule = rule;
            m_MaxLength = Naming.GetMaxLength(rule);

            m_IllegalNames = new List<string>();
            m_IllegalReplacingNames = new List<string>();

            // Without this registration OnDataErrorInfoProperty is never asked about Value, and
            // HasDataErrors would not block the apply command.
            RegisterDataErrorInfoProperty("Value");
        }

        /// <summary>Sets the collection of forbidden names for the uniqueness check.</summary>
        /// <param name="illegalNames">All forbidden names.</param>
        /// <param name="illegalReplacingNames">Forbidden names that are allowed to replace.</param>
        public void SetNamesForUniquenessCheck(IEnumerable<string> illegalNames, IEnumerable<string> illegalReplacingNames = null)
        {
            // A null list leaves the previous lists untouched instead of clearing them.
            if (illegalNames != null)
            {
                m_IllegalNames = new List<string>(illegalNames);
                // When no replacing list is given, every forbidden name may also be replaced, so
                // the user is always offered the replace choice.
                m_IllegalReplacingNames = new List<string>(illegalReplacingNames ?? illegalNames);
            }
        }

        /// <summary>Gets a textual description of the error associated with a property of this class.</summary>
        /// <param name="name">The name of a property whose error description is being requested.</param>
        /// <returns>A textual description of the property, or <c>null</c> if no errors are reported.</returns>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string error = null;

            // Only Value is validated; any other property name yields no error.
            if ((name == "Value") && (Naming.IsLegal(Value, m_Rule) == false))
            {
                string legalityText = Naming.GetIllegalCharactersInString(m_Rule);
                // An empty list of illegal characters is taken to mean the only failure is an
                // empty name, so a plain empty-name message is shown.
                error = string.IsNullOrEmpty(legalityText) ? Strings.Text_EmptyName : string.Format(Strings.Text_IllegalName, legalityText);
            }

            return error;
        }

        private bool CheckNameForUniqueness()
        {
            bool result = true;

            // Normalises the input before the comparison and writes it back through the setter so
            // the text box shows what was checked.
            Value = Naming.GetLegalFrom(m_Value);

            if (m_IllegalNames.Any(o => string.Equals(o, m_Value, System.StringComparison.InvariantCultureIgnoreCase)))
            {
                result = false;

                // The suggested alternative avoids every forbidden name and is computed before the
                // alert so it can appear in it.
                var revisedName = Naming.Revise(m_Value, m_IllegalNames, true);
                if (m_IllegalReplacingNames.Any(o => string.Equals(o, m_Value, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    // First accepts the revised name and Second keeps the typed name so the
                    // existing object is replaced; any other button leaves the dialog open.
                    switch (App.Navigator.Alert(DgBox.GetReplaceableNameAlreadyExistsErrorViewModel(revisedName)))
                    {
                        case DgBoxButtonResult.First:
                            Value = revisedName;
                            result = true;
                            break;
                        case DgBoxButtonResult.Second:
                            result = true;
                            break;
                        default:
                            break;
                    }
                }
                else if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == DgBoxButtonResult.First)
                {
                    Value = revisedName;
                    result = true;
                }
            }

            return result;
        }
    }
}
