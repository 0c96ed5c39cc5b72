/*
 * Holds the name, JSON version and required app version strings of a parameters file as plain
 * get/set properties.
 */
namespace LorlaTo.Infrastructure.JsonServices.Data
{
    public class ParametersJsonFile
    {
        private string m_Name;
        private string m_JsonVersion;
        private string m_AppVersionRequired;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string JsonVersion
        {
            get { return m_JsonVersion; }
            set { m_JsonVersion = value; }
        }

        public string AppVersionRequired
        {
            get { return m_AppVersionRequired; }
            set { m_AppVersionRequired = value; }
        }

        /// <summary>
        /// Starts each string empty rather than null, so a freshly built instance can be read
        /// without null checks.
        /// </summary>
        public ParametersJsonFile()
        {
            m_Name = "";
            m_JsonVersion = "";
            m_AppVersionRequired = "";
        }

    }

}
