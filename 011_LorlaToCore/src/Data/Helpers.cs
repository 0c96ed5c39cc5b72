/*
 * Validates and repairs the names and descriptions of projects, zones, snapshots, access point
 * groups and routers, and builds names that do not clash with existing ones. Each type's forbidden
 * characters come from a regex used by IsNameValid and GetValidName, with a matching readable list
 * for display. Truncation cuts to max-1 characters and appends an ellipsis, so a shortened result
 * is exactly max long. GetRevisedName adds a postfix and a counter until the candidate differs,
 * ignoring case, from every name in a given list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	/// <summary>
	/// Provides common name and description validation, check and adjustment methods
	/// </summary>
	public static class Helpers
	{
		/// <summary>
		/// Access point groups and routers have no forbidden characters, so only the emptiness and
		/// length checks apply to them.
		/// </summary>
		public enum EntityType
		{
			Project = 0,
			Zone = 1,
			Snapshot = 2,
			AccessPointGroup = 3,
			Router = 4
		}

		public const int NAME_MAX_LENGTH = 32;
		public const int DESCRIPTION_MAX_LENGTH = 256;

		public const double CANVAS_SIDE_MIN_METERS = 3;
		public const double CANVAS_SIDE_MAX_METERS = 2000;
		public const double MAP_SIDE_MIN_PIXELS = 256;
		public const double MAP_SIDE_MAX_PIXELS = 46875;
		public const double MAP_SQUARE_MIN_PIXELS = MAP_SIDE_MIN_PIXELS * MAP_SIDE_MIN_PIXELS;
		public const double MAP_SQUARE_MAX_PIXELS = MAP_SIDE_MAX_PIXELS * MAP_SIDE_MIN_PIXELS;
		public const double MAP_ASPECT_RATIO_MIN = 1;                           // Square
		public const double MAP_ASPECT_RATIO_MAX = MAP_SIDE_MAX_PIXELS / MAP_SIDE_MIN_PIXELS;
		public const double MAP_SCALE_DEFAULT = 100.0;

		/// <summary>
		/// Returns a character-class pattern; an empty string means nothing is forbidden, and
		/// callers must test for it before calling Regex, because an empty pattern matches every
		/// string.
		/// </summary>
		private static string GetIllegalSymbolsRegEx(EntityType type)
		{
			switch (type)
			{
				case EntityType.Project:
				case EntityType.Zone:
					return @"[/\\?*|""<>\r\n:]";
				case EntityType.Snapshot:
					return @"[/\\?*|""<>\r\n]";
				case EntityType.AccessPointGroup:
				case EntityType.Router:
					return string.Empty;
				default:
					throw new ParameterException(nameof(type), type);
			}
		}

		/// <summary>
		/// Readable version of the same sets for messages; it leaves out the carriage return and
		/// line feed that the patterns also forbid.
		/// </summary>
		public static string GetIllegalSymbolsInString(EntityType type)
		{
			switch (type)
			{
				case EntityType.Project:
				case EntityType.Zone:
					return @"/ \ ? * | "" < > :";
				case EntityType.Snapshot:
					return @"/ \ ? * | "" < >";
				case EntityType.AccessPointGroup:
				case EntityType.Router:
					return string.Empty;
				default:
					throw new ParameterException(nameof(type), type);
			}
		}

		public static bool IsNameValid(EntityType type, string name, int max = NAME_MAX_LENGTH)
		{
			// Rejects undefined enum values, such as cast integers, before any pattern is looked
			// up.
			if (!Enum.IsDefined(typeof(EntityType), type))
			{
				throw new ParameterException(nameof(type), type);
			}
			if (max <= 0)
			{
				throw new ParameterException(nameof(max), max);
			}
			var illegalSymbolsRegEx = GetIllegalSymbolsRegEx(type);
			// A valid name is not null or whitespace-only, has at most max characters and, unless
			// its type has no pattern, contains no forbidden character.
			return !string.IsNullOrWhiteSpace(name) && name.Length <= max && (illegalSymbolsRegEx == string.Empty || !Regex.IsMatch(name, illegalSymbolsRegEx));
		}

		public static string GetValidName(EntityType type, string name, int max = NAME_MAX_LENGTH)
		{
			if (!Enum.IsDefined(typeof(EntityType), type))
			{
				throw new ParameterException(nameof(type), type);
			}
			if (name == null)
			{
				throw new ParameterException(nameof(name), name);
			}
			if (max <= 0)
			{
				throw new ParameterException(nameof(max), max);
			}
			var illegalSymbolsRegEx = GetIllegalSymbolsRegEx(type);
			// Forbidden characters become spaces and the ends are trimmed, so "a:b" becomes "a b"
			// and ":x" becomes "x"; inner spaces are kept.
			var validName = illegalSymbolsRegEx == string.Empty ? name.Trim() : Regex.Replace(name, illegalSymbolsRegEx, " ").Trim();
			// An overlong result is cut to max-1 characters plus an ellipsis; for example, 40
			// characters with max 32 gives 31 characters plus "…", which is 32.
			return validName.Length <= max ? validName : validName.Substring(0, max - 1) + "…";
		}

		public static bool IsDescriptionValid(string description, int max = DESCRIPTION_MAX_LENGTH)
		{
			if (max <= 0)
			{
				throw new ParameterException(nameof(max), max);
			}
			// Null is invalid, but an empty description passes; only the length is checked.
			return description != null && description.Length <= max;
		}

		public static string GetValidDescription(string description, int max = DESCRIPTION_MAX_LENGTH)
		{
			if (description == null)
			{
				throw new ParameterException(nameof(description), description);
			}
			if (max <= 0)
			{
				throw new ParameterException(nameof(max), max);
			}
			// Trims before measuring, so surrounding whitespace does not count toward max.
			var validDescription = description.Trim();
			return validDescription.Length <= max ? validDescription : validDescription.Substring(0, max - 1) + "…";
		}

		public static bool IsTimeValid(DateTime time)
		{
			// Only the Kind flag is checked, so Local and Unspecified values fail even when they
			// describe the same moment.
			return time.Kind == DateTimeKind.Utc;
		}

		public static string GetTrimmedName(string original, int max = NAME_MAX_LENGTH)
		{
			if (original == null)
			{
				throw new ParameterException(nameof(original), original);
			}
			if (max <= 0)
			{
				throw new ParameterException(nameof(max), max);
			}
			// Unlike GetValidName, this neither trims nor replaces characters.
			return original.Length <= max ? original : original.Substring(0, max - 1) + "…";
		}

		public static string GetRevisedName(string original, IEnumerable<string> illegalNames, bool useBrackets = false, string postfix = null, bool usePostfixImmediately = false, int max = NAME_MAX_LENGTH)
		{
			if (original == null)
			{
				throw new ParameterException(nameof(original), original);
			}
			if (illegalNames == null)
			{
				throw new ParameterException(nameof(illegalNames), illegalNames);
			}
			if (max <= 0)
			{
				throw new ParameterException(nameof(max), max);
			}
			var candidate = original;
			// i starts at -1 when a non-empty postfix is given and usePostfixImmediately is false,
			// so the first try is the bare name; otherwise it starts at 0 and the first try
			// already carries the postfix.
			var i = !string.Equals(original, original + postfix, StringComparison.CurrentCultureIgnoreCase) && !usePostfixImmediately ? -1 : 0;
			do
			{
				i++;
				// With postfix " copy" the tries run "Map", then "Map copy", then "Map copy 2";
				// with useBrackets the third becomes "Map copy (2)".
				var postfixPart = i <= 0 ? string.Empty : postfix;
				var numberPart = i <= 1 ? string.Empty : (useBrackets ? " (" + i + ')' : " " + i);
				var suffix = postfixPart + numberPart;
				// When the suffix would overflow, the original is cut to leave room for an
				// ellipsis and the suffix, and trailing spaces and any ellipsis are dropped first;
				// for example, 31 characters, max 32 and suffix " 2" give 29 characters plus "…"
				// plus " 2", which is 32.
				candidate = original.Length + suffix.Length <= max ? original + suffix : original.Substring(0, max - suffix.Length - 1).TrimEnd().TrimEnd('…') + "…" + suffix;
			}
			while (illegalNames.Any(o => string.Equals(o, candidate, StringComparison.CurrentCultureIgnoreCase)));
			return candidate;
		}
	}
}
