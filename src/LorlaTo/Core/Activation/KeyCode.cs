using LorlaTo.Core.Exceptions;
using System;
using System.Text.RegularExpressions;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// The activation key.
    /// </summary>
    public sealed class KeyCode
    {
        /// <summary>
        /// The set of valid key formats (XXXXXXXXXXXXXXXXXXXXXXXXX, XXXXX-XXXXX-XXXXX-XXXXX-XXXXX, XXXXX XXXXX XXXXX XXXXX XXXXX).
        /// </summary>
        private static readonly Regex[] s_ValidFormats;

        /// <summary>
        /// The set of key groups.
        /// </summary>
        private readonly string[] m_Groups;

        /// <summary>
        /// Gets the specified group of the activation key.
        /// </summary>
        /// <param name="index">The index of the key group to get.</param>
        /// <returns>The activation key group for the specified index.</returns>
        /// <exception cref="ParameterException">
        /// <paramref name="index"/> is less than 0 or greater than the number of arguments in this activation key.
        /// </exception>
        public string this[int index]
        {
            get
            {
                // Valid indexes are 0 to 4, because every accepted format has five groups.
                if(index < 0 || m_Groups.Length <= index)
                    throw new ParameterException("index", index);
                return m_Groups[index];
            }
        }

        /// <summary>
        /// Intializes a new instance of a <see cref="KeyCode"/> class with the specified activation key.
        /// </summary>
        /// <param name="key">The activation key.</param>
        /// <exception cref="ParameterException">
        /// <paramref name="key"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="FormatException">
        /// <paramref name="key"/> is not in XXXXX-XXXXX-XXXXX-XXXXX-XXXXX format.
        /// </exception>
        public KeyCode(string key)
        {
            if(key == null)
                throw new ParameterException("key", key);

            bool format_error = true;
            // Formats are tried in order: no delimiter, then dash, then space. The first match
            // fills the groups and stops the loop.
            foreach (Regex valid_key in s_ValidFormats)
            {
                Match key_match = valid_key.Match(key);
                if (key_match.Success)
                {
                    // Groups[0] is the whole match and is skipped, so m_Groups always holds
                    // exactly five entries.
                    m_Groups = new string[key_match.Groups.Count - 1];
                    for (int group_index = 0; group_index < key_match.Groups.Count - 1; group_index++)
                    {
                        m_Groups[group_index] = key_match.Groups[group_index + 1].Value;
                    }
                    format_error = false;
                    break;
                }
            }

            if (format_error)
                throw new FormatException("Invalid activation keycode format.");
        }

        /// <summary>
        /// Initializes the <see cref="KeyCode"/> class.
        /// </summary>
        static KeyCode()
        {
            string[] DELIMS = new string[] { "", "-", " " };
            // \A and \z anchor the pattern to the whole string, so leading or trailing text,
            // including a newline, is rejected. With "-" the pattern becomes
            // \A(G1)-(G1)-(G1)-(G1)-(G1)\z, where G1 is five ASCII letters or digits.
            string G1 = @"([A-Za-z0-9]{5})";
            s_ValidFormats = new Regex[DELIMS.Length];
            for (int index = 0; index < DELIMS.Length; index++)
            {
                string DELIM = DELIMS[index];
                string valid_key = @"\A" + G1 + DELIM + G1 + DELIM + G1 + DELIM + G1 + DELIM + G1 + @"\z";
                s_ValidFormats[index] = new Regex(valid_key);
            }
        }

        /// <summary>
        /// Gets the Activation key with the specified modifications.
        /// </summary>
        /// <param name="masked">"true" to mask the key; otherwise - "false".</param>
        /// <param name="delim">The delimiter for the string to use as a separator.</param>
        /// <returns>The Activation key.</returns>
        public string GetKeyCode(bool masked = false, char delim = '-')
        {
            string keycode;
            string groupDelim = delim.ToString();
            if (masked)
            {
                string groups = String.Join(groupDelim, m_Groups, 1, 3);
                string[] mask = new string[] { "XXXXX", groups, "XXXXX" };
                keycode = String.Join(groupDelim, mask);
            }
            else
                keycode = String.Join(groupDelim, m_Groups);
            return keycode;
        }

        /// <summary>
        /// Returns the activation key of this instance.
        /// </summary>
        /// <returns> A string that represents the current object.</returns>
        public override string ToString()
        {
            return GetKeyCode();
        }
    }
}
