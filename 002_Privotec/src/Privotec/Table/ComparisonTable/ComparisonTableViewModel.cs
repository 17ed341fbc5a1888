using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Privotec.Core;

namespace Privotec.Table.ComparisonTable
{
    /// <summary>
    /// A comparison table without its view: cells by row and column from a request service, the
    /// rows on screen, and the requests and subscription that follow them.
    /// </summary>
    public class ComparisonTableViewModel
    {
        private readonly Dictionary<(int row, int column), IComparisonTableCellData> _cells = new Dictionary<(int, int), IComparisonTableCellData>();

        public IComparisonTableRequestService RequestService { get; private set; }

        public int RowCount => RequestService?.Rankings?.Count ?? 0;

        public int ColumnCount => RequestService?.Rankings?.Max(row => row?.Count ?? 0) ?? 0;

        public int FirstVisibleRow { get; private set; }

        public int VisibleRowCount { get; private set; }

        /// <summary>
        /// Raised when cells must be drawn again.
        /// </summary>
        public event Action CellsChanged;

        public void SetRequestService(IComparisonTableRequestService service)
        {
            RequestService = service;
            service.OnDataUpdated += OnDataUpdated;
        }

        public void Start()
        {
            RequestService?.Start();
        }

        public void Stop()
        {
            RequestService?.Stop();
            RequestService?.UnSubscribe();
        }

        /// <summary>
        /// Sets the rows on screen and refreshes them when they changed.
        /// </summary>
        public Task SetVisibleRows(int firstRow, int rowCount)
        {
            if (firstRow == FirstVisibleRow && rowCount == VisibleRowCount)
            {
                return Task.CompletedTask;
            }
            FirstVisibleRow = Math.Max(0, firstRow);
            VisibleRowCount = Math.Max(0, rowCount);
            return RefreshAsync();
        }

        /// <summary>
        /// Reads every cell again, then requests and subscribes the securities of the rows on
        /// screen (all rows while the view has not measured itself).
        /// </summary>
        public async Task RefreshAsync()
        {
            _cells.Clear();
            CellsChanged?.Invoke();
            if (RequestService == null)
            {
                return;
            }
            var securities = GetVisibleSecurities();
            await RequestService.DoRequestData(securities);
            RequestService.UnSubscribe();
            RequestService.DoSubscribe(securities);
        }

        /// <summary>
        /// The cell at a row and column, read from the service once and kept until it changes.
        /// </summary>
        public IComparisonTableCellData GetCell(int row, int column)
        {
            if (!_cells.TryGetValue((row, column), out var cell))
            {
                cell = ReadCell(row, column, null);
                _cells[(row, column)] = cell;
            }
            return cell;
        }

        private IComparisonTableCellData ReadCell(int row, int column, string animationBrushKey)
        {
            var rankings = RequestService?.Rankings;
            var security = rankings != null && row < rankings.Count && column < (rankings[row]?.Count ?? 0) ? rankings[row][column] : null;
            return RequestService?.GetComparisonTableCellData(security, animationBrushKey, row, column);
        }

        private List<Security> GetVisibleSecurities()
        {
            var rankings = RequestService?.Rankings ?? new List<List<Security>>();
            var rows = VisibleRowCount > 0 ? rankings.Skip(FirstVisibleRow).Take(VisibleRowCount) : rankings;
            return rows.Where(row => row != null).SelectMany(row => row).Where(security => security != null).Distinct().ToList();
        }

        private void OnDataUpdated(Dictionary<(int column, int row), string> changedCells)
        {
            if (changedCells == null)
            {
                _cells.Clear();
            }
            else
            {
                foreach (var changed in changedCells)
                {
                    _cells[(changed.Key.row, changed.Key.column)] = ReadCell(changed.Key.row, changed.Key.column, changed.Value);
                }
            }
            CellsChanged?.Invoke();
        }
    }
}
