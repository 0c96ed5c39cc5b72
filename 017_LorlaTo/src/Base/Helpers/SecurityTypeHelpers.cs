/*
 * Converts SecurityType flag values to and from text in two forms: bracketed tags such as "[WEP]"
 * for storage, and readable labels for display. TryParse scans a string for each known tag and ORs
 * the matching flags together. Encode writes one tag per set flag. Format first checks four exact
 * pairs that get a combined label, then joins the labels of the set flags with ", ". Encode and
 * TryParse use the same tag constants, so any change to a tag affects both.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;

namespace LorlaTo.Base.Helpers
{
	/// <summary>
	/// Security type helpers.
	/// </summary>
	public static class SecurityTypeHelpers
	{
		/// <summary>
		/// The brackets keep tags from matching inside each other; for example, "[WPA Personal]" is
		/// not a substring of "[WPA2 Personal]".
		/// </summary>
		private static readonly string s_UnknownName = "[Unknown]";
		private static readonly string s_OpenName = "[Open]";
		private static readonly string s_WepName = "[WEP]";
		private static readonly string s_WpaPersonalName = "[WPA Personal]";
		private static readonly string s_WpaEnterpriseName = "[WPA Enterprise]";
		private static readonly string s_Wpa2PersonalName = "[WPA2 Personal]";
		private static readonly string s_Wpa2EnterpriseName = "[WPA2 Enterprise]";
		private static readonly string s_Wpa3PersonalName = "[WPA3 Personal]";
		private static readonly string s_Wpa3EnterpriseName = "[WPA3 Enterprise]";

		/// <summary>
		/// Tries to parse security type from string.
		/// </summary>
		/// <param name="input">Input text.</param>
		/// <param name="type">Security type.</param>
		public static bool TryParse(string input, out SecurityType type)
		{
			// A null input throws instead of returning false.
			if (input == null)
			{
				throw new ParameterException(nameof(input), input);
			}

			// Matched flags are ORed onto this starting value. Input with no known tag returns
			// false with the type left at Unknown.
			type = SecurityType.Unknown;

			bool success = false;

			// The Unknown tag is not in this table, so parsing "[Unknown]" returns false.
			Dictionary<string, SecurityType> parseDictionary = new Dictionary<string, SecurityType>(8)
			{
				{ s_OpenName, SecurityType.Open },
				{ s_WepName, SecurityType.Wep },
				{ s_WpaPersonalName, SecurityType.WpaPersonal },
				{ s_WpaEnterpriseName, SecurityType.WpaEnterprise },
				{ s_Wpa2PersonalName, SecurityType.Wpa2Personal },
				{ s_Wpa2EnterpriseName, SecurityType.Wpa2Enterprise },
				{ s_Wpa3PersonalName, SecurityType.Wpa3Personal },
				{ s_Wpa3EnterpriseName, SecurityType.Wpa3Enterprise }
			};

			foreach (var pair in parseDictionary)
			{
				// This is a case-sensitive substring search, so tag order, repeated tags and
				// surrounding text are all ignored. For example, "x[WEP][WPA2 Personal]" yields
				// Wep | Wpa2Personal and returns true.
				if (input.Contains(pair.Key))
				{
					type |= pair.Value;
					success = true;
				}
			}

			return success;
		}

		/// <summary>
		/// Encodes a security type into a string.
		/// </summary>
		/// <param name="type">The security type.</param>
		/// <returns>Encoded security type.</returns>
		public static string Encode(this SecurityType type)
		{
			// This tag is not recognised by TryParse, so it decodes back to false with the type
			// Unknown.
			if (type == SecurityType.Unknown)
			{
				return s_UnknownName;
			}

			var handler = new System.Text.StringBuilder();

			// Enum.GetValues returns the values sorted by numeric value, so tags are appended in
			// that order, not in the order of the switch.
			SecurityType[] securityTypes = (SecurityType[])Enum.GetValues(typeof(SecurityType));

			foreach (SecurityType item in securityTypes)
			{
				// Unknown is skipped so that its tag never appears next to real tags.
				if (item != SecurityType.Unknown && type.HasFlag(item))
				{
					switch (item)
					{
						case SecurityType.Open:
							handler.Append(s_OpenName);
							break;
						case SecurityType.Wep:
							handler.Append(s_WepName);
							break;
						case SecurityType.WpaPersonal:
							handler.Append(s_WpaPersonalName);
							break;
						case SecurityType.WpaEnterprise:
							handler.Append(s_WpaEnterpriseName);
							break;
						case SecurityType.Wpa2Personal:
							handler.Append(s_Wpa2PersonalName);
							break;
						case SecurityType.Wpa2Enterprise:
							handler.Append(s_Wpa2EnterpriseName);
							break;
						case SecurityType.Wpa3Personal:
							handler.Append(s_Wpa3PersonalName);
							break;
						case SecurityType.Wpa3Enterprise:
							handler.Append(s_Wpa3EnterpriseName);
							break;
					}
				}
			}

			// This is an empty string if none of the eight listed flags is set.
			return handler.ToString();
		}

		/// <summary>
		/// Formats a security type to sting.
		/// </summary>
		/// <param name="type">The security type.</param>
		/// <param name="unknown">Text representation of an unknown security type.</param>
		/// <returns>Formatted security type.</returns>
		public static string Format(this SecurityType type, string unknown = null)
		{
			// A null or omitted unknown argument falls back to "Unknown".
			if (type == SecurityType.Unknown)
			{
				return unknown ?? "Unknown";
			}
			else if (type == (SecurityType.WpaPersonal | SecurityType.Wpa2Personal))
			{
				return "WPA/WPA2-Personal";
			}
			else if (type == (SecurityType.Wpa2Personal | SecurityType.Wpa3Personal))
			{
				return "WPA2/WPA3-Personal";
			}
			else if (type == (SecurityType.WpaEnterprise | SecurityType.Wpa2Enterprise))
			{
				return "WPA/WPA2-Enterprise";
			}
			else if (type == (SecurityType.Wpa2Enterprise | SecurityType.Wpa3Enterprise))
			{
				return "WPA2/WPA3-Enterprise";
			}

			// This is reached when the type is not exactly one of the four pairs above. For
			// example, Wep | WpaPersonal | Wpa2Personal gets no combined label and lists three
			// separate labels.
			List<string> splitter = new List<string>(8);
			SecurityType[] securityTypes = (SecurityType[])Enum.GetValues(typeof(SecurityType));

			foreach (SecurityType item in securityTypes)
			{
				if (item != SecurityType.Unknown && type.HasFlag(item))
				{
					switch (item)
					{
						case SecurityType.Open:
							splitter.Add("Open");
							break;
						case SecurityType.Wep:
							splitter.Add("WEP");
							break;
						case SecurityType.WpaPersonal:
							splitter.Add("WPA-Personal");
							break;
						case SecurityType.WpaEnterprise:
							splitter.Add("WPA-Enterprise");
							break;
						case SecurityType.Wpa2Personal:
							splitter.Add("WPA2-Personal");
							break;
						case SecurityType.Wpa2Enterprise:
							splitter.Add("WPA2-Enterprise");
							break;
						case SecurityType.Wpa3Personal:
							splitter.Add("WPA3-Personal");
							break;
						case SecurityType.Wpa3Enterprise:
							splitter.Add("WPA3-Enterprise");
							break;
					}
				}
			}

			// The labels are joined in enum value order. The result is an empty string if no
			// listed flag is set.
			return string.Join(", ", splitter);
		}
	}
}
