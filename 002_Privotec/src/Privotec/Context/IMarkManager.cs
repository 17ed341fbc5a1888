/*
 * Declares the store of the user's number and colour marks: reads for one security, whole
 * security-to-mark maps to read and replace, change events, and a Save call.
 */
using System;
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// Number and colour marks that the user puts on securities.
    /// </summary>
    public interface IMarkManager : IPrivotecInterface
    {
        IReadOnlyList<NumberMark> ValidateNumberMarks { get; }
        IReadOnlyList<ColorMark> ValidateColorMarks { get; }
        event Action AllMarkChanged;
        /// <summary>
        /// MarkChanged carries the securities whose marks changed, while AllMarkChanged carries
        /// none.
        /// </summary>
        event Action<IReadOnlyList<Security>> MarkChanged;
        NumberMark GetNumberMarkInfo(Security security);
        ColorMark GetColorMarkInfo(Security security);
        IReadOnlyDictionary<Security, NumberMark> GetStockWithNumberMark();
        IReadOnlyDictionary<Security, ColorMark> GetStockWithColorMark();
        void SetNumberMark(IReadOnlyDictionary<Security, NumberMark> stockMarks);
        /// <summary>
        /// ColorMark is a record, so two marks with the same brush key compare equal.
        /// </summary>
        void SetColorMark(IReadOnlyDictionary<Security, ColorMark> stockMarks);
        void Save();
    }
}
