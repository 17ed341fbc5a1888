namespace Privotec.Core.Interfaces.Interface.Factory
{
    public interface ICodeParameterFactory
    {
    }
}
