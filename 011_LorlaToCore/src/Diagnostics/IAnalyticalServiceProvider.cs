using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Diagnostics
{
   /// <summary>
   /// Interface for analytical services. Used to collect and upload 3rd party analytics data.
   /// </summary>
   public interface IAnalyticalServiceProvider : IDisposable
   {
      /// <summary>
      /// Logs an event to the underlying analytics service
      /// </summary>
      /// <param name="name">The name of event.</param>
      /// <param name="parameters">The event parameters.</param>
      void LogEvent(string name, Dictionary<string, object> parameters);
   }
}
