/*
 * Holds one editable text field for the UI. Caption, name, placeholder and maximum length are
 * fixed at construction, while Value can change and notifies bindings through the base view
 * model's property-changed event.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;


namespace LorlaTo.ViewModels
{
    public class TextEditorViewModel : ViewModel
    {
        #region Private Fields

        private readonly string m_Caption;
        private readonly string m_Name;
        private readonly string m_Placeholder;
        private string m_Value;
        private readonly int m_MaxLength;

        #endregion

        #region Public Properties

        public string Caption
        {
            get { return m_Caption; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Placeholder
        {
            get { return m_Placeholder; }
        }

        public string Value
        {
            get { return m_Value; }
            set
            {
                // Null is refused here as in the constructor, so Value is never null.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(Value));
                }

                // Assigning the same text does nothing, so bindings get no redundant change event.
                if (m_Value != value)
                {
                    m_Value = value;

                    RaisePropertyChangedEvent(nameof(Value));
                }
            }
        }

        /// <summary>
        /// Always at least 1, since the constructor rejects zero and negatives; it defaults to 32
        /// when not given.
        /// </summary>
        public int MaxLength
        {
            get { return m_MaxLength; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Fields are assigned only after every check passes, so a call that throws builds no
        /// half-set object.
        /// </summary>
        public TextEditorViewModel(string caption, string name, string placeholder,
            string value, int maxLength = 32)
        {
            if (caption == null)
            {
                throw new ParameterException(nameof(caption), caption, null);
            }

            if (name == null)
            {
                throw new ParameterException(nameof(name), name, null);
            }

            if (placeholder == null)
            {
                throw new ParameterException(nameof(placeholder), placeholder, null);
            }

            if (value == null)
            {
                throw new ParameterException(nameof(value), value, null);
            }

            if (maxLength <= 0)
            {
                throw new ParameterException(nameof(maxLength), maxLength, null);
            }

            m_Caption = caption;
            m_Name = name;
            m_Placeholder = placeholder;
            m_Value = value;
            m_MaxLength = maxLength;
        }

        #endregion
    }
}
