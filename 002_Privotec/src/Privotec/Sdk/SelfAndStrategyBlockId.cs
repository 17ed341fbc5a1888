namespace Privotec.Sdk
{
    /// <summary>
    /// 老板块的ID，自选和情绪策略板块
    /// </summary>
    public static class SelfAndStrategyBlockId
    {
        /// <summary>
        /// 第一部分ID起始ID
        /// </summary>
        public static readonly int PartOneStartId = 35;

        /// <summary>
        /// 第一部分ID结束ID
        /// </summary>
        public static readonly int PartOneEndId = 42;

        /// <summary>
        /// 第二部分ID起始ID
        /// </summary>
        public static readonly int PartTwoStartId = 232;


        /// <summary>
        /// 第二部分ID结束ID
        /// </summary>
        public static readonly int PartTwoEndId = 323;
    }
}
