using Newtonsoft.Json;

namespace LorlaTo.Infrastructure.JsonServices.Data
{
    /// <summary>
    /// JSON wrapper for AntennaModel
    /// </summary>
    public class AntennaModelJSON
    {
        private string m_Name;
        private string m_Vendor;
        private double[] m_Horizontal;
        private double[] m_Vertical;
        private double m_Gain;
        /// <summary>
        /// Newtonsoft calls ShouldSerializeVendor by name, so this flag controls output only and is
        /// itself kept out by JsonIgnore.
        /// </summary>
        private bool m_SerializeVendor;

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name
        {
            // A missing or null name reads back as an empty string, so callers never see null, and
            // serialization writes "" rather than null.
            get => m_Name ?? "";
            set => m_Name = value;
        }

        /// <summary>
        /// Gets or sets the vendor
        /// </summary>
        public string Vendor
        {
            // Null vendor reads as an empty string, matching Name.
            get => m_Vendor ?? "";
            set => m_Vendor = value;
        }

        /// <summary>
        /// Gets or sets the horizontal datapoints
        /// </summary>
        public double[] Horizontal
        {
            // No null coalescing here: a model read without pattern points keeps a null array, so
            // callers must check before indexing.
            get => m_Horizontal;
            set => m_Horizontal = value;
        }

        /// <summary>
        /// Gets or sets the vertical datapoints
        /// </summary>
        public double[] Vertical
        {
            get => m_Vertical;
            set => m_Vertical = value;
        }

        /// <summary>
        /// Gets or sets the gain
        /// </summary>
        public double Gain
        {
            get => m_Gain;
            set => m_Gain = value;
        }

        /// <summary>
        /// Gets or sets if we have to serialize vendor.
        /// Note: used internaly to exclude certain types of serialization.
        /// </summary>
        [JsonIgnore]
        public bool SerializeVendor
        {
            get => m_SerializeVendor;
            set => m_SerializeVendor = value;
        }

        /// <summary>
        /// Indicates if vendor should be serialized.
        /// </summary>
        /// <returns>True when vendor should be serialized, False otherwise</returns>
        public bool ShouldSerializeVendor() => m_SerializeVendor;

        /// <summary>
        /// Constructor
        /// </summary>
        public AntennaModelJSON()
        {
            // Vendor is written by default; a caller must clear SerializeVendor to drop it, e.g.
            // when models are nested under an AntennaVendorJSON that already carries the name.
            this.m_SerializeVendor = true;
        }
    }

    /// <summary>
    /// JSON wrapper for AntennaVendor
    /// </summary>
    public class AntennaVendorJSON
    {
        private string m_Name;
        private AntennaModelJSON[] m_Model;

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name
        {
            get => m_Name ?? "";
            set => m_Name = value;
        }

        /// <summary>
        /// Gets or sets an array of AntennaModels
        /// </summary>
        public AntennaModelJSON[] Model
        {
            // May be null when the JSON has no models; callers must check before iterating.
            get => m_Model;
            set => m_Model = value;
        }
    }
}
