namespace Privotec.Sdk
{
    using System.Windows.Input;

    /// <summary>
    /// 键盘操作的修饰键
    /// </summary>
    public class CbasKeyInput
    {
        /// <summary>
        /// 是否Ctrl按下
        /// </summary>
        public bool Ctrl_press { get; set; }

        /// <summary>
        /// 是否Shift按下
        /// </summary>
        public bool Shift_press { get; set; }

        /// <summary>
        /// 是否Alt按下
        /// </summary>
        public bool Alt_press { get; set; }
        /// <summary>
        /// 按下的按键
        /// </summary>
        public Key Key_value { get; set; }
    }
}
