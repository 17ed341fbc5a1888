namespace Privotec.Context
{
    /// <summary>
    /// Pages of the terminal a component can open.
    /// </summary>
    public enum PageLocations
    {
        /// <summary>The quotation page of a security.</summary>
        QuotationPage
    }
}
