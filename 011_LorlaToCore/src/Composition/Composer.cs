/*
 * Keeps a registry that maps each contract target (a declared type plus a tag) to a list of
 * contract parameters, and produces objects for those targets on request. The Get*Contract methods
 * return contract builders that are not yet registered, the Register*ContractFor methods build and
 * register in one step, and both routes end in the internal Register overloads. GetOne and GetMany
 * take the same lock on the registry, then GetOrCreateInstance picks a constructor, resolves its
 * arguments recursively and caches the object when the contract is shared. A construction stack
 * tracks contracts being built so that cyclic dependencies throw instead of recursing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Composition
{
public sealed class Composer
{
/// <summary>
/// Register keeps at most one entry per implementation type in each target's list, and the list
/// order is the order GetMany returns objects in.
/// </summary>
private readonly Dictionary<ContractTarget, List<ContractParameters>> m_Contracts;
/// <summary>
/// Holds the contracts whose objects are being built, innermost on top; it is only touched from
/// resolution paths that already hold the m_Contracts lock.
/// </summary>
private readonly Stack<ContractParameters> m_ConstructionStack;
#region construction
public Composer()
{
// These numbers are initial capacities only; both collections grow as needed.
m_Contracts = new Dictionary<ContractTarget, List<ContractParameters>>(50);
m_ConstructionStack = new Stack<ContractParameters>(20);
}
#endregion
#region registration
public ITypeContract GetTypeContract<TImplementation>(bool shared = false)
{
return GetTypeContract(typeof(TImplementation), shared);
}
/// <summary>
/// The returned builder is not yet registered: nothing can be resolved from it until targets are
/// added through its own methods and its Register is called.
/// </summary>
public ITypeContract GetTypeContract(Type implementation, bool shared = false)
{
if (implementation == null)
{
throw new ParameterException("implementation", implementation);
}
return new TypeContract(this, implementation, shared);
}
public ITypeContract GetTypeContractFor<TDeclaration, TImplementation>(bool shared = false)
{
return GetTypeContractFor(typeof(TDeclaration), typeof(TImplementation), shared);
}
public ITypeContract GetTypeContractFor(Type declaration, Type implementation, bool shared = false)
{
if (implementation == null)
{
throw new ParameterException("implementation", implementation);
}
// The implementation must be assignable to the declaration so that objects built from this
// contract can be cast to the declared type; a null declaration fails the same check.
if (declaration == null || !declaration.IsAssignableFrom(implementation))
{
throw new ParameterException("declaration", declaration);
}
var contract = new TypeContract(this, implementation, shared);
contract.For(declaration);
return contract;
}
public ITypeContract GetTypeContractFor<TDeclaration, TImplementation>(string tag, bool shared = false)
{
return GetTypeContractFor(typeof(TDeclaration), tag, typeof(TImplementation), shared);
}
/// <summary>
/// A tag separates several contracts for one declared type; a null tag is rejected before any
/// contract is built.
/// </summary>
public ITypeContract GetTypeContractFor(Type declaration, string tag, Type implementation, bool shared = false)
{
if (implementation == null)
{
throw new ParameterException("implementation", implementation);
}
if (declaration == null || !declaration.IsAssignableFrom(implementation))
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
var contract = new TypeContract(this, implementation, shared);
contract.For(declaration, tag);
return contract;
}
public ITypeContract GetTypeContractFor(ContractTarget target, Type implementation, bool shared = false)
{
if (implementation == null)
{
throw new ParameterException("implementation", implementation);
}
if (target == null || !target.Type.IsAssignableFrom(implementation))
{
throw new ParameterException("target", target);
}
var contract = new TypeContract(this, implementation, shared);
contract.For(target);
return contract;
}
public void RegisterTypeContractFor<TDeclaration, TImplementation>(bool shared = false)
{
RegisterTypeContractFor(typeof(TDeclaration), typeof(TImplementation), shared);
}
/// <summary>
/// Same checks as GetTypeContractFor, but registers at once, replacing any earlier contract with
/// the same implementation type for this target.
/// </summary>
public void RegisterTypeContractFor(Type declaration, Type implementation, bool shared = false)
{
if (implementation == null)
{
throw new ParameterException("implementation", implementation);
}
if (declaration == null || !declaration.IsAssignableFrom(implementation))
{
throw new ParameterException("declaration", declaration);
}
var contract = new TypeContract(this, implementation, shared);
contract.For(declaration);
contract.Register();
}
public void RegisterTypeContractFor<TDeclaration, TImplementation>(string tag, bool shared = false)
{
RegisterTypeContractFor(typeof(TDeclaration), tag, typeof(TImplementation), shared);
}
public void RegisterTypeContractFor(Type declaration, string tag, Type implementation, bool shared = false)
{
if (implementation == null)
{
throw new ParameterException("implementation", implementation);
}
if (declaration == null || !declaration.IsAssignableFrom(implementation))
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
var contract = new TypeContract(this, implementation, shared);
contract.For(declaration, tag);
contract.Register();
}
public void RegisterTypeContractFor(ContractTarget target, Type implementation, bool shared = false)
{
if (implementation == null)
{
throw new ParameterException("implementation", implementation);
}
if (target == null || !target.Type.IsAssignableFrom(implementation))
{
throw new ParameterException("target", target);
}
var contract = new TypeContract(this, implementation, shared);
contract.For(target);
contract.Register();
}
/// <summary>
/// Called back from the contract's own Register method; the lock keeps registration from
/// interleaving with resolution on other threads.
/// </summary>
internal void Register(TypeContract contract)
{
if (contract == null)
{
throw new ParameterException("contract", contract);
}
lock (m_Contracts)
{
// All targets of this contract share the single ContractParameters built here, so a shared
// contract yields the same object whichever target resolves it first.
var parameters = new ContractParameters(contract.Type, contract.ConstructorParameters, contract.IsInstanceShared);
Register(contract.Targets, parameters);
}
}
/// <summary>
/// An object contract hands out the given object as it is; the composer never constructs anything
/// for it.
/// </summary>
public IObjectContract GetObjectContract(object instance)
{
if (instance == null)
{
throw new ParameterException("instance", instance);
}
return new ObjectContract(this, instance);
}
public IObjectContract GetObjectContractFor<TDeclaration>(object instance)
{
return GetObjectContractFor(typeof(TDeclaration), instance);
}
public IObjectContract GetObjectContractFor(Type declaration, object instance)
{
if (instance == null)
{
throw new ParameterException("instance", instance);
}
if (declaration == null || !declaration.IsAssignableFrom(instance.GetType()))
{
throw new ParameterException("declaration", declaration);
}
var contract = new ObjectContract(this, instance);
contract.For(declaration);
return contract;
}
public IObjectContract GetObjectContractFor<TDeclaration>(string tag, object instance)
{
return GetObjectContractFor(typeof(TDeclaration), tag, instance);
}
public IObjectContract GetObjectContractFor(Type declaration, string tag, object instance)
{
if (instance == null)
{
throw new ParameterException("instance", instance);
}
if (declaration == null || !declaration.IsAssignableFrom(instance.GetType()))
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
var contract = new ObjectContract(this, instance);
contract.For(declaration, tag);
return contract;
}
public IObjectContract GetObjectContractFor(ContractTarget target, object instance)
{
if (instance == null)
{
throw new ParameterException("instance", instance);
}
if (target == null || !target.Type.IsAssignableFrom(instance.GetType()))
{
throw new ParameterException("target", target);
}
var contract = new ObjectContract(this, instance);
contract.For(target);
return contract;
}
public void RegisterObjectContractFor<TDeclaration>(object instance)
{
RegisterObjectContractFor(typeof(TDeclaration), instance);
}
public void RegisterObjectContractFor(Type declaration, object instance)
{
if (instance == null)
{
throw new ParameterException("instance", instance);
}
if (declaration == null || !declaration.IsAssignableFrom(instance.GetType()))
{
throw new ParameterException("declaration", declaration);
}
var contract = new ObjectContract(this, instance);
contract.For(declaration);
contract.Register();
}
public void RegisterObjectContractFor<TDeclaration>(string tag, object instance)
{
RegisterObjectContractFor(typeof(TDeclaration), tag, instance);
}
public void RegisterObjectContractFor(Type declaration, string tag, object instance)
{
if (instance == null)
{
throw new ParameterException("instance", instance);
}
if (declaration == null || !declaration.IsAssignableFrom(instance.GetType()))
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
var contract = new ObjectContract(this, instance);
contract.For(declaration, tag);
contract.Register();
}
public void RegisterObjectContractFor(ContractTarget target, object instance)
{
if (instance == null)
{
throw new ParameterException("instance", instance);
}
if (target == null || !target.Type.IsAssignableFrom(instance.GetType()))
{
throw new ParameterException("target", target);
}
var contract = new ObjectContract(this, instance);
contract.For(target);
contract.Register();
}
internal void Register(ObjectContract contract)
{
if (contract == null)
{
throw new ParameterException("contract", contract);
}
lock (m_Contracts)
{
// The object becomes an already filled shared instance, so GetOrCreateInstance returns that exact
// object every time.
var parameters = new ContractParameters(contract.SharedInstance);
Register(contract.Targets, parameters);
}
}
/// <summary>
/// For each target, an existing entry with the same implementation type is removed and the new one
/// appended, so re-registering replaces rather than duplicates. Example: registering A then B for
/// IFoo gives [A, B]; registering A again gives [B, A], which changes GetMany order and still
/// leaves two entries, so GetOne fails.
/// </summary>
private void Register(IEnumerable<ContractTarget> targets, ContractParameters parameters)
{
foreach (var target in targets)
{
List<ContractParameters> list;
if (!m_Contracts.TryGetValue(target, out list))
{
list = new List<ContractParameters>(5);
m_Contracts.Add(target, list);
}
foreach (var contract in list)
{
if (contract.Type.Equals(parameters.Type))
{
list.Remove(contract);
// The break is needed because the list is being enumerated; continuing after Remove would make the
// enumerator throw.
break;
}
}
list.Add(parameters);
}
}
public void Unregister<TDeclaration>()
{
Unregister(typeof(TDeclaration));
}
/// <summary>
/// Removes every contract of the untagged target at once; tagged targets of the same type stay
/// registered, and removing an unknown target does nothing.
/// </summary>
public void Unregister(Type declaration)
{
if (declaration == null)
{
throw new ParameterException("declaration", declaration);
}
lock (m_Contracts)
{
var target = new ContractTarget(declaration);
m_Contracts.Remove(target);
}
}
public void Unregister<TDeclaration>(string tag)
{
Unregister(typeof(TDeclaration), tag);
}
public void Unregister(Type declaration, string tag)
{
if (declaration == null)
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
lock (m_Contracts)
{
var target = new ContractTarget(declaration, tag);
m_Contracts.Remove(target);
}
}
public void Unregister(ContractTarget target)
{
if (target == null)
{
throw new ParameterException("target", target);
}
lock (m_Contracts)
{
m_Contracts.Remove(target);
}
}
#endregion
#region resolution
public TDeclaration GetOne<TDeclaration>(bool required = true)
{
return CastOneInstance<TDeclaration>(GetOne(typeof(TDeclaration), required));
}
/// <summary>
/// With required false, a target with no contracts yields null for reference types or the default
/// value for value types instead of an exception.
/// </summary>
public object GetOne(Type declaration, bool required = true)
{
if (declaration == null)
{
throw new ParameterException("declaration", declaration);
}
object instance;
lock (m_Contracts)
{
var target = new ContractTarget(declaration);
instance = GetOneInstance(target, required);
}
return instance;
}
public TDeclaration GetOne<TDeclaration>(string tag, bool required = true)
{
return CastOneInstance<TDeclaration>(GetOne(typeof(TDeclaration), tag, required));
}
public object GetOne(Type declaration, string tag, bool required = true)
{
if (declaration == null)
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
object instance;
lock (m_Contracts)
{
var target = new ContractTarget(declaration, tag);
instance = GetOneInstance(target, required);
}
return instance;
}
public object GetOne(ContractTarget target, bool required = true)
{
if (target == null)
{
throw new ParameterException("target", target);
}
object instance;
lock (m_Contracts)
{
instance = GetOneInstance(target, required);
}
return instance;
}
/// <summary>
/// Exactly one contract must exist: two or more count as ambiguous and throw regardless of
/// required. With no entry at all, required decides between an exception and a default value.
/// </summary>
private object GetOneInstance(ContractTarget target, bool required)
{
object instance;
List<ContractParameters> contracts;
if (m_Contracts.TryGetValue(target, out contracts))
{
if (contracts.Count == 1)
{
instance = GetOrCreateInstance(contracts[0]);
}
else
{
throw new StateException("One or more contracts are invalid.");
}
}
else
{
if (required)
{
throw new StateException("One or more contracts are invalid.");
}
instance = GetOrCreateDefaultInstance(target.Type);
}
return instance;
}
/// <summary>
/// A null passes this cast for reference types, and for value types the default is a boxed value of
/// that type, so unboxing succeeds.
/// </summary>
private TDeclaration CastOneInstance<TDeclaration>(object instance)
{
return (TDeclaration)instance;
}
public TDeclaration[] GetMany<TDeclaration>()
{
return CastManyInstances<TDeclaration>(GetMany(typeof(TDeclaration)));
}
/// <summary>
/// The array's element type is the declared type and it holds one object per registered contract in
/// list order; an unknown target gives an empty array rather than an exception.
/// </summary>
public Array GetMany(Type declaration)
{
if (declaration == null)
{
throw new ParameterException("declaration", declaration);
}
Array instances;
lock (m_Contracts)
{
var target = new ContractTarget(declaration);
instances = GetManyInstances(target);
}
return instances;
}
public TDeclaration[] GetMany<TDeclaration>(string tag)
{
return CastManyInstances<TDeclaration>(GetMany(typeof(TDeclaration), tag));
}
public Array GetMany(Type declaration, string tag)
{
if (declaration == null)
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
Array instances;
lock (m_Contracts)
{
var target = new ContractTarget(declaration, tag);
instances = GetManyInstances(target);
}
return instances;
}
public Array GetMany(ContractTarget target)
{
if (target == null)
{
throw new ParameterException("target", target);
}
Array instances;
lock (m_Contracts)
{
instances = GetManyInstances(target);
}
return instances;
}
private Array GetManyInstances(ContractTarget target)
{
Array instances;
List<ContractParameters> contracts;
if (m_Contracts.TryGetValue(target, out contracts))
{
// Array.CreateInstance makes a strongly typed array, so the result can be passed directly to a
// constructor parameter of type T[].
instances = Array.CreateInstance(target.Type, contracts.Count);
for (int index = 0; index < instances.Length; index++)
{
var instance = GetOrCreateInstance(contracts[index]);
instances.SetValue(instance, index);
}
}
else
{
instances = Array.CreateInstance(target.Type, 0);
}
return instances;
}
/// <summary>
/// Copies element by element into a new TDeclaration[]; the source array already has that element
/// type.
/// </summary>
private TDeclaration[] CastManyInstances<TDeclaration>(Array instances)
{
var array = new TDeclaration[instances.Length];
for (int index = 0; index < array.Length; index++)
{
array[index] = (TDeclaration)instances.GetValue(index);
}
return array;
}
/// <summary>
/// Example: for int this returns a boxed 0; for a class or interface it returns null.
/// </summary>
private object GetOrCreateDefaultInstance(Type declaration)
{
if (!declaration.IsValueType)
{
return null; // declaration is NOT a struct, return null
}
return Activator.CreateInstance(declaration); // return a default struct value
}
/// <summary>
/// Order matters: the cycle check runs before the push, and the finally pops even when construction
/// throws, so a failed resolution leaves the stack as it was.
/// </summary>
private object GetOrCreateInstance(ContractParameters parameters)
{
// Example: if A's constructor needs B and B's needs A, resolving A pushes A, then B, then finds A
// already on the stack and throws.
if (m_ConstructionStack.Contains(parameters))
{
throw new StateException("One or more contracts are invalid.");
}
try
{
m_ConstructionStack.Push(parameters);
// if lifetime is shared and instance already created, just return the instance
object instance;
if (parameters.IsInstanceShared && parameters.SharedInstance != null)
{
instance = parameters.SharedInstance;
}
else
{
instance = null;
}
if (instance == null)
{
// determine which ctor to use and locate objects for its parameters
var ctorParameters = new List<ConstructorParameter>(parameters.ConstructorParameters);
// Declared constructor parameters become a type signature, with plural ones turned into array
// types. Example: (ILog, plural IPlugin) gives the signature (ILog, IPlugin[]).
var ctorTypes = new Type[ctorParameters.Count];
for (int index = 0; index < ctorParameters.Count; index++)
{
ctorTypes[index] = ctorParameters[index].IsPlural
? ctorParameters[index].Target.Type.MakeArrayType()
: ctorParameters[index].Target.Type;
}
// GetConstructor finds only a public constructor with exactly these types; with no declared
// parameters it finds a public parameterless one, which then wins over the fallback below.
var ctor = parameters.Type.GetConstructor(ctorTypes);
var ctors = parameters.Type.GetConstructors();
object[] ctorArgs;
if (ctor != null) // use composition ctor when exist
{
ctorArgs = new object[ctorParameters.Count];
for (int index = 0; index < ctorParameters.Count; index++)
{
// Plural parameters receive every registered object, possibly an empty array; single ones follow
// GetOneInstance, so a missing optional reference parameter receives null.
ctorArgs[index] = ctorParameters[index].IsPlural
? GetManyInstances(ctorParameters[index].Target)
: GetOneInstance(ctorParameters[index].Target, ctorParameters[index].IsRequired);
}
}
else if (ctorParameters.Count == 0 && ctors.Length == 1) // else use next single ctor when exist and no parameters available
{
// The fallback fills the only public constructor from untagged targets derived from its parameter
// types, since no declared parameters exist to name tags.
var unitParams = ctors[0].GetParameters();
ctorArgs = new object[unitParams.Length];
for (int index = 0; index < unitParams.Length; index++)
{
if (unitParams[index].ParameterType.IsArray)
{
var target = new ContractTarget(unitParams[index].ParameterType.GetElementType());
ctorArgs[index] = GetManyInstances(target);
}
else
{
var target = new ContractTarget(unitParams[index].ParameterType);
List<ContractParameters> contracts;
// A non-array parameter takes a registered object only when exactly one contract exists; otherwise
// its default value is used, and without one the contract is invalid. Example: for (ILog log, int
// retries = 3) with one ILog contract and no int contract, the arguments are that ILog object and
// 3.
if (m_Contracts.TryGetValue(target, out contracts) && contracts.Count == 1)
{
ctorArgs[index] = GetOneInstance(target, true);
}
else if (unitParams[index].HasDefaultValue)
{
ctorArgs[index] = unitParams[index].DefaultValue;
}
else
{
throw new StateException("One or more contracts are invalid.");
}
}
}
}
else
{
// Reached when declared parameters match no public constructor, or when none are declared and the
// type has no public parameterless constructor and not exactly one public constructor.
throw new StateException("One or more contracts are invalid.");
}
// instantiate object
try
{
// Any exception from construction is wrapped in RuntimeException with the original kept as inner
// exception.
instance = Activator.CreateInstance(parameters.Type, ctorArgs);
}
catch (Exception exception)
{
throw new RuntimeException("An error occurred while creating an object instance.", exception);
}
}
// Only a freshly built object is cached; the setter accepts it because Activator created exactly
// parameters.Type.
if (parameters.IsInstanceShared && parameters.SharedInstance == null)
{
parameters.SharedInstance = instance;
}
return instance;
}
finally
{
m_ConstructionStack.Pop();
}
}
#endregion
#region object overrides
public override string ToString()
{
// Counts targets, not contracts: a target with several contracts counts once.
return string.Format("{0}: {1} contract target(s)", GetType().Name, m_Contracts.Count);
}
#endregion
}
}
