using System;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Represents wall material view model that represents preset or user made wall material.
    /// </summary>
    public class WallMaterialViewModel : ViewModel, IDisposable
    {
        #region Fields

        private bool m_IsDisposed;

        private Material m_Data;

        private bool m_IsChecked;

        #endregion
        #region Events

        /// <summary>
        /// Occurs when a wall material should be deleted.
        /// </summary>
        public event EventHandler Delete;

        #endregion
        #region Properties

        /// <summary>
        /// Gets the wall material.
        /// </summary>
        public Material Data
        {
            get { return m_Data; }
            set
            {
                // Compared by reference, so assigning an equal but distinct Material still raises
                // the change notifications.
                if (!ReferenceEquals(m_Data, value))
                {
                    m_Data = value;
                    RaisePropertyChangedEvent("Data");
                    // Name is derived from Data, so it is announced with it.
                    RaisePropertyChangedEvent("Name");
                }
            }
        }

        /// <summary>
        /// Gets the material Id
        /// </summary>
        public int Id => m_Data?.Id ?? 0;

        /// <summary>
        /// Gets the material name.
        /// </summary>
        public string Name => Painter.GetMaterialName(m_Data);

        /// <summary>
        /// Gets|sets if wall material should be displayed vividly, otherwise displayed dimly.
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        /// <summary>
        /// Gets if wall material is custom.
        /// If current material instance is null connected to Data, then
        /// property returns <c>true</c>.
        /// </summary>
        public bool IsCustom => m_Data?.IsCustom ?? true;

        /// <summary>
        /// Gets if material is preset.
        /// </summary>
        public bool IsPreset => m_Data?.IsPreset ?? false;

        /// <summary>
        /// Gets delete command.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // Only preset materials can be deleted from here, and only after the user
                    // answers Yes; any other answer leaves the material in place. m_Data is
                    // dereferenced only when the entry is not disposed, because disposal sets it
                    // to null.
                    if (!m_IsDisposed && m_Data.IsPreset)
                    {
                        if (App.Navigator.Alert(
                            DgBox.GetDeleteWallMaterialPresetPromptViewModel(m_Data.Name)) == DgBoxButtonResult.Yes)
                        {
                            // The view model itself removes nothing; the handler of Delete is
                            // responsible for the removal.
                            OnDelete(EventArgs.Empty);
                        }
                    }
                },
                () => !m_IsDisposed && m_Data.IsPreset);
            }
        }

        #endregion
        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="material">material.</param>
        /// <exception cref="ParameterException">
        /// <c>material</c> must be initialized.
        /// </exception>
        public WallMaterialViewModel(Material material)
        {
            if (material == null)
            {
                throw new ParameterException("material", material);
            }

            m_IsDisposed = false;

            m_Data = material;
            m_IsChecked = false;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Releases the material; Data, Id, Name, IsCustom and IsPreset then report their
                // null fallbacks.
                m_Data = null;

                m_IsDisposed = true;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Raise Delete event.
        /// </summary>
        /// <param name="args">Event data.</param>
        private void OnDelete(EventArgs args)
        {
            Delete?.Invoke(this, args);
        }
        #endregion
    }
}
