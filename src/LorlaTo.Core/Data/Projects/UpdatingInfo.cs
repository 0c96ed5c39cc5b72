using System;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Updating info about part of the project.
    /// </summary>
    /// <remarks><p>Status: Completed<br/>
    ///             Testing: Not covered by tests yet</p></remarks>
    public struct UpdatingInfo
    {
        /// <summary>
        /// Name of the part of the project.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Description of the part of the project.
        /// </summary>
        private string m_Description;

        /// <summary>
        /// Time of updating this part of the shared project.
        /// </summary>
        private DateTime m_ChangingTime;

        /// <summary>
        /// Person, who changed current part of the shared project.
        /// </summary>
        private Guid m_Guid;

        /// <summary>
        /// Gets or sets name of the part of the project.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public string Name
        {
            // This is a mutable struct, so setting a property on a copy, for example one returned
            // by a property getter, does not change the stored original.
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Gets or sets description of the part of the project.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// Gets or sets time of updating this part of the shared project.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public DateTime ChangingTime
        {
            // The time is stored exactly as given, and its DateTimeKind is kept, so comparing
            // times from different sources needs them in the same kind.
            get { return m_ChangingTime; }
            set { m_ChangingTime = value; }
        }

        /// <summary>
        /// Gets or sets person, who changed current part of the shared project.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public Guid Guid
        {
            // The Guid identifies the person who made the change, not the part itself; the part is
            // identified by Name.
            get { return m_Guid; }
            set { m_Guid = value; }
        }

        /// <summary>
        /// Constructs new instance of the updating info.
        /// </summary>
        /// <param name="name">Name of the part of the project.</param>
        /// <param name="description">Description of the part of the project.</param>
        /// <param name="changing">Time of updating this part of the shared project.</param>
        /// <param name="guid">Person, who changed current part of the shared project.</param>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public UpdatingInfo(string name, string description, DateTime changing, Guid guid)
        {
            // All four values are stored as given, with no checks; null name or description and an
            // empty Guid are accepted.
            m_Name = name;
            m_Description = description;
            m_ChangingTime = changing;
            m_Guid = guid;
        }
    }
}
