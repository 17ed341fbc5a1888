using System.Collections.Generic;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// A sub-industry or a stock of the cloud map ("market:code" or market and code as text).
    /// </summary>
    public class IndustryNode
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public List<double?> Value { get; set; }

        public List<IndustryNode> SubStock { get; set; }
    }
}
