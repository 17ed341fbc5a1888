using System.Collections.Generic;

namespace Privotec.Context
{
    /// <summary>
    /// The sticky note of a security: its title, whether the title shows, and the notes' texts.
    /// </summary>
    public class SecurityStickyNote
    {
        public string Title { get; set; }

        public bool TitleVisible { get; set; }

        public List<string> StickyNotes { get; set; } = new List<string>();
    }
}
