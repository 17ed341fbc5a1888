using System;

namespace Privotec.Core.Interfaces.DataAccess.Context
{
    public interface IContextProvider
    {
        string AppFlag { get; set; }

        string Cookie { get; set; }

        DateTime ServerTime { get; }
    }
}
