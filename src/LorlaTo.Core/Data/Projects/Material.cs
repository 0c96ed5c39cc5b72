using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using JetBrains.Annotations;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Object representing a material with predefined (known) absorption and reflection coefficients.
    /// </summary>
    [PublicAPI]
    public class Material
    {
        private readonly int m_Id;
        private readonly MaterialType m_Type;
        private readonly string m_Name;
        private readonly double m_Absorption;
        private readonly double m_Reflection;
        private readonly bool m_IsPreset;

        
        #region Properties

        /// <summary>
        /// Gets the database identifier of the material
        /// </summary>
        [PublicAPI]
        public int Id => m_Id;

        /// <summary>
        /// Gets the type of the material
        /// </summary>
        [PublicAPI]
        public MaterialType Type => m_Type;

        /// <summary>
        /// Gets the name of the material
        /// </summary>
        [PublicAPI]
        public string Name => m_Name;

        /// <summary>
        /// Gets the absorption coefficient in dB scale, which is non-positive (0 means full reflection)
        /// </summary>
        [PublicAPI]
        public double Absorption => m_Absorption;

        /// <summary>
        /// Gets the reflection coefficient in dB scale, which is non-positive
        /// </summary>
        [PublicAPI]
        public double Reflection => m_Reflection;

        /// <summary>
        /// Returns true for default material (unspecified type)
        /// </summary>
        [PublicAPI]
        public bool IsCustom => m_Id == 0;

        /// <summary>
        /// Indicates whether material is considered preset (listed in material management UI)
        /// </summary>
        [PublicAPI]
        public bool IsPreset => m_IsPreset;

        #endregion

        
        #region Constructors

        /// <summary>
        /// Initializes a new material in default state (type none).
        /// </summary>
        [PublicAPI]
        public Material()
        {
            // Id 0 makes IsCustom true for the default material.
            m_Id = 0;
            m_Type = MaterialType.None;
            m_Name = string.Empty;
            // Both coefficients default to -1 dB, inside the non-positive range the properties
            // describe.
            m_Absorption = -1d;
            m_Reflection = -1d;
            m_IsPreset = false;
        }

        /// <summary>
        /// Creates a new material with its type selected and absorption and reflection provided.
        /// </summary>
        [PublicAPI]
        public Material(MaterialType type, double absorption, double reflection, string name = null, int id = 0, bool isPreset = false)
        {
            // The id defaults to 0, so a material built without one is reported as custom.
            m_Id = id;
            m_Type = type;
            // A null name is stored as an empty string, so Name is never null.
            m_Name = name ?? string.Empty;
            m_Absorption = absorption;
            m_Reflection = reflection;
            m_IsPreset = isPreset;
        }

        #endregion
    }
}
