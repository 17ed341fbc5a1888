/*
 * Creates, caches, orders and lists user-defined blocks. GetSelfBlock builds one SelfBlock per
 * block id on first request and caches it; CreateBlock and GetUserDefinedBlock both go through it.
 * Creation, deletion and reordering act on the block stock manager. GetBlocks instead sends a JSON
 * request to the data center service and wraps each returned entry in a new SelfBlock that is not
 * cached. Moving a block rebuilds the full id order, user blocks followed by strategy blocks, and
 * hands it to SortBlockList.
 */
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;
using System;
using System.Collections.Generic;
using System.Linq;
using Privotec.Core;
using Privotec.Core.Extension;
using Privotec.Sdk;
using Privotec.Util;

namespace Privotec.Context
{
    internal class SelfBlockManager : Singleton<SelfBlockManager>, ISelfBlockManager
    {
        /// <summary>
        /// Cache keyed by Block.id; GetSelfBlock adds entries and DeleteSelfBlock removes them.
        /// </summary>
        Dictionary<int, SelfBlock> _selfBlocks = new Dictionary<int, SelfBlock>();
        public event Action BlockListChanged;
        public event Action<IUserDefinedBlock> BlockSecuritiesChanged;
        public event Action<IUserDefinedBlock> BlockCreated;
        public event Action<IUserDefinedBlock> BlockDeleted;

        /// <summary>
        /// A cached id is returned without rechecking IsSelfBlock. An unknown id gets a new cached
        /// wrapper only when block.IsSelfBlock() holds; otherwise the result is null.
        /// </summary>
        public ISelfBlock GetSelfBlock(Block block)
        {
            if (_selfBlocks.TryGetValue(block.id, out SelfBlock v))
            {
                return v;
            }
            else
            {
                if (block.IsSelfBlock())
                {
                    v = new SelfBlock(block);
                    // TryAdd leaves any existing entry for the id in place, and the freshly built
                    // wrapper is returned either way.
                    _selfBlocks.TryAdd(block.id, v);
                    return v;
                }
                else
                {
                    return null;
                }
            }
        }

        private static BlockStockManager _blockStock
        {
            get
            {
                return BlockStockManager.current;
            }
        }

        /// <summary>
        /// Removes the block from the cache first and then from the stock manager; an id that was
        /// never cached is still passed to RemoveBlock.
        /// </summary>
        public void DeleteSelfBlock(ISelfBlock block)
        {
            _selfBlocks.Remove(block.Block.id);
            _blockStock.RemoveBlock(block.Block.id);
        }

        public ISelfBlock CreateBlock(string name)
        {

            // Names must be unique among the stock manager's block list by exact string match; a
            // duplicate yields null and nothing is created.
            if (_blockStock.GetBlockList().Any(item => item.name == name)) { return null; }

            var newBlock = _blockStock.GetNewBlock(0);
            // A null or bad new block from the stock manager also yields null, before any name is
            // registered.
            if (newBlock.IsNull() || newBlock.IsBad)
            {
                return null;
            }
            else
            {
                // The name is registered under the new id before the wrapper is built and cached.
                _blockStock.AddBlock(name, newBlock.id);
                return GetSelfBlock(newBlock);
            }
        }

        public void MoveBlockBefore(ISelfBlock block, ISelfBlock refBlock)
        {
            if (block == null || refBlock == null)
            {
                return;
            }
            // Only ids from GetBlockList are checked for membership; strategy ids are appended
            // afterwards, so a strategy block can be neither moved nor used as the reference here.
            var allBlocks = _blockStock.GetBlockList().Select(item=>item.id).ToList(); 
            if(!allBlocks.Contains(block.Block.id)||!allBlocks.Contains(refBlock.Block.id))
            {
                return;
            }
            allBlocks.AddRange(_blockStock.GetStragyBlockList().Select(item=>item.id));
            allBlocks.Remove(block.Block.id);
            // Example: user ids [1,2,3] and strategy ids [9]. Moving 3 before 1 gives [1,2,3,9],
            // then [1,2,9] after removal; refIndex is 0, so the result is [3,1,2,9].
            int refIndex = allBlocks.IndexOf(refBlock.Block.id);
            // When block and refBlock share an id, removing it also removes the reference, so the
            // move is abandoned.
            if (refIndex < 0) { return; }
            allBlocks.Insert(refIndex, block.Block.id);
            _blockStock.SortBlockList(allBlocks);
        }

