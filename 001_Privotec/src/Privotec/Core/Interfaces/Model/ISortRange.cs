/*
 * Declares a sort range contract that has no members.
 */
using Privotec.Core;

namespace Privotec.Core.Interfaces.Model
{
    public interface ISortRange
    {
    }
}
