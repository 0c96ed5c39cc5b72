/*
 * Sends reports through HttpReportTransport into a handler that records the request instead of
 * reaching a network. The test checks the posted form: method, address, content type, which fields
 * appear and in what order. It also checks that an oversized comment with reserved characters
 * comes back intact after unescaping, and that a zero timeout is refused.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BaseFramework.Exceptions;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Infrastructure.Reporting;
using Xunit;

namespace LorlaTo.Tests.Infrastructure
{
    public class HttpReportTransportTests
    {
        /// <summary>
        /// Keeps the request instead of sending it anywhere.
        /// </summary>
        private class Capture : HttpMessageHandler
        {
            public HttpRequestMessage Request;

            public string Body;

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Request = request;
                Body = await request.Content.ReadAsStringAsync();
                return new HttpResponseMessage(HttpStatusCode.OK);
            }
        }

        [Fact]
        public async Task PostsTheReportAsAnEncodedFormWithoutItsEmptyFields()
        {
            var capture = new Capture();
            var report = Report.CreateFeedbackReport(new Version(3, 1, 2, 7));
            // Unless it is escaped, the & would split the body into an extra field, and 40000
            // characters are more than one escape call accepts.
            report.UserComment = "Heatmap & PDF: " + new string('ü', 40000);
            report.UserEmail = "ann@example.org";
            var uri = new Uri("http://localhost/report/submit");

            await new HttpReportTransport(capture).SendAsync(uri, report, TimeSpan.FromSeconds(5), CancellationToken.None);

            Assert.Equal(HttpMethod.Post, capture.Request.Method);
            Assert.Equal(uri, capture.Request.RequestUri);
            Assert.Equal("application/x-www-form-urlencoded", capture.Request.Content.Headers.ContentType.MediaType);
            // null sections are left out; the comment passes the 32766 characters one escape takes,
            // so it went in pieces
            var fields = capture.Body.Split('&').Select(o => o.Split('=')).ToArray();
            // The feedback report's empty exception still appears as a field, while its null
            // sections do not.
            Assert.Equal(new[] { "type", "shell", "version", "exception", "comment", "email" }, fields.Select(o => o[0]));
            // Splitting at & and = must leave the comment whole in the fifth field, so unescaping
            // it must give back the original text.
            Assert.Equal(report.UserComment, Uri.UnescapeDataString(fields[4][1]));
            Assert.Equal("3.1.2.7", fields[2][1]);
        }

        [Fact]
        public async Task RefusesATimeoutThatIsNotPositive()
        {
            var report = Report.CreateFeedbackReport(new Version(3, 1, 2, 7));

            await Assert.ThrowsAsync<ParameterException>(() => new HttpReportTransport(new Capture()).SendAsync(new Uri("http://localhost/"), report, TimeSpan.Zero, CancellationToken.None));
        }
    }
}
