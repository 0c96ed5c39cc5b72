/*
 * Models an antenna as a name and vendor, horizontal and vertical pattern arrays, a gain, a
 * direction type, a default flag and a list of router bands that hold it. Assigning either pattern
 * array recomputes a cached text key from its values. The static comparers use those keys and the
 * gain to decide whether two antennas share a diagram. MinPolarValue derives a rounded lower plot
 * bound from the pattern maxima.
 */
using System;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Data.Planning
{
	public class Antenna : Notifying
	{
		/// <summary>
		/// Upper cap for MinPolarValue: the result is never above -20, whatever the pattern maxima
		/// are.
		/// </summary>
		private const double DEFAULT_MIN_POLAR_VALUE = -20.0;

		private string m_Name;
		private string m_VendorName;

		private double[] m_Horizontal;
		/// <summary>
		/// Kept in step with m_Horizontal by the property setter; a null array gives an empty key.
		/// </summary>
		private string m_HorizontalHashCode;

		private double[] m_Vertical;
		private string m_VerticalHashCode;

		private double m_Gain;

		private int m_DirectionType;

		private bool m_IsDefault;

		private readonly NotifyingList<RouterBand> m_Holders;

		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				if (m_Name != value)
				{
					m_Name = value;
					RaisePropertyChangedEvent("Name");
				}
			}
		}

		public string VendorName
		{
			get
			{
				return m_VendorName;
			}
			set
			{
				if (m_VendorName != value)
				{
					m_VendorName = value;
					RaisePropertyChangedEvent("VendorName");
				}
			}
		}

		/// <summary>
		/// Vendor and name are joined by one space, so "V" and "N" give "V N"; with an empty or
		/// null vendor only the name is returned.
		/// </summary>
		public string FullName
		{
			get
			{
				if (!string.IsNullOrEmpty(m_VendorName))
				{
					return m_VendorName + " " + m_Name;
				}

				return m_Name;
			}
		}

		public double[] Horizontal
		{
			get
			{
				return m_Horizontal;
			}
			// The key is recomputed only when a different array instance is assigned. Changing
			// elements of the current array in place keeps the old key, so diagram comparisons do
			// not see that change.
			set
			{
				if (m_Horizontal != value)
				{
					m_Horizontal = value;
					m_HorizontalHashCode = CreateHashCode(value);
				}
			}
		}

		public double[] Vertical
		{
			get
			{
				return m_Vertical;
			}
			// Same reference rule as Horizontal.
			set
			{
				if (m_Vertical != value)
				{
					m_Vertical = value;
					m_VerticalHashCode = CreateHashCode(value);
				}
			}
		}

		/// <summary>
		/// Gain and the plain properties below raise no change event, unlike Name and VendorName.
		/// </summary>
		public double Gain
		{
			get
			{
				return m_Gain;
			}
			set
			{
				m_Gain = value;
			}
		}

		public double MinPolarValue
		{
			get
			{
				// A missing pattern counts as a maximum of 30, which rounds to -40. Example: a
				// vertical max of 25 gives -30 and a null horizontal gives -40, so Min(-30, -40,
				// -20) returns -40.
				var verticalMax = Vertical?.Max() ?? 30.0;
				var verticalMinPolarValue = GetRoundMinPolarValue(verticalMax);

				var horizontalMax = Horizontal?.Max() ?? 30.0;
				var horizontalMinPolarValue = GetRoundMinPolarValue(horizontalMax);

				return System.Math.Min(System.Math.Min(verticalMinPolarValue, horizontalMinPolarValue), DEFAULT_MIN_POLAR_VALUE);
			}
		}

		public int DirectionType
		{
			get
			{
				return m_DirectionType;
			}
			set
			{
				m_DirectionType = value;
			}
		}

		public bool IsDefault
		{
			get
			{
				return m_IsDefault;
			}
			set
			{
				m_IsDefault = value;
			}
		}

		public NotifyingList<RouterBand> Holders
		{
			get
			{
				return m_Holders;
			}
		}

		/// <summary>
		/// Starts with null patterns and empty keys, so two fresh antennas with equal gain compare
		/// as the same diagram.
		/// </summary>
		public Antenna()
		{
			m_Name = string.Empty;
			m_VendorName = string.Empty;

			m_Horizontal = null;
			m_HorizontalHashCode = string.Empty;

			m_Vertical = null;
			m_VerticalHashCode = string.Empty;

			m_Gain = 0;

			m_DirectionType = 0;

			m_IsDefault = false;

			m_Holders = new NotifyingList<RouterBand>();
		}

		/// <exception cref="BaseFramework.Exceptions.ParameterException"> at least a parameter is not valid </exception>
		public Antenna(Antenna prototype)
		{
			if (prototype == null)
			{
				throw new ParameterException("prototype", prototype, null);
			}

			m_Name = prototype.m_Name;
			m_VendorName = prototype.m_VendorName;

			// Pattern arrays are cloned, so later edits to the prototype's arrays do not reach the
			// copy; the cached keys are carried over unchanged.
			m_Horizontal = (double[])prototype.m_Horizontal.Clone();
			m_HorizontalHashCode = prototype.m_HorizontalHashCode;

			m_Vertical = (double[])prototype.m_Vertical.Clone();
			m_VerticalHashCode = prototype.m_VerticalHashCode;

			m_Gain = prototype.m_Gain;

			m_DirectionType = prototype.m_DirectionType;

			m_IsDefault = prototype.m_IsDefault;

			// The copy starts with no holders.
			m_Holders = new NotifyingList<RouterBand>();
		}

		/// <summary>
		/// Negates the maximum and rounds it down to the next multiple of ten, going one full step
		/// lower when it is already a multiple: 25 gives -30, 30 gives -40.
		/// </summary>
		private double GetRoundMinPolarValue(double maxValue)
		{
			if (maxValue % 10 == 0)
				return -(maxValue + 10);
			else
				return -(Math.Ceiling(maxValue / 10) * 10);
		}

		/// <summary>
		/// Formats each value with at most two decimals in the current culture and joins them with
		/// '|', so {1.234, 5} gives "1.23|5". Values that are equal after this rounding give equal
		/// keys, and null and an empty array both give an empty string.
		/// </summary>
		private string CreateHashCode(double[] values)
		{
			if (values == null)
				return string.Empty;
			return string.Join("|", values.Select(o => o.ToString("#0.##")));
		}

		/// <summary>
		/// True only for two non-null antennas whose name and vendor are ordinal-equal and whose
		/// diagrams match.
		/// </summary>
		public static bool IsSame(Antenna origin, Antenna target)
		{
			return origin is not null && target is not null 
				&& String.Equals(origin.Name, target.Name) 
				&& String.Equals(origin.VendorName, target.VendorName) 
				&& HasSameDiagram(origin, target);
		}

		/// <summary>
		/// Compares the cached pattern keys rather than the arrays, plus exact gain equality.
		/// </summary>
		public static bool HasSameDiagram(Antenna origin, Antenna target)
		{
			return origin is not null && target is not null
				&& String.Equals(origin.m_HorizontalHashCode, target.m_HorizontalHashCode)
				&& String.Equals(origin.m_VerticalHashCode, target.m_VerticalHashCode)
				&& Object.Equals(origin.m_Gain, target.m_Gain);
		}
	}
}
