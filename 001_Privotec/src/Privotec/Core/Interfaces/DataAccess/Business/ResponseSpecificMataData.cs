/*
 * One code's row in a specific-data reply: the code and its index values.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class ResponseSpecificMataData
    {
        /// <summary>
        /// "market:code".
        /// </summary>
        [JsonPropertyName("code")]
        public string Code { get; set; }

        /// <summary>
        /// Read from the JSON key values, despite the property name Data.
        /// </summary>
        [JsonPropertyName("values")]
        public List<ResponseSpecificValue> Data { get; set; }
    }
}
