using System;
using BaseFramework.Modeling.Restoration;

namespace LorlaTo.Controls;

/// <summary>
/// Provides universal container for IUndoRedo operations for editing any property with
/// Undo and Redo operations that consists of calling property setter with old and new values.
/// </summary>
/// <typeparam name="T">Type of property passed</typeparam>
public sealed class PropertyUndoRedoElement<T> : IUndoRedoElement, IDisposable
{
    private readonly Action<T> m_Setter;
    private readonly T         m_OldValue;
    private readonly T         m_NewValue;
    private readonly Action    m_Invalidate;

    /// <summary>
    /// The invalidate callback is optional, and both Do and Undo skip it when it is null. The
    /// setter must not be null.
    /// </summary>
    public PropertyUndoRedoElement( Action<T> setter, T oldValue, T newValue, Action invalidate = null )
    {
        m_Setter     = setter;
        m_OldValue   = oldValue;
        m_NewValue   = newValue;
        m_Invalidate = invalidate;
    }

    /// <summary>
    /// Do is the redo path as well, so it must be safe to call repeatedly after Undo.
    /// </summary>
    public void Do()
    {
        m_Setter.Invoke( m_NewValue );
        m_Invalidate?.Invoke();
    }

    public void Undo()
    {
        m_Setter.Invoke( m_OldValue );
        m_Invalidate?.Invoke();
    }

    public void Dispose()
    {
    }
}
