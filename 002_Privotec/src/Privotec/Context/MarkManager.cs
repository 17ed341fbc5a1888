/*
 * Keeps two fixed catalogs of marks: number marks 0 to 8, and color marks built from brush keys.
 * It passes mark changes to subscribers through two events. Setting marks for one security or for
 * many raises MarkChanged with the securities involved. Clearing number marks, color marks or all
 * marks raises AllMarkChanged. SyncEnabled is always false.
 */
using Privotec.Core;
using Privotec.UI;
using Privotec.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privotec.Context
{
    internal class MarkManager : Singleton<MarkManager>, IMarkManager
    {
        /// <summary>
        /// Nine number marks with values 0 through 8, in ascending order, exposed read-only as the
        /// set that callers choose from.
        /// </summary>
        public IReadOnlyList<NumberMark> ValidateNumberMarks { get; } = new List<NumberMark>()
            {
                new NumberMark(0),
                new NumberMark(1),
                new NumberMark(2),
                new NumberMark(3),
                new NumberMark(4),
                new NumberMark(5),
                new NumberMark(6),
                new NumberMark(7),
                new NumberMark(8)
            };

        /// <summary>
        /// Six color marks, one per brush key, in this order; kept as a private List and exposed
        /// read-only through ValidateColorMarks.
        /// </summary>
        List<ColorMark> _validateColorMarks = new List<ColorMark>()
            {
                new ColorMark(BrushKeys.Red7),
                new ColorMark(BrushKeys.Orange7) ,
                new ColorMark(BrushKeys.Pink7),
                new ColorMark(BrushKeys.Blue7),
                new ColorMark(BrushKeys.Green7),
                new ColorMark(BrushKeys.Purple7),
            };

        public MarkManager()
        {
        }
        #region NumberMARK
        /// <summary>
        /// Raised with no arguments by each of the three clear methods, so subscribers must refresh
        /// every security rather than a subset.
        /// </summary>
        public event Action AllMarkChanged;

        /// <summary>
        /// Carries the affected securities: a one-element list from the single-security setters, or
        /// the dictionary keys from the batch setters.
        /// </summary>
        public event Action<IReadOnlyList<Security>> MarkChanged;

        public void ClearAllNumberMark()
        {
            AllMarkChanged?.Invoke();
        }

        public NumberMark GetNumberMarkInfo(Security security)
        {
            return null;
        }

        public IReadOnlyDictionary<Security, NumberMark> GetStockWithNumberMark()
        {
            return new Dictionary<Security, NumberMark>();
        }

        public void Save()
        {
        }

        /// <summary>
        /// An empty dictionary does nothing and raises no event. Otherwise MarkChanged fires once
        /// with every key, including keys mapped to null. For example, {A: mark 3, B: null} raises
        /// MarkChanged with [A, B].
        /// </summary>
        public void SetNumberMark(IReadOnlyDictionary<Security, NumberMark> stockMarks)
        {
            if (stockMarks.Any())
            {
                foreach (var item in stockMarks)
                {
                    var security = item.Key;
                    var mark = item.Value;
                    if (mark != null)
                    {
                        ValidateNumberMarks.Contains(mark);
                    }
                }
                MarkChanged?.Invoke(stockMarks.Keys.ToList());
            }
        }

        /// <summary>
        /// Unlike the batch form, this always raises MarkChanged, even when mark is null.
        /// </summary>
        public void SetNumberMark(Security security, NumberMark mark)
        {
            if (mark != null)
            {
                ValidateNumberMarks.Contains(mark);
            }
            MarkChanged?.Invoke(new List<Security>() { security });
        }

        #endregion

        #region ColorMARK

        public IReadOnlyList<ColorMark> ValidateColorMarks
        {
            get { return _validateColorMarks; }
        }

        public void ClearAllColorMark()
        {
            AllMarkChanged?.Invoke();
        }

        public ColorMark GetColorMarkInfo(Security security)
        {
            return null;
        }

        public IReadOnlyDictionary<Security, ColorMark> GetStockWithColorMark()
        {
            return new Dictionary<Security, ColorMark>();
        }

        /// <summary>
        /// Behaves like the number-mark batch setter: no event for an empty dictionary, otherwise
        /// one event listing all keys.
        /// </summary>
        public void SetColorMark(IReadOnlyDictionary<Security, ColorMark> stockMarks)
        {
            if (stockMarks.Any())
            {
                foreach (var item in stockMarks)
                {
                    var security = item.Key;
                    var mark = item.Value;
                    if (mark != null)
                    {
                        _validateColorMarks.Contains(mark);
                    }
                }
                MarkChanged?.Invoke(stockMarks.Keys.ToList());
            }
        }

        /// <summary>
        /// Raises MarkChanged for the single security whatever mark is passed, null included.
        /// </summary>
        public void SetColorMark(Security security, ColorMark mark)
        {
            _validateColorMarks.IndexOf(mark);
            MarkChanged?.Invoke(new List<Security>() { security });
        }

        public void ClearAllMark()
        {
            AllMarkChanged?.Invoke();
        }

        #endregion


        public bool SyncEnabled => false;
    }
}
