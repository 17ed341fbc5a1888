using System.Windows.Input;

namespace Privotec.Context
{
    /// <summary>
    /// Keys pressed during a statistics action, as the panels give them.
    /// </summary>
    public class CbasKeyInput
    {
        public bool Ctrl_press { get; set; }

        public bool Shift_press { get; set; }

        public bool Alt_press { get; set; }

        public Key Key_value { get; set; }
    }
}
