/*
 * Session context: a settable cookie and the server's time.
 */
using System;

namespace Privotec.Core.Interfaces.DataAccess.Context
{
    public interface IContextProvider
    {
        string Cookie { get; set; }

        DateTime ServerTime { get; }
    }
}
