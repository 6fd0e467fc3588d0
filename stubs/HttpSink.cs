// Stands in for Serilog.Sinks.Http: posts batches of log events to a URL as a JSON array.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;

namespace Serilog
{
    public static class HttpSinkExtensions
    {
        public static LoggerConfiguration Http(this LoggerSinkConfiguration loggerConfiguration, string requestUri)
            => loggerConfiguration.Sink(new HttpSink(requestUri), new BatchingOptions());
    }

    public class HttpSink : IBatchedLogEventSink
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly JsonFormatter _formatter = new JsonFormatter(closingDelimiter: "");
        private readonly string _requestUri;

        public HttpSink(string requestUri) => _requestUri = requestUri;

        public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
        {
            var json = new StringWriter();
            json.Write('[');
            foreach (var logEvent in batch)
            {
                if (json.GetStringBuilder().Length > 1)
                    json.Write(',');
                _formatter.Format(logEvent, json);
            }
            json.Write(']');

            using (var response = await Client.PostAsync(_requestUri, new StringContent(json.ToString(), Encoding.UTF8, "application/json")))
                response.EnsureSuccessStatusCode();
        }

        public Task OnEmptyBatchAsync() => Task.CompletedTask;
    }
}
