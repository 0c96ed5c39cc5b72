/*
 * Builds a contract around an existing object: callers add targets through the For overloads, each
 * of which must be a type the object's runtime type is assignable to and must not repeat an
 * earlier target. Register then passes the contract to the composer, which reads the targets and
 * the object and turns the object into an already filled shared entry. Every For overload returns
 * the same contract, so calls can be chained before Register.
 */
using System;
using System.Collections.Generic;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Composition
{
internal sealed class ObjectContract : IObjectContract
{
private readonly Composer m_Composer;
private readonly Type m_Type;
private readonly List<ContractTarget> m_Targets;
private readonly object m_SharedInstance;
public Type Type
{
get
{
return m_Type;
}
}
public IReadOnlyList<ContractTarget> Targets
{
get
{
return m_Targets.AsReadOnly();
}
}
public object SharedInstance
{
get
{
return m_SharedInstance;
}
}
public ObjectContract(Composer composer, object instance)
{
if (composer == null)
{
throw new ParameterException("composer", composer);
}
if (instance == null)
{
throw new ParameterException("instance", instance);
}
m_Composer = composer;
m_Type = instance.GetType();
m_Targets = new List<ContractTarget>(5);
m_SharedInstance = instance;
}
public IObjectContract For<TDeclaration>()
{
return For(typeof(TDeclaration));
}
public IObjectContract For(Type declaration)
{
if (declaration == null || !declaration.IsAssignableFrom(m_Type))
{
throw new ParameterException("declaration", declaration);
}
var target = new ContractTarget(declaration);
// Duplicates are found by ContractTarget equality over type and tag, so the same type may be added
// again under a different tag.
if (m_Targets.Contains(target))
{
throw new ParameterException("declaration", declaration);
}
m_Targets.Add(target);
return this;
}
public IObjectContract For<TDeclaration>(string tag)
{
return For(typeof(TDeclaration), tag);
}
public IObjectContract For(Type declaration, string tag)
{
if (declaration == null || !declaration.IsAssignableFrom(m_Type))
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
var target = new ContractTarget(declaration, tag);
if (m_Targets.Contains(target))
{
throw new ParameterException("declaration", declaration);
}
m_Targets.Add(target);
return this;
}
public IObjectContract For(ContractTarget target)
{
if (target == null || !target.Type.IsAssignableFrom(m_Type) || m_Targets.Contains(target))
{
throw new ParameterException("target", target);
}
m_Targets.Add(target);
return this;
}
/// <summary>
/// The composer reads the targets at this call, so targets added afterwards are not registered
/// unless Register is called again.
/// </summary>
public void Register()
{
m_Composer.Register(this);
}
#region object overrides
public override string ToString()
{
return string.Format("{0}: {1} :: {2} contract target(s)", GetType().Name, m_Type, m_Targets.Count);
}
#endregion
}
}
