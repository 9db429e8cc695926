/*
 * Tests for the unhandled-exception service's error reporting. The first test runs a one-shot
 * local HTTP listener and checks that a single POST arrives carrying the source, the exception
 * text and both guids. The second test points the service at a port where nothing listens and
 * requires HandleException to return within ten seconds without throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CalsaLix.Common.MVVM.Services;
using Xunit;

namespace SnipeReader.Tests
{
    public class UnhandledExceptionServiceTests
    {
        /// <summary>
        /// Binding to port 0 lets the OS choose a free port. The listener is stopped at once so a
        /// test can use that port for its own server or leave it empty.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void HandleExceptionPostsOneReportToTheErrorServer()
        {
            var url = "http://127.0.0.1:" + FreePort() + "/create_error_report/";
            var productGuid = Guid.NewGuid();
            var packageGuid = Guid.NewGuid();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // The request is read on a background task because HandleException runs on the
                // test thread. The task returns the method and the URL-decoded form body as one
                // string for the assertions.
                var received = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream))
                        body = reader.ReadToEnd();
                    // Closing the response lets the service's request finish instead of waiting
                    // for a reply.
                    context.Response.Close();
                    return context.Request.HttpMethod + " " + WebUtility.UrlDecode(body);
                });
                var service = new UnhandledExceptionService { ErrorServer = url, ProductGuid = productGuid, PackageGuid = packageGuid };

                service.HandleException("Dispatcher", new InvalidOperationException("broken link"));

                // The ten-second wait keeps the test from hanging if no report ever arrives.
                Assert.True(received.Wait(TimeSpan.FromSeconds(10)));
                Assert.StartsWith("POST ", received.Result);
                Assert.Contains("source=Dispatcher", received.Result);
                Assert.Contains("System.InvalidOperationException: broken link", received.Result);
                Assert.Contains("productGuid=" + productGuid, received.Result);
                Assert.Contains("packageGuid=" + packageGuid, received.Result);
            }
        }

        [Fact]
        public void AReportThatCannotBeSentNeitherThrowsNorHangs()
        {
            // Nothing listens on this port, so the connection fails; the test has no try/catch, so
            // any exception from HandleException fails it.
            var service = new UnhandledExceptionService { ErrorServer = "http://127.0.0.1:" + FreePort() + "/" };
            var watch = Stopwatch.StartNew();

            service.HandleException("Dispatcher", new Exception("lost"));

            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
        }
    }
}
