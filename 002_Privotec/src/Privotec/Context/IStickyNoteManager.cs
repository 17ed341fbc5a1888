using System;
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// The sticky notes on securities; nothing in this library implements it, so GetInterface
    /// returns null.
    /// </summary>
    public interface IStickyNoteManager : IPrivotecInterface
    {
        event Action<IReadOnlyList<Security>> StickyNoteChanged;

        SecurityStickyNote GetStickyNote(Security security);

        IReadOnlyList<SecurityStickyNote> GetAllStickyNote();

        void SetStickyNoteTitle(Security security, string title, bool titleVisible, bool notify = true);

        void Save();
    }
}
