namespace Privotec.Context
{
    /// <summary>
    /// User input kinds of the statistics service.
    /// </summary>
    public enum CbasUserInput
    {
        click,
        d_click,
        c_roll,
        down_roll,
        roll_right,
        extra,
        hover,
        none,
        up_roll,
        up_down
    }
}
