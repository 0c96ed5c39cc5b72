/*
 * Holds one vendor: its name, a BSSID string and the array of RouterModelJSON entries listed under
 * it, each stored as a plain get/set property.
 */
namespace LorlaTo.Infrastructure.JsonServices.Data
{
    public class VendorJSON
    {
        private string m_Name;
        private string m_BSSID;
        private RouterModelJSON[] m_Model;

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public string BSSID
        {
            get
            {
                return m_BSSID;
            }
            set
            {
                m_BSSID = value;
            }
        }

        public RouterModelJSON[] Model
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
        /// Leaves Name, BSSID and Model null, so code that walks Model must allow for a missing
        /// array.
        /// </summary>
        public VendorJSON()
        {
        }
    }
}
