namespace Privotec.Sdk
{

    /// <summary>
    /// 鼠标操作
    /// </summary>
    public class CbasMouseInput
    {
        /// <summary>
        /// 左点击
        /// </summary>
        public CbasUserInput Left_value { get; set; } = CbasUserInput.none;

        /// <summary>
        /// 滚动
        /// </summary>
        public CbasUserInput Roll_value { get; set; } = CbasUserInput.none;

        /// <summary>
        /// 右点击
        /// </summary>
        public CbasUserInput Right_value { get; set; } = CbasUserInput.none;
    }
}
