/*
 * Identifies a dependency by a declared type plus a string tag. It is an immutable value whose
 * equality and hash cover both parts, so contracts can be compared and looked up in lists and
 * hashed collections.
 */
using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Composition
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct Contract : IEquatable<Contract>
    {
        private readonly Type   m_Declaration;
        private readonly string m_Tag;

        public Type Declaration
        {
            get => m_Declaration;
        }

        public string Tag
        {
            get => m_Tag;
        }

        /// <summary>
        /// An untagged contract stores the empty string, so new Contract(typeof(IFoo)) equals new
        /// Contract(typeof(IFoo), string.Empty). Neither constructor ever leaves the tag null.
        /// </summary>
        public Contract(Type declaration)
        {
            if(declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            m_Declaration = declaration;
            m_Tag         = string.Empty;
        }

        public Contract(Type declaration, string tag)
        {
            if(declaration == null)
            {
                throw new ParameterException(nameof(declaration), declaration);
            }

            if(tag == null)
            {
                throw new ParameterException(nameof(tag), tag);
            }

            m_Declaration = declaration;
            m_Tag         = tag;
        }

        public void Deconstruct(out Type declaration, out string tag)
        {
            declaration = m_Declaration;
            tag         = m_Tag;
        }

        public override bool Equals(object instance)
        => instance is Contract tmp && Equals(tmp);

        /// <summary>
        /// Uses static object.Equals, so the fields compare by value and a default struct with both
        /// fields null still compares without throwing; tags match case-sensitively.
        /// </summary>
        public bool Equals(Contract instance)
        => Equals(m_Declaration, instance.m_Declaration) && Equals(m_Tag, instance.m_Tag);

        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal contracts get equal hashes.
        /// </summary>
        public override int GetHashCode()
        => Hashing.Calc(m_Declaration, m_Tag);

        private string GetDebuggerDisplay()
        => this.GetDebugName()
               .AndNamed(nameof(Declaration), m_Declaration.FullName)
               .AndNamed(nameof(Tag),         m_Tag, true, m_Tag != string.Empty);

        public static bool operator ==(Contract origin, Contract target)
        => origin.Equals(target);

        public static bool operator !=(Contract origin, Contract target)
        => !origin.Equals(target);
    }
}
