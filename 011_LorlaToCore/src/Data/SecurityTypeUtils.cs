/*
 * Converts SecurityType flag sets to and from text. Encode writes one bracketed tag for each set
 * flag, and TryParse gets the flags back by searching the input for the same tags, so the two tag
 * tables must stay identical for a round trip to work. Format builds user-facing text instead: it
 * names four paired combinations specially and otherwise lists each flag by name. Encode and
 * Format both walk Enum.GetValues, which returns members in ascending numeric order, so output
 * order follows the enum's values rather than the order of the switch cases.
 */
using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Data
{
    /// <summary>
    /// Provides methods related to <see cref="SecurityType"/> type.
    /// </summary>
    public static class SecurityTypeUtils
    {
        /// <summary>
        /// Returns an encoded string representation of the current <see cref="SecurityType"/> value.
        /// </summary>
        /// <returns>An encoded string representation of the <see cref="SecurityType"/> value.</returns>
        public static string Encode(this SecurityType type)
        {
            // Unknown gets its own tag. TryParse finds no known tag in "[Unknown]", so that round
            // trip returns false with type Unknown.
            if (type == SecurityType.Unknown)
                return "[Unknown]";

            // Tags are joined with no separator, e.g. WEP with WPA2 Personal gives "[WEP][WPA2
            // Personal]", or the reverse, depending on their numeric values.
            var sb = new System.Text.StringBuilder();
            foreach (SecurityType value in Enum.GetValues(typeof(SecurityType)))
            {
                // Unknown has its own early return above and no case below, so it is kept out of
                // the flag walk.
                if (value != SecurityType.Unknown)
                {
                    if (type.HasFlag(value))
                    {
                        // Members without a case here add nothing, so a value holding only such
                        // bits encodes to an empty string.
                        switch (value)
                        {
                            case SecurityType.Open:
                                sb.Append("[Open]");
                                break;
                            case SecurityType.Wep:
                                sb.Append("[WEP]");
                                break;
                            case SecurityType.WpaPersonal:
                                sb.Append("[WPA Personal]");
                                break;
                            case SecurityType.WpaEnterprise:
                                sb.Append("[WPA Enterprise]");
                                break;
                            case SecurityType.Wpa2Personal:
                                sb.Append("[WPA2 Personal]");
                                break;
                            case SecurityType.Wpa2Enterprise:
                                sb.Append("[WPA2 Enterprise]");
                                break;
                            case SecurityType.Wpa3Personal:
                                sb.Append("[WPA3 Personal]");
                                break;
                            case SecurityType.Wpa3Enterprise:
                                sb.Append("[WPA3 Enterprise]");
                                break;
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses the input string to the existing value.
        /// </summary>
        /// <param name="input">A string that is encoded with the <see cref="Encode(SecurityType)"/> method.</param>
        /// <param name="type">The parsed output type value.</param>
        /// <returns>True if the parsing was successful, false otherwise.</returns>
        public static bool TryParse(string input, out SecurityType type)
        {
            // A null input throws instead of returning false, while an empty string just returns
            // false.
            if (input == null)
                throw new Exceptions.ParameterException(nameof(input), input);
            // type is reset before the search so that a false result always leaves Unknown.
            type = SecurityType.Unknown;
            bool any = false;
            // The table is rebuilt on every call and mirrors Encode's tags one for one.
            Dictionary<string, SecurityType> dict = new Dictionary<string, SecurityType>(8);
            dict.Add("[Open]", SecurityType.Open);
            dict.Add("[WEP]", SecurityType.Wep);
            dict.Add("[WPA Personal]", SecurityType.WpaPersonal);
            dict.Add("[WPA Enterprise]", SecurityType.WpaEnterprise);
            dict.Add("[WPA2 Personal]", SecurityType.Wpa2Personal);
            dict.Add("[WPA2 Enterprise]", SecurityType.Wpa2Enterprise);
            dict.Add("[WPA3 Personal]", SecurityType.Wpa3Personal);
            dict.Add("[WPA3 Enterprise]", SecurityType.Wpa3Enterprise);
            foreach (var item in dict)
            {
                // This is a plain substring search, so tag order, separators and surrounding text
                // are ignored. No tag occurs inside another ("[WPA Personal]" cannot match within
                // "[WPA2 Personal]"), so each tag matches only itself, and a repeated tag sets the
                // same flag again.
                if (input.Contains(item.Key))
                {
                    type |= item.Value;
                    any = true;
                }
            }
            // True when at least one known tag was found.
            return any;
        }

        /// <summary>
        /// Returns a string representation of the current <see cref="SecurityType"/> value suitable for display in user interface.
        /// </summary>
        /// <param name="type">Target type value.</param>
        /// <param name="unknown">String to use if no flags defined.</param>
        /// <returns>A string representation of the <see cref="SecurityType"/> value.</returns>
        public static string Format(this SecurityType type, string unknown = null)
        {
            // The caller's unknown text takes precedence over the default.
            if (type == SecurityType.Unknown)
                return unknown ?? "Unknown";
            // Using combined standards
            if (type == (SecurityType.WpaPersonal | SecurityType.Wpa2Personal))
                return "WPA/WPA2-Personal";
            // The pair checks use exact equality, so a third flag next to a pair, e.g. Open with
            // WPA2 and WPA3 Personal, falls through to the comma list below.
            if (type == (SecurityType.Wpa2Personal | SecurityType.Wpa3Personal))
                return "WPA2/WPA3-Personal";
            if (type == (SecurityType.WpaEnterprise | SecurityType.Wpa2Enterprise))
                return "WPA/WPA2-Enterprise";
            if (type == (SecurityType.Wpa2Enterprise | SecurityType.Wpa3Enterprise))
                return "WPA2/WPA3-Enterprise";
            // Compose standards list
            List<string> list = new List<string>(8);
            // Same walk as Encode, but the names are hyphenated and any flag without a case is
            // dropped silently.
            foreach (SecurityType value in Enum.GetValues(typeof(SecurityType)))
            {
                if (value != SecurityType.Unknown)
                {
                    if (type.HasFlag(value))
                    {
                        switch (value)
                        {
                            case SecurityType.Open:
                                list.Add("Open");
                                break;
                            case SecurityType.Wep:
                                list.Add("WEP");
                                break;
                            case SecurityType.WpaPersonal:
                                list.Add("WPA-Personal");
                                break;
                            case SecurityType.WpaEnterprise:
                                list.Add("WPA-Enterprise");
                                break;
                            case SecurityType.Wpa2Personal:
                                list.Add("WPA2-Personal");
                                break;
                            case SecurityType.Wpa2Enterprise:
                                list.Add("WPA2-Enterprise");
                                break;
                            case SecurityType.Wpa3Personal:
                                list.Add("WPA3-Personal");
                                break;
                            case SecurityType.Wpa3Enterprise:
                                list.Add("WPA3-Enterprise");
                                break;
                        }
                    }
                }
            }
            // Entries are joined with ", ", e.g. "Open, WEP" in value order. If no listed flag is
            // set, the result is an empty string, not the unknown text.
            return string.Join(", ", list);
        }
    }
}
