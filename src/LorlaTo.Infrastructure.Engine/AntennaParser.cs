/*
 * Turns antenna description text into a JSON string through one native parsing call. The
 * constructor loads the native interop library, and the finalizer unloads it only when that load
 * succeeded.
 */
using System;
using BaseFramework.Diagnostics;
using LorlaTo.Base.Misc;
using LorlaTo.Core.Data.Planning;
using System.Text;

namespace LorlaTo.Infrastructure.Engine
{
    public class AntennaParser : IAntennaParser
    {
        #region Constructor and destructor

        public AntennaParser(IDebug debug = null)
        {
            m_Debug = debug;

            // A load failure is logged rather than thrown, so construction still succeeds and the
            // flag records that the finalizer must not unload.
            try
            {
                InteropLoader.Load("Predictive.Interop.DLL");
                m_IsInteropLoaded = true;
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Error, e);
                m_IsInteropLoaded = false;
            }
        }

        ~AntennaParser()
        {
            if (m_IsInteropLoaded)
            {
                InteropLoader.Unload("Predictive.Interop.DLL");
            }
        }

        #endregion

        #region Public methods

        public string Parse(string text, string extension)
        {
            // The native call writes into a builder preallocated at 20000 characters, with the
            // capacity passed by reference.
            const int size = 20000;
            int sizeBuffer = size;
            StringBuilder buffer = new StringBuilder(size);
            string jsonAntenna = null;

            try
            {
                bool result = Methods.ParseAntenna(text, extension, buffer, ref sizeBuffer);

                // A false result or any exception makes the method return null instead of partial
                // text.
                if (result)
                {
                    jsonAntenna = buffer.ToString();
                }
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Error, e, "An error occurred while parsing antenna.");
            }            

            return jsonAntenna;
        }

        #endregion

        #region Private fields

        private readonly IDebug m_Debug;
        private readonly bool m_IsInteropLoaded;

        #endregion
    }
}
