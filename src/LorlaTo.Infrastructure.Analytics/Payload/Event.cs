/*
 * One named GA4 event with optional parameters, serialized as name and params inside a Body's
 * events array.
 */
using BaseFramework.Core.Exceptions;
using Newtonsoft.Json;
using System;

namespace LorlaTo.Infrastructure.Analytics.Payload
{
    internal sealed class Event
    {
        private string m_Name;
        private dynamic m_Params;

        /// <summary>
        /// Required.Always makes serialization throw on a null name; the constructor already
        /// rejects null and empty names.
        /// </summary>
        [JsonProperty("name", Required = Required.Always)]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Params is dynamic, so any object is accepted. The provider passes a
        /// Dictionary&lt;string, object&gt;, which serializes as a JSON object, and a null value is
        /// left out.
        /// </summary>
        [JsonProperty("params", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public dynamic Params
        {
            get { return m_Params; }
            set { m_Params = value; }
        }

        public Event(string name, dynamic parameters = null)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ParameterException(nameof(name), name);
            }

            m_Name = name;
            m_Params = parameters;
        }
    }
}
