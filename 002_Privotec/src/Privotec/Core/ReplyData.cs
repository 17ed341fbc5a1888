/*
 * Abstract base for objects that handle data once it is received; the protected constructor lets
 * only derived classes be created.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;

namespace Privotec.Core {

    /// <summary>
    /// 接收数据之后用于处理数据的抽象对象
    /// </summary>
    public abstract class ReplyData {
        protected ReplyData() {
        }
        public void AddStatisticInfo(System.Collections.Generic.IEnumerable<DataResponse> dataResponse,
        DateTime parsingStartTime) {
        }
    }
}
