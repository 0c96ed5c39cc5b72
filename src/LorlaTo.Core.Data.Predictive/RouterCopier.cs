/*
 * Holds a Router's model, alias, description, height and band settings as a plain property bag,
 * with no parent, no change events and no check on any value.
 */
namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Represents a copier for <see cref="Router"/> object.
    /// </summary>
    public class RouterCopier
    {
        private int m_Model;

        private string m_Alias;

        private string m_Description;

        /// <summary>
        /// Null after construction, and nothing in this class fills it, so code that reads it must
        /// allow for a copier with no bands.
        /// </summary>
        private RouterBandCopier[] m_Bands;

        private double m_Height;

        public int Model
        {
            get
            {
                return m_Model;
            }
            set
            {
                m_Model = value;
            }
        }

        /// <summary>
        /// Unlike Router.Alias, this accepts any string, including one that Naming.IsLegal would
        /// reject.
        /// </summary>
        public string Alias
        {
            get
            {
                return m_Alias;
            }
            set
            {
                m_Alias = value;
            }
        }

        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        public RouterBandCopier[] Bands
        {
            get
            {
                return m_Bands;
            }
            set
            {
                m_Bands = value;
            }
        }

        public double Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
            }
        }

        /// <summary>
        /// Constructs an object instance.
        /// </summary>
        public RouterCopier()
        {
            m_Bands = null;
            m_Model = 0;
            m_Alias = string.Empty;
            m_Description = string.Empty;
            // Height starts at 0 rather than Router.HEIGHT_DEFAULT of 1, and Alias and Description
            // start empty rather than null.
            m_Height = 0;
        }
    }
}
