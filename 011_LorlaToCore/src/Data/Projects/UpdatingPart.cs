using System;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Declares an updating note to a property in the companion project component
    /// </summary>
    public struct UpdatingPart
    {
        /// <summary>
        /// Updating property name
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Updating property name
        /// </summary>
        public string Name { get => m_Name; set => m_Name = value; }

        /// <summary>
        /// Property changing-related information
        /// </summary>
        private UpdatingInfo m_Info;

        /// <summary>
        /// Property changing-related information
        /// </summary>
        public UpdatingInfo Info { get => m_Info; set => m_Info = value; }

        /// <summary>
        /// Declares an updating note to a project component
        /// </summary>
        /// <param name="name">Updating property name</param>
        /// <param name="info">Property changing-related information</param>
        public UpdatingPart(string name, UpdatingInfo info)
        {
            // Both fields are stored as given, with no checks, so a null name is kept.
            m_Name = name;
            m_Info = info;
        }
    }

    /// <summary>
    /// Updating part, related information
    /// </summary>
    public struct UpdatingInfo
    {
        /// <summary>
        /// Updating property name
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Updating property name
        /// </summary>
        public string Name { get => m_Name; set => m_Name = value; }

        /// <summary>
        /// Updating property description
        /// </summary>
        private string m_Description;

        /// <summary>
        /// Updating property description
        /// </summary>
        public string Description { get => m_Description; set => m_Description = value; }

        /// <summary>
        /// Updating property changing time
        /// </summary>
        private DateTime m_ChangingTime;

        /// <summary>
        /// Updating property changing time
        /// </summary>
        public DateTime ChangingTime { get => m_ChangingTime; set => m_ChangingTime = value; }

        /// <summary>
        /// Project title's random guid to identify its projects as related ones
        /// </summary>
        private Guid m_Guid;

        /// <summary>
        /// Project title's random guid to identify its projects as related ones
        /// </summary>
        public Guid Guid { get => m_Guid; set => m_Guid = value; }

        /// <summary>
        /// Declares an updating note to a project component
        /// </summary>
        /// <param name="name">Updating property name</param>
        /// <param name="description">Updating property description</param>
        /// <param name="changing">Updating property changing time</param>
        /// <param name="guid">Project title's random guid to identify its projects as related ones</param>
        public UpdatingInfo(string name, string description, DateTime changing, Guid guid)
        {
            // All four values are stored as given, with no checks.
            m_Name = name;
            m_Description = description;
            m_ChangingTime = changing;
            m_Guid = guid;
        }
    }
}
