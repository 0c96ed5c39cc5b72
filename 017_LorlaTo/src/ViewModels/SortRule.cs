using System;
using System.Runtime.CompilerServices;
using PropertyAssignmentException = BaseFramework.Core.Exceptions.PropertyAssignmentException;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Data class that stores columns sorting information.
	/// </summary>
	/// <typeparam name="TEnum">The sorting column's type.</typeparam>
	public class SortRule<TEnum> : BaseFramework.ViewModels.ViewModel where TEnum : Enum
	{
		/// <summary>
		/// The type of sorting column.
		/// </summary>
		private TEnum m_SortType;

		/// <summary>
		/// The sorting direction type.
		/// </summary>
		private SortDirectionType m_SortDirectionType;

		/// <summary>
		/// Gets or sets the type of sorting column.
		/// </summary>
		public TEnum SortType
		{
			get => m_SortType;
			set
			{
				// Rejects values outside the enum's declared members, such as casts from arbitrary
				// integers; combined flag values count as undefined too.
				if (!Enum.IsDefined(typeof(TEnum), value))
					throw new PropertyAssignmentException(value, nameof(SortType));

				// Property change is raised only on a real change, so reassigning the same column
				// causes no re-sort.
				if (!object.Equals(m_SortType, value))
				{
					m_SortType = value;
					RaisePropertyChangedEvent(nameof(SortType));
				}
			}
		}

		/// <summary>
		/// Gets or sets the sorting direction type.
		/// </summary>
		public SortDirectionType SortDirectionType
		{
			get => m_SortDirectionType;
			set
			{
				if (!Enum.IsDefined(typeof(SortDirectionType), value))
					throw new PropertyAssignmentException(value, nameof(SortDirectionType));

				if (!object.Equals(m_SortDirectionType, value))
				{
					m_SortDirectionType = value;
					RaisePropertyChangedEvent(nameof(SortDirectionType));
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SortRule{TEnum}"/> class.
		/// </summary>
		public SortRule()
		{
			// default(TEnum) is the zero member and may not be a defined value of TEnum, so this
			// constructor can skip the check the setter enforces.
			m_SortType = default(TEnum);
			m_SortDirectionType = SortDirectionType.Ascending;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SortRule{TEnum}"/> class.
		/// </summary>
		public SortRule(TEnum type, SortDirectionType direction)
		{
			// The same validation as the setters, applied before any field is assigned so a failed
			// call leaves nothing half built.
			if (!Enum.IsDefined(typeof(TEnum), type))
				throw new BaseFramework.Core.Exceptions.ParameterException(nameof(type), type);
			if (!Enum.IsDefined(typeof(SortDirectionType), direction))
				throw new BaseFramework.Core.Exceptions.ParameterException(nameof(direction), direction);

			m_SortType = type;
			m_SortDirectionType = direction;
		}

		/// <summary>
		/// Returns a string representation of the <see cref="SortRule{TEnum}"/> class.
		/// </summary>
		/// <returns>Formatted string.</returns>
		public override string ToString()
		{
			return string.Format("{0}: {1} :: {2}", nameof(SortRule<TEnum>), m_SortType, m_SortDirectionType);
		}
	}
}
