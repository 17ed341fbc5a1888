using System;

namespace Privotec.Core.Interfaces.Interface
{
    /// <summary>
    /// A subscription: raises ParseDataPushed for each push until Close.
    /// </summary>
    public interface IPushWrapper<T>
    {
        event Action<IPushWrapper<T>, T> ParseDataPushed;

        void Close();
    }
}
