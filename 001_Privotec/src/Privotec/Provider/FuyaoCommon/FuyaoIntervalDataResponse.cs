/*
 * Carries an interval-data reply. ErrorMsg starts empty, so readers get an empty string when no
 * message was set. On the P_FAILED path it becomes the service's StatusMsg, which may be null.
 */
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Provider.FuyaoCommon
{
    class FuyaoIntervalDataResponse : IFuyaoIntervalDataResponse
    {
        public BussinessResponseCode ErrorCode { get; set; }
        public string ErrorMsg { get; set; } = string.Empty;
        public ResponseIntervalData Data { get; set; }
    }
}
