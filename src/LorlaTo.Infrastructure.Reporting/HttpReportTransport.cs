/*
 * Posts a diagnostic report to a given address as a URL-encoded form body. SendAsync checks its
 * arguments, turns the report's fields into the body through Encode, and posts it with an
 * HttpClient that CreateHttpClient builds for each call. When a message handler was injected,
 * every client shares it without taking ownership; otherwise each client creates its own.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BaseFramework.Exceptions;
using LorlaTo.Core.Diagnostics;
using LorlaTo.UseCases.Diagnostics;

namespace LorlaTo.Infrastructure.Reporting
{
   public sealed class HttpReportTransport : IReportTransport
   {
      /// <summary>
      /// Null when the parameterless constructor was used, in which case CreateHttpClient builds a
      /// default client.
      /// </summary>
      private readonly HttpMessageHandler m_MessageHandler;

      public HttpReportTransport()
      {
         m_MessageHandler = null;
      }

      public HttpReportTransport(HttpMessageHandler messageHandler)
      {
         if (messageHandler == null)
            throw new ParameterException(nameof(messageHandler), messageHandler);

         m_MessageHandler = messageHandler;
      }

      public async Task SendAsync(Uri uri, Report report, TimeSpan timeout, CancellationToken cancellationToken)
      {
         if (uri == null)
            throw new ParameterException(nameof(uri), uri);

         if (report == null)
            throw new ParameterException(nameof(report), report);

         // A zero or negative timeout is rejected here instead of being passed on to
         // HttpClient.Timeout.
         if (timeout <= TimeSpan.Zero)
            throw new ParameterException(nameof(timeout), timeout);

         cancellationToken.ThrowIfCancellationRequested();

         var content = new StringContent(Encode(report), Encoding.UTF8, "application/x-www-form-urlencoded");

         try
         {
            // A new client is created and disposed for each call, and its timeout is set before
            // sending.
            using var client = CreateHttpClient();

            client.Timeout = timeout;
            using var response = await client.PostAsync(uri, content, cancellationToken).ConfigureAwait(false);
         }
         finally
         {
            content?.Dispose();
         }
      }

      private HttpClient CreateHttpClient()
      {
         return m_MessageHandler == null
            ? new HttpClient()
            : new HttpClient(m_MessageHandler, false);
      }

      private static string Encode(Report report)
      {
         var values = new Dictionary<string, string>(10)
         {
            { "type",        report.Description },
            { "shell",       report.Shell },
            { "version",     report.Version },
            { "exception",   report.Exception },
            { "preferences", report.Preferences },
            { "console",     report.Log },
            { "system",      report.SystemInfo },
            { "crashes",     report.SystemEvents },
            { "comment",     report.UserComment },
            { "email",       report.UserEmail }
         };

         var encoded = new List<string>(values.Count);

         foreach (var valuePair in values)
         {
            // Null fields are left out of the body entirely instead of being sent as empty values.
            if (valuePair.Value == null)
               continue;

            string Concatenate()
            {
               const int chunkLength = 32766;

               var accumulator  = string.Empty;
               var remainder    = valuePair.Value;

               // Long values are escaped in pieces of at most 32766 characters and then joined;
               // for example, a 70000-character value is escaped as pieces of 32766, 32766 and
               // 4468 characters.
               while (remainder.Length > chunkLength)
               {
                  accumulator += Uri.EscapeDataString(remainder.Substring(0, chunkLength));
                  remainder    = remainder.Substring(chunkLength);
               }

               accumulator += Uri.EscapeDataString(remainder);

               return accumulator;
            }

            // For a UserComment of "a b", this yields comment=a%20b.
            var nextEntry = $"{valuePair.Key}={Concatenate()}";

            encoded.Add(nextEntry);
         }

         return String.Join("&", encoded);
      }
   }
}
