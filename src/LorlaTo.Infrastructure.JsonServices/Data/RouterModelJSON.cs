/*
 * Holds one router model: its id, name, power, the security options it lists, and its bands, which
 * are kept in a dictionary of RouterModelBandJSON keyed by int. VendorJSON holds these models in
 * its Model array.
 */
using System.Collections.Generic;

namespace LorlaTo.Infrastructure.JsonServices.Data
{
    public class RouterModelJSON
    {
        private int m_Id;
        private string m_Name;
        private double m_Power;
        private string[] m_Security;
        /// <summary>
        /// Dictionary keys are unique, so each int key maps to at most one band; calling Add with a
        /// key that is already present throws.
        /// </summary>
        private Dictionary<int, RouterModelBandJSON> m_Band;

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

        public double Power
        {
            get
            {
                return m_Power;
            }
            set
            {
                m_Power = value;
            }
        }

        public string[] Security
        {
            get
            {
                return m_Security;
            }
            set
            {
                m_Security = value;
            }
        }

        public Dictionary<int, RouterModelBandJSON> Band
        {
            get
            {
                return m_Band;
            }
            set
            {
                m_Band = value;
            }
        }

        /// <summary>
        /// Leaves Name, Security and Band null until they are assigned.
        /// </summary>
        public RouterModelJSON()
        {
        }
    }
}
