using System.Collections.Generic;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// The cloud map: the indicator names, and per block its values in the order of Indicators.
    /// </summary>
    public class IndustryData
    {
        public List<string> Indicators { get; set; }

        public List<IndustryBlock> Data { get; set; }
    }
}
