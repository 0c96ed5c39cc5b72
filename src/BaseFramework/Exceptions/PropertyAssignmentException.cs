/*
 * Exception for a value that a property cannot accept; it stores the property name and the value
 * and keeps both through serialization. CallerMemberName fills in the calling member's name when
 * the caller omits it, so when it is thrown from a setter it names that property. Example: value 5
 * from the Age setter gives "The value (5) can't be assigned to the property 'Age'."
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace BaseFramework.Exceptions
{
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public class PropertyAssignmentException : Exception, ISerializable
	{
		private readonly string m_PropertyName;
		private readonly object m_Value;

		public string PropertyName
		{
			get { return (m_PropertyName); }
		}

		public object Value
		{
			get { return (m_Value); }
		}

		#region Constructor

		/// <summary>
		/// The public constructors take the value first and the name last, while the protected one
		/// takes the name first.
		/// </summary>
		public PropertyAssignmentException(object value, [CallerMemberName] string propertyName = "PropertyName")
			: this(value, null, propertyName)
		{
		}

		public PropertyAssignmentException(object value, Exception innerException, [CallerMemberName] string propertyName = "PropertyName")
			: this(propertyName, value, String.Format("The value ({0}) can't be assigned to the property '{1}'.", (value ?? "null"), propertyName), innerException)
		{
		}

		protected PropertyAssignmentException(string propertyName, object value, string message, Exception innerException)
			: base(message, innerException)
		{
			// Passing an empty name explicitly throws a ParameterException instead.
			if (String.IsNullOrEmpty(propertyName))
				throw new ParameterException(nameof(propertyName), propertyName);

			m_PropertyName = propertyName;
			m_Value = value;
		}

		protected PropertyAssignmentException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (info == null)
				throw new ParameterException(nameof(info), info);

			// These keys match the ones GetObjectData writes.
			m_PropertyName = info.GetString(nameof(PropertyName));
			m_Value = info.GetValue(nameof(Value), typeof(object));
		}
		#endregion

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ParameterException(nameof(info), info);

			base.GetObjectData(info, context);

			info.AddValue(nameof(PropertyName), m_PropertyName);
			info.AddValue(nameof(Value), m_Value, typeof(object));
		}

		private string GetDebuggerDisplay()
		{
			// Example: "PropertyAssignmentException: PropertyName = Age :: Value = 5".
			return (string.Format("{0}: {1} = {2} :: {3} = {4}", nameof(PropertyAssignmentException), nameof(PropertyName), PropertyName, nameof(Value), (Value ?? "null")));
		}
	}
}
