namespace Privotec.Core.Interfaces.Reponse
{
    /// <summary>
    /// A security's current trade date as an eight-digit number (yyyyMMdd).
    /// </summary>
    public class CodeStatus
    {
        public Security Security { get; set; }

        public long TradeDate { get; set; }
    }
}
