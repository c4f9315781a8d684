using System.Collections.Generic;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel;

namespace WcfServiceLibraryBackLED
{
    /// <summary>
    /// Adds a fixed set of HTTP headers to every reply that carries HTTP response properties; a
    /// fault reply without them is sent as it is. Requests pass through unchanged.
    /// </summary>
    public class CustomHeaderMessageInspector : IDispatchMessageInspector
    {
        Dictionary<string, string> requiredHeaders;

        public CustomHeaderMessageInspector(Dictionary<string, string> headers)
        {
            requiredHeaders = headers ?? new Dictionary<string, string>();
        }
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            // for response, add headers to the response headers
            HttpResponseMessageProperty rmp = reply.Properties[HttpResponseMessageProperty.Name] as HttpResponseMessageProperty;
            if (rmp == null) return;
            foreach (var item in requiredHeaders)
            {
                // Add appends, so a header already on the response gets a second value.
                rmp.Headers.Add(item.Key, item.Value);
            }
        }
    }
}
