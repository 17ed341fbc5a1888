/*
 * Forwards named events to one registered callback. InvokeEvnet wraps the key and parameters in
 * EventParameters and serializes them to JSON with method and parameters names. It encodes the
 * JSON as UTF-8 in PinnedBytes and passes the callback a pointer to the first byte.
 */
using Garvitia.DataAccess.Impl.Instructure;
using Garnonex.DataAccessImpl.Instructure;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Serialization;

namespace WpfControl.Service
{
    class EventParameters
    {
        [JsonPropertyName("method")]
        public string Method { get; set; }

        [JsonPropertyName("parameters")]
        public Dictionary<string, object> Parameters { get; set; }= new Dictionary<string, object>();

        public EventParameters(string method,Dictionary<string,object> parameters)
        {
            this.Method = method;
            // The argument replaces the default empty dictionary, so passing null serializes
            // parameters as JSON null.
            this.Parameters = parameters;
        }
    }
    public class EventService : IEventService
    {
        private Action<IntPtr> _eventCallBack;
        public void RegesterEventCallBack(Action<IntPtr> callback)
        {
            // Registering again replaces the previous callback. Until one is registered,
            // InvokeEvnet still serializes but then does nothing.
            _eventCallBack = callback;
        }

        public void InvokeEvnet(string Key, Dictionary<string, object> parameters)
        {
            using (PinnedBytes bytes = new PinnedBytes(System.Text.Json.JsonSerializer.Serialize<EventParameters>(new EventParameters(Key, parameters)), System.Text.Encoding.UTF8, true))
            {
                // PinnedBytes is disposed as soon as the callback returns, so the callback should
                // copy the data rather than keep the pointer.
                _eventCallBack?.Invoke(bytes.GetSourcePtr(0));
            }
        }
    }
}
