/*
 * Declares a candle parameter factory contract with no members.
 */
namespace Privotec.Core.Interfaces.Interface.Factory
{
    public interface ICandleParameterFactory
    {
    }
}
