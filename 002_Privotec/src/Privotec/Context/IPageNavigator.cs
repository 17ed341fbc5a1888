using System.Collections.Generic;

namespace Privotec.Context
{
    /// <summary>
    /// Opens a page of one screen, with arguments by name (such as "Security").
    /// </summary>
    public interface IPageNavigator
    {
        void GotoPage(PageLocations location, Dictionary<string, object> args);
    }
}
