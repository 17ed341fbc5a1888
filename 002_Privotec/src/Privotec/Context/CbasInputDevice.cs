namespace Privotec.Context
{
    /// <summary>
    /// Input device of a statistics action.
    /// </summary>
    public enum CbasInputDevice
    {
        mouse,
        keyborad,
        touch_pad,
        none
    }
}
