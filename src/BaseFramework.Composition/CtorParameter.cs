using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Composition
{
    /// <summary>
    /// An immutable description of how a constructor argument is resolved: its contract, whether
    /// all matching suppliers are wanted, and whether one is required. The Composer matches
    /// constructors by the order of these parameters.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct CtorParameter : IEquatable<CtorParameter>
    {
        private readonly Contract m_Contract;

        private readonly bool m_IsPlural;
        private readonly bool m_IsRequired;

        /// <summary>
        /// Gets the contract of objects to use to replace a constructor parameter.
        /// </summary>
        public Contract Contract { get => m_Contract; }

        /// <summary>
        /// Gets a value indicating whether multiple objects shall be obtained for this contract.
        /// </summary>
        public bool IsPlural { get => m_IsPlural; }

        /// <summary>
        /// Gets a value indicating whether an instance of the contract must be provided. It throws an exception when required, but not available.
        /// </summary>
        public bool IsRequired { get => m_IsRequired; }

        /// <summary>
        /// Initializes a new instance of the CtorParameter structure.
        /// </summary>
        /// <param name="contract">The contract of objects to use to replace a constructor parameter.</param>
        /// <param name="multi"> A value indicating whether multiple objects shall be obtained for this contract.</param>
        /// <param name="required">A value indicating whether an instance of the contract must be provided. It throws an exception when required, but not available.</param>
        /// <exception cref="ParameterException">Thrown when both plural and required parameters are set to <c>true</c>.</exception>	
        public CtorParameter(Contract contract, bool multi, bool required)
        {
            // A plural parameter gets all matches and never fails when there are none, so
            // requiring it would have no meaning and the combination is rejected.
            if (multi && required)
            {
                throw new ParameterException(nameof(required), required);
            }
            m_Contract = contract;
            m_IsPlural = multi;
            m_IsRequired = required;
        }

        /// <summary>
        /// Determines whether an instance of this structure is equal to the given instance.
        /// </summary>
        /// <param name="instance">An object instance.</param>
        /// <returns><c>true</c> when the parameters are considered equal; otherwise, <c>false</c>.</returns>
        public override bool Equals(object instance)
        {
            if (instance is CtorParameter)
            {
                var value = (CtorParameter)instance;
                return Equals(value);
            }
            return false;
        }

        /// <summary>
        /// Determines whether an instance of this structure is equal to the given instance.
        /// </summary>
        /// <param name="instance">An instance.</param>
        /// <returns><c>true</c> when the parameters are considered equal; otherwise, <c>false</c>.</returns>
        public bool Equals(CtorParameter instance)
        {
            // Values are compared field by field, with the contract compared through its own
            // Equals. Two parameters that are equal always yield the same hash code below, since
            // the same three fields are hashed.
            return Object.Equals(m_Contract, instance.m_Contract) && Object.Equals(m_IsPlural, instance.IsPlural) && Object.Equals(m_IsRequired, instance.m_IsRequired);
        }

        /// <summary>
        /// Gets the hashcode for this object.
        /// </summary>
        /// <returns>The hashcode for this object.</returns>
        public override int GetHashCode()
        {
            return Hashing.Calc(m_Contract, m_IsPlural, m_IsRequired);
        }

        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed(nameof(Contract), m_Contract)
                .AndNamed(nameof(IsPlural), m_IsPlural)
                .AndNamed(nameof(IsRequired), m_IsRequired);
        }

        /// <summary>
        /// Defined so that == agrees with Equals. Without it, == would not compile for this struct.
        /// </summary>
        public static bool operator ==(CtorParameter origin, CtorParameter target)
        {
            return origin.Equals(target);
        }

        public static bool operator !=(CtorParameter origin, CtorParameter target)
        {
            return !origin.Equals(target);
        }
    }
}
