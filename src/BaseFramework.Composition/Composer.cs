using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Composition
{
    /// <summary>
    /// Resolution and registration share one lock on m_Contracts, so registration never interleaves
    /// with a resolution on another thread. The supplier stack lives under the same lock.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Composer
    {
        /// <summary>
        /// Provides an instance for a requested contract. The composer calls it once for each instance composed, unless the desired instance is registered for reuse –i.e. shared–.
        /// </summary>
        /// <param name="composer">The container composer.</param>
        /// <returns>An object instance that implements the requested contract, if available; otherwise, <c>null</c>.</returns>
        public delegate object Callback(Composer composer);

        #region Dependency injection API.
        /// <summary>
        /// Maps each contract to its suppliers in registration order. Per contract, at most one
        /// supplier exists for each implementation type, because Register replaces an earlier one
        /// with the same implementation.
        /// </summary>
        private readonly Dictionary<Contract, List<Supplier>> m_Contracts;
        /// <summary>
        /// Holds the suppliers currently being built on this call chain. A supplier that shows up
        /// again while it is still on the stack is a circular dependency, and GetOrCreateInstance
        /// rejects it.
        /// </summary>
        private readonly Stack<Supplier> m_SupplierStack;


        /// <summary>
        /// Gets the number of contracts in this composer.
        /// </summary>
        public int Count { get => m_Contracts.Count; }

        /// <summary>
        /// Initializes a new instance of the Composer class.
        /// </summary>
        public Composer()
        {
            // The initial capacities only presize the collections. Both grow past them as needed.
            m_Contracts = new Dictionary<Contract, List<Supplier>>(50);
            m_SupplierStack = new Stack<Supplier>(20);
        }


        /// <summary>
        /// Gets a supplier initially bound to the given type and prepared to supply objects by invoking a callback.
        /// </summary>
        /// <typeparam name="TImplementation">The supplier type.</typeparam>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier initially bound to the given type.</returns>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public CallbackSupplier GetCallbackSupplier<TImplementation>(Callback callback, bool shared = false)
        {
            // Null checks happen in the non-generic overload, so all overloads validate the same
            // way.
            return GetCallbackSupplier(typeof(TImplementation), callback, shared);
        }

        /// <summary>
        /// Gets a supplier initially bound to the given type and prepared to supply objects by invoking a callback.
        /// </summary>
        /// <param name="implementation">The supplier type.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier initially bound to the given type.</returns>
        /// <exception cref="ParameterException">Thrown when any of the given parameters is not valid.</exception>
        public CallbackSupplier GetCallbackSupplier(Type implementation, Callback callback, bool shared = false)
        {
            // All arguments are checked before the supplier is built, so a failing call leaves no
            // partly bound supplier behind.
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (callback == null)
            {
                throw new ParameterException(nameof(callback), callback);
            }
            return new CallbackSupplier(this, implementation, callback, shared);
        }

        /// <summary>
        /// Gets a supplier initially bound to the given type and declared as an implementation of the given contract, and prepared to supply objects by invoking a callback.
        /// </summary>
        /// <typeparam name="TImplementation">The supplier type.</typeparam>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier initially bound to the given type, declared as an implementation of the given contract.</returns>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public CallbackSupplier GetCallbackSupplier<TImplementation, TDeclaration>(Callback callback, bool shared = false)
        {
            return GetCallbackSupplier(typeof(TImplementation), typeof(TDeclaration), callback, shared);
        }

        /// <summary>
        /// Gets a supplier initially bound to the given type and declared as an implementation of the given contract, and prepared to supply objects by invoking a callback.
        /// </summary>
        /// <param name="implementation">The supplier type.</param>
        /// <param name="declaration">The contract type.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier initially bound to the given type, declared as an implementation of the given contract.</returns>
        /// <exception cref="ParameterException">Thrown when any of the given parameters not valid.</exception>
        public CallbackSupplier GetCallbackSupplier(Type implementation, Type declaration, Callback callback, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            // The declaration must be assignable from the implementation. For example, an
            // implementation of type List of int passes for IList of int and fails for
            // IDictionary.
            if (declaration == null || !declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (callback == null)
            {
                throw new ParameterException(nameof(callback), callback);
            }
            var supplier = new CallbackSupplier(this, implementation, callback, shared);
            // Returned without registering. The caller may add more contracts and must call
            // Register itself.
            supplier.For(declaration);
            return supplier;
        }

        /// <summary>
        /// Gets a supplier initially bound to the given type and declared as an implementation of the given contract, and prepared to supply objects by invoking a callback.
        /// </summary>		
        /// <typeparam name="TImplementation">The supplier type.</typeparam>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier initially bound to the given type, declared as an implementation of the given contract.</returns>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public CallbackSupplier GetCallbackSupplier<TImplementation, TDeclaration>(string tag, Callback callback, bool shared = false)
        {
            return GetCallbackSupplier(typeof(TImplementation), typeof(TDeclaration), tag, callback, shared);
        }

        /// <summary>
        /// Gets a supplier initially bound to the given type and declared as an implementation of the given contract, and prepared to supply objects by invoking a callback.
        /// </summary>		
        /// <param name="implementation">The supplier type.</param>
        /// <param name="declaration">The contract type.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier initially bound to the given type, declared as an implementation of the given contract.</returns>
        /// <exception cref="ParameterException">Thrown when any of the given parameters not valid.</exception>
        public CallbackSupplier GetCallbackSupplier(Type implementation, Type declaration, string tag, Callback callback, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            // The same assignability rule applies to tagged contracts. A tag only narrows the key
            // and never relaxes the type check.
            if (declaration == null || !declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            // A null tag is rejected rather than treated as untagged, because untagged contracts
            // have their own overloads.
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            if (callback == null)
            {
                throw new ParameterException(nameof(callback), callback);
            }
            var supplier = new CallbackSupplier(this, implementation, callback, shared);
            supplier.For(declaration, tag);
            return supplier;
        }

        /// <summary>
        /// Gets a supplier initially bound to the given type and declared as an implementation of the given contract, and prepared to supply objects by invoking a callback.
        /// </summary>
        /// <typeparam name="TImplementation">The supplier type.</typeparam>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier initially bound to the given type, declared as an implementation of the given contract.</returns>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>		
        public CallbackSupplier GetCallbackSupplier<TImplementation>(Contract contract, Callback callback, bool shared = false)
        {
            return GetCallbackSupplier(typeof(TImplementation), contract, callback, shared);
        }

        /// <summary>
        /// Gets a supplier initially bound to the given type and declared as an implementation of the given contract, and prepared to supply objects by invoking a callback.
        /// </summary>		
        /// <param name="implementation">The supplier type.</param>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier initially bound to the given type, declared as an implementation of the given contract.</returns>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public CallbackSupplier GetCallbackSupplier(Type implementation, Contract contract, Callback callback, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            // The contract is a struct with no null check here. Its Declaration is dereferenced
            // directly, so a default contract fails at this line and not through a
            // ParameterException.
            if (!contract.Declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(contract), contract);
            }
            if (callback == null)
            {
                throw new ParameterException(nameof(callback), callback);
            }
            var supplier = new CallbackSupplier(this, implementation, callback, shared);
            supplier.For(contract);
            return supplier;
        }

        /// <summary>
        /// Binds an implementation instance to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public void RegisterCallbackSupplier<TImplementation, TDeclaration>(Callback callback, bool shared = false)
        {
            RegisterCallbackSupplier(typeof(TImplementation), typeof(TDeclaration), callback, shared);
        }

        /// <summary>
        /// Binds an implementation instance to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="declaration">The contract type.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public void RegisterCallbackSupplier(Type implementation, Type declaration, Callback callback, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (declaration == null || !declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (callback == null)
            {
                throw new ParameterException(nameof(callback), callback);
            }
            var supplier = new CallbackSupplier(this, implementation, callback, shared);
            supplier.For(declaration);
            // Unlike the Get overloads, the Register overloads bind and register in one step and
            // hand back no supplier.
            supplier.Register();
        }

        /// <summary>
        /// Binds an implementation instance to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public void RegisterCallbackSupplier<TImplementation, TDeclaration>(string tag, Callback callback, bool shared = false)
        {
            RegisterCallbackSupplier(typeof(TImplementation), typeof(TDeclaration), tag, callback, shared);
        }

        /// <summary>
        /// Binds an implementation instance to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="declaration">The contract type.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public void RegisterCallbackSupplier(Type implementation, Type declaration, string tag, Callback callback, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (declaration == null || !declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            if (callback == null)
            {
                throw new ParameterException(nameof(callback), callback);
            }
            var supplier = new CallbackSupplier(this, implementation, callback, shared);
            supplier.For(declaration, tag);
            supplier.Register();
        }

        /// <summary>
        /// Binds an implementation instance to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public void RegisterCallbackSupplier<TImplementation>(Contract contract, Callback callback, bool shared = false)
        {
            RegisterCallbackSupplier(typeof(TImplementation), contract, callback, shared);
        }

        /// <summary>
        /// Binds an implementation instance to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="callback">A function that creates supplied instances.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <exception cref="ParameterException">Thrown when the callback function is not valid.</exception>
        public void RegisterCallbackSupplier(Type implementation, Contract contract, Callback callback, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (!contract.Declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(contract), contract);
            }
            if (callback == null)
            {
                throw new ParameterException(nameof(callback), callback);
            }
            var supplier = new CallbackSupplier(this, implementation, callback, shared);
            supplier.For(contract);
            supplier.Register();
        }

        /// <summary>
        /// Gets a supplier that binds an instance type to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier that binds an instance type to a contract.</returns>
        public TypeSupplier GetTypeSupplier<TImplementation>(bool shared = false)
        {
            return GetTypeSupplier(typeof(TImplementation), shared);
        }

        /// <summary>
        /// Binds an instance type to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier that binds an instance type to a contract.</returns>
        public TypeSupplier GetTypeSupplier(Type implementation, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            // No contract is declared here. Until For is called on the returned supplier,
            // registering it adds nothing to the container.
            return new TypeSupplier(this, implementation, shared);
        }

        /// <summary>
        /// Gets a supplier that binds an instance type to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier that binds an instance type to a contract.</returns>
        public TypeSupplier GetTypeSupplierFor<TImplementation, TDeclaration>(bool shared = false)
        {
            return GetTypeSupplierFor(typeof(TImplementation), typeof(TDeclaration), shared);
        }

        /// <summary>
        /// Gets a supplier that binds an instance type to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="declaration">The contract type.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier that binds an instance type to a contract.</returns>
        public TypeSupplier GetTypeSupplierFor(Type implementation, Type declaration, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (declaration == null || !declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            var supplier = new TypeSupplier(this, implementation, shared);
            supplier.For(declaration);
            return supplier;
        }

        /// <summary>
        /// Gets a supplier that binds an instance type to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier that binds an instance type to a contract.</returns>
        public TypeSupplier GetTypeSupplierFor<TImplementation, TDeclaration>(string tag, bool shared = false)
        {
            return GetTypeSupplierFor(typeof(TImplementation), typeof(TDeclaration), tag, shared);
        }

        /// <summary>
        /// Gets a supplier that binds an instance type to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="declaration">The contract type.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier that binds an instance type to a contract.</returns>
        public TypeSupplier GetTypeSupplierFor(Type implementation, Type declaration, string tag, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (declaration == null || !declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            var supplier = new TypeSupplier(this, implementation, shared);
            supplier.For(declaration, tag);
            return supplier;
        }

        /// <summary>
        /// Gets a supplier that binds an instance type to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier that binds an instance type to a contract.</returns>		
        public TypeSupplier GetTypeSupplierFor<TImplementation>(Contract contract, bool shared = false)
        {
            return GetTypeSupplierFor(typeof(TImplementation), contract, shared);
        }

        /// <summary>
        /// Gets a supplier that binds an instance type to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        /// <returns>A supplier that binds an instance type to a contract.</returns>
        public TypeSupplier GetTypeSupplierFor(Type implementation, Contract contract, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (!contract.Declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(contract), contract);
            }
            var supplier = new TypeSupplier(this, implementation, shared);
            supplier.For(contract);
            return supplier;
        }

        /// <summary>
        /// Binds an instance type to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        public void RegisterTypeSupplierFor<TImplementation, TDeclaration>(bool shared = false)
        {
            RegisterTypeSupplierFor(typeof(TImplementation), typeof(TDeclaration), shared);
        }

        /// <summary>
        /// Binds an instance type to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="declaration">The contract type.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        public void RegisterTypeSupplierFor(Type implementation, Type declaration, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (declaration == null || !declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            var supplier = new TypeSupplier(this, implementation, shared);
            supplier.For(declaration);
            supplier.Register();
        }

        /// <summary>
        /// Binds an instance type to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        public void RegisterTypeSupplierFor<TImplementation, TDeclaration>(string tag, bool shared = false)
        {
            RegisterTypeSupplierFor(typeof(TImplementation), typeof(TDeclaration), tag, shared);
        }

        /// <summary>
        /// Binds an instance type to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="declaration">The contract type.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        public void RegisterTypeSupplierFor(Type implementation, Type declaration, string tag, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (declaration == null || !declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            var supplier = new TypeSupplier(this, implementation, shared);
            supplier.For(declaration, tag);
            supplier.Register();
        }

        /// <summary>
        /// Binds an instance type to a contract.
        /// </summary>
        /// <typeparam name="TImplementation">The implementation instance type.</typeparam>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        public void RegisterTypeSupplierFor<TImplementation>(Contract contract, bool shared = false)
        {
            RegisterTypeSupplierFor(typeof(TImplementation), contract, shared);
        }

        /// <summary>
        /// Binds an instance type to a contract.
        /// </summary>
        /// <param name="implementation">The implementation instance type.</param>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="shared">A value indicating whether the supplied instance is shared.</param>
        public void RegisterTypeSupplierFor(Type implementation, Contract contract, bool shared = false)
        {
            if (implementation == null)
            {
                throw new ParameterException(nameof(implementation), implementation);
            }
            if (!contract.Declaration.IsAssignableFrom(implementation))
            {
                throw new ParameterException(nameof(contract), contract);
            }
            var supplier = new TypeSupplier(this, implementation, shared);
            supplier.For(contract);
            supplier.Register();
        }

        /// <summary>
        /// Gets a supplier that binds an object instance to a contract.
        /// </summary>
        /// <param name="instance">An object instance.</param>
        /// <returns>A supplier that binds an object instance to a contract.</returns>
        public ObjectSupplier GetObjectSupplier(object instance)
        {
            if (instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            return new ObjectSupplier(this, instance);
        }

        /// <summary>
        /// Gets a supplier that binds an object instance to a contract.
        /// </summary>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="instance">An object instance.</param>
        /// <returns>A supplier that binds an object instance to a contract.</returns>
        public ObjectSupplier GetObjectSupplierFor<TDeclaration>(object instance)
        {
            return GetObjectSupplierFor(typeof(TDeclaration), instance);
        }

        /// <summary>
        /// Gets a supplier that binds an object instance to a contract.
        /// </summary>
        /// <param name="declaration">The contract type.</param>
        /// <param name="instance">An object instance.</param>
        /// <returns>A supplier that binds an object instance to a contract.</returns>
        public ObjectSupplier GetObjectSupplierFor(Type declaration, object instance)
        {
            if (instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            // The runtime type of the instance is checked, not its static type. An object typed as
            // object still passes if its actual class implements the declaration.
            if (declaration == null || !declaration.IsAssignableFrom(instance.GetType()))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            var supplier = new ObjectSupplier(this, instance);
            supplier.For(declaration);
            return supplier;
        }

        /// <summary>
        /// Gets a supplier that binds an object instance to a contract.
        /// </summary>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="instance">An object instance.</param>
        /// <returns>A supplier that binds an object instance to a contract.</returns>
        public ObjectSupplier GetObjectSupplierFor<TDeclaration>(string tag, object instance)
        {
            return GetObjectSupplierFor(typeof(TDeclaration), tag, instance);
        }

        /// <summary>
        /// Gets a supplier that binds an object instance to a contract.
        /// </summary>
        /// <param name="declaration">The contract type.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="instance">An object instance.</param>
        /// <returns>A supplier that binds an object instance to a contract.</returns>
        public ObjectSupplier GetObjectSupplierFor(Type declaration, string tag, object instance)
        {
            if (instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            if (declaration == null || !declaration.IsAssignableFrom(instance.GetType()))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            var supplier = new ObjectSupplier(this, instance);
            supplier.For(declaration, tag);
            return supplier;
        }

        /// <summary>
        /// Gets a supplier that binds an object instance to a contract.
        /// </summary>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="instance">An object instance.</param>
        /// <returns>A supplier that binds an object instance to a contract.</returns>
        public ObjectSupplier GetObjectSupplierFor(Contract contract, object instance)
        {
            if (instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            if (!contract.Declaration.IsAssignableFrom(instance.GetType()))
            {
                throw new ParameterException(nameof(contract), contract);
            }
            var supplier = new ObjectSupplier(this, instance);
            supplier.For(contract);
            return supplier;
        }

        /// <summary>
        /// Binds an object instance to a contract.
        /// </summary>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="instance">An object instance.</param>
        public void RegisterObjectSupplierFor<TDeclaration>(object instance)
        {
            RegisterObjectSupplierFor(typeof(TDeclaration), instance);
        }

        /// <summary>
        /// Binds an object instance to a contract.
        /// </summary>
        /// <param name="declaration">The contract type.</param>
        /// <param name="instance">An object instance.</param>
        public void RegisterObjectSupplierFor(Type declaration, object instance)
        {
            if (instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            if (declaration == null || !declaration.IsAssignableFrom(instance.GetType()))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            var supplier = new ObjectSupplier(this, instance);
            supplier.For(declaration);
            supplier.Register();
        }

        /// <summary>
        /// Binds an object instance to a contract.
        /// </summary>
        /// <typeparam name="TDeclaration">The contract type.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="instance">An object instance.</param>
        public void RegisterObjectSupplierFor<TDeclaration>(string tag, object instance)
        {
            RegisterObjectSupplierFor(typeof(TDeclaration), tag, instance);
        }

        /// <summary>
        /// Binds an object instance to a contract.
        /// </summary>
        /// <param name="declaration">The contract type.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="instance">An object instance.</param>
        public void RegisterObjectSupplierFor(Type declaration, string tag, object instance)
        {
            if (instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            if (declaration == null || !declaration.IsAssignableFrom(instance.GetType()))
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            var supplier = new ObjectSupplier(this, instance);
            supplier.For(declaration, tag);
            supplier.Register();
        }

        /// <summary>
        /// Binds an object instance to a contract.
        /// </summary>
        /// <param name="contract">The contract to declare.</param>
        /// <param name="instance">An object instance.</param>
        public void RegisterObjectSupplierFor(Contract contract, object instance)
        {
            if (instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            if (!contract.Declaration.IsAssignableFrom(instance.GetType()))
            {
                throw new ParameterException(nameof(contract), contract);
            }
            var supplier = new ObjectSupplier(this, instance);
            supplier.For(contract);
            supplier.Register();
        }
        #endregion

        #region Supplier registration.
        /// <summary>
        /// The public supplier is copied into an internal Supplier snapshot. Changes made to the
        /// public supplier after it is registered do not affect what gets resolved.
        /// </summary>
        internal void Register(CallbackSupplier supplier)
        {
            if (supplier == null)
            {
                throw new ParameterException(nameof(supplier), supplier);
            }
            lock (m_Contracts)
            {
                // The lock is taken here, and the private Register below relies on the caller
                // already holding it.
                Register(new Supplier(supplier.Implementation, supplier.Callback, supplier.IsInstanceShared), supplier.Contracts);
            }
        }

        internal void Register(TypeSupplier supplier)
        {
            if (supplier == null)
            {
                throw new ParameterException(nameof(supplier), supplier);
            }
            lock (m_Contracts)
            {
                // CtorParameters is captured as it stands now. An empty list makes resolution fall
                // back to the class's single public constructor.
                Register(new Supplier(supplier.Implementation, supplier.CtorParameters, supplier.IsInstanceShared), supplier.Contracts);
            }
        }

        internal void Register(ObjectSupplier supplier)
        {
            if (supplier == null)
            {
                throw new ParameterException(nameof(supplier), supplier);
            }
            lock (m_Contracts)
            {
                // An object supplier is stored with its instance preset as the shared instance, so
                // the same object is always returned.
                Register(new Supplier(supplier.SharedInstance), supplier.Contracts);
            }
        }

        /// <summary>
        /// The caller must hold the lock on m_Contracts. A supplier declared for several contracts
        /// is stored under each one as the same Supplier object, so a shared instance is built once
        /// and seen through all of its contracts.
        /// </summary>
        private void Register(Supplier supplier, IEnumerable<Contract> contracts)
        {
            foreach (var contract in contracts)
            {
                // A contract key is created on first use. After that it stays until it is
                // explicitly unregistered or the container is cleared, even if its list becomes
                // empty.
                if (!m_Contracts.TryGetValue(contract, out var suppliers))
                {
                    suppliers = new List<Supplier>(5);
                    m_Contracts.Add(contract, suppliers);
                }
                // Re-registering the same implementation type replaces the old entry instead of
                // adding a second one. That keeps GetOne from failing on what would otherwise be a
                // duplicate.
                foreach (var old in suppliers)
                {
                    if (old.Implementation.Equals(supplier.Implementation))
                    {
                        suppliers.Remove(old);
                        // The loop breaks right after Remove, so the list is never enumerated
                        // after being modified, which would throw. At most one entry can match
                        // anyway, given the replacement rule.
                        break;
                    }
                }
                // The new supplier goes to the end of the list. GetMany returns instances in this
                // order.
                suppliers.Add(supplier);
            }
        }
        #endregion

        #region Supplier unregistration.
        /// <summary>
        /// Removes all suppliers that both are associated with the given contract and have no tag assigned to them.
        /// </summary>
        /// <typeparam name="TDeclaration">The declaration of the contract to remove.</typeparam>
        public void Unregister<TDeclaration>()
        {
            Unregister(typeof(TDeclaration));
        }

        /// <summary>
        /// Removes all suppliers that both are associated with the given contract and have no tag assigned to them.
        /// </summary>
        /// <param name="declaration">The contract declaration to remove.</param>
        public void Unregister(Type declaration)
        {
            if (declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            lock (m_Contracts)
            {
                // The key is an untagged contract, so only suppliers registered without a tag are
                // removed. Tagged contracts for the same type are kept. Removing a key that is not
                // present does nothing.
                var contract = new Contract(declaration);
                m_Contracts.Remove(contract);
            }
        }

        /// <summary>
        /// Removes all suppliers that both are associated with the given contract and have been assigned the given tag.
        /// </summary>
        /// <typeparam name="TDeclaration">The declaration of the contract to remove.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        public void Unregister<TDeclaration>(string tag)
        {
            Unregister(typeof(TDeclaration), tag);
        }

        /// <summary>
        /// Removes all suppliers that both are associated with the given contract and have been assigned the given tag.
        /// </summary>
        /// <param name="declaration">The contract declaration to remove.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        public void Unregister(Type declaration, string tag)
        {
            if (declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            lock (m_Contracts)
            {
                // Only the exact declaration and tag pair is removed. The untagged contract and
                // other tags stay.
                var contract = new Contract(declaration, tag);
                m_Contracts.Remove(contract);
            }
        }

        /// <summary>
        /// Removes all suppliers associated with the given contract.
        /// </summary>
        /// <param name="contract">The contract to remove.</param>
        public void Unregister(Contract contract)
        {
            lock (m_Contracts)
            {
                m_Contracts.Remove(contract);
            }
        }

        /// <summary>
        /// Removes all suppliers.
        /// </summary>
        public void Clear()
        {
            lock (m_Contracts)
            {
                // Shared instances go away with their suppliers. Later registrations start over
                // with new instances.
                m_Contracts.Clear();
            }
        }
        #endregion

        #region Supplier resolution.
        /// <summary>
        /// Gets a single instance associated with the given contract. Throws an exception when none is found, unless explicitly declared as optional.
        /// </summary>
        /// <typeparam name="TDeclaration">The contract declaration.</typeparam>
        /// <param name="required">A value indicating whether the desired instance is required.</param>
        /// <returns>A single instance associated with the given contract; otherwise, <c>null</c> when none is found, but the desired instance is declared as optional.</returns>		
        /// <exception cref="StateException">Thrown when no suppliers bound to the given contract are registered, but the desired instance is declared as required; or when the number of suppliers is not a single one.</exception>		
        public TDeclaration GetOne<TDeclaration>(bool required = true)
        {
            return CastOneInstance<TDeclaration>(GetOne(typeof(TDeclaration), required));
        }

        /// <summary>
        /// Gets a single instance associated with the given contract. Throws an exception when none is found, unless explicitly declared as optional.
        /// </summary>
        /// <param name="declaration">The contract declaration.</param>
        /// <param name="required">A value indicating whether the desired instance is required.</param>
        /// <returns>A single instance associated with the given contract; otherwise, <c>null</c> when none is found, but the desired instance is declared as optional.</returns>		
        /// <exception cref="StateException">Thrown when no suppliers bound to the given contract are registered, but the desired instance is declared as required; or when the number of suppliers is not a single one.</exception>
        public object GetOne(Type declaration, bool required = true)
        {
            if (declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            object instance;
            lock (m_Contracts)
            {
                var contract = new Contract(declaration);
                // The default is worked out before the lookup, even when a supplier exists. For
                // value types that means one instance is always created and then thrown away.
                instance = GetOneInstance(contract, required, GetOrCreateDefaultInstance(declaration));
            }
            return instance;
        }

        /// <summary>
        /// Gets a single instance associated with the given contract. Throws an exception when none is found, unless explicitly declared as optional.
        /// </summary>
        /// <typeparam name="TDeclaration">The contract declaration.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="required">A value indicating whether the desired instance is required.</param>
        /// <returns>A single instance associated with the given contract; otherwise, <c>null</c> when none is found, but the desired instance is declared as optional.</returns>
        /// <exception cref="StateException">Thrown when no suppliers bound to the given contract are registered, but the desired instance is declared as required; or when the number of suppliers is not a single one.</exception>
        public TDeclaration GetOne<TDeclaration>(string tag, bool required = true)
        {
            return CastOneInstance<TDeclaration>(GetOne(typeof(TDeclaration), tag, required));
        }

        /// <summary>
        /// Gets a single instance associated with the given contract. Throws an exception when none is found, unless explicitly declared as optional.
        /// </summary>
        /// <param name="declaration">The contract declaration.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <param name="required">A value indicating whether the desired instance is required.</param>
        /// <returns>A single instance associated with the given contract; otherwise, <c>null</c> when none is found, but the desired instance is declared as optional.</returns>
        /// <exception cref="StateException">Thrown when no suppliers bound to the given contract are registered, but the desired instance is declared as required; or when the number of suppliers is not a single one.</exception>		
        public object GetOne(Type declaration, string tag, bool required = true)
        {
            if (declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            object instance;
            lock (m_Contracts)
            {
                var contract = new Contract(declaration, tag);
                instance = GetOneInstance(contract, required, GetOrCreateDefaultInstance(declaration));
            }
            return instance;
        }

        /// <summary>
        /// Gets a single instance associated with the given contract. Throws an exception when none is found, unless explicitly declared as optional.
        /// </summary>
        /// <param name="contract">The contract.</param>
        /// <param name="required">A value indicating whether the desired instance is required.</param>
        /// <returns>A single instance associated with the given contract; otherwise, <c>null</c> when none is found, but the desired instance is declared as optional.</returns>
        /// <exception cref="StateException">Thrown when no suppliers bound to the given contract are registered, but the desired instance is declared as required; or when the number of suppliers is not a single one.</exception>
        public object GetOne(Contract contract, bool required = true)
        {
            object instance;
            lock (m_Contracts)
            {
                instance = GetOneInstance(contract, required, GetOrCreateDefaultInstance(contract.Declaration));
            }
            return instance;
        }

        /// <summary>
        /// The caller must hold the lock. Exactly one supplier resolves to its instance, two or
        /// more always throw, and none throws when required. Otherwise it returns asDefault, which
        /// is null for reference types and the zero value for value types.
        /// </summary>
        private object GetOneInstance(Contract contract, bool required, object asDefault)
        {
            object instance;
            if (m_Contracts.TryGetValue(contract, out var suppliers))
            {
                // Ambiguity is an error rather than a case of picking the first or last supplier.
                // Use GetMany to get all of them.
                if (suppliers.Count == 1)
                {
                    instance = GetOrCreateInstance(suppliers[0]);
                }
                else
                {
                    throw new StateException("One or more contracts are invalid.");
                }
            }
            else
            {
                // A contract key with an empty list still exists, so it takes the count branch
                // above and throws even when the instance is optional.
                if (required)
                {
                    throw new StateException("One or more contracts are invalid.");
                }
                instance = asDefault;
            }
            return instance;
        }

        /// <summary>
        /// Unboxing the null returned for a missing optional value type would throw, but
        /// GetOrCreateDefaultInstance supplies a boxed zero for value types, so the cast succeeds.
        /// </summary>
        private TDeclaration CastOneInstance<TDeclaration>(object instance)
        {
            return (TDeclaration)instance;
        }

        /// <summary>
        /// Gets all instances associated with the given contract.
        /// </summary>
        /// <typeparam name="TDeclaration">The contract declaration.</typeparam>
        /// <returns>An array containing all instances associated with the given contract.</returns>
        public TDeclaration[] GetMany<TDeclaration>()
        {
            return CastManyInstances<TDeclaration>(GetMany(typeof(TDeclaration)));
        }

        /// <summary>
        /// Gets all instances associated with the given contract.
        /// </summary>
        /// <param name="declaration">The contract declaration.</param>
        /// <returns>An array containing all instances associated with the given contract.</returns>
        public Array GetMany(Type declaration)
        {
            if (declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            Array instances;
            lock (m_Contracts)
            {
                var contract = new Contract(declaration);
                instances = GetManyInstances(contract);
            }
            return instances;
        }

        /// <summary>
        /// Gets all instances associated with the given contract.
        /// </summary>
        /// <typeparam name="TDeclaration">The contract declaration.</typeparam>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <returns>An array containing all instances associated with the given contract.</returns>
        public TDeclaration[] GetMany<TDeclaration>(string tag)
        {
            return CastManyInstances<TDeclaration>(GetMany(typeof(TDeclaration), tag));
        }

        /// <summary>
        /// Gets all instances associated with the given contract.
        /// </summary>
        /// <param name="declaration">The contract declaration.</param>
        /// <param name="tag">An arbitrary object that identifies the contract, e.g. the identifier for the component the contract comes from.</param>
        /// <returns>An array containing all instances associated with the given contract.</returns>
        public Array GetMany(Type declaration, string tag)
        {
            if (declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }
            if (tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }
            Array instances;
            lock (m_Contracts)
            {
                var contract = new Contract(declaration, tag);
                instances = GetManyInstances(contract);
            }
            return instances;
        }

        /// <summary>
        /// Gets all instances associated with the given contract.
        /// </summary>
        /// <param name="contract">The contract.</param>
        /// <returns>An array containing all instances associated with the given contract.</returns>
        public Array GetMany(Contract contract)
        {
            Array instances;
            lock (m_Contracts)
            {
                instances = GetManyInstances(contract);
            }
            return instances;
        }

        /// <summary>
        /// The caller must hold the lock. An unknown contract gives an empty array, never null and
        /// never an exception.
        /// </summary>
        private Array GetManyInstances(Contract contract)
        {
            Array instances;
            if (m_Contracts.TryGetValue(contract, out var suppliers))
            {
                // The array's element type is the declaration type itself, not object, so it can
                // be passed directly as an array-typed constructor argument.
                instances = Array.CreateInstance(contract.Declaration, suppliers.Count);
                for (var index = 0; index < instances.Length; index++)
                {
                    // Each supplier is resolved in registration order. If any one of them fails,
                    // the whole call fails and no partial array is returned.
                    var instance = GetOrCreateInstance(suppliers[index]);
                    instances.SetValue(instance, index);
                }
            }
            else
            {
                instances = Array.CreateInstance(contract.Declaration, 0);
            }
            return instances;
        }

        /// <summary>
        /// Elements are copied one at a time because the runtime Array is typed by the declaration,
        /// so it cannot simply be reinterpreted as an array of the generic type.
        /// </summary>
        private TDeclaration[] CastManyInstances<TDeclaration>(Array instances)
        {
            var result = new TDeclaration[instances.Length];
            for (var index = 0; index < result.Length; index++)
            {
                result[index] = (TDeclaration)instances.GetValue(index);
            }
            return result;
        }
        #endregion

        #region Instance management.
        /// <summary>
        /// The caller must hold the lock. This resolves a supplier to an instance, reusing the
        /// shared instance when there is one, and the stack check catches circular dependencies.
        /// </summary>
        private object GetOrCreateInstance(Supplier supplier)
        {
            // The check happens before the push. A supplier that reaches itself through a
            // constructor or callback, for example A needs B and B needs A, is reported here
            // instead of recursing until the stack overflows.
            if (m_SupplierStack.Contains(supplier))
            {
                throw new StateException("One or more contracts are invalid.");
            }
            object instance;
            try
            {
                // The push is inside try so that the finally always pops it. Without that, a
                // failed build would leave the supplier on the stack and every later resolve of it
                // would be rejected as circular.
                m_SupplierStack.Push(supplier);
                // A shared supplier with no instance yet falls through and builds one. A callback
                // returning null cannot be stored, because null fails the type check below.
                if (supplier.IsInstanceShared && supplier.SharedInstance != null)
                {
                    instance = supplier.SharedInstance;
                }
                else
                {
                    instance = null;
                }
                if (instance == null)
                {
                    if (supplier.Callback != null)
                    {
                        try
                        {
                            instance = supplier.Callback(this);
                        }
                        catch (Exception exception)
                        {
                            // Exceptions thrown by the callback are wrapped, and that includes the
                            // composer's own exceptions raised by nested resolution inside the
                            // callback.
                            throw new RuntimeException("An error occurred while creating an object instance.", exception);
                        }
                        // The exact runtime type must match. An instance of a subclass of the
                        // registered implementation is rejected, not accepted.
                        if (instance == null || instance.GetType() != supplier.Implementation)
                        {
                            throw new StateException("One or more contracts are invalid.");
                        }
                    }
                    else
                    {
                        // First try the constructor that matches the declared CtorParameters. Only
                        // when none were declared does it fall back to the class's single public
                        // constructor. If explicit parameters were declared and match nothing, it
                        // fails with no fallback.
                        if (!TryGetCtorArguments(supplier, out var args) &&
                            (supplier.CtorParameters.Count != 0 || !TryGetExclusiveCtorArguments(supplier, out args)))
                        {
                            throw new StateException("One or more contracts are invalid.");
                        }
                        try
                        {
                            // With zero declared parameters, the first attempt finds a
                            // parameterless constructor and passes an empty array, which calls
                            // that constructor.
                            instance = Activator.CreateInstance(supplier.Implementation, args);
                        }
                        catch (Exception exception)
                        {
                            throw new RuntimeException("An error occurred while creating an object instance.", exception);
                        }
                    }
                }
                // The instance is stored only once. Later calls for a shared supplier reuse it
                // through the check at the top.
                if (supplier.IsInstanceShared && supplier.SharedInstance == null)
                {
                    supplier.SharedInstance = instance;
                }
            }
            finally
            {
                m_SupplierStack.Pop();
            }
            return instance;
        }

        /// <summary>
        /// A constructor is matched on exact parameter types built from the declarations. A plural
        /// parameter is looked up as an array of its declaration type, so a plural IFoo matches a
        /// constructor taking IFoo[].
        /// </summary>
        private bool TryGetCtorArguments(Supplier supplier, out object[] args)
        {
            var parameters = supplier.CtorParameters;
            var signatures = new Type[parameters.Count];
            for (var index = 0; index < parameters.Count; index++)
            {
                signatures[index] = parameters[index].IsPlural ? parameters[index].Contract.Declaration.MakeArrayType() : parameters[index].Contract.Declaration;
            }
            var ctor = supplier.Implementation.GetConstructor(signatures);
            if (ctor != null)
            {
                args = new object[parameters.Count];
                var defaults = ctor.GetParameters();
                for (var index = 0; index < parameters.Count; index++)
                {
                    // A C# default value in the constructor takes precedence. Otherwise an
                    // optional reference parameter gets null and an optional value parameter gets
                    // its zero value.
                    object asDefault = defaults[index].HasDefaultValue ? defaults[index].DefaultValue : GetOrCreateDefaultInstance(defaults[index].ParameterType);
                    // A plural parameter always gets an array, possibly empty. A singular one
                    // follows GetOneInstance, so an ambiguous contract fails even when the
                    // parameter is optional.
                    args[index] = parameters[index].IsPlural ? GetManyInstances(parameters[index].Contract) : GetOneInstance(parameters[index].Contract, parameters[index].IsRequired, asDefault);
                }
            }
            else
            {
                args = null;
            }
            return args != null;
        }

        /// <summary>
        /// Used only when no CtorParameters were declared. It requires exactly one public
        /// constructor and infers everything from that constructor's parameter types, without tags.
        /// </summary>
        private bool TryGetExclusiveCtorArguments(Supplier supplier, out object[] args)
        {
            var ctors = supplier.Implementation.GetConstructors();
            // If the class has two or more public constructors, nothing is guessed and resolution
            // fails.
            if (ctors.Length == 1)
            {
                var parameters = ctors[0].GetParameters();
                args = new object[parameters.Length];
                for (var index = 0; index < parameters.Length; index++)
                {
                    // Any array-typed parameter is filled with every supplier of its element type.
                    // Such a parameter is never treated as a single contract for the array type
                    // itself.
                    if (parameters[index].ParameterType.IsArray)
                    {
                        var contract = new Contract(parameters[index].ParameterType.GetElementType());
                        args[index] = GetManyInstances(contract);
                    }
                    else
                    {
                        var contract = new Contract(parameters[index].ParameterType);
                        object asDefault = parameters[index].HasDefaultValue ? parameters[index].DefaultValue : GetOrCreateDefaultInstance(parameters[index].ParameterType);
                        // A parameter is required exactly when it has no C# default value. For
                        // example, an int parameter with a default of 5 is optional and gets 5 if
                        // nothing is registered.
                        args[index] = GetOneInstance(contract, !parameters[index].HasDefaultValue, asDefault);
                    }
                }
            }
            else
            {
                args = null;
            }
            return args != null;
        }

        /// <summary>
        /// Returns null for reference types and a boxed zero value for value types. For a Nullable
        /// type, Activator returns null as well.
        /// </summary>
        private object GetOrCreateDefaultInstance(Type declaration)
        {
            if (!declaration.IsValueType)
            {
                return null;
            }
            return Activator.CreateInstance(declaration);
        }
        #endregion

        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this).And($"{m_Contracts.Count} contract(s)");
        }
    }
}
