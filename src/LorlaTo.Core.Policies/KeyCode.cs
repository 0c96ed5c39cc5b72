/*
 * Wraps a key string that must be exactly five groups of five ASCII letters or digits joined by
 * hyphens; the constructor throws ParameterException otherwise.
 */
using System.Text.RegularExpressions;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Policies
{
    public sealed class KeyCode
    {
        #region Fields

        private readonly string m_Code;

        #endregion
        #region Constructors

        public KeyCode(string code)
        {
            if (code == null || !Regex.IsMatch(code, @"\A([A-Za-z0-9]{5}-){4}[A-Za-z0-9]{5}\z"))
            {
                throw new ParameterException("code", code);
            }
            m_Code = code;
        }
        #endregion
        #region Methods

        public override string ToString()
        {
            return m_Code;
        }

        #endregion
    }
}
