/*
 * Holds what Composer needs to produce objects for one registered contract: the implementation
 * type, the constructor arguments to resolve, whether the object is shared, and the cached shared
 * object. Type contracts start without an object and have it stored once on first construction,
 * while object contracts carry their object from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Composition
{
internal sealed class ContractParameters
{
private readonly Type m_Type;
private readonly List<ConstructorParameter> m_ConstructorParameters;
private readonly bool m_IsInstanceShared;
private object m_SharedInstance;
public Type Type
{
get
{
return m_Type;
}
}
public IReadOnlyList<ConstructorParameter> ConstructorParameters
{
get
{
// Callers get a read-only view over a private copy made in the constructor, so the caller's
// original collection cannot change it later.
return m_ConstructorParameters.AsReadOnly();
}
}
public bool IsInstanceShared
{
get
{
return m_IsInstanceShared;
}
}
public object SharedInstance
{
get
{
return m_SharedInstance;
}
// Write-once: the value must be non-null and of exactly the implementation type, so a subclass is
// rejected, and a second assignment throws, so a cached shared object is never replaced.
set
{
if (value == null || !m_Type.Equals(value.GetType()))
{
throw new PropertyAssignmentException(value, "SharedInstance");
}
if (m_SharedInstance != null)
{
throw new StateException("The shared instance already exists.");
}
m_SharedInstance = value;
}
}
public ContractParameters(Type implementation, IReadOnlyCollection<ConstructorParameter> parameters, bool shared)
{
if (implementation == null)
{
throw new ParameterException("implementation", implementation);
}
if (parameters == null || parameters.Any(o => o == null))
{
throw new ParameterException("parameters", parameters);
}
m_Type = implementation;
m_ConstructorParameters = new List<ConstructorParameter>(parameters);
m_IsInstanceShared = shared;
m_SharedInstance = null;
}
public ContractParameters(object instance)
{
if (instance == null)
{
throw new ParameterException("instance", instance);
}
m_Type = instance.GetType();
m_ConstructorParameters = new List<ConstructorParameter>(0);
m_IsInstanceShared = true; // instance contracts are always shared
m_SharedInstance = instance;
}
#region object overrides
public override string ToString()
{
return string.Format("{0}: {1} :: {2} :: {3} ctor parameter(s)", GetType().Name, m_Type, m_IsInstanceShared, m_ConstructorParameters.Count);
}
#endregion
}
}
