namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// The answer of a business service. The code writes and reads success under several names:
    /// all of them are the one value 0.
    /// </summary>
    public enum BussinessResponseCode
    {
        P_SUCCESS = 0,
        Success = P_SUCCESS,
        Ok = P_SUCCESS,
        OK = P_SUCCESS,
        RESPONSE_OK = P_SUCCESS,
        Succeed = P_SUCCESS,
        Normal = P_SUCCESS,
        P_FAILED,
        P_UNKOWN_ERROR,
        P_NETWORK_TIMEOUT,
        Custom,
        DataException
    }
}
