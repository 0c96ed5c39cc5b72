/*
 * Holds the allowed Mode strings and Channel numbers of one band; RouterModelJSON keeps these
 * objects in its Band dictionary under an int key.
 */
namespace LorlaTo.Infrastructure.JsonServices.Data
{
    public class RouterModelBandJSON
    {
        private string[] m_Mode;
        private int[] m_Channel;

        public string[] Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                m_Mode = value;
            }
        }

        public int[] Channel
        {
            get
            {
                return m_Channel;
            }
            set
            {
                m_Channel = value;
            }
        }

        /// <summary>
        /// Leaves both arrays null until they are assigned.
        /// </summary>
        public RouterModelBandJSON()
        {
        }
    }
}
