/*
 * Session kinds, with Unknown as the zero default value.
 */
namespace Privotec.Core
{
    public enum SessionType
    {
        Unknown = 0,
        V2 = 1,
        V3 = 2
    }
}
