using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Composition {
    /// <summary>
    ///     Represents a component that supplies components constructed using a <see cref="Composer.Callback" /> to a
    ///     <see cref="Composer" />.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    /* Sealed: ensures full control on implementation; no inheritance supported. */
    public sealed class CallbackSupplier {
        #region Fields

        /// <summary>
        /// Register hands this supplier to the composer captured here, and the supplier cannot be
        /// moved to a different composer afterwards.
        /// </summary>
        private readonly Composer m_Composer;
        private readonly Type m_Implementation;
        private readonly Composer.Callback m_Callback;
        /// <summary>
        /// This flag is only stored and exposed here. Whether one instance is reused across
        /// composition requests is decided by the composer that reads it.
        /// </summary>
        private readonly Boolean m_IsInstanceShared;
        private readonly List<Contract> m_Contracts;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the <see cref="T:System.Type" />
        /// </summary>
        public Type Implementation {
            get { return m_Implementation; }
        }

        /// <summary>
        ///     Gets the <see cref="T:Composer.Callback" />.
        /// </summary>
        public Composer.Callback Callback {
            get { return m_Callback; }
        }

        /// <summary>
        ///     Gets the flag indicating whether this instance is shared.
        /// </summary>
        public Boolean IsInstanceShared {
            get { return m_IsInstanceShared; }
        }

        /// <summary>
        ///     Gets the contracts.
        /// </summary>
        public ReadOnlyCollection<Contract> Contracts {
            // Each read wraps the live list in a new read-only view. Callers cannot add contracts
            // through it, but they will see any contracts added later through the For overloads.
            get { return m_Contracts.AsReadOnly(); }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="CallbackSupplier" /> class.
        /// </summary>
        /// <param name="composer">The <see cref="Composer" /> with which this supplier is associated.</param>
        /// <param name="implementation">The implementation that is supplied.</param>
        /// <param name="callback">The <see cref="Composer.Callback" />.</param>
        /// <param name="shared">
        ///     Flag indicating whether only a single instance of the <paramref name="implementation" /> may be
        ///     supplied, causing separate successful composition requests to return the same instance.
        /// </param>
        /// <exception cref="ParameterException">The specified <paramref name="composer" /> cannot be <c>null</c>.</exception>
        /// <exception cref="ParameterException">
        ///     The specified <paramref name="implementation" /> cannot be <c>null</c>.
        /// </exception>
        /// <exception cref="ParameterException">The specified <paramref name="callback" /> cannot be <c>null</c>.</exception>
        public CallbackSupplier(Composer composer, Type implementation, Composer.Callback callback, Boolean shared) {
            if (composer == null)
                throw new ParameterException("composer", composer);

            if (implementation == null)
                throw new ParameterException("implementation", implementation);

            if (callback == null)
                throw new ParameterException("callback", callback);

            // All three references are checked before any field is assigned, so a failed
            // construction leaves no partly built supplier.
            m_Composer = composer;
            m_Implementation = implementation;
            m_Callback = callback;
            m_IsInstanceShared = shared;
            // The list starts empty, so a supplier registered without any For call carries zero
            // contracts. The capacity of 5 only presizes the list and sets no limit.
            m_Contracts = new List<Contract>(5);
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Adds a new <see cref="Contract" /> for a specified declaration.
        /// </summary>
        /// <typeparam name="TDeclaration">The declaration of the new <see cref="Contract" />.</typeparam>
        /// <returns>This <see cref="CallbackSupplier" />.</returns>
        /// <exception cref="ParameterException">
        ///     The declaration <typeparamref name="TDeclaration" /> must be assignable from the
        ///     <see cref="CallbackSupplier.Implementation" />.
        /// </exception>
        /// <exception cref="ParameterException">
        ///     The <see cref="Contract" /> cannot already be associated with this
        ///     <see cref="CallbackSupplier" />.
        /// </exception>
        public CallbackSupplier For<TDeclaration>() { return For(typeof(TDeclaration)); }

        /// <summary>
        ///     Adds a new <see cref="Contract" /> for a specified declaration.
        /// </summary>
        /// <param name="declaration">The declaration of the new <see cref="Contract" />.</param>
        /// <returns>This <see cref="CallbackSupplier" />.</returns>
        /// <exception cref="ParameterException">
        ///     The specified <paramref name="declaration" /> cannot be <c>null</c> and must be assignable from the
        ///     <see cref="CallbackSupplier.Implementation" />.
        /// </exception>
        /// <exception cref="ParameterException">
        ///     The <see cref="Contract" /> cannot already be associated with this
        ///     <see cref="CallbackSupplier" />.
        /// </exception>
        public CallbackSupplier For(Type declaration) {
            // IsAssignableFrom runs from the declaration toward the implementation, so the
            // declaration must be the implementation itself, a base class or an interface it
            // implements. For example, IDisposable is accepted for a type that implements it,
            // while a derived type is refused. The null test comes first so the call is never made
            // on a null declaration.
            if (declaration == null || !declaration.IsAssignableFrom(m_Implementation))
                throw new ParameterException("declaration", declaration);

            var contract = new Contract(declaration);
            // A duplicate is judged by the equality that Contract itself defines through
            // List.Contains. Rejecting it keeps every declaration listed at most once before the
            // supplier reaches the composer.
            if (m_Contracts.Contains(contract))
                throw new ParameterException("declaration", declaration);

            m_Contracts.Add(contract);
            // Returning this lets the For overloads be chained, for example
            // For<IA>().For<IB>("x").Register().
            return this;
        }

        /// <summary>
        ///     Adds a new <see cref="Contract" /> for a specified declaration.
        /// </summary>
        /// <typeparam name="TDeclaration">The declaration of the new <see cref="Contract" />.</typeparam>
        /// <param name="tag">The tag.</param>
        /// <returns>This <see cref="CallbackSupplier" />.</returns>
        /// <exception cref="ParameterException">
        ///     The declaration <typeparamref name="TDeclaration" /> must be assignable from the
        ///     <see cref="CallbackSupplier.Implementation" />.
        /// </exception>
        /// <exception cref="ParameterException">
        ///     The specified <paramref name="tag" /> cannot be <c>null</c>.
        /// </exception>
        /// <exception cref="ParameterException">
        ///     The <see cref="Contract" /> cannot already be associated with this
        ///     <see cref="CallbackSupplier" />.
        /// </exception>
        public CallbackSupplier For<TDeclaration>(String tag) { return For(typeof(TDeclaration), tag); }

        /// <summary>
        ///     Adds a new <see cref="Contract" /> for a specified declaration.
        /// </summary>
        /// <param name="declaration">The declaration of the new <see cref="Contract" />.</param>
        /// <param name="tag">The tag.</param>
        /// <returns>This <see cref="CallbackSupplier" />.</returns>
        /// <exception cref="ParameterException">
        ///     The specified <paramref name="declaration" /> cannot be <c>null</c> and must be assignable from the
        ///     <see cref="CallbackSupplier.Implementation" />.
        /// </exception>
        /// <exception cref="ParameterException">
        ///     The specified <paramref name="tag" /> cannot be <c>null</c>.
        /// </exception>
        /// <exception cref="ParameterException">
        ///     The <see cref="Contract" /> cannot already be associated with this
        ///     <see cref="CallbackSupplier" />.
        /// </exception>
        public CallbackSupplier For(Type declaration, String tag) {
            // The declaration is validated before the tag, so a call where both are bad reports
            // the declaration.
            if (declaration == null || !declaration.IsAssignableFrom(m_Implementation))
                throw new ParameterException("declaration", declaration);

            // Only null is refused here, so an empty tag is still accepted as a tag.
            if (tag == null)
                throw new ParameterException("tag", tag);

            var contract = new Contract(declaration, tag);
            // A tagged contract that matches an existing one throws the same declaration-named
            // exception as the untagged overload, even when the tag is what makes it collide.
            if (m_Contracts.Contains(contract))
                throw new ParameterException("declaration", declaration);

            m_Contracts.Add(contract);
            return this;
        }

        /// <summary>
        ///     Adds a <see cref="Contract" />.
        /// </summary>
        /// <param name="contract">The <see cref="Contract" /> that is added.</param>
        /// <returns>This <see cref="CallbackSupplier" />.</returns>
        /// <exception cref="ParameterException">
        ///     The <see cref="Contract.Declaration" /> of the specified <paramref name="contract" /> must be
        ///     assignable from the <see cref="CallbackSupplier.Implementation" />.
        /// </exception>
        /// <exception cref="ParameterException">
        ///     The <see cref="Contract" /> cannot already be associated with this
        ///     <see cref="CallbackSupplier" />.
        /// </exception>
        public CallbackSupplier For(Contract contract) {
            // The assignability check and the duplicate check share one condition and one
            // exception, so a caller cannot tell from the exception alone which rule the contract
            // broke. Because this overload receives a ready-made contract, its tag has not been
            // checked here.
            if (!contract.Declaration.IsAssignableFrom(m_Implementation) || m_Contracts.Contains(contract))
                throw new ParameterException("contract", contract);

            m_Contracts.Add(contract);
            return this;
        }

        /// <summary>
        ///     Registers the current <see cref="CallbackSupplier" /> with the associated <see cref="Composer" />.
        /// </summary>
        public void Register() { m_Composer.Register(this); }

        /// <summary>
        /// This backs the DebuggerDisplay attribute on the class. It shows the number of contracts
        /// rather than listing them.
        /// </summary>
        private String GetDebuggerDisplay() {
            return this.GetDebugName()
                .AndNamed("Implementation", m_Implementation.FullName)
                .AndNamed("IsInstanceShared", m_IsInstanceShared)
                .And(String.Format("{0} contract(s)", m_Contracts.Count));
        }

        #endregion
    }
}
