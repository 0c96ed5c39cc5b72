/*
 * Backs a name-entry dialog. It holds a caption, a label, a message and the edited value. The
 * dialog may close with a positive result only after the value passes a clash check. The
 * constructor copies two name lists. The select command runs CheckNameForUniqueness, which
 * rewrites Value through Naming.GetLegalFrom, compares it case-insensitively with the illegal
 * names and, on a clash, asks the user in a message box whether to take a revised name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;

namespace LorlaTo.ViewModels
{
    public class PredictiveNameEditorViewModel : ViewModel
    {
        private readonly string m_Caption;
        private readonly string m_Name;
        private readonly string m_Message;
        private string m_Value;
        private readonly int m_MaxLength;
        /// <summary>
        /// Names the value must not match, compared ignoring case with the invariant culture after
        /// the value is made legal.
        /// </summary>
        private readonly List<string> m_IllegalNames;
        /// <summary>
        /// Names for which a clash may be kept instead of revised; without an explicit list it is a
        /// copy of the illegal names.
        /// </summary>
        private readonly List<string> m_IllegalReplacingNames;

        public string Caption
        {
            get { return m_Caption; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Message
        {
            get { return m_Message; }
        }

        public string Value
        {
            get { return m_Value; }
            set
            {
                // Null is rejected, so the uniqueness check always has a string to work on.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Value");
                }
                // Change notification fires only when the text really differs.
                if (m_Value != value)
                {
                    m_Value = value;
                    RaisePropertyChangedEvent("Value");
                }
            }
        }

        public int MaxLength
        {
            get { return m_MaxLength; }
        }

        public ICommand SelectCommand
        {
            // A new command is built on each read. It sets DialogResult to true only when the
            // check succeeds, and it is disabled while the value is empty or whitespace.
            get
            {
                return Cmd.Create<Window>(
                  window => {
                              if ((window != null) && CheckNameForUniqueness())
                              {
                                  window.DialogResult = true;
                              }
                          },
                  window => { return (window != null) && !string.IsNullOrWhiteSpace(m_Value); });
            }
        }

        #region Constructors

        /// <summary>
        /// All text arguments and illegalNames must be non-null and maxLength must be positive,
        /// otherwise ParameterException is thrown; illegalReplacingNames may be null.
        /// </summary>
        public PredictiveNameEditorViewModel(string caption, string message, string name, string value, IEnumerable<string> illegalNames, IEnumerable<string> illegalReplacingNames = null, int maxLength = 32)
        {
            if (caption == null)
            {
                throw new ParameterException("caption", caption);
            }
            if (name == null)
            {
                throw new ParameterException("name", name);
            }
            if (message == null)
            {
                throw new ParameterException("message", message);
            }
            if (value == null)
            {
                throw new ParameterException("value", value);
            }
            if (maxLength <= 0)
            {
                throw new ParameterException("maxLength", maxLength);
            }
            if (illegalNames == null)
            {
                throw new ParameterException("illegalNames", illegalNames);
            }

            m_Caption = caption;
            m_Name = name;
            m_Message = message;
            m_Value = value;
            m_MaxLength = maxLength;
            // Both lists are copied, so later changes to the caller's sequences do not affect the
            // check.
            m_IllegalNames = new List<string>(illegalNames);
            // With no explicit list, every illegal name is also replaceable, so any clash reaches
            // the Yes/No replace dialog.
            m_IllegalReplacingNames = new List<string>(illegalReplacingNames ?? illegalNames);

        }

        #endregion
        #region Methods
        /// <summary>
        /// Returns true when the dialog may close. The result starts true and only a clash lowers
        /// it; the user's answer decides whether it is raised again.
        /// </summary>
        private bool CheckNameForUniqueness()
        {
            bool result = true;

            // Assigned through the property so the view shows the legalised text before any
            // message box appears.
            Value = Naming.GetLegalFrom(m_Value);

            if (m_IllegalNames.Any(o => string.Equals(o, m_Value, System.StringComparison.InvariantCultureIgnoreCase)))
            {
                result = false;

                // The revised name is computed against the illegal names only, and it is offered
                // in either message box.
                string revisedName = Naming.Revise(m_Value, m_IllegalNames);

                // A name found only in the replaceable list, but not among the illegal names,
                // never reaches this test.
                if (m_IllegalReplacingNames.Any(o => string.Equals(o, m_Value, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    var dialogResult = Root.Default.Router.OpenDgBox(DgBox.GetReplaceableNameAlreadyExistsErrorViewModel(revisedName));
                    // Yes takes the revised name and No keeps the clashing name but still accepts;
                    // any other answer leaves the result false and the window stays open. For
                    // example, with both lists ["Alpha"], the input "alpha" clashes, and No closes
                    // the dialog with "alpha".
                    if (dialogResult == DgBoxButtonResult.Yes)
                    {
                        Value = revisedName;
                        result = true;
                    }
                    else if (dialogResult == DgBoxButtonResult.No)
                    {
                        result = true;
                    }
                }
                else
                {
                    // Without the replace option only Yes accepts, and then only with the revised
                    // name.
                    if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == DgBoxButtonResult.Yes)
                    {
                        Value = revisedName;
                        result = true;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
