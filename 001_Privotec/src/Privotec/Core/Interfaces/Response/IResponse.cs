namespace Privotec.Core.Interfaces.Response
{
    public interface IResponse
    {
        string JSonString { get; set; }

        int InstanceID { get; set; }

        bool IsBad { get; }
    }
}
