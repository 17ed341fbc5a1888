using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// The sticky notes on securities; nothing in this library implements it, so GetInterface
    /// returns null.
    /// </summary>
    public interface IStickyNoteManager : IPrivotecInterface
    {
        SecurityStickyNote GetStickyNote(Security security);
    }
}
