using System;
using BaseFramework;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Scan
{
	/// <summary>
	/// Represents an Wi-Fi adapter description.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This values has a composite structure consisted of a globally unique ID (GUID) of the adapter and a short description.
	/// The latter is a string typically consisting of the adapter model and its sequence number.
	/// The actual GUID is unique and unchanged within a single Windows startup.
	/// The description associated with it becomes changed while a driver of the adapter is changed
	/// (like in VMWare environment).
	/// </para>
	/// <hr/>
	/// <para>
	/// Instances of this type are immutable.
	/// </para>
	/// </remarks>
	public struct AdapterDescription: IEquatable<AdapterDescription>
	{
		#region fields
		/// <summary>
		/// The <see cref="Guid"/> property storage.
		/// </summary>
		private readonly Guid m_Guid;

		/// <summary>
		/// The <see cref="Description"/> property storage.
		/// </summary>
		private readonly string? m_Description;
		#endregion

		#region properties
		/// <summary>
		/// Gets a globally unique ID (GUID) of the adapter.
		/// </summary>
		/// <value>Some <see cref="Guid"/> value.</value>
		public Guid Guid
		{
			get
			{
				return m_Guid;
			}
		}

		/// <summary>
		/// Gets a short description. Typically, consists of the adapter model and its sequence number.
		/// </summary>
		/// <value>Some <see cref="string"/> value.</value>
		public string Description
		{
			get
			{
				// Never returns null: a null description, including that of a default struct,
				// reads as an empty string.
				return m_Description ?? String.Empty;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AdapterDescription"/> class.
		/// </summary>
		/// <param name="guid">Some <see cref="Guid"/>.</param>
		/// <param name="description">Some <see cref="string"/>.</param>
		public AdapterDescription(Guid guid, string? description)
		{   
			m_Guid = guid;
			m_Description = description;
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/>, is equal to this instance.
		/// </summary>
		/// <param name="instance">Some <c>object</c>.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="Object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object? instance)
		{
			if (instance is AdapterDescription o) {
				return Equals(o);
			}
			return false;
		}

		/// <summary>
		/// Determines whether the specified <see cref="AdapterDescription"/>, is equal to this instance.
		/// </summary>
		/// <param name="instance">Some <c>object</c>.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="AdapterDescription"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(AdapterDescription instance)
		{    
			// Only the GUID counts for equality; two descriptions with the same GUID but different
			// text are equal, because the text can change with the driver.
			return m_Guid.Equals(instance.m_Guid);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{   
			// The hash uses only the GUID, to stay consistent with Equals.
			return Hashing.Calc(m_Guid);
		}

		/// <summary>
		/// Converts to a human-readable string.
		/// </summary>
		/// <returns>A string that represents this instance.</returns>
		public override string ToString()
		{   
			// The raw field is formatted here, so a null description shows as empty quotes.
			return String.Format("\"{0}\" ({1:D})", m_Description, m_Guid);
		}

		/// <summary>
		/// Compares two <see cref="AdapterDescription"/>s for equality.
		/// </summary>
		/// <param name="origin">A <see cref="AdapterDescription"/>.</param>
		/// <param name="target">A <see cref="AdapterDescription"/>.</param>
		/// <returns>Is <c>true</c> if the values of the operands are equal; otherwise, <c>false</c>.</returns>
		public static bool operator ==(AdapterDescription origin, AdapterDescription target)
		{   
			// Both operators use value equality on the GUID; a default struct with an empty GUID
			// equals any other with an empty GUID.
			return origin.Equals(target);
		}

		/// <summary>
		/// Compares two <see cref="AdapterDescription"/>s for inequality.
		/// </summary>
		/// <param name="origin">A <see cref="AdapterDescription"/>.</param>
		/// <param name="target">A <see cref="AdapterDescription"/>.</param>
		/// <returns>Is <c>true</c> if the values of the operands are unequal; otherwise, <c>false</c>.</returns>
		public static bool operator !=(AdapterDescription origin, AdapterDescription target)
		{   
			return !origin.Equals(target);
		}
	} // struct AdapterDescription
} // namespace LorlaTo.Core.Scan
