/*
 * Wraps a WallMaterial record for display in a WPF view. It exposes the record's id and flags and
 * a localized name, converts the record's image into a BitmapSource once at construction, and
 * keeps a checked state that notifies bindings. Deletion goes through DeleteCommand: for preset
 * materials it shows a confirmation dialog through the application's router and raises Delete only
 * on a Yes answer, so any subscriber to Delete does the actual removal. Dispose drops the data and
 * image references. After that the command reports that it cannot run, and it throws if invoked.
 */
#region Using Directives



#region Using Directives



using System;
using System.Windows.Input;
using System.Windows.Media;

using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Core.Data.Predictive;
using Strings = LorlaTo.Resources.Strings.Doc;
#endregion

#endregion

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Wall material view model class.
    /// </summary>
    public class WallMaterialViewModel : ViewModel, IDisposable
    {
        #region Private Fields Region



        /// <summary>
        /// Set once by Dispose and read by both the operation and the condition of DeleteCommand.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Non-null from the constructor until Dispose sets it to null.
        /// </summary>
        private WallMaterial m_Data;

        /// <summary>
        /// Built once in the constructor; stays null when the material has no image, and becomes
        /// null again after Dispose.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource m_Img;

        private bool m_IsChecked;



        #endregion

        #region Events Region

        /// <summary>
        /// An event to request material deletion.
        /// </summary>
        public event EventHandler Delete;

        #endregion

        #region Public Properties Region

        /// <summary>
        /// Gets material data.
        /// </summary>
        public WallMaterial Data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// Gets material Id.
        /// </summary>
        public int Id
        {
            // Yields 0 once Dispose has cleared the data.
            get { return m_Data?.Id ?? 0; }
        }

        /// <summary>
        /// Gets material name.
        /// </summary>
        public string Name
        {
            get
            {
                // Ids 1 through 22 map to resource strings, so built-in materials show in the
                // current UI language. Any other id, for example 23, matches no case and falls
                // through to the name stored in the data.
                switch (m_Data?.Id)
                {
                    // Translated presets
                    case 1:
                        return Strings.Materials_Aluminium;
                    case 2:
                        return Strings.Materials_Iron;
                    case 3:
                        return Strings.Materials_Brick;
                    case 4:
                        return Strings.Materials_Wood;
                    case 5:
                        return Strings.Materials_Glass;
                    case 6:
                        return Strings.Materials_DrywallOrGypsumBoard;
                    case 7:
                        return Strings.Materials_Thermoblock;
                    case 8:
                        return Strings.Materials_ConcreteBlocks;
                    case 9:
                        return Strings.Materials_Bamboo;
                    case 10:
                        return Strings.Materials_PlasterAndLathWood;
                    case 11:
                        return Strings.Materials_PlasterAndLathMetal;
                    case 12:
                        return Strings.Materials_Concrete;
                    case 13:
                        return Strings.Materials_Stucco;
                    case 14:
                        return Strings.Materials_Tiles;
                    case 15:
                        return Strings.Materials_VinylSiding;
                    case 16:
                        return Strings.Materials_FiberCementPanels;
                    case 17:
                        return Strings.Materials_Stone;
                    case 18:
                        return Strings.Materials_EarthOrMud;
                    case 19:
                        return Strings.Materials_Bookshelves;
                    case 20:
                        return Strings.Materials_RetailShelving;
                    case 21:
                        return Strings.Materials_OfficeShelving;
                    case 22:
                        return Strings.Materials_WarehouseShelving;
                }

                return m_Data.Name;
            }
        }

        /// <summary>
        /// Gets image.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource Img
        {
            get { return m_Img; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether material is checked.
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                // Notifies only on a real change, so setting true twice raises one PropertyChanged
                // event.
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether material is custom (IsCustom field in data structure).
        /// </summary>
        public bool IsCustom
        {
            // Defaults to true when the data has been cleared, while IsPreset defaults to false in
            // the same case.
            get { return m_Data?.IsCustom ?? true; }
        }

        /// <summary>
        /// Gets a value indicating whether material is a preset (IsPreset field in data structure).
        /// </summary>
        public bool IsPreset
        {
            get { return m_Data?.IsPreset ?? false; }
        }

        /// <summary>
        /// Gets delete command.
        /// </summary>
        /// <remarks>Show delete prompt. Raise <see cref="Delete"/> event if user clicked Yes button.</remarks>
        public ICommand DeleteCommand
        {
            get
            {
                // Runs when the bound control invokes the command; a disposed instance throws
                // instead of prompting.
                Operation operation = () =>
                {
                    if (m_IsDisposed)
                        throw new ObjectDisposedException("Object was disposed.");

                    // The IsPreset test is evaluated first, so the dialog opens only for presets.
                    // Delete is raised only when the dialog returns Yes; any other result does
                    // nothing.
                    if (m_Data.IsPreset && Root.Default.Router.OpenDgBox(DgBox.GetDeleteWallMaterialPresetPromptViewModel(m_Data.Name)) == DgBoxButtonResult.Yes)
                        OnDelete(EventArgs.Empty);
                };

                // Lets bound controls disable the command for non-preset materials and after
                // disposal.
                Condition condition = () => !m_IsDisposed && m_Data.IsPreset;

                // A new command object is created each time this property is read.
                return Create(operation, condition);
            }
        }



        #endregion

        #region Constructors Region

        /// <summary>
        /// Initializes a new instance of the <see cref="WallMaterialViewModel"/> class.
        /// </summary>
        /// <param name="material">Wall material.</param>
        public WallMaterialViewModel(WallMaterial material)
        {
            // A null material is rejected at once, so every later member can start from non-null
            // data.
            if (material == null)
                throw new BaseFramework.Core.Exceptions.ParameterException(nameof(material), material, null);

            m_IsDisposed = false;

            m_Data = material;

            m_IsChecked = false;

            // The converter builds the bitmap from the stored image value, and the cast requires
            // the result to be a BitmapSource.
            if (material.Img != null)
            {
                m_Img = (System.Windows.Media.Imaging.BitmapSource)new System.Windows.Media.ImageSourceConverter().ConvertFrom(material.Img);
            }
        }

        #endregion

        #region Public Methods Region

        /// <summary>
        /// Dispose Method.
        /// </summary>
        public void Dispose()
        {
            // The guard makes a second Dispose call do nothing.
            if (!m_IsDisposed)
            {
                if (m_Data != null)
                {
                    m_Data = null;
                }

                m_Img = null;

                // From here on, DeleteCommand's condition is false and its operation throws
                // ObjectDisposedException.
                m_IsDisposed = true;
            }
        }

        #endregion

        #region Event handlers Region

        /// <summary>
        /// Raises the delete event.
        /// </summary>
        private void OnDelete(EventArgs args)
        {
            // Passes this view model as the sender; with no subscribers the call does nothing.
            Delete?.Invoke(this, args);
        }
        #endregion
    }
}
