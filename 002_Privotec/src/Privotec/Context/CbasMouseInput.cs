namespace Privotec.Context
{
    /// <summary>
    /// Mouse input of a statistics action, as the panels give it.
    /// </summary>
    public class CbasMouseInput
    {
        public CbasUserInput Left_value { get; set; } = CbasUserInput.none;

        public CbasUserInput Roll_value { get; set; } = CbasUserInput.none;

        public CbasUserInput Right_value { get; set; } = CbasUserInput.none;
    }
}
