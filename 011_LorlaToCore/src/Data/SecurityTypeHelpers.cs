/*
 * Converts SecurityType flag sets to and from text: Encode writes one bracketed token per set
 * flag, TryParse reads those tokens back, and Format builds a readable label. Encode and TryParse
 * share the same token spellings, so a value that is encoded and parsed again keeps its flags.
 * Unknown encodes as "[Unknown]", which parses back as false with Unknown.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	public static class SecurityTypeHelpers
	{
		/// <summary>
		/// Tries to parse the SecurityType from the string.
		/// </summary>
		public static bool TryParse(string input, out SecurityType type)
		{
			// Null throws, unlike a text with no known token, which returns false.
			if (input == null)
				throw new ParameterException("input", input);

			type = SecurityType.Unknown;
			var result = false;
			// The brackets keep tokens from matching inside one another: "[WPA Personal]" is not a
			// substring of "[WPA2 Personal]".
			var values = new Dictionary<string, SecurityType>(8)
			             	{
			             		{"[Open]", SecurityType.Open},
			             		{"[WEP]", SecurityType.Wep},
			             		{"[WPA Personal]", SecurityType.WpaPersonal},
			             		{"[WPA Enterprise]", SecurityType.WpaEnterprise},
			             		{"[WPA2 Personal]", SecurityType.Wpa2Personal},
			             		{"[WPA2 Enterprise]", SecurityType.Wpa2Enterprise},
			             		{"[WPA3 Personal]", SecurityType.Wpa3Personal},
			             		{"[WPA3 Enterprise]", SecurityType.Wpa3Enterprise}
			             	};

			foreach (var kvp in values)
			{
				// Tokens may appear in any order and among other text; each match adds its flag,
				// so "[WPA2 Personal][WPA3 Personal]" yields both.
				if (input.Contains(kvp.Key))
				{
					type |= kvp.Value;
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Encodes a value to the string.
		/// </summary>
		public static string Encode(this SecurityType type)
		{
			if (type == SecurityType.Unknown)
				return "[Unknown]";

			var sb = new System.Text.StringBuilder();
			// Tokens come out in the order Enum.GetValues lists the members, sorted by value,
			// whatever the order of the input flags.
			foreach (SecurityType value in System.Enum.GetValues(typeof(SecurityType)))
			{
				if (value != SecurityType.Unknown && type.HasFlag(value))
				{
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
			return sb.ToString();
		}

		/// <summary>
		/// Formats the SecurityType to the string.
		/// </summary>
		public static string Format(this SecurityType type, string unknown = null)
		{
			if (type == SecurityType.Unknown)
				return unknown ?? "Unknown";

			// simple cases
			if (type == (SecurityType.WpaPersonal | SecurityType.Wpa2Personal))
				return "WPA/WPA2-Personal";
			// These pairs are matched exactly, so a third flag, such as Open added to WPA2 and
			// WPA3 Personal, skips the short form and falls through to the list below.
			if (type == (SecurityType.Wpa2Personal | SecurityType.Wpa3Personal))
				return "WPA2/WPA3-Personal";
			if (type == (SecurityType.WpaEnterprise | SecurityType.Wpa2Enterprise))
				return "WPA/WPA2-Enterprise";
			if (type == (SecurityType.Wpa2Enterprise | SecurityType.Wpa3Enterprise))
				return "WPA2/WPA3-Enterprise";

			var l = new List<string>(8);
			// Each remaining flag adds its own name: Open | Wep gives "Open, WEP".
			foreach (SecurityType value in System.Enum.GetValues(typeof(SecurityType)))
			{
				if (value != SecurityType.Unknown && type.HasFlag(value))
				{
					switch (value)
					{
						case SecurityType.Open:
							l.Add("Open");
							break;
						case SecurityType.Wep:
							l.Add("WEP");
							break;
						case SecurityType.WpaPersonal:
							l.Add("WPA-Personal");
							break;
						case SecurityType.WpaEnterprise:
							l.Add("WPA-Enterprise");
							break;
						case SecurityType.Wpa2Personal:
							l.Add("WPA2-Personal");
							break;
						case SecurityType.Wpa2Enterprise:
							l.Add("WPA2-Enterprise");
							break;
						case SecurityType.Wpa3Personal:
							l.Add("WPA3-Personal");
							break;
						case SecurityType.Wpa3Enterprise:
							l.Add("WPA3-Enterprise");
							break;
					}
				}
			}
			return string.Join(", ", l);
		}
	}
}
