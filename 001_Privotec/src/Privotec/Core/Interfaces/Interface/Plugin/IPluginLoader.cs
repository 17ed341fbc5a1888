/*
 * Declares a plugin loader contract that has no members.
 */
namespace Privotec.Core.Interfaces.Interface.Plugin
{
    public interface IPluginLoader
    {
    }
}
