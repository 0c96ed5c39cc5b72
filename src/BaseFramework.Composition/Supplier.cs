/*
 * Holds one way of producing an implementation type: a callback, a list of constructor parameters,
 * or an already built object, each chosen by a separate constructor. It also records whether the
 * produced object is shared. The shared object can be stored once through the SharedInstance
 * setter or supplied up front by the object constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Composition
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    internal sealed class Supplier
    {
        private readonly Type                  m_Implementation;
        /// <summary>
        /// Null unless the callback constructor was used; in that case the parameter list is empty.
        /// </summary>
        private readonly Composer.Callback     m_Callback;
        private readonly List<CtorParameter>   m_CtorParameters;
        private readonly bool                  m_IsInstanceShared;
        private          object                m_SharedInstance;

        public Type Implementation
        {
            get => m_Implementation;
        }

        public Composer.Callback Callback
        {
            get => m_Callback;
        }

        public ReadOnlyCollection<CtorParameter> CtorParameters
        {
            get => m_CtorParameters.AsReadOnly();
        }

        public bool IsInstanceShared
        {
            get => m_IsInstanceShared;
        }

        public object SharedInstance
        {
            get => m_SharedInstance;
            // The value's runtime type must equal Implementation exactly, so a subclass instance
            // is rejected. Only one assignment is accepted; a second one throws a StateException.
            set
            {
                if(value == null || !m_Implementation.Equals(value.GetType()))
                {
                    throw new PropertyAssignmentException(value);
                }

                // The object constructor already sets the field, so a supplier built from an
                // instance throws here on any assignment.
                if(m_SharedInstance != null)
                {
                    throw new StateException("The shared instance already exists.");
                }

                m_SharedInstance = value;
            }
        }

        /// <summary>
        /// Stores the shared flag as given and leaves the shared object null until the setter
        /// assigns it.
        /// </summary>
        public Supplier(Type implementation, Composer.Callback callback, bool shared)
        {
            if(implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }

            if(callback == null)
            {
                throw new ParameterException(nameof(callback), callback);
            }

            m_Implementation   = implementation;
            m_Callback         = callback;
            m_CtorParameters   = new(capacity : 0);
            m_IsInstanceShared = shared;
            m_SharedInstance   = null;
        }

        public Supplier(Type implementation, IEnumerable<CtorParameter> parameters, bool shared)
        {
            if(implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }

            if(parameters == null)
            {
                throw new ParameterException(nameof(parameters), parameters);
            }

            m_Implementation   = implementation;
            m_Callback         = null;
            // Copies the sequence into a new list, so later changes to the caller's collection do
            // not reach this supplier.
            m_CtorParameters   = new(parameters);
            m_IsInstanceShared = shared;
            m_SharedInstance   = null;
        }

        /// <summary>
        /// Takes the implementation type from the object's runtime type and always marks it shared,
        /// with no callback and no constructor parameters.
        /// </summary>
        public Supplier(object instance)
        {
            if(instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }

            m_Implementation   = instance.GetType();
            m_Callback         = null;
            m_CtorParameters   = new(capacity : 0);
            m_IsInstanceShared = true;
            m_SharedInstance   = instance;
        }

        private string GetDebuggerDisplay()
        => this.GetDebugName()
               .AndNamed(nameof(Implementation),       m_Implementation.FullName)
               .AndNamed(nameof(IsInstanceShared),     m_IsInstanceShared)
               .And(has: m_Callback        != null,    name: "has callback")
               .And(has: true,                         name: $"{m_CtorParameters.Count} ctor parameter(s)");
    }
}
