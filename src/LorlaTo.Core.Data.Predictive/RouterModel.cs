using System;
using System.ComponentModel;
using System.Linq;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using JetBrains.Annotations;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Represents a router model.
    /// </summary>
    public class RouterModel : Notifying, IHasParent<Vendor>, IDisposable
    {
        /// <summary>
        /// Contains the current state of disposing (if true then object was disposed).
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Contains a value in according to the <see cref="Parent"/> property.
        /// </summary>
        [NotNull]
        private Vendor m_Parent;

        /// <summary>
        /// Contains a value in according to the <see cref="Id"/> property.
        /// </summary>
        private int m_Id;

        /// <summary>
        /// Contains a value in according to the <see cref="Name"/> property.
        /// </summary>
        [NotNull]
        private string m_Name;

        /// <summary>
        /// Contains a value in according to the <see cref="Power"/> property.
        /// </summary>
        private double m_Power;

        /// <summary>
        /// Supported security types, filled from outside; cleared on Dispose.
        /// </summary>
        private readonly System.Collections.Generic.List<SecurityType> m_Security;
        
        private readonly System.Collections.Generic.List<RouterModelBand> m_Bands;

       /// <summary>
       /// Null unless assigned; Dispose disposes the presets it holds and then drops the list.
       /// </summary>
       private System.Collections.Generic.List<RouterModelBandPreset> m_BandPresets;

        private bool m_IsPreset;

        /// <summary>
        /// Gets an object's collection container.
        /// </summary>
        [NotNull]
        public Vendor Parent
        {
            // Only Parent throws after Dispose; the other members stay readable.
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                return m_Parent;
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        public int Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event, if the property value was changed.
        /// </remarks>
        [NotNull]
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        public double Power
        {
            // Plain field with no change notification.
            get
            {
                return m_Power;
            }
            set
            {
                m_Power = value;
            }
        }

        /// <summary>
        /// Gets a list.
        /// </summary>
        [NotNull]
        [ItemNotNull]
        public System.Collections.Generic.List<SecurityType> Security
        {
            get
            {
                return m_Security;
            }
        }

        /// <summary>
        /// Gets a list.
        /// </summary>
        [NotNull]
        [ItemNotNull]
        public System.Collections.Generic.List<RouterModelBand> Bands
        {
            get
            {
                return m_Bands;
            }
        }

        [NotNull]
        [ItemNotNull]
        public System.Collections.Generic.List<RouterModelBandPreset> BandPresets
        {
            get
            {
                return m_BandPresets;
            }
            set
            {
                m_BandPresets = value;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the object is the custom model.
        /// </summary>
        public bool IsCustom => (m_Id == 1);

        public bool IsPreset
        {
            get
            {
                return m_IsPreset;
            }
            set
            {
                m_IsPreset = value;
            }
        }

        /// <summary>
        /// Constructs an object instance.
        /// </summary>
        /// <param name="parent">The object's collection container.</param>
        /// <exception cref="ParameterException">
        /// <para><paramref name="parent"/> is null.</para>
        /// </exception>
        public RouterModel([NotNull] Vendor parent)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Id = 0;
            m_Name = "";
            m_Power = 0;
            m_Security = new System.Collections.Generic.List<SecurityType>(8);
            m_Bands = new System.Collections.Generic.List<RouterModelBand>(3);
            m_BandPresets = null;
            m_IsPreset = false;
        }

        /// <summary>
        /// Constructs an object instance using the prototype.
        /// </summary>
        /// <remarks>
        /// The dependencies are not copied.
        /// </remarks>
        /// <param name="parent">The object's collection container.</param>
        /// <param name="prototype">An instance of the prototype.</param>
        /// <exception cref="ParameterException">
        /// <para><paramref name="parent"/> is null.</para>
        /// <para> OR </para>
        /// <para><paramref name="prototype"/> is null.</para>
        /// </exception>
        public RouterModel([NotNull] Vendor parent, [NotNull] RouterModel prototype)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Id = prototype.m_Id;
            m_Name = prototype.m_Name;
            m_Power = prototype.m_Power;
            // Security types are copied into a new list, and bands are rebuilt with this model as
            // their parent; presets and the preset flag are not copied.
            m_Security = new System.Collections.Generic.List<SecurityType>(prototype.m_Security);
            m_Bands = new System.Collections.Generic.List<RouterModelBand>(prototype.m_Bands.Count);
            foreach (RouterModelBand band in prototype.m_Bands)
            {
                m_Bands.Add(new RouterModelBand(this, band));
            }
            m_BandPresets = null;
            m_IsPreset = false;
        }

        /// <summary>
        /// Performs the clear actions of the object, freeing the unmanaged and managed resources, which were capturing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The parent is dropped first, so any later read of Parent throws once the flag is
                // set.
                m_Parent = null;
                if (m_BandPresets != null)
                {
                    foreach (RouterModelBandPreset band in m_BandPresets)
                    {
                        band.Dispose();
                    }

                    m_BandPresets = null;
                }

                foreach (RouterModelBand band in m_Bands)
                {
                    band.Dispose();
                }

                m_Bands.Clear();
                m_Security.Clear();

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Tries to get the band with the given <see cref="RouterModelBand.Type"/> from the <see cref="Bands"/>.
        /// </summary>
        /// <param name="type">
        /// <para>The band type.</para></param>
        /// <param name="band">
        /// <para>This object will contain the value if the method returns true, otherwise null.</para>
        /// </param>
        /// <returns>
        /// <para>true -or- false when the method failed.</para>
        /// </returns>
        /// <exception cref="ObjectDisposedException">
        /// <para><see cref="Dispose()"/> method was called.</para>
        /// </exception>
        public bool TryGetRouterModelBand(BandType type, out RouterModelBand band)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            band = null;
            // Returns the first band of the given type; any later bands with the same type are not
            // found.
            foreach (RouterModelBand item in this.m_Bands)
            {
                if (item.Type == type)
                {
                    band = item;
                    break;
                }
            }

            return band != null;
        }
    }
}
