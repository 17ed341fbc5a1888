namespace PrefabComponent.Business
{
    /// <summary>
    /// Inflow and outflow of a security by order size, with the total of each side.
    /// </summary>
    public class OrderFlowDistributionData
    {
        public OrderFlowAmounts Inflow { get; } = new OrderFlowAmounts();

        public OrderFlowAmounts Outflow { get; } = new OrderFlowAmounts();

        public double InflowAmount { get; set; }

        public double OutflowAmount { get; set; }
    }
}
