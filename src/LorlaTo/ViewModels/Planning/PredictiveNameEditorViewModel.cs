/*
 * Backs a dialog where the user types a name and confirms it. The view shows Caption, Name,
 * Message and MaxLength and edits Value. SelectCommand sets the window's DialogResult to true only
 * after CheckNameForUniqueness accepts the name. That check first rewrites Value into its legal
 * form, then compares it without regard to case against the taken names. On a clash it shows an
 * alert, which may swap in a revised name, keep the typed one, or leave the dialog open. Both name
 * lists are copied in the constructor, so later changes to the caller's collections do not affect
 * the checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using static LorlaTo.Base.Helpers.Constraints;


namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveNameEditorViewModel : ViewModel
    {
        private readonly string       m_Caption;
        private readonly string       m_Name;
        private readonly string       m_Message;
        private          string       m_Value;
        private readonly int          m_MaxLength;
        /// <summary>
        /// Names already in use; a case-insensitive match of the legalized value against any of
        /// them keeps the dialog open until the user answers the alert.
        /// </summary>
        private readonly List<string> m_IllegalNames;
        /// <summary>
        /// A match here gets the replace alert, which adds BtnCenter to keep the typed name; this
        /// list is consulted only after a match in m_IllegalNames.
        /// </summary>
        private readonly List<string> m_IllegalReplacingNames;


        public string Caption
            => m_Caption;


        public string Name
            => m_Name;


        public string Message
            => m_Message;


        public string Value
        {
            get => m_Value;
            set
            {
                // Null is refused so m_Value is never null, which the command's condition and the
                // naming calls rely on.
                if (value == null) throw new PropertyAssignmentException(value);

                // Equal strings raise no notification, so reassigning an already legal value
                // during the uniqueness check stays silent.
                if (m_Value != value)
                {
                    m_Value = value;
                    RaisePropertyChangedEvent();
                }
            }
        }


        public int MaxLength
            => m_MaxLength;


        public ICommand SelectCommand
        {
            get
            {
                Operation<Window> op = delegate(Window window)
                {
                    // The uniqueness check may show an alert and change Value; DialogResult is set
                    // only when it reports the name acceptable.
                    if ((window != null) && CheckNameForUniqueness())
                        window.DialogResult = true;
                };
                // A blank or whitespace value cannot be submitted.
                Condition<Window> cond = delegate(Window window) { return (window != null) && !String.IsNullOrWhiteSpace(m_Value); };

                // Create runs on every read of SelectCommand, pairing the operation with the
                // condition that enables it.
                return Create(op, cond);
            }
        }


        public PredictiveNameEditorViewModel(string caption, string message, string name, string value, IEnumerable<string> illegalNames, IEnumerable<string> illegalReplacingNames = null, int maxLength = 32)
        {
            if (caption == null) throw new ParameterException(nameof(caption), caption);
            if (name    == null) throw new ParameterException(nameof(name),    name);
            if (message == null) throw new ParameterException(nameof(message), message);
            if (value   == null) throw new ParameterException(nameof(value),   value);

            // A zero or negative limit is refused; the default is 32.
            if (maxLength <= 0) throw new ParameterException(nameof(maxLength), maxLength);

            if (illegalNames == null) throw new ParameterException(nameof(illegalNames), illegalNames);

            m_Caption                   = caption;
            m_Name                      = name;
            m_Message                   = message;
            m_Value                     = value;
            m_MaxLength                 = maxLength;
            m_IllegalNames              = new List<string>(illegalNames);
            // Without a separate list, every taken name is treated as replaceable.
            m_IllegalReplacingNames     = new List<string>(illegalReplacingNames ?? illegalNames);
        }


        private bool CheckNameForUniqueness()
        {
            string revisedName;
            bool nameOk = true;

            // The value is made legal before the duplicate check, so the comparison uses the name
            // that would be saved.
            Value = Naming.GetLegalFrom(m_Value, Naming.Rule.Common);

            if (m_IllegalNames.Any(o => String.Equals(o, m_Value, StringComparison.InvariantCultureIgnoreCase)))
            {
                nameOk        = false;
                // The suggestion is built from the legalized value against the same taken names,
                // and BtnLeft adopts it in either alert.
                revisedName = Naming.Revise(m_Value, m_IllegalNames, true, null, false, Naming.Rule.Common);

                // Replaceable names offer a third choice: BtnCenter keeps the existing name and
                // accepts it anyway.
                if (m_IllegalReplacingNames.Any(o => string.Equals(o, m_Value, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Any result other than BtnLeft or BtnCenter leaves nameOk false, so the
                    // dialog stays open for another edit.
                    switch (App.Navigator.Alert(DgBox.GetReplaceableNameAlreadyExistsErrorViewModel(revisedName)))
                    {
                        case DgBoxButtonResult.BtnLeft:
                            Value  = revisedName;
                            nameOk = true;
                            break;
                        case DgBoxButtonResult.BtnCenter:
                            nameOk = true;
                            break;
                    }
                }
                else
                {
                    // Only BtnLeft, taking the suggested name, closes the dialog; other answers
                    // leave it open.
                    if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == DgBoxButtonResult.BtnLeft)
                    {
                        Value  = revisedName;
                        nameOk = true;
                    }
                }
            }

            // True when no taken name matched, or when the user chose an answer that resolves the
            // clash.
            return nameOk;
        }
    }
}
