/*
 * Holds one date with its limit-up and limit-down counts, set through the constructor but still
 * writable afterward.
 */
using System;

namespace PrefabComponent.Business.AuctionLimitBoard
{
    class AuctionLimitBoardData
    {
        public DateTime Date { get; set; }

        public int LimitUpCount { get; set; }

        public int LimitDownCount { get; set; }

        /// <summary>
        /// Stores the arguments as given, without checking that the counts are non-negative.
        /// </summary>
        public AuctionLimitBoardData(DateTime date, int limitUpCount, int limitDownCount)
        {
            Date = date;
            LimitUpCount = limitUpCount;
            LimitDownCount = limitDownCount;
        }
    }
}
