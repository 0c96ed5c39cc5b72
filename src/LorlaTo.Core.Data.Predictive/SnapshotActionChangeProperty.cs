/*
 * Records a single property change as an immutable value: a positive id, the property name, the
 * old and new values, and the kind of element changed. The constructor validates the id, name and
 * element kind, and the getters only return the stored fields.
 */
using BaseFramework.Core.Exceptions;


namespace LorlaTo.Core.Data.Predictive
{

    public class SnapshotActionChangeProperty
    {
        private readonly    int     m_Id;
        private readonly    string  m_PropertyName;
        private readonly    object  m_OldValue;
        private readonly    object  m_NewValue;
        private readonly    SnapshotActionChangeElementType    m_ActionChangeElementType;


        public int      Id
        {
            get => m_Id;
        }

        public string   PropertyName
        {
            get => m_PropertyName;
        }

        public object   OldValue
        {
            get => m_OldValue;
        }

        public object   NewValue
        {
            get => m_NewValue;
        }


        public SnapshotActionChangeElementType ActionChangeElementType
        {
            get => m_ActionChangeElementType;
        }


        public SnapshotActionChangeProperty(int id, string propertyName, object oldValue, object newValue, SnapshotActionChangeElementType actionChangeElementType)
        {
            // Zero and negative ids are rejected, so 0 or -3 throws while 1 is accepted.
            if(id <= 0)
            {
                throw new ParameterException("id", id);
            }

            // Both null and empty names throw, but a name made only of spaces passes.
            if(string.IsNullOrEmpty(propertyName))
            {
                throw new ParameterException("propertyName", propertyName);
            }

            if(!System.Enum.IsDefined(typeof(SnapshotActionChangeElementType), actionChangeElementType))
            {
                throw new ParameterException("actionChangeElementType", actionChangeElementType);
            }

            m_Id           = id;
            m_PropertyName = propertyName;
            // Old and new values may be null and are stored as the references passed in.
            m_OldValue     = oldValue;
            m_NewValue     = newValue;
            m_ActionChangeElementType = actionChangeElementType;
        }
    }
}
