/*
 * Reads an embedded binary resource of vendor definitions as a string-to-string dictionary and
 * passes it to the shared Vendors.Default instance. Deserialization goes through a nested binder
 * that resolves a short list of core-library types and throws for any other type. Any failure is
 * logged and leaves the existing vendor data unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using LorlaTo.Core.Data;

namespace LorlaTo.Core
{
    public class VendorsLoader
    {
        /// <summary>
        /// Optional; when null, load failures are ignored without being logged.
        /// </summary>
        private readonly IDebug m_Debug;

        public VendorsLoader(IDebug debug = null)
        {
            m_Debug = debug;
        }

        public void Reload()
        {
            var formatter = new BinaryFormatter { Binder = new VendorsBinder() };
            Dictionary<string, string> vendors;
            try
            {
                var streamResourceInfo = Application.GetResourceStream(new Uri("Resources/Binary/Vendors.db", UriKind.Relative));
                vendors = (Dictionary<string, string>)formatter.Deserialize(streamResourceInfo.Stream);
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Error, e, "Unable to load embedded vendors definitions.");
                vendors = null;
            }
            if (vendors != null)
            {
                Vendors.Default.Reload(vendors);
            }
        }

        private sealed class VendorsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                // A type passes only if it resolves, lives in the core library assembly, and is
                // string, this dictionary, its key-value pair array, or a string comparer.
                if (type != null && type.Assembly == typeof(object).Assembly &&
                    (type == typeof(string) ||
                     type == typeof(Dictionary<string, string>) ||
                     type == typeof(KeyValuePair<string, string>[]) ||
                     typeof(IEqualityComparer<string>).IsAssignableFrom(type)))
                {
                    return type;
                }
                // Thrown from inside Deserialize, so Reload catches it like any other load
                // failure.
                throw new SerializationException("Unexpected type in vendors definitions: " + typeName);
            }
        }
    }
}
