/*
 * Checks and repairs names under a Rule that selects the forbidden characters, with the same
 * 32-character limit for every rule. IsLegal tests a name. GetLegalFrom turns any string into a
 * legal name by blanking forbidden characters, trimming and shortening it with TrimToLength.
 * Revise adds a postfix and a counter until the name differs, ignoring case, from every name in a
 * given list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	/// <summary>
	/// Provides name validation, check and adjustment methods
	/// </summary>
	public static class Naming
	{
		public enum Rule
		{
			Common = 0,
			Project = 1,
			Zone = 2,
			Snapshot = 3,
		}
#region Style Rules
		public static char[] GetIllegalCharacters(Rule rule)
		{
			switch (rule)
			{
				case Rule.Project:
				case Rule.Zone:
					return new char[] { '/', '\\', '?', '*', '|', '"', '<', '>', '\r', '\n', ':' };
				case Rule.Snapshot:
					return new char[] { '/', '\\', '?', '*', '|', '"', '<', '>', '\r', '\n' };
				default:
					// Common, and any other value, forbids no characters, so only emptiness and
					// length apply.
					return new char[] { };
			}
		}

		public static string GetIllegalCharactersInString(Rule rule)
		{
			// Joins with spaces, so the carriage return and line feed appear in the text as raw
			// characters.
			return string.Join(" ", GetIllegalCharacters(rule));
		}

		public static int GetMaxLength(Rule rule)
		{
			// The rule is ignored; every rule shares this limit.
			return 32;
		}
#endregion
		public static bool IsLegal(string name, Rule rule = Rule.Common)
		{
			var result = false;
			var illegalChars = GetIllegalCharacters(rule);
			var maxLength = GetMaxLength(rule);
			if (name == null || name.Length > maxLength)
			{
				return result;
			}
			// result becomes true at the first non-whitespace character, and a forbidden character
			// ends the loop as false, so empty and whitespace-only names fail.
			foreach (var ch in name)
			{
				if (!char.IsWhiteSpace(ch))
				{
					result = true;
				}
				if (illegalChars.Contains(ch))
				{
					result = false;
					break;
				}
			}
			return result;
		}

		public static string TrimToLength(string name, int length)
		{
			if (name == null)
			{
				throw new ParameterException(nameof(name), name);
			}
			if (length < 0)
			{
				throw new ParameterException(nameof(length), length);
			}
			// A shortened result has exactly length characters, the last of them an ellipsis.
			return name.Length <= length ? name : name.Substring(0, length - 1) + "…";
		}

		public static string GetLegalFrom(string name, Rule rule = Rule.Common)
		{
			if (name == null)
			{
				throw new ParameterException(nameof(name), name);
			}
			var illegalChars = GetIllegalCharacters(rule);
			var maxLength = GetMaxLength(rule);
			foreach (var ch in illegalChars)
			{
				name = name.Replace(ch, ' ');
			}
			// Trimming comes before truncation, so spaces left at the ends by replaced characters
			// do not use up the limit.
			name = name.Trim();
			name = TrimToLength(name, maxLength);
			return name;
		}

		public static string Revise(string name, IEnumerable<string> illegalNames, bool useBrackets = false, string postfix = null, bool usePostfixImmediately = false, Rule rule = Rule.Common)
		{
			if (name == null)
			{
				throw new ParameterException(nameof(name), name);
			}
			if (illegalNames == null)
			{
				throw new ParameterException(nameof(illegalNames), illegalNames);
			}
			var maxLength = GetMaxLength(rule);
			var candidate = name;
			// Numbering works as in GetRevisedName in Helpers, with the limit taken from the rule;
			// with no postfix the tries run "Map", "Map 2", "Map 3", or "Map (2)" with brackets.
			var i = !string.Equals(name, name + postfix, StringComparison.CurrentCultureIgnoreCase) && !usePostfixImmediately ? -1 : 0;
			do
			{
				i++;
				var postfixPart = i <= 0 ? string.Empty : postfix;
				var numberPart = i <= 1 ? string.Empty : (useBrackets ? " (" + i + ')' : " " + i);
				var suffix = postfixPart + numberPart;
				candidate = name.Length + suffix.Length <= maxLength ? name + suffix : name.Substring(0, maxLength - suffix.Length - 1).TrimEnd().TrimEnd('…') + "…" + suffix;
			}
			while (illegalNames.Any(o => string.Equals(o, candidate, StringComparison.CurrentCultureIgnoreCase)));
			return candidate;
		}
	}
}
