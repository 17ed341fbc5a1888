/*
 * Holds a process-wide DataCenter singleton that works out server time from a one-time snapshot
 * plus elapsed local time, and declares online and offline events.
 */
using Privotec.Core.Protocols;
using System;
using System.Security.Cryptography;

namespace Privotec.Core
{
    public class DataCenter
    {
        public delegate void OnlinedEventHandler();
        public delegate void OfflinedEventHandler();
        public event OnlinedEventHandler? Onlined;
        public event OfflinedEventHandler? Offlined;
        public DateTime ServerInitTime;

        public DateTime ServerTime
        {
            get
            {
                // The first read fixes the offset. With an init time of 10:00 read at local 10:05,
                // it stores 5 minutes and returns 10:00, and a later read at 10:07 returns 10:02.
                // An offset that comes out as exactly zero is recomputed on the next read.
                if (this.ClientServerTimeSpan.Ticks == 0)
                {
                    this.ClientServerTimeSpan = DateTime.Now - this.ServerInitTime;
                    return this.ServerInitTime;
                }
                else
                {
                    return DateTime.Now - this.ClientServerTimeSpan;
                }
            }
        }

        public TimeSpan ClientServerTimeSpan { get; set; } = new TimeSpan(0);

        private DataCenter()
        {
        }

        public static DataCenter Current { get; } = new DataCenter();
    }
}
