/*
 * Holds an immutable name, value and type triple attached to a heatmap. The constructor rejects a
 * null name, a null value and a type that is not a defined PropertyType member, so every instance
 * holds non-null strings and a named type. The value is stored as a string, whatever its type.
 */
using System;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Data
{
    /// <summary>
    /// This class provide access to property information that should be used for quick report.
    /// </summary>
    public class Property
    {
        private readonly string m_Name;
        private readonly string m_Value;
        private readonly PropertyType m_Type;



        public string Name
        {
            get => m_Name;
        }

        public string Value
        {
            get => m_Value;
        }

        public PropertyType Type
        {
            get => m_Type;
        }



        public Property(string name, string value, PropertyType type)
        {
            if (name == null)
            {
                throw new ParameterException("name", name);
            }

            if (value == null)
            {
                throw new ParameterException("value", value);
            }

            // Enum.IsDefined catches integers cast to PropertyType that match no named member.
            if (!Enum.IsDefined(typeof(PropertyType), type))
            {
                throw new ParameterException("type", type);
            }

            m_Name = name;
            m_Value = value;
            m_Type = type;
        }



        public override string ToString()
        {
            return $"{DebuggerDisplayHelper.GetDebugName(this).And(m_Name).And(m_Value).And(m_Type)}";
        }
    }
}
