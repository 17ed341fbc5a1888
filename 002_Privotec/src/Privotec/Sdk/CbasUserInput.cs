namespace Privotec.Sdk
{
    /// <summary>
    /// User input kinds posted to the host's statistics.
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
        up_roll
    }
}
