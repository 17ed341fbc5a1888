/*
 * Classifies blocks by id range and by whether their id appears in the lists kept by
 * BlockStockManager.current. The range test accepts ids 35 to 42, or 232 up to 232+92+200 = 524.
 * Strategy blocks and self blocks both pass that test, and the only thing that separates them is
 * whether the id is in the strategy block list.
 */
using Privotec.Core;
using System.Linq;

namespace Privotec.Sdk
{
    /// <summary>
    /// 板块的扩展方法
    /// </summary>
    public static class BlockExtension
    {
        /// <summary>
        /// 判断该板块是否是自选或者策略板块
        /// </summary>
        /// <returns></returns>
        public static bool IsSelfBlockOrStrategyBlock(this Core.Block block)
        {
            return (block.id >= SelfAndStrategyBlockId.PartOneStartId && block.id <= SelfAndStrategyBlockId.PartOneEndId)
                || (block.id >= SelfAndStrategyBlockId.PartTwoStartId && block.id <= SelfAndStrategyBlockId.PartTwoStartId + 92 + 200);
        }

        /// <summary>
        /// 判断该板块是否是策略板块
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public static bool IsStrategyBlock(this Core.Block block)
        {
            // Example: id 40 is in range, so if it is in the strategy list this returns true, and
            // if it is not, IsSelfBlock returns true instead.
            return IsSelfBlockOrStrategyBlock(block) && BlockStockManager.current.GetStragyBlockList().Any(b => b.id == block.id);
        }

        /// <summary>
        /// 判断该板块是否是自选板块
        /// </summary>
        /// <returns></returns>
        public static bool IsSelfBlock(this Core.Block block)
        {
            return IsSelfBlockOrStrategyBlock(block) && !BlockStockManager.current.GetStragyBlockList().Any(b => b.id == block.id);
        }

        /// <summary>
        /// 判断是否是自定义板块
        /// </summary>
        /// <returns></returns>
        public static bool IsSelfDefineBlock(this Privotec.Core.Block block)
        {
            // Bad blocks are rejected before the list lookup, and membership is matched by id
            // only.
            return !block.IsBad && BlockStockManager.current.GetBlockList().Any(b => b.id == block.id);
        }

    }
}
