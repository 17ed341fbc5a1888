/*
 * Fetches block hotspot and on-board ranking data over HTTP and turns the JSON replies into lists
 * of HotspotsBlock and BlockRankFrequency. Both static methods follow the same path. They skip the
 * request when blockNum is zero, build a query string from their arguments, send a GET with the
 * context's current cookie, deserialize the reply, check its status code and list, and then map
 * each entry. Neither method throws to its caller, because every failure path returns a new empty
 * list. ShowLastestDataEvent is a separate carrier that pairs a show-latest flag with a selected
 * date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static PrefabComponent.Util.PrivotecContextHelper;
using PrefabComponent.Business.BlockRotation;
using Privotec.Util;
using Privotec.Core;
using PrefabComponent;
using System.Windows;

namespace PrefabComponent.Business
{
    public class BlockRotationDataModel
    {
        public BlockRotationDataModel()
        {
        }

        /// <summary>
        /// Base address for the ranking request; it ends with '?', so the parameters appended in
        /// RequestRankFrequencyAsync form the query string directly.
        /// </summary>
        private static readonly string _rankFrequencyUrl = "http://eq.marketdata.example/pick/block/block_hotspot/hotspot/v1/on_board?";

        private static readonly string _hotspotsUrl = "http://eq.marketdata.example/pick/block/block_hotspot/hotspot/v1/hot_block_list?";

        /// <summary>
        /// Returns one HotspotsBlock for each response entry whose date parses, and each one holds
        /// the blocks listed for that date in response order.
        /// </summary>
        internal static async Task<List<HotspotsBlock>> RequestHotBlockAsync(string type, string field, int blockNum)
        {
            try
            {
                
                // A zero block count returns at once without any network call; only zero is
                // checked here, and other values are sent to the server as given.
                if (blockNum == 0)
                {
                    return new List<HotspotsBlock>();
                }
                var url = _hotspotsUrl + $"type={type}&field={field}&block_num={blockNum}";
                var strResult = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, cookie: PrivotecContext.DataAccessor.ContextProvider.Cookie);
                var result = JsonHelper.DeserializeObjectByString<BlockHotspotResponse>(strResult);
                // Comparing the null-conditional chain with true treats a missing Data, a missing
                // list and an empty list alike, so these cases and any nonzero status code all
                // give an empty result.
                if (result is null || result.StatusCode != 0 || result.Data?.DataList?.Any() != true)
                {

                    
                    return new List<HotspotsBlock>();
                }
                var hotspotsData = new List<HotspotsBlock>(result.Data.DataList.Count);
                foreach (var item in result.Data.DataList)
                {
                    // Entries whose date string fails DateTime.TryParse are dropped without
                    // notice, so the result can hold fewer items than the response list.
                    if (DateTime.TryParse(item.Date, out var date))
                    {
                        var hotspotsBlock = new HotspotsBlock() { Date = date, HotBlockInfo = new List<HotBlockInfo>(item.BlockList.Count) };
                        foreach (var block in item.BlockList)
                        {
                            // Value takes the first entry of Info.Values, or the default value
                            // when Info or Values is null or empty.
                            hotspotsBlock.HotBlockInfo.Add(new HotBlockInfo() { Security = new Security(block.Market, block.Code), Name = block.Name, Value = block.Info?.Values?.FirstOrDefault() });
                        }
                        hotspotsData.Add(hotspotsBlock);
                    }
                }
                return hotspotsData;
            }
            catch (Exception)
            {
            }
            // Reached only after an exception in the request, deserialization or mapping, for
            // example a null BlockList on an entry; a failure part-way through discards the
            // entries already mapped.
            return new List<HotspotsBlock>();
        }

        /// <summary>
        /// Maps each ranked block of the response to a BlockRankFrequency and keeps the server's
        /// order; OnBoardNum becomes RankFrequency and Rank becomes RankNumber.
        /// </summary>
        internal static async Task<List<BlockRankFrequency>> RequestRankFrequencyAsync(string type, string field, int days, int blockNum)
        {
            try
            {
                if (blockNum == 0)
                {
                    return new List<BlockRankFrequency>();
                }
                var url = _rankFrequencyUrl + $"type={type}&field={field}&days={days}&block_num={blockNum}";
                var strResult = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, cookie: PrivotecContext.DataAccessor.ContextProvider.Cookie);
                
                var result = JsonHelper.DeserializeObjectByString<RankFrequencyResponse>(strResult);
                if (result is null || result.StatusCode != 0 || result.Data?.RankBlocks?.Any() != true)
                {
                    return new List<BlockRankFrequency>();
                }
                var rankData = new List<BlockRankFrequency>(result.Data.RankBlocks.Count);
                foreach (var item in result.Data.RankBlocks)
                {
                    rankData.Add(new BlockRankFrequency() { Security = new Security(item.Market, item.Code), RankFrequency = item.OnBoardNum, RankNumber = item.Rank, Name = item.Name });
                }
                return rankData;
            }
            catch (Exception)
            {
            }
            return new List<BlockRankFrequency>();
        }


    }


    /// <summary>
    /// Plain settable pair of a flag and a date, with no behaviour of its own.
    /// </summary>
    public class ShowLastestDataEvent
    {
        
        public bool ShowLastestData { get; set; }

        public DateTime SelectDateTime { get; set; }
    }
}
