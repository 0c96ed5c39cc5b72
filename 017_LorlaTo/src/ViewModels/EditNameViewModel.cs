using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Defines standard dialog window's view-model.
    /// </summary>
    /// <seealso cref="BaseFramework.ViewModels.DataErrorInfoViewModel" />
    public class EditNameViewModel : DataErrorInfoViewModel
    {
        #region Members
        private readonly string m_Caption;
        private readonly string m_Name;
        private readonly string m_Placeholder;
        private string m_Value;
        private readonly Naming.Rule m_Rule;
        private readonly int m_MaxLength;

        /// <summary>
        /// Caption for the input edit.
        /// </summary>
        public string Caption { get { return m_Caption; } }

        /// <summary>
        /// Name of the input edit.
        /// </summary>
        public string Name { get { return m_Name; } }

        /// <summary>
        /// Text to be shows in edit if 'Value' is empty.
        /// </summary>
        public string Placeholder { get { return m_Placeholder; } }

        /// <summary>
        /// Value edited.
        /// </summary>
        public string Value
        {
            get { return m_Value; }
            set
            {
                // Null is rejected to keep the invariant set up by the constructor, so Value is
                // never null and validation always gets a string.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(Value));
                }

                // The event is raised only on a real change, so validation is not triggered again
                // for the same text.
                if (m_Value != value)
                {
                    m_Value = value;
                    RaisePropertyChangedEvent(nameof(Value));
                }
            }
        }

        /// <summary>
        /// Maximum length for input 'Value'.
        /// </summary>
        public int MaxLength { get { return m_MaxLength; } }

        /// <summary>
        /// Applies user changes to `EditNameViewModel` and closes the window.
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                // Note. HasDataErrors() property is also being checked by `CanDo()` method for `ApplyCommand`, but
                // still we need to process it in the `Do()` method for another reason, because `DataErrorInfoViewModel`
                // kept "false positive" value sometimes; the "true positive" value is being kept within `Value` object only.
                //
                // Found a bug:
                // 1) The trick - always check for `HasDataErrors()` property in `Do()` method.
                //
                // For details go to:
                // https://social.msdn.microsoft.com/Forums/vstudio/en-US/e5019d7d-4c1c-40ca-8ec0-81ddf6f9e65b/system-windows-controlstextbox-boundto-viewmodel-incorrectly-kept-nonempty-string-in-setter?forum=wpf
                //
                return Cmd.Create<Window>(window =>
                    {
                        // CanDo already checks for data errors, but the check is repeated here
                        // because the error state seen by CanDo can be stale. This keeps a dialog
                        // with an invalid name from closing as accepted.
                        if (window != null && HasDataErrors() == false)
                        {
                            // Setting DialogResult closes a window shown with ShowDialog, and the
                            // caller reads true as accept.
                            window.DialogResult = true;
                        }
                    },
                    window => window != null && HasDataErrors() == false);
            }
        }

        /// <summary>
        /// Just closes the window, no changes.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                void Do(Window window)
                {
                    if (window != null)
                    {
                        // False means cancel, so the caller ignores Value.
                        window.DialogResult = false;
                    }
                }

                bool CanDo(Window window)
                {
                    return window != null;
                }

                return Cmd.Create<Window>(Do, CanDo);
            }
        }

        #endregion Members
        #region Constructor

        /// <summary>
        /// Every string argument must be non-null; an empty string is allowed. The initial value is
        /// not validated here, so it may break the rule until validation runs.
        /// </summary>
        public EditNameViewModel(string caption, string name, string placeholder, string value, Naming.Rule rule)
        {
            if (caption == null)
            {
                throw new ParameterException(nameof(caption), caption);
            }

            if (name == null)
            {
                throw new ParameterException(nameof(name), name);
            }

            if (placeholder == null)
            {
                throw new ParameterException(nameof(placeholder), placeholder);
            }

            if (value == null)
            {
                throw new ParameterException(nameof(value), value);
            }

            m_Caption = caption;
            m_Name = name;
            m_Placeholder = placeholder;
            m_Value = value;
            m_Rule = rule;
            // MaxLength is fixed at construction from the rule and is not recomputed later.
            m_MaxLength = Naming.GetMaxLength(rule);

            // Register data error info properties
            RegisterDataErrorInfoProperty(nameof(Value));
        }

        #endregion Constructor
        #region DataErrorInfoViewModel overrides

        /// <summary>
        /// Called when data error(s) should be updated for a specified property.
        /// </summary>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string error = null;

            if (name == nameof(Value))
            {
                // Project name validation
                if (Naming.IsLegal(Value, m_Rule) == false)
                {
                    // When the rule lists no illegal characters, a failed check is reported as an
                    // empty name. Otherwise the message lists the characters the rule forbids.
                    string illegals = Naming.GetIllegalCharactersInString(m_Rule);
                    error = string.IsNullOrEmpty(illegals) ? Strings.Doc.Text_EmptyName : string.Format(Strings.Doc.Text_IllegalName, illegals);
                }
            }

            // Null means the value is valid, and any non-null text is shown as the error.
            return error;
        }

        #endregion DataErrorInfoViewModel overrides
    }
}
