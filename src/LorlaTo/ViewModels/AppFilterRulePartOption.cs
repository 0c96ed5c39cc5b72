using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using System;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// AppFilterRulePartOption.
	/// </summary>
	public class AppFilterRulePartOption : ViewModel, IEquatable<AppFilterRulePartOption>
	{
		#region Members

		/// <summary>
		/// m_Name.
		/// </summary>
		private readonly string m_Name;

		/// <summary>
		/// m_Description.
		/// </summary>
		private readonly string m_Description;

		/// <summary>
		/// m_Value.
		/// </summary>
		private readonly object m_Value;

		/// <summary>
		/// m_IsEnabled.
		/// </summary>
		private bool m_IsEnabled;

		#endregion Members

		#region Calculated Properties

		/// <summary>
		/// Name - string - field m_Name.
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		/// <summary>
		/// Description - string - field m_Description.
		/// </summary>
		public string Description
		{
			get
			{
				return m_Description;
			}
		}

		/// <summary>
		/// Value - object - field m_Value.
		/// </summary>
		public object Value
		{
			get
			{
				return m_Value;
			}
		}

		/// <summary>
		/// IsEnabled - bool - field m_IsEnabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return m_IsEnabled;
			}
			set
			{
				if (!m_IsEnabled.Equals(value))
				{
					m_IsEnabled = value;
					RaisePropertyChangedEvent("IsEnabled");
				}
			}
		}

		#endregion Calculated Properties

		#region Constructor | Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">name</param>
		/// <param name="value">value</param>
		/// <param name="description">description</param>
		public AppFilterRulePartOption(string name, object value = null, string description = null)
		{
			if (name == null) throw new ParameterException("name", name);

			m_Name = name;
			// Description and value may be null; only the name is required.
			m_Description = description;
			m_Value = value;

			m_IsEnabled = false;
		}

		#endregion Constructor | Destructor

		#region Methods

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="instance">instance</param>
		/// <returns>Result</returns>
		public override bool Equals(object instance)
		{
			AppFilterRulePartOption other = instance as AppFilterRulePartOption;
			// The selected state is part of equality, so the same option compares unequal once it
			// is selected or deselected; the part comparison relies on this only between options
			// that are both selected.
			bool result = other != null &&
				m_Name.Equals(other.m_Name) &&
				object.Equals(m_Value, other.m_Value) &&
				m_IsEnabled.Equals(other.m_IsEnabled);
			return result;
		}

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="instance">instance</param>
		/// <returns>Result</returns>
		public bool Equals(AppFilterRulePartOption instance)
		{
			return Equals(instance as object);
		}

		/// <summary>
		/// GetHashCode.
		/// </summary>
		/// <returns>Result</returns>
		public override int GetHashCode()
		{
			// Uses the same three fields as Equals, so the hash changes whenever IsEnabled
			// changes; do not keep options in hashed collections across a selection change.
			int result = Hashing.Calc(m_Name, m_Value, m_IsEnabled);
			return result;
		}

		/// <summary>
		/// ToString.
		/// </summary>
		/// <returns>Result</returns>
		public override string ToString()
		{
			string result = DebuggerDisplayHelper.GetDebugName(this)
				.And(m_Name, false, true)
				.And(m_IsEnabled, false, true);
			return result;
		}

		#endregion Methods
	}
}
