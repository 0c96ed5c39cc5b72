/*
 * Contract for logging named events with parameter dictionaries; implementations are disposable.
 */
using System;
using System.Collections.Generic;

namespace LorlaTo.Base.Services
{
    public interface IAnalyticalServiceProvider : IDisposable 
    {
        void LogEvent(string name, Dictionary<string, object> parameters);
    }
}
