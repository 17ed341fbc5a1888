/*
 * A lazily created singleton whose Logger property looks up ILogger from the Privotec context on
 * every read instead of caching it.
 */
#region

using System;
using Privotec.Context;

#endregion

namespace PrefabComponent.Util.Log;

public class LogService
{
    private static readonly Lazy<LogService> _instance = new(() => { return new(); });

    private LogService()
    {
    }

    public ILogger Logger => PrivotecContextHelper.PrivotecContext.GetInterface<ILogger>();

    public static LogService Instance => _instance.Value;
}
