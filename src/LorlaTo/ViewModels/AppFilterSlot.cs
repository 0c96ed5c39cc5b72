/*
 * Links a rule to one of its parts and stands for one selected criterion of that rule. The slot
 * does not enable its initial part; the rule does that when the slot enters its Slots collection.
 * Switching to another part through Part or ChangePartCommand disables the old part, which clears
 * its selection, and enables the new one. Equality and hashing depend only on the part.
 */
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using System;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// AppFilterSlot.
	/// </summary>
	public class AppFilterSlot : ViewModel, IEquatable<AppFilterSlot>
	{
		#region Members

		/// <summary>
		/// m_Parent.
		/// </summary>
		private readonly AppFilterRule m_Parent;

		/// <summary>
		/// m_Part.
		/// </summary>
		private AppFilterRulePart m_Part;

		#endregion Members

		#region Calculated Properties

		/// <summary>
		/// Parent - AppFilterRule - {field m_Parent}.
		/// </summary>
		public AppFilterRule Parent
		{
			get
			{
				return m_Parent;
			}
		}

		/// <summary>
		/// Part - AppFilterRulePart - field m_Part.
		/// </summary>
		public AppFilterRulePart Part
		{
			get
			{
				return m_Part;
			}
			set
			{
				if (value == null) throw new PropertyAssignmentException(value, "Part");

				// Compared by reference, not by the part's value-based Equals.
				if (!ReferenceEquals(m_Part, value))
				{
					// The old part is disabled first, clearing its options. The rule's Slots
					// collection does not change here, so the rule learns of the swap only through
					// the parts' IsEnabled and Value notifications.
					m_Part.IsEnabled = false;

					m_Part = value;
					m_Part.IsEnabled = true;

					RaisePropertyChangedEvent("Part");
				}
			}
		}

		/// <summary>
		/// ChangePartCommand - ICommand.
		/// </summary>
		public ICommand ChangePartCommand
		{
			get
			{
				ICommand result = Cmd.Create<AppFilterRulePart>(
					part =>
					{
						if (part == null) throw new ParameterException("part", part);

						Part = part;
					},
					part =>
					{
						// Allowed for any part no slot uses yet, or for a part equal to the one
						// this slot already holds.
						return
							part != null && (
							!part.IsEnabled ||
							part.Equals(m_Part));
					});
				return result;
			}
		}

		#endregion Calculated Properties

		#region Constructor | Destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent">parent</param>
		/// <param name="part">part</param>
		public AppFilterSlot(AppFilterRule parent, AppFilterRulePart part)
		{
			if (parent == null) throw new ParameterException("parent", parent);
			if (part == null) throw new ParameterException("part", part);

			m_Parent = parent;
			// The part is not enabled here; AppFilterRule enables it when the slot is added to its
			// Slots.
			m_Part = part;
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
			AppFilterSlot other = instance as AppFilterSlot;
			// The parent rule is not compared, so slots of different rules with equal parts are
			// equal, which AppFilterRule.Equals relies on.
			bool result = other != null &&
				m_Part.Equals(other.m_Part);
			return result;
		}

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="instance">instance</param>
		/// <returns>Result</returns>
		public bool Equals(AppFilterSlot instance)
		{
			return Equals(instance as object);
		}

		/// <summary>
		/// GetHashCode.
		/// </summary>
		/// <returns>Result</returns>
		public override int GetHashCode()
		{
			int result = Hashing.Calc(m_Part);
			return result;
		}

		/// <summary>
		/// ToString.
		/// </summary>
		/// <returns>Result</returns>
		public override string ToString()
		{
			string result = DebuggerDisplayHelper.GetDebugName(this)
				.And(m_Part, false, true);
			return result;
		}

		#endregion Methods
	}
}
