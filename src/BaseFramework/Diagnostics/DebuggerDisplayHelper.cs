/*
 * Builds bracketed debugger strings such as "[Name: a :: b = c]" for objects. GetDebugName starts
 * a Ctor from the runtime type name, And and AndNamed append parts, and the implicit string
 * conversion renders the result through ToString. An appended value is shown through its own
 * non-public GetDebuggerDisplay method when it has one, and through ToString otherwise.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BaseFramework.Exceptions;

namespace BaseFramework.Diagnostics
{
	public static class DebuggerDisplayHelper
	{
		public static Ctor GetDebugName(this object o)
		{
			// A null object gets the name "null", so the constructor's empty-name check does not
			// fire here.
			return (new Ctor(o?.GetType().Name ?? "null"));
		}

		[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
		public sealed class Ctor
		{
			private readonly string m_Name;
			private readonly List<string> m_Parts;

			#region Constructor

			public Ctor(string name)
			{
				if (String.IsNullOrEmpty(name))
					throw new ParameterException(nameof(name), name);

				m_Name = name;
				m_Parts = new List<string>();
			}
			#endregion

			/// <summary>
			/// When assert is false the value is skipped; the method returns this so calls can be
			/// chained.
			/// </summary>
			public Ctor And(object value, bool quotes = false, bool assert = true, bool newLine = false)
			{
				if(assert)
					m_Parts.Add(GetNewLine(newLine) + GetQuoted(GetDebugValue(value), quotes));

				return (this);
			}

			/// <summary>
			/// Adds the name as it is when has is true, as in "has 2 argument(s)".
			/// </summary>
			public Ctor And(bool has, string name)
			{
				// has is passed as assert, so the name is added unquoted and only when has is
				// true.
				return (And(name, false, has));
			}

			public Ctor AndNamed(string name, object value, bool quotes = false, bool assert = true, bool newLine = false)
			{
				if (String.IsNullOrEmpty(name))
					throw new ParameterException(nameof(name), name);

				if (assert)
					m_Parts.Add(GetNewLine(newLine) + name + " = " + GetQuoted(GetDebugValue(value), quotes));

				return (this);
			}

			public override string ToString()
			{
				// Example: name "Command" with parts "x" and "y = 1" gives "[Command: x :: y =
				// 1]"; with no parts it gives "[Command]".
				return ("[" + m_Name + (m_Parts.Count != 0 ? ": " + String.Join(" :: ", m_Parts) :String.Empty) + "]");
			}

			private string GetNewLine(bool newLine)
			{
				return (newLine ? Environment.NewLine : String.Empty);
			}

			private string GetQuoted(string value, bool quotes)
			{
				return (quotes ? "\"" + value + "\"" : value);
			}

			private string GetDebugValue(object value)
			{
				var method = (value?
					.GetType()
					.GetMethod(DebuggerDisplayMethodName, BindingFlags.NonPublic | BindingFlags.Instance));

				// If the found method returns null, ToString is used instead; a null value becomes
				// the empty string.
				return ((string)method?.Invoke(value, null) ?? (value?.ToString() ?? String.Empty));
			}

			private string GetDebuggerDisplay()
			{
				return (DebuggerDisplayHelper.GetDebugName(this));
			}

			#region Operators

			public static implicit operator string(Ctor instance)
			{
				return (instance?.ToString());
			}
			#endregion

			/// <summary>
			/// GetDebugValue looks up this method name on every appended value.
			/// </summary>
			public static string DebuggerDisplayMethodName = "GetDebuggerDisplay";
		}
	}
}
