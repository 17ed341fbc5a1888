using System;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Which columns of the mark grid take the security's mark colour (flags).
    /// </summary>
    [Flags]
    public enum ChangeColumnType
    {
        NameColumn = 1,
        CodeColumn = 2,
    }
}
