/*
 * Identifies a registry slot by declared type and tag, with equality and hashing over both parts
 * so it can key Composer's dictionary and be found in contract target lists.
 */
using System;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Composition
{
public sealed class ContractTarget : IEquatable<ContractTarget>
{
private readonly Type m_Type;
private readonly string m_Tag;
public Type Type
{
get
{
return m_Type;
}
}
public string Tag
{
get
{
return m_Tag;
}
}
public ContractTarget(Type declaration)
{
if (declaration == null)
{
throw new ParameterException("declaration", declaration);
}
m_Type = declaration;
// The untagged form stores string.Empty, so Tag is never null and Equals, GetHashCode and ToString
// can use it without a null check.
m_Tag = string.Empty;
}
public ContractTarget(Type declaration, string tag)
{
if (declaration == null)
{
throw new ParameterException("declaration", declaration);
}
if (tag == null)
{
throw new ParameterException("tag", tag);
}
m_Type = declaration;
m_Tag = tag;
}
#region object overrides
public override bool Equals(object instance)
{
var target = instance as ContractTarget;
return target != null && Equals(target);
}
#endregion
#region IEquatable<ContractTarget> implementation
public bool Equals(ContractTarget target)
{
return target != null && m_Type.Equals(target.m_Type) && m_Tag.Equals(target.m_Tag);
}
public override int GetHashCode()
{
// Both parts feed the hash, and Equals compares the same two parts, so equal targets always
// produce equal hashes.
return 17 + 23 * m_Type.GetHashCode() + 23 * m_Tag.GetHashCode();
}
#endregion
#region object overrides
public override string ToString()
{
if (!m_Tag.Equals(string.Empty))
{
return string.Format("{0}: {1} :: \"{2}\"", GetType().Name, m_Type, m_Tag);
}
return string.Format("{0}: {1}", GetType().Name, m_Type);
}
#endregion
}
}
