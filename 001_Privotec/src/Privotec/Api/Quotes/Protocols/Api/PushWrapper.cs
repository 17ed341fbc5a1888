/*
 * Groups one or more PushJob instances behind one subscription handle. Each constructor stores the
 * jobs and points their Callback at HandlePushMessage. A raw push string from any job is parsed
 * into TSubscribeData by the parser that DataCenterService supplies, then raised through
 * ParseDataPushed with this wrapper as the sender. Close shuts all the jobs together.
 */
#region Using Directives

using Privotec.Api.Quotes.Protocols.Api;
using Privotec.Core.Interfaces.Interface;
using System;
using System.Collections.Generic;
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.Subscribe;
// USING-ADD POINT

#endregion

namespace Privotec.Api.Quotes.Protocols.Api
{

    #region Classes

    /// <summary>
    /// Implement interface Privotec.Core.Interfaces.Interface.IPushWrapper.
    /// </summary>
    internal class PushWrapper<TSubscribeData> : IPushWrapper<TSubscribeData> where TSubscribeData : class
    {
        readonly object _lock = new object();

        readonly List<PushJob> _pushJobs = new List<PushJob>();

        private bool _isClosed;

        public PushWrapper(IEnumerable<PushJob> pushJobs)
        {
            _pushJobs.AddRange(pushJobs);
            _pushJobs.ForEach(p =>
            {
                p.Callback = HandlePushMessage;
            });
        }
        public PushWrapper(PushJob pushJob)
        {
            _pushJobs.Add(pushJob);
            pushJob.Callback = HandlePushMessage;
        }

        public event Action<IPushWrapper<TSubscribeData>, TSubscribeData> ParseDataPushed;

        private void HandlePushMessage(string pushMessage)
        {
            var parseData = DataCenterService.Instance.GetParser<TSubscribeData>().ParseToStruct(pushMessage);
            ParseDataPushed?.Invoke(this, parseData);
        }

        /// <inheritdoc/>
        public void Close()
        {
            lock (_lock)
            {
                // _isClosed is read and set only under _lock, and only after every job's Close has
                // returned, so further calls do nothing once a Close has succeeded.
                if (_isClosed) return;
                _pushJobs.ForEach(p => p.Close());
                _isClosed = true;
            }

        }
    }
    #endregion

}
