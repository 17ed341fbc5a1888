/*
 * Keeps the user blocks and each block's securities in memory behind one shared instance. The
 * block list loads through the Blocks property and each block's securities load through
 * Securities, both on first use, both by requests to DataCenterService that wait for the answer,
 * and both under one lock. Add and delete methods send the change to the host, then edit the
 * cached list. Reordering methods (top, down, before, after) only edit the cached list and send
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;
using Privotec.Context;
using Privotec.Core;

namespace Privotec.Sdk
{
    /// <summary>
    /// The user blocks and their securities. The block list and each block's securities are read
    /// from the host on first use; securities added to or removed from a block go to the host,
    /// every change into the local lists.
    /// </summary>
    public class BlockStockManager
    {
        public static BlockStockManager current { get; } = new BlockStockManager();

        private readonly object _sync = new object();
        /// <summary>
        /// Null until Blocks is first read; after that it holds the loaded list.
        /// </summary>
        private BlockStockList _blocks;
        /// <summary>
        /// A missing key means the block's securities are not loaded yet; an empty list means they
        /// are loaded and there are none.
        /// </summary>
        private readonly Dictionary<int, List<Security>> _securities = new Dictionary<int, List<Security>>();

        private BlockStockList Blocks
        {
            get
            {
                lock (_sync)
                {
                    // ??= runs LoadBlocks only while _blocks is null, and the lock stops two
                    // threads from both loading; callers then use the returned list outside the
                    // lock.
                    return _blocks ??= LoadBlocks();
                }
            }
        }

        public List<BlockStockSubItem> GetBlockList() => Blocks.GetList();

        /// <summary>
        /// Strategy blocks; the host sends none, so the list is empty.
        /// </summary>
        public List<BlockStockSubItem> GetStragyBlockList() => new List<BlockStockSubItem>();

        /// <summary>
        /// The first free id of the user-block range, or no block (default) when all are used.
        /// </summary>
        public Block GetNewBlock(int type)
        {
            // Takes the ids of every listed block, so the returned id is one that no listed block
            // has.
            var used = GetBlockList().Select(b => b.id).ToHashSet();
            for (var id = SelfAndStrategyBlockId.PartTwoStartId; id <= SelfAndStrategyBlockId.PartTwoEndId; id++)
            {
                if (!used.Contains(id))
                {
                    return new Block(id, string.Empty);
                }
            }
            // Reached when every id in the range is taken.
            return default;
        }

        public void AddBlock(string name, int id) => Blocks.Add(new BlockStockSubItem(id, name));

        public void RemoveBlock(int id)
        {
            Blocks.Remove(Blocks.blocklist.FirstOrDefault(b => b.id == id));
            lock (_sync)
            {
                // Drops the cached securities, so a later read of this id asks the host again.
                _securities.Remove(id);
            }
        }

        public void SortBlockList(List<int> ids) => Blocks.Sort(ids);

        /// <summary>
        /// Returns a copy, so callers can change it without touching the cache.
        /// </summary>
        public List<Security> GetBlockSecurities(int id) => new List<Security>(Securities(id));

        public void AddSecurityToBlock(int id, List<Security> securities)
        {
            Send(new PrivotecBlockStockAddInfo(id, securities));
            var list = Securities(id);
            // Example: the block holds [A,B] and the call adds [B,C]; the request carries [B,C],
            // and the cache becomes [A,B,C].
            list.AddRange(securities.Where(s => !list.Contains(s)));
        }

        public void DelSecurityToBlock(int id, List<Security> securities)
        {
            Send(new PrivotecBlockStockDelInfo(id, securities));
            Securities(id).RemoveAll(securities.Contains);
        }

        /// <summary>
        /// Makes the block hold exactly the given securities, in their order.
        /// </summary>
        public void UpdateSecuriesToBlock(int id, List<Security> securities)
        {
            var list = Securities(id);
            // Example: cached [A,B,C] and target [C,D,A] give removed [B] and added [D]; delete is
            // sent before add, and only the cache records the new order.
            var removed = list.Where(s => !securities.Contains(s)).ToList();
            var added = securities.Where(s => !list.Contains(s)).ToList();
            if (removed.Count > 0)
            {
                Send(new PrivotecBlockStockDelInfo(id, removed));
            }
            if (added.Count > 0)
            {
                Send(new PrivotecBlockStockAddInfo(id, added));
            }
            // Clears and refills in place because _securities keeps the same list object.
            list.Clear();
            list.AddRange(securities);
        }

        public void ChangeSecuritiesToTop(int id, List<Security> securities)
        {
            var list = Securities(id);
            // Example: [A,B,C,D] with [C,A] gives [C,A,B,D].
            list.RemoveAll(securities.Contains);
            list.InsertRange(0, securities);
        }

        public void ChangeSecuritiesToDown(int id, List<Security> securities)
        {
            var list = Securities(id);
            // Example: [A,B,C,D] with [C,A] gives [B,D,C,A].
            list.RemoveAll(securities.Contains);
            list.AddRange(securities);
        }

        public void MoveSecurityAfter(int id, Security refSecurity, Security security) => Move(id, refSecurity, security, 1);

        public void MoveSecurityBefore(int id, Security refSecurity, Security security) => Move(id, refSecurity, security, 0);

        private void Move(int id, Security refSecurity, Security security, int offset)
        {
            var list = Securities(id);
            // Moving a security next to itself, or moving one not in the block, leaves the list
            // unchanged.
            if (security == refSecurity || !list.Remove(security))
            {
                return;
            }
            // The index is read after the removal, so offset 1 places the security after
            // refSecurity and 0 places it before. Example: in [A,B,C], moving A after C leaves
            // [B,C], index 1, and inserts at 2, giving [B,C,A]. If refSecurity is missing, the
            // security goes to the end.
            var index = list.IndexOf(refSecurity);
            list.Insert(index < 0 ? list.Count : index + offset, security);
        }

        private List<Security> Securities(int id)
        {
            // The host request runs inside the lock, so each block loads once and other callers
            // wait.
            lock (_sync)
            {
                if (!_securities.TryGetValue(id, out var list))
                {
                    list = new List<Security>();
                    var result = Request<BlockStocksResult>(new GetPrivotecBlockSecuries(id));
                    // A null result caches an empty list, and that list is not requested again.
                    foreach (var item in result?.ResultList ?? new List<BlockCodeInfo>())
                    {
                        list.Add(Security.FromString(Market.Parse(item.Market), item.Code));
                    }
                    _securities[id] = list;
                }
                return list;
            }
        }

        private static BlockStockList LoadBlocks()
        {
            var blocks = new BlockStockList();
            var result = Request<SelfBlockManager.PrivotecCustomBlockResult>(new SelfBlockManager.PrivotecCustomBlockGetAllInfo());
            foreach (var item in result?.ResultList ?? new List<SelfBlockManager.CustomBlockInfo>())
            {
                // Blocks whose id text is not an integer are skipped.
                if (int.TryParse(item.BlockId, out var id))
                {
                    blocks.Add(new BlockStockSubItem(id, item.BlockName), false);
                }
            }
            return blocks;
        }

        private static T Request<T>(object request) where T : class
        {
            // .Result makes the caller wait for the host; a response that is not a DataResponse
            // gives null.
            var response = DataCenterService.Instance.InvokeRequest(JsonSerializer.Serialize(request)).Result as DataResponse;
            return response == null ? null : JsonSerializer.Deserialize<T>(response.JSonString);
        }

        private static void Send(object request)
        {
            // The returned task is not awaited, so this returns before the host answers.
            DataCenterService.Instance.InvokeRequest(JsonSerializer.Serialize(request));
        }
    }
}
