/*
 * Describes an antenna model: a name and vendor, horizontal and vertical pattern arrays, a gain,
 * and the router bands that currently use it. Assigning a pattern array stores a text key of its
 * values rounded to two decimals. The static comparers use those keys and the gain to decide
 * whether two antennas share a diagram, and add name and vendor for full identity. Project uses
 * these comparisons to merge duplicate antennas, and it fills and empties Holders as zones are
 * added or removed. MinPolarValue derives a plot floor from the largest pattern values.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Core.Data.Projects.Helpers;
using System;
using System.Linq;

namespace LorlaTo.Core.Data.Predictive
{
    public class Antenna : Notifying
    {
        #region Constants

        /// <summary>
        /// Upper bound for MinPolarValue: the floor it returns is never above -20, even for weak
        /// patterns.
        /// </summary>
        private const double DEFAULT_MIN_POLAR_VALUE = -20;

        #endregion Constants

        #region Fields

        private string m_Name;
        private string m_VendorName;
        private double[] m_Horizontal;
        /// <summary>
        /// Text key of Horizontal, rebuilt only when a different array is assigned; HasSameDiagram
        /// compares these keys rather than the arrays themselves.
        /// </summary>
        private string m_HorizontalHashCode;
        private double[] m_Vertical;
        private string m_VerticalHashCode;
        private double m_Gain;

        private int m_DirectionType;
        private bool m_IsDefault;

        /// <summary>
        /// Router bands that currently use this antenna; Project.UpdateAntennaStats adds and
        /// removes entries as zones come and go.
        /// </summary>
        private readonly NotifyingList<RouterBand> m_Holders;

        #endregion Fields

        #region Properties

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
                    RaisePropertyChangedEvent(nameof(Name));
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
                    RaisePropertyChangedEvent(nameof(VendorName));
                }
            }
        }

        /// <summary>
        /// Vendor name and model name separated by a space, or just the name when the vendor is
        /// null or empty.
        /// </summary>
        public string FullName
        {
            get
            {
                return
                    string.IsNullOrEmpty(m_VendorName)
                    ? m_Name
                    : m_VendorName + " " + m_Name;
            }
        }

        public double[] Horizontal
        {
            get
            {
                return m_Horizontal;
            }
            // Only a new array reference refreshes the key, so editing elements of the current
            // array in place leaves the old key behind.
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
            set
            {
                if (m_Vertical != value)
                {
                    m_Vertical = value;
                    m_VerticalHashCode = CreateHashCode(value);
                }
            }
        }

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

        /// <summary>
        /// Takes the largest value of each pattern, using 30 when a pattern is null, and turns each
        /// into the negative of the next multiple of ten above it. It then returns the lowest of
        /// those two values and -20. Example: maxima of 23.5 and 5 give -30 and -10, so the result
        /// is -30. An empty array makes Max throw.
        /// </summary>
        public double MinPolarValue
        {
            get
            {
                var horiz = (Vertical ?? new double[] { 30 }).Max();
                var horizRounded = GetRoundMinPolarValue(horiz);
                var vert = (Horizontal ?? new double[] { 30 }).Max();
                var vertRounder = GetRoundMinPolarValue(vert);

                return Math.Min(Math.Min(horizRounded, vertRounder), DEFAULT_MIN_POLAR_VALUE);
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

        public NotifyingList<RouterBand> Holders { get { return m_Holders; } }

        #endregion Properties

        #region Constructors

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

        /// <summary>
        /// Copies the patterns into new arrays along with their keys, but the copy's Holders list
        /// starts empty.
        /// </summary>
        public Antenna(Antenna prototype)
        {
            if (prototype == null)
                throw new ParameterException(nameof(prototype), prototype);

            m_Name = prototype.m_Name;
            m_VendorName = prototype.m_VendorName;
            m_Horizontal = (double[])prototype.m_Horizontal?.Clone();
            m_HorizontalHashCode = prototype.m_HorizontalHashCode;
            m_Vertical = (double[])prototype.m_Vertical?.Clone();
            m_VerticalHashCode = prototype.m_VerticalHashCode;
            m_Gain = prototype.m_Gain;
            m_DirectionType = prototype.m_DirectionType;
            m_IsDefault = prototype.m_IsDefault;
            m_Holders = new NotifyingList<RouterBand>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// An exact multiple of ten steps a full decade up: 30 and 31 both give -40, and 29 gives
        /// -30.
        /// </summary>
        private double GetRoundMinPolarValue(double maxValue)
        {
            var ret = (maxValue % 10 == 0)
                ? maxValue + 10
                : Math.Ceiling(maxValue / 10) * 10;

            return -ret;
        }

        /// <summary>
        /// Formats each value with up to two decimals in the current culture and joins the results
        /// with '|'. So 1.234 and 1.2349 both become 1.23 and compare equal. A null pattern gives
        /// an empty string, which matches any other null pattern.
        /// </summary>
        private string CreateHashCode(double[] values)
        {
            if (values == null)
            {
                return string.Empty;
            }

            return string.Join("|", values.Select(o => o.ToString("#0.##")));
        }

        /// <summary>
        /// Full identity needs ordinal equality of name and vendor plus the same diagram; if either
        /// argument is null the result is false.
        /// </summary>
        public static bool IsSame(Antenna origin, Antenna target)
        {
            return origin != null && target != null &&
                string.Equals(origin.Name, target.Name) &&
                string.Equals(origin.VendorName, target.VendorName) &&
                HasSameDiagram(origin, target);
        }

        /// <summary>
        /// Compares the cached pattern keys and the gain; object.Equals boxes the doubles, so two
        /// NaN gains count as equal.
        /// </summary>
        public static bool HasSameDiagram(Antenna origin, Antenna target)
        {
            return origin != null && target != null &&
                string.Equals(origin.m_HorizontalHashCode, target.m_HorizontalHashCode) &&
                string.Equals(origin.m_VerticalHashCode, target.m_VerticalHashCode) &&
                object.Equals(origin.m_Gain, target.m_Gain);
        }


        #endregion Methods
    }
}
