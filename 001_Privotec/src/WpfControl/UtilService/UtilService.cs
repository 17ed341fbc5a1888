/*
 * Sends utility requests to a single registered callback. Invoke wraps the key and parameters in
 * UtilParameters and serializes them to JSON under method and parameters. It encodes the text as
 * UTF-8 in PinnedBytes and hands the callback a pointer to the first byte.
 */
using Garvitia.DataAccess.Impl.Instructure;
using Garnonex.DataAccessImpl.Instructure;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Serialization;

namespace WpfControl.UtilService
{
    class UtilParameters
    {
        [JsonPropertyName("method")]
        public string Method { get; set; }

        [JsonPropertyName("parameters")]
        public Dictionary<string, object> Parameters { get; set; } = new Dictionary<string, object>();

        public UtilParameters(string method, Dictionary<string, object> parameters)
        {
            this.Method = method;
            // The default empty dictionary is overwritten here, so a null argument serializes
            // parameters as JSON null.
            this.Parameters = parameters;
        }
    }

    public class UtilService:IUtilService
    {
        private Action<IntPtr> _utilCallBack;
        public void RegesterUtilCallBack(Action<IntPtr> callback)
        {
            // Only one callback is held, so a later registration replaces the earlier one.
            _utilCallBack = callback;
        }

        public void Invoke(string Key, Dictionary<string, object> parameters)
        {
            using (PinnedBytes bytes = new PinnedBytes(System.Text.Json.JsonSerializer.Serialize<UtilParameters>(new UtilParameters(Key, parameters)), System.Text.Encoding.UTF8, true))
            {
                // With no callback registered, the JSON is still built and then discarded. The
                // pointer is only valid until the using block disposes the bytes.
                _utilCallBack?.Invoke(bytes.GetSourcePtr(0));
            }
        }
    }
}
