/*
 * Builds the set of contracts under which one existing object is offered, then hands itself to the
 * composer. Each For overload checks the object's runtime type against the declared type and
 * rejects a contract that is already in the list. Each returns the same builder, so calls chain.
 * Register passes the finished builder to the composer given at construction.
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
    public sealed class ObjectSupplier
    {
        private readonly Composer       m_Composer;
        private readonly object         m_SharedInstance;
        /// <summary>
        /// Contracts added by the For overloads, in call order and without duplicates.
        /// </summary>
        private readonly List<Contract> m_Contracts;

        public object SharedInstance
        {
            get => m_SharedInstance;
        }

        public ReadOnlyCollection<Contract> Contracts
        {
            // Returns a read-only wrapper over the live list, so later For calls show through it.
            get => m_Contracts.AsReadOnly();
        }

        public ObjectSupplier(Composer composer, object instance)
        {
            if(composer == null)
            {
                throw new ParameterException(nameof(composer), composer);
            }

            if(instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }

            m_Composer       = composer;
            m_SharedInstance = instance;
            m_Contracts      = new(capacity : 5);
        }

        public ObjectSupplier For<TDeclaration>()
        => For(typeof(TDeclaration));
        
        /// <summary>
        /// Checks the instance's runtime type. For a List&lt;int&gt; instance,
        /// For&lt;IEnumerable&lt;int&gt;&gt;() succeeds, For&lt;string&gt;() throws, and repeating
        /// For&lt;IEnumerable&lt;int&gt;&gt;() throws as a duplicate.
        /// </summary>
        public ObjectSupplier For(Type declaration)
        {
            if(declaration == null || !declaration.IsAssignableFrom(m_SharedInstance.GetType()))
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

        public ObjectSupplier For<TDeclaration>(string tag)
        => For(typeof(TDeclaration), tag);

        public ObjectSupplier For(Type declaration, string tag)
        {
            if(declaration == null || !declaration.IsAssignableFrom(m_SharedInstance.GetType()))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            if(tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }

            // A tag makes a distinct contract, so For<IEnumerable<int>>("a") still succeeds after
            // the untagged For<IEnumerable<int>>().
            Contract contract = new(declaration, tag);

            if(m_Contracts.Contains(contract))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            m_Contracts.Add(contract);

            return this;
        }

        public ObjectSupplier For(Contract contract)
        {
            // An incompatible declaration and a duplicate contract both raise the same exception,
            // naming the contract.
            if(!contract.Declaration.IsAssignableFrom(m_SharedInstance.GetType()) || m_Contracts.Contains(contract))
            {
                throw new ParameterException(nameof(contract), contract);
            }

            m_Contracts.Add(contract);

            return this;
        }

        public void Register()
        => m_Composer.Register(this);

        private string GetDebuggerDisplay()
        => this.GetDebugName().And(has: true, name: $"{m_Contracts.Count} contract(s)");
    }
}
