/*
 * The realtime, subscription and sort replies all extend this. Values are read by security and
 * field, either as one double, as several doubles at once, or as text.
 */
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Core.Interfaces.Reponse
{
    /// <summary>
    /// The readers that every quote reply offers.
    /// </summary>
    public interface IQuoteReplyReader
    {
        bool IsBad { get; }

        double GetDoubleValue(Security security, Field field);

        Dictionary<T, double> GetDoubleValues<T>(Security security, IReadOnlyCollection<T> fields) where T : Field;

        string GetStringValue(Security security, Field field);

        bool IsExists(Security security);
    }
}
