using Privotec.Core;

namespace Privotec.DataModel.Business
{
    /// <summary>
    /// Blocks that the library itself names. The code shows no ids for them; these are the
    /// library's own, outside the host's self and strategy block ranges.
    /// </summary>
    public static class Blocks
    {
        public static readonly Block my_favourite = new Block(1, "my_favourite");
        public static readonly Block HoldStock = new Block(2, "HoldStock");

        /// <summary>All Shanghai and Shenzhen A shares.</summary>
        public static readonly Block sh_sz_a = new Block(3, "sh_sz_a");

        /// <summary>The Shanghai and Shenzhen industry and concept blocks.</summary>
        public static readonly Block ths_hszs_bk = new Block(4, "ths_hszs_bk");

        /// <summary>The Hong Kong blocks.</summary>
        public static readonly Block HK_THS = new Block(5, "HK_THS");
    }
}
