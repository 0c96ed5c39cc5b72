namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Updating info about part of the project.
    /// </summary>
    /// <remarks><p>Status: Completed<br/>
    ///             Testing: Not covered by tests yet</p></remarks>
    public struct UpdatingPart
    {
        /// <summary>
        /// Name of the part.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Info about current update.
        /// </summary>
        private UpdatingInfo m_Info;

        /// <summary>
        /// Gets name of the part of the project.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Gets info about current update.
        /// </summary>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public UpdatingInfo Info
        {
            // Info is a struct returned by value, so part.Info.Name = x will not compile through
            // this property; assign a whole new UpdatingInfo instead.
            get { return m_Info; }
            set { m_Info = value; }
        }

        /// <summary>
        /// Constructs new instance of the updating part.
        /// </summary>
        /// <param name="name">Name of the part of the project.</param>
        /// <param name="info">Info about updating the part.</param>
        /// <remarks><p>Status: Completed<br/>
        ///             Testing: Not covered by tests yet</p></remarks>
        public UpdatingPart(string name, UpdatingInfo info)
        {
            // Name here is separate from Info.Name and nothing keeps the two equal.
            m_Name = name;
            m_Info = info;
        }
    }
}
