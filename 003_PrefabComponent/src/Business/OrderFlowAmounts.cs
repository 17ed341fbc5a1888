namespace PrefabComponent.Business
{
    /// <summary>
    /// The amounts of one flow direction by order size.
    /// </summary>
    public class OrderFlowAmounts
    {
        public double ExtraLarge { get; set; }

        public double Large { get; set; }

        public double Medium { get; set; }

        public double Small { get; set; }
    }
}
