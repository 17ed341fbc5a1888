using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core;

namespace Privotec.Table.ComparisonTable
{
    /// <summary>
    /// Feeds a comparison table: the securities by row and column, their cell data, and the
    /// requests and subscriptions for the rows on screen.
    /// </summary>
    public interface IComparisonTableRequestService
    {
        /// <summary>
        /// The security of each cell: Rankings[row][column]; null when there is no data.
        /// </summary>
        List<List<Security>> Rankings { get; }

        /// <summary>
        /// Raised with the changed cells ((column, row) to the brush key of their flash), or null
        /// when every cell must be read again.
        /// </summary>
        event Action<Dictionary<(int column, int row), string>> OnDataUpdated;

        Task DoRequestData(IEnumerable<Security> securities);

        void DoSubscribe(IEnumerable<Security> securities);

        void UnSubscribe();

        IComparisonTableCellData GetComparisonTableCellData(Security security, string animationBrushKey, int i, int j);

        void Start();

        void Stop();
    }
}