        public void MoveBlockAfter(ISelfBlock block, ISelfBlock refBlock)
        {
            if (block == null || refBlock == null)
            {
                return;
            }
            var allBlocks = _blockStock.GetBlockList().Select(item => item.id).ToList();
            
            // Unlike MoveBlockBefore, strategy ids are appended before the membership check, so
            // strategy blocks pass it.
            allBlocks.AddRange(_blockStock.GetStragyBlockList().Select(item => item.id));
            if (!allBlocks.Contains(block.Block.id) || !allBlocks.Contains(refBlock.Block.id))
            {
                return;
            }
            allBlocks.Remove(block.Block.id);
            int refIndex = allBlocks.IndexOf(refBlock.Block.id);
            if (refIndex < 0) { return; }
            // Example with [1,2,3,9]: moving 1 after 3 gives [2,3,9] after removal; refIndex 1 is
            // below 2, so 1 is inserted at index 2, giving [2,3,1,9]. A reference that is last is
            // handled by Add.
            if (refIndex < allBlocks.Count - 1)
            {
                allBlocks.Insert(refIndex + 1, block.Block.id);
            }
            else
            {
                allBlocks.Add(block.Block.id);
            }
            _blockStock.SortBlockList(allBlocks);
        }


        /// <summary>
        /// Waits on the request's Result. A reply that is not a DataResponse, or one with a null
        /// body or null ResultList, gives an empty list. Each BlockId goes through int.Parse, so a
        /// non-numeric id throws a FormatException.
        /// </summary>
        public IReadOnlyList<ISelfBlock> GetBlocks()
        {
            List<ISelfBlock> res = new List<ISelfBlock>();
            var requestInfo = new PrivotecCustomBlockGetAllInfo();
            var requestJsonInfo = System.Text.Json.JsonSerializer.Serialize(requestInfo);
            var dataResponse = DataCenterService.Instance.InvokeRequest(requestJsonInfo).Result as DataResponse;
            if (dataResponse is not null)
            {
                var result = System.Text.Json.JsonSerializer.Deserialize<PrivotecCustomBlockResult>(dataResponse.JSonString);
                if(result is null || result.ResultList is null){ return res; }
                foreach(var item in result.ResultList)
                {
                    var selfblock = new SelfBlock(new Block(int.Parse(item.BlockId),item.BlockName));
                    if(selfblock is not null)
                    {
                        selfblock.BlockName = item.BlockName;
                        res.Add(selfblock);
                    }
                }
                
            }
            return res;

        }

        public IUserDefinedBlock GetUserDefinedBlock(Block block)
        {
            return GetSelfBlock(block);
        }

        /// <summary>
        /// Serializes to a JSON object whose "method" property is "GetAllPrivotecCustomBlock".
        /// </summary>
        internal class PrivotecCustomBlockGetAllInfo
        {
            [System.Text.Json.Serialization.JsonPropertyName("method")]
            public string Method { get; set; } = "GetAllPrivotecCustomBlock";

        }

        internal class CustomBlockInfo
        {
            /// <summary>
            /// The block id arrives as a string; GetBlocks converts it to int.
            /// </summary>
            [System.Text.Json.Serialization.JsonPropertyName("BlockId")]
            public string BlockId { get; set; }
            [System.Text.Json.Serialization.JsonPropertyName("BlockName")]
            public string BlockName { get; set; }
        }

        /// <summary>
        /// ResultList has no JsonPropertyName, so it binds to a JSON property named exactly
        /// "ResultList" under default serializer options.
        /// </summary>
        public  class PrivotecCustomBlockResult
        {
            public List<CustomBlockInfo> ResultList { get; set; } = new List<CustomBlockInfo>();
        }
    }
}
