/*
 * Builds the registration of an implementation type that the composer constructs. The registration
 * holds the contracts the type is exposed under and an ordered list of constructor parameter
 * descriptions. The For overloads check each contract's declaration against the implementation
 * type and reject duplicates, while the ctor parameter methods append descriptions in call order
 * without either check. ObjectCtorParameter also wraps a fixed argument in an ObjectSupplier under
 * a unique tagged contract, and Register hands those wrappers to the composer before this builder
 * itself. Every builder method returns this, so calls chain.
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
    public sealed class TypeSupplier
    {
        /// <summary>
        /// The composer given at construction; ObjectSuppliers created here share it, and Register
        /// hands everything to it.
        /// </summary>
        private readonly Composer           m_Composer;
        private readonly Type               m_Implementation;
        /// <summary>
        /// Constructor parameter descriptions in the order added. Duplicates are kept, so adding
        /// the same contract twice yields two entries.
        /// </summary>
        private readonly List<CtorParameter> m_CtorParameters;
        private readonly bool                m_IsInstanceShared;

        private readonly List<Contract>       m_Contracts;
        /// <summary>
        /// ObjectSuppliers that ObjectCtorParameter creates for non-null arguments; Register
        /// registers them ahead of this builder.
        /// </summary>
        private readonly List<ObjectSupplier> m_CtorParameterSuppliers;

        public Type Implementation
        {
            get => m_Implementation;
        }

        /// <summary>
        /// Read-only view over the live list, so it reflects later additions.
        /// </summary>
        public ReadOnlyCollection<CtorParameter> CtorParameters
        {
            get => m_CtorParameters.AsReadOnly();
        }

        public bool IsInstanceShared
        {
            get => m_IsInstanceShared;
        }

        public ReadOnlyCollection<Contract> Contracts
        {
            get => m_Contracts.AsReadOnly();
        }

        public TypeSupplier(Composer composer, Type implementation, bool shared)
        {
            if(composer == null)
            {
                throw new ParameterException(nameof(composer), composer);
            }

            if(implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }

            m_Composer          = composer;
            m_Implementation    = implementation;
            m_CtorParameters    = new(capacity : 5);
            m_IsInstanceShared  = shared;
            m_Contracts         = new(capacity : 5);
            m_CtorParameterSuppliers = new(capacity : 5);
        }

        public TypeSupplier For<TDeclaration>()
        => For(typeof(TDeclaration));
        
        /// <summary>
        /// Checks assignability against the implementation type itself, not an instance. With
        /// implementation List&lt;int&gt;, For&lt;IList&lt;int&gt;&gt;() passes and
        /// For&lt;string&gt;() throws, and an identical second call throws as a duplicate.
        /// </summary>
        public TypeSupplier For(Type declaration)
        {
            if(declaration == null || !declaration.IsAssignableFrom(m_Implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            Contract contract = new(declaration);

            if(m_Contracts.Contains(contract))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            m_Contracts.Add(contract);

            return this;
        }

        public TypeSupplier For<TDeclaration>(string tag)
        => For(typeof(TDeclaration), tag);

        public TypeSupplier For(Type declaration, string tag)
        {
            if(declaration == null || !declaration.IsAssignableFrom(m_Implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            if(tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }

            // The tagged contract differs from the untagged one for the same type, so both may be
            // added.
            Contract contract = new(declaration, tag);

            if(m_Contracts.Contains(contract))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            m_Contracts.Add(contract);

            return this;
        }

        public TypeSupplier For(Contract contract)
        {
            // Incompatible and duplicate contracts raise the same exception.
            if(!contract.Declaration.IsAssignableFrom(m_Implementation) || m_Contracts.Contains(contract))
            {
                throw new ParameterException(nameof(contract), contract);
            }

            m_Contracts.Add(contract);

            return this;
        }

        public TypeSupplier TypeCtorParameterOne<TDeclaration>(bool required = true)
        => TypeCtorParameterOne(typeof(TDeclaration), required);

        public TypeSupplier TypeCtorParameterOne(Type declaration, bool required = true)
        {
            if(declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            // No assignability or duplicate check is made here. The parameter's contract is
            // untagged, and the caller chooses only the required flag.
            Contract contract  = new(declaration);
            CtorParameter param = new(contract, multi: false, required);

            m_CtorParameters.Add(param);

            return this;
        }

        public TypeSupplier TypeCtorParameterOne<TDeclaration>(string tag, bool required = true)
        => TypeCtorParameterOne(typeof(TDeclaration), tag, required);

        public TypeSupplier TypeCtorParameterOne(Type declaration, string tag, bool required = true)
        {
            if(declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            if(tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }

            Contract contract  = new(declaration, tag);
            CtorParameter param = new(contract, multi: false, required);

            m_CtorParameters.Add(param);

            return this;
        }

        /// <summary>
        /// Takes the contract as given, without validating its declaration.
        /// </summary>
        public TypeSupplier TypeCtorParameterOne(Contract contract, bool required = true)
        {
            CtorParameter param = new(contract, multi: false, required);

            m_CtorParameters.Add(param);

            return this;
        }

        public TypeSupplier TypeCtorParameterMany<TDeclaration>()
        => TypeCtorParameterMany(typeof(TDeclaration));

        public TypeSupplier TypeCtorParameterMany(Type declaration)
        {
            if(declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            Contract contract  = new(declaration);
            // A many parameter is always added with required set to false, whatever the tag or
            // contract.
            CtorParameter param = new(contract, multi: true, required: false);

            m_CtorParameters.Add(param);

            return this;
        }

        public TypeSupplier TypeCtorParameterMany<TDeclaration>(string tag)
        => TypeCtorParameterMany(typeof(TDeclaration), tag);

        public TypeSupplier TypeCtorParameterMany(Type declaration, string tag)
        {
            if(declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            if(tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }

            Contract contract  = new(declaration, tag);
            CtorParameter param = new(contract, multi: true, required: false);

            m_CtorParameters.Add(param);

            return this;
        }

        public TypeSupplier TypeCtorParameterMany(Contract contract)
        {
            CtorParameter param = new(contract, multi: true, required: false);

            m_CtorParameters.Add(param);

            return this;
        }

        /// <summary>
        /// When TDeclaration is a value type the argument is boxed and cannot be null, so the null
        /// checks below only matter for reference types.
        /// </summary>
        public TypeSupplier ObjectCtorParameter<TDeclaration>(TDeclaration instance)
        => ObjectCtorParameter(typeof(TDeclaration), instance);

        public TypeSupplier ObjectCtorParameter(Type declaration, object instance)
        {
            if(declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            // Rejects null for a value type, and any instance whose runtime type the declaration
            // cannot hold. For example, declaration int with null throws, while declaration string
            // with null passes.
            if((declaration.IsValueType && instance == null) || (instance != null && !declaration.IsAssignableFrom(instance.GetType())))
            {
                throw new ParameterException(nameof(instance), instance);
            }

            // Format N writes the Guid as 32 hex digits without hyphens, so an implementation
            // named Foo gets a tag of Foo_CtorParameter_ followed by those digits. The tag is
            // unique per call, so no other registration shares the contract.
            string contractTag          = string.Format("{0}_CtorParameter_{1:N}", m_Implementation.Name, Guid.NewGuid());
            Contract contract           = new(declaration, contractTag);
            ObjectSupplier? suppler     = null;
            // A null argument yields a non-required parameter and no ObjectSupplier, so nothing is
            // registered for it.
            CtorParameter param         = new(contract, multi: false, required: instance != null);

            if(instance != null)
            {
                suppler = new(m_Composer, instance);

                // The contract is accepted: the declaration was already checked against the
                // instance's type, and the new supplier's contract list is empty.
                suppler.For(contract);

                m_CtorParameterSuppliers.Add(suppler);
            }

            m_CtorParameters.Add(param);

            return this;
        }

        public void Register()
        {
            // Registers all object suppliers in the appropriate order
            foreach(ObjectSupplier supplier in m_CtorParameterSuppliers)
            {
                m_Composer.Register(supplier);
            }

            // Registers the type supplier in the appropriate order
            m_Composer.Register(this);
        }

        private string GetDebuggerDisplay()
        => this.GetDebugName()
               .AndNamed(nameof(Implementation),   m_Implementation.FullName)
               .AndNamed(nameof(IsInstanceShared), m_IsInstanceShared)
               .And(has: true,                     name: $"{m_CtorParameters.Count} ctor parameter(s)")
               .And(has: true,                     name: $"{m_Contracts.Count} contract(s)");
    }
    
}
