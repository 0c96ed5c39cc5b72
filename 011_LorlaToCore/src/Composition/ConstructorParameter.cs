/*
 * Describes one argument a type contract's constructor needs: the target to resolve it from,
 * whether it is required, and whether it takes every registered object as an array (plural)
 * instead of a single one. Composer turns plural parameters into array types when matching
 * constructors.
 */
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Composition
{
public sealed class ConstructorParameter
{
private readonly ContractTarget m_Target;
private readonly bool m_IsRequired;
private readonly bool m_IsPlural;
public ContractTarget Target
{
get
{
return m_Target;
}
}
public bool IsRequired
{
get
{
return m_IsRequired;
}
}
public bool IsPlural
{
get
{
return m_IsPlural;
}
}
public ConstructorParameter(ContractTarget target, bool required)
{
if (target == null)
{
throw new ParameterException("target", target);
}
m_Target = target;
m_IsRequired = required;
m_IsPlural = false;
}
/// <summary>
/// Plural parameters are never required: Composer resolves them through GetManyInstances, which
/// returns an empty array when nothing is registered.
/// </summary>
public ConstructorParameter(ContractTarget target)
{
if (target == null)
{
throw new ParameterException("target", target);
}
m_Target = target;
m_IsRequired = false;
m_IsPlural = true;
}
#region object overrides
public override string ToString()
{
if (!m_Target.Tag.Equals(string.Empty))
{
return string.Format("{0}: {1}{2} :: \"{3}\" :: {4}", GetType().Name, m_Target.Type, m_IsPlural ? "[]" : string.Empty, m_Target.Tag, m_IsRequired);
}
return string.Format("{0}: {1}{2} :: {3}", GetType().Name, m_Target.Type, m_IsPlural ? "[]" : string.Empty, m_IsRequired);
}
#endregion
}
}
