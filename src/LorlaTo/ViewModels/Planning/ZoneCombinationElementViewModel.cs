using System.Windows.Media;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    ///     A <see cref="ViewModel" /> class for representing <see cref="Zone" /> combination elements.
    /// </summary>
    public class ZoneCombinationElementViewModel : ViewModel
    {
        private readonly Zone m_Prototype;
        private ImageSource m_ZonePreviewImage;
        private bool m_IsChecked;

        /// <summary>
        ///     Gets the <see cref="Zone" /> based on which the <see cref="ZoneCombinationElementViewModel" /> instance was
        ///     created.
        /// </summary>
        public Zone Prototype
        {
            get { return m_Prototype; }
        }

        /// <summary>
        ///     Gets the name of the <see cref="Zone" />.
        /// </summary>
        public string Name
        {
            // The constructor rejects null, so the null-conditional only matters if that check is
            // bypassed.
            get { return m_Prototype?.Name; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether ViewModel's Zone is checked.
        /// </summary>
        /// <value>
        ///     <c>true</c> if ViewModel's Zone is checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                // Raises the event only when the value really changes, so rebinding the same value
                // does not notify.
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent(nameof(IsChecked));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the zone preview image.
        /// </summary>
        public ImageSource ZonePreviewImage
        {
            get { return this.m_ZonePreviewImage; }
            set
            {
                // Compares by reference, so assigning an equal but different image object still
                // raises the event.
                if (this.m_ZonePreviewImage != value)
                {
                    this.m_ZonePreviewImage = value;
                    this.RaisePropertyChangedEvent(nameof(this.ZonePreviewImage));
                }
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ZoneCombinationElementViewModel" /> class.
        /// </summary>
        /// <param name="prototype">
        ///     The <see cref="Zone" /> based on which the instance is created.
        /// </param>
        /// <param name="zPreviewImage">
        ///     The zone preview image.
        /// </param>
        public ZoneCombinationElementViewModel(Zone prototype, ImageSource zPreviewImage)
        {
            // A prototype is required because Name and combining both read from it.
            if (prototype == null)
                throw new ParameterException(nameof(prototype), prototype);

            m_Prototype = prototype;
            // The preview image is not checked and may be null; bindings must allow for that.
            this.m_ZonePreviewImage = zPreviewImage;
            // Every zone starts unpicked for combining until the user checks it.
            m_IsChecked = false;
        }
    }
}
