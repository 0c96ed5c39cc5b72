using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BaseFramework.ViewModels
{
    /// <summary>
    /// A view model whose properties WPF validates through <see cref="IDataErrorInfo"/>. Each
    /// registered property keeps its last error; an empty string means no error.
    /// </summary>
    public abstract class DataErrorInfoViewModel : ViewModel, IDataErrorInfo
    {
        private readonly Dictionary<string, string> m_DataErrors = new Dictionary<string, string>();

        /// <summary>
        /// The first error kept for a registered property, or null.
        /// </summary>
        public string Error => m_DataErrors.Values.FirstOrDefault(o => o.Length != 0);

        /// <summary>
        /// Asks <see cref="OnDataErrorInfoProperty"/> for the error of the property and keeps it
        /// when the property is registered.
        /// </summary>
        public string this[string name]
        {
            get
            {
                var error = OnDataErrorInfoProperty(name);
                SetDataErrorInfoProperty(name, error);
                return error;
            }
        }

        /// <summary>
        /// Has the errors of the property kept and counted by <see cref="HasDataErrors"/>.
        /// </summary>
        protected void RegisterDataErrorInfoProperty(string name)
        {
            m_DataErrors[name] = string.Empty;
        }

        /// <summary>
        /// Keeps the error (null for none) of a registered property; others are not kept.
        /// </summary>
        protected void SetDataErrorInfoProperty(string name, string error)
        {
            if (name != null && m_DataErrors.ContainsKey(name))
                m_DataErrors[name] = error ?? string.Empty;
        }

        /// <summary>
        /// The error kept for the property: empty when it has none or is not registered.
        /// </summary>
        protected string GetDataErrorInfoProperty(string name)
        {
            return name != null && m_DataErrors.TryGetValue(name, out var error) ? error : string.Empty;
        }

        /// <summary>
        /// Whether a registered property keeps an error.
        /// </summary>
        protected bool HasDataErrors()
        {
            return m_DataErrors.Values.Any(o => o.Length != 0);
        }

        /// <summary>
        /// The error of the property, or null or empty when it has none.
        /// </summary>
        protected virtual string OnDataErrorInfoProperty(string name)
        {
            return null;
        }
    }
}
