using System.Collections.Generic;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// A block of the cloud map with its values and its sub-industries.
    /// </summary>
    public class IndustryBlock
    {
        public string BlockId { get; set; }

        public string Name { get; set; }

        public List<double?> Value { get; set; }

        public List<IndustryNode> SubIndustry { get; set; }
    }
}
