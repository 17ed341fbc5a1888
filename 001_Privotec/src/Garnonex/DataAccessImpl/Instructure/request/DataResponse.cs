/*
 * Raw JSON reply from the native side. IsBad is true when the text is null or empty.
 */
using Privotec.Core.Interfaces.Response;

namespace Garnonex.DataAccessImpl.Instructure.request
{
    public class DataResponse : IResponse
    {
        public string JSonString { get; set; }

        public int InstanceID { get; set; }
        public bool IsBad
        {
            get
            {
                return string.IsNullOrEmpty(JSonString);
            }
        }
    }
}
