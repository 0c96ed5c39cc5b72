/*
 * Exception that records a parameter's name and rejected value and keeps both through
 * ISerializable serialization. The public constructor builds a message such as "The parameter 'x'
 * can't have the specified value (null)." and forwards it to the protected constructor, which
 * validates the name and stores both fields.
 */
using System;
using System.Runtime.Serialization;

namespace BaseFramework.Exceptions
{
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public class ParameterException : Exception, ISerializable
	{
		private readonly string m_ParameterName;
		private readonly object m_Value;

		public string ParameterName
		{
			get { return (m_ParameterName); }
		}

		public object Value
		{
			get { return (m_Value); }
		}

		#region Constructor

		public ParameterException(string parameterName, object value, Exception innerException = null)
			: this(parameterName, value, String.Format("The parameter '{0}' can't have the specified value ({1}).", parameterName, (value ?? "null")), innerException)
		{
		}

		protected ParameterException(string parameterName, object value, string message, Exception innerException)
			: base(message, innerException)
		{
			// An empty name throws a new ParameterException whose own name is non-empty, so the
			// recursion stops after one level.
			if (String.IsNullOrEmpty(parameterName))
				throw new ParameterException(nameof(parameterName), parameterName);

			m_ParameterName = parameterName;
			m_Value = value;
		}

		protected ParameterException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (info == null)
				throw new ParameterException(nameof(info), info);

			// These keys must match the ones GetObjectData writes.
			m_ParameterName = info.GetString(nameof(ParameterName));
			m_Value = info.GetValue(nameof(Value), typeof(object));
		}
		#endregion

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ParameterException(nameof(info), info);

			// The base data is written first, so Exception's own fields are stored alongside the
			// two extra entries.
			base.GetObjectData(info, context);

			info.AddValue(nameof(ParameterName), m_ParameterName);
			info.AddValue(nameof(Value), m_Value, typeof(object));
		}

		private string GetDebuggerDisplay()
		{
			return (string.Format("{0}: {1} = {2} :: {3} = {4}", nameof(ParameterException), nameof(ParameterName), ParameterName, nameof(Value), (Value ?? "null")));
		}
	}
}
