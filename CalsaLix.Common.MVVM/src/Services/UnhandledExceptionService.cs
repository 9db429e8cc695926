using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Net.Http;

namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// Reports an unhandled exception to the error server as one HTTP form POST. It never throws:
	/// a report that cannot be sent is written to the console.
	/// </summary>
	[Export(typeof(IUnhandledExceptionService))]
	public class UnhandledExceptionService : IUnhandledExceptionService
	{
		private static readonly TimeSpan SendTimeout = TimeSpan.FromSeconds(10);

		public Guid ProductGuid { private get; set; }
		public Guid PackageGuid { private get; set; }
		public string ErrorServer { private get; set; }

		public void HandleException(string source, Exception exception)
		{
			try
			{
				var form = new FormUrlEncodedContent(new Dictionary<string, string>
				{
					{ "source", source },
					{ "exception", Convert.ToString(exception) },
					{ "productGuid", ProductGuid.ToString("D") },
					{ "packageGuid", PackageGuid.ToString("D") }
				});
				using (var client = new HttpClient { Timeout = SendTimeout })
				using (var request = new HttpRequestMessage(HttpMethod.Post, ErrorServer) { Content = form })
				using (var response = client.Send(request))
				{
					response.EnsureSuccessStatusCode();
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Could not send the error report for " + source + ":");
				Console.WriteLine(exception);
				Console.WriteLine(ex);
			}
		}
	}
}
