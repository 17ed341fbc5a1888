/*
 * Static shortcuts to the data accessor and ILogger of the current Privotec context; both yield
 * null when the context is null.
 */
#region

using Privotec.Context;
using Privotec.Core.Interfaces.Interface.DataAccess;

#endregion

namespace PrefabComponent.Util.Tools;

public static class PrefabTools
{
    // 提供对数据访问器的访问
    public static IDataAccessor? DataAccessor => PrivotecContextHelper.PrivotecContext?.DataAccessor;

    // 提供对日志的访问
    public static ILogger? PrefabLogger => PrivotecContextHelper.PrivotecContext?.GetInterface<ILogger>();
}
