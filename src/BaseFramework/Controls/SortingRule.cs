/*
 * Value type pairing a TEnum sort key with a SortingDirectionType. It validates every write and
 * provides ordering, equality and XML serialization through the public Sort and Direction
 * properties. Comparison orders by the key's underlying enum value first, then by direction.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Controls
{
    [Serializable]
    [XmlRoot("SortingRule")]
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public struct SortingRule<TEnum> : IEquatable<SortingRule<TEnum>>, IComparable, IComparable<SortingRule<TEnum>>
        where TEnum : struct, Enum
    {
        private TEnum m_Sort;
        [XmlElement("Sort")]
        public TEnum Sort
        {
            get => m_Sort;
            set
            {
                // The default TEnum value is accepted even if it is not a defined member, so a
                // default-initialized rule stays assignable; any other undefined value throws.
                if (!Object.Equals(value, default(TEnum)) && !Enum.IsDefined(typeof(TEnum), value))
                {
                    throw new PropertyAssignmentException(value, nameof(Sort));
                }
                m_Sort = value;
            }
        }

        private SortingDirectionType m_Direction;
        [XmlElement("Direction")]
        public SortingDirectionType Direction
        {
            get => m_Direction;
            set
            {
                // Unlike Sort, there is no exemption here: only Ascending and Descending pass.
                if (!Enum.IsDefined(typeof(SortingDirectionType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(Direction));
                }
                m_Direction = value;
            }
        }

        /// <summary>
        /// Applies the same checks as the property setters but throws ParameterException instead.
        /// </summary>
        public SortingRule(TEnum sort, SortingDirectionType direction = SortingDirectionType.Ascending)
        {
            if (!Object.Equals(sort, default(TEnum)) && !Enum.IsDefined(typeof(TEnum), sort))
            {
                throw new ParameterException(nameof(sort), sort);
            }
            if (!Enum.IsDefined(typeof(SortingDirectionType), direction))
            {
                throw new ParameterException(nameof(direction), direction);
            }
            m_Sort = sort;
            m_Direction = direction;
        }

        public void Deconstruct(out TEnum sort, out SortingDirectionType direction)
        {
            sort = m_Sort;
            direction = m_Direction;
        }

        /// <summary>
        /// Anything that is not a SortingRule&lt;TEnum&gt;, including null, throws
        /// ParameterException instead of being ordered.
        /// </summary>
        public Int32 CompareTo(Object instance)
        {
            SortingRule<TEnum> lvalue;
            if (instance is SortingRule<TEnum> orule)
            {
                lvalue = orule;
            }
            else
            {
                throw new ParameterException(nameof(instance), instance);
            }
            return CompareTo(lvalue);
        }
        /// <summary>
        /// Example, with members A = 0 and B = 1: (A, Descending) against (B, Ascending) is
        /// negative because A comes first; (A, Descending) against (A, Ascending) is positive
        /// because Descending is 1.
        /// </summary>
        public Int32 CompareTo(SortingRule<TEnum> instance)
        {
            int result = m_Sort.CompareTo(instance.m_Sort);
            if (result == 0)
            {
                result = m_Direction.CompareTo(instance.m_Direction);
            }
            return result;
        }

        public override Boolean Equals(Object instance)
            => instance is SortingRule<TEnum> o && Equals(o);
        public Boolean Equals(SortingRule<TEnum> instance)
            => m_Sort.Equals(instance.m_Sort) && m_Direction.Equals(instance.m_Direction);
        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal rules hash alike.
        /// </summary>
        public override Int32 GetHashCode() => Hashing.Calc(m_Sort, m_Direction);

        public override String ToString() => $"{m_Sort} :: {m_Direction}";

        private String GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed(nameof(Sort), Sort)
                .AndNamed(nameof(Direction), Direction);
        }

        public static Boolean operator <(SortingRule<TEnum> origin, SortingRule<TEnum> target) => origin.CompareTo(target) < 0;
        public static Boolean operator >(SortingRule<TEnum> origin, SortingRule<TEnum> target) => origin.CompareTo(target) > 0;
        public static Boolean operator <=(SortingRule<TEnum> origin, SortingRule<TEnum> target) => origin.CompareTo(target) <= 0;
        public static Boolean operator >=(SortingRule<TEnum> origin, SortingRule<TEnum> target) => origin.CompareTo(target) >= 0;
        public static Boolean operator ==(SortingRule<TEnum> origin, SortingRule<TEnum> target) => origin.Equals(target);
        public static Boolean operator !=(SortingRule<TEnum> origin, SortingRule<TEnum> target) => !origin.Equals(target);
    }

    /// <summary>
    /// The values 0 and 1 line up with ListSortDirection's Ascending and Descending, which
    /// SortingRuleDataGrid relies on when it casts between them.
    /// </summary>
    public enum SortingDirectionType
    {
        Ascending = 0,
        Descending = 1,
    }
}
