namespace LorlaTo.Core.Data.Predictive {
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Action for changing a <see cref="Zone"/> property.
    /// </summary>
    public class ZoneActionChangeProperty {

        #region Private members

        /// <summary>
        /// Id.
        /// </summary>
        private readonly int m_Id;

        /// <summary>
        /// Property name.
        /// </summary>
        private readonly string m_PropertyName;

        /// <summary>
        /// Old value.
        /// </summary>
        private readonly object m_OldValue;

        /// <summary>
        /// New value.
        /// </summary>
        private readonly object m_NewValue;
        #endregion

        #region Public and internal members

        /// <summary>
        /// Gets an id.
        /// </summary>
        public int Id { get { return m_Id; } }

        /// <summary>
        /// Gets a property name.
        /// </summary>
        public string PropertyName { get { return m_PropertyName; } }

        /// <summary>
        /// Gets an old value.
        /// </summary>
        public object OldValue { get { return m_OldValue; } }

        /// <summary>
        /// Gets a new value.
        /// </summary>
        public object NewValue { get { return m_NewValue; } }

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="id">Id of the changed object</param>
        /// <param name="propertyName">Name of a changed property</param>
        /// <param name="oldValue">Old value of a changed property</param>
        /// <param name="newValue">New value of a changed property</param>
        public ZoneActionChangeProperty(int id, string propertyName, object oldValue, object newValue) {
            // Ids start at 1. Zero and negative values are rejected.
            if (id <= 0) { throw new ParameterException("id", id); }
            // The property name must have text. The old and new values may both be null.
            if (string.IsNullOrEmpty(propertyName)) { throw new ParameterException("propertyName", propertyName); }
            // All fields are readonly, so a recorded change cannot be altered after it is built.
            m_Id = id;
            m_PropertyName = propertyName;
            m_OldValue = oldValue;
            m_NewValue = newValue;
        }

        #endregion

    }
}
