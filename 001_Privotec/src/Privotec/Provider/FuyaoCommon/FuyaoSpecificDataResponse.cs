/*
 * Carries a specific-data reply. ErrorMsg starts empty and is overwritten only on failure paths.
 * Data is null on the timeout and exception paths.
 */
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Provider.FuyaoCommon
{
    class FuyaoSpecificDataResponse : IFuyaoSpecificDataResponse
    {
        public BussinessResponseCode ErrorCode { get; set; }
        public string ErrorMsg { get; set; } = string.Empty;

        public ResponseSpecificData Data { get; set; }

    }
}
