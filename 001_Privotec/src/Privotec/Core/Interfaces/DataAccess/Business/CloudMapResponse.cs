/*
 * Raw cloud-map reply: a status code and message around the industry data.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class CloudMapResponse
    {
        public int StatusCode { get; set; }

        public string StatusMsg { get; set; }

        public IndustryData Data { get; set; }
    }
}
