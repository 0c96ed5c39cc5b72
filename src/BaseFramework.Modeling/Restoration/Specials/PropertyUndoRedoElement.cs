using System;
using System.Diagnostics;
using System.Reflection;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling.Restoration.Specials
{
    /// <summary>
    ///     Represents an undo - redo element of a property.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class PropertyUndoRedoElement : IUndoRedoElement
    {
        //////// CONSTANTS



        //////// READ-ONLY AND CONSTANT FIELDS ////////



        //////// FIELDS ////////
        private bool m_IsDisposed;
        /// <summary>
        /// The owner and property are resolved once. Do and Undo then set the value by reflection
        /// and do not look up the name again.
        /// </summary>
        private readonly object m_Instance;
        private readonly PropertyInfo m_Info;
        private readonly UndoRedoPair<object> m_Pair;



        //////// PROPERTIES



        //////// INDEXERS



        //////// CONSTRUCTORS, INITIALIZERS, FINALIZERS ////////
        /// <summary>
        ///     Initializes an instance of <see cref="PropertyUndoRedoElement"/>.
        /// </summary>
        /// <param name="instance">
        ///     The owner instance.
        /// </param>
        /// <param name="propertyName">
        ///     Name of the property to manage.
        /// </param>
        /// <param name="value">
        ///     New value to be reassigned.
        /// </param>
        public PropertyUndoRedoElement(object instance, string propertyName, object value)
        {
            if (instance == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ParameterException(nameof(propertyName), propertyName);
            }

            m_IsDisposed = false;
            m_Instance = instance;
            // The lookup uses the runtime type of the instance and the default public instance
            // binding.
            m_Info = instance.GetType().GetProperty(propertyName);
            // The property's current value becomes the undo value. The undo value is read here at
            // construction, not when Do runs.
            m_Pair = new UndoRedoPair<object>(m_Info.GetValue(instance), value);
        }

        /// <summary>
        ///     Dispose the instance by deleting references.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
        }



        //////// PRIVATE OR INTERNAL METHODS ////////



        //////// PUBLIC METHODS ////////
        /// <summary>
        ///     Performs an operation.
        /// </summary>
        public void Do()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(PropertyUndoRedoElement));
            }

            // The property setter runs on each Do and Undo, so any change notification or
            // validation in that setter fires each time too.
            m_Info.SetValue(m_Instance, m_Pair.Redo);
        }

        /// <summary>
        ///     Recovers an original state.
        /// </summary>
        public void Undo()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(PropertyUndoRedoElement));
            }

            m_Info.SetValue(m_Instance, m_Pair.Undo);
        }



        //////// STATIC METHODS ////////



        //////// STRING METHODS ////////



        //////// EVENT HANDLERS ////////



        //////// OTHERS ////////
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed("Type", m_Instance.GetType().Name, newLine: true)
                .AndNamed("Property", m_Info.Name, newLine: true);
        }
    }
}
