using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace WcfServiceLibraryBackLED
{
    /// <summary>
    /// Installs CustomHeaderMessageInspector on the endpoint it is added to, so that every reply
    /// carries the given headers (the CORS headers, for pages that call the HTTP operations).
    /// </summary>
    public class CustomHeaderEndpointBehavior : IEndpointBehavior
    {
        public static readonly Dictionary<string, string> CorsHeaders = new Dictionary<string, string>
        {
            { "Access-Control-Allow-Origin", "*" },
            { "Access-Control-Allow-Methods", "GET, POST, OPTIONS" },
            { "Access-Control-Allow-Headers", "Content-Type, Accept" }
        };

        readonly Dictionary<string, string> headers;

        public CustomHeaderEndpointBehavior(Dictionary<string, string> headers)
        {
            this.headers = headers;
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CustomHeaderMessageInspector(headers));
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

        public void Validate(ServiceEndpoint endpoint) { }
    }
}
