using System;
using System.Collections.Concurrent;

namespace Privotec.Core
{
    /// <summary>
    /// A market, known by its name ("USZA") and, where the protocol has one, by its old numeric id.
    /// Markets are equal when their names are equal; Parse and ParseFromOldID give the registered
    /// market for a known name or old id.
    /// </summary>
    public sealed class Market : IEquatable<Market>
    {
        internal const int NameLength = 4;

        private static readonly ConcurrentDictionary<string, Market> _byName = new ConcurrentDictionary<string, Market>();
        private static readonly ConcurrentDictionary<int, Market> _byOldId = new ConcurrentDictionary<int, Market>();

        /// <summary>
        /// The market of BadSecurity and of text that names no market.
        /// </summary>
        public static readonly Market BadMarket = new Market(string.Empty, -1);

        private Market(string name, int oldId)
        {
            Name = name;
            OldId = oldId;
        }

        public string Name { get; }

        /// <summary>
        /// The old numeric id, or -1 where the market has none.
        /// </summary>
        public int OldId { get; }

        public bool IsBad => string.IsNullOrEmpty(Name);

        /// <summary>
        /// The old id as text where there is one, else the name: the form the host protocol takes.
        /// </summary>
        public string OldIdOrNewMarket => OldId >= 0 ? OldId.ToString() : Name;

        /// <summary>
        /// Registers a market under its name and old id (-1 for none) and returns it.
        /// </summary>
        internal static Market Register(string name, int oldId = -1)
        {
            var market = _byName.GetOrAdd(name, n => new Market(n, oldId));
            if (oldId >= 0)
            {
                _byOldId.TryAdd(oldId, market);
            }
            return market;
        }

        /// <summary>
        /// A registered market by name or by old id; other text becomes a market of that name
        /// (a number becomes a market with that old id).
        /// </summary>
        public static Market Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return BadMarket;
            }
            text = text.Trim();
            if (int.TryParse(text, out var oldId))
            {
                return ParseFromOldID(oldId);
            }
            Markets.EnsureRegistered();
            return _byName.GetOrAdd(text, n => new Market(n, -1));
        }

        public static Market ParseFromOldID(string oldId)
        {
            return int.TryParse(oldId, out var id) ? ParseFromOldID(id) : Parse(oldId);
        }

        public static Market ParseFromOldID(int oldId)
        {
            Markets.EnsureRegistered();
            return _byOldId.GetOrAdd(oldId, id => _byName.GetOrAdd(id.ToString(), n => new Market(n, id)));
        }

        public bool IsOneOf(params Market[] markets)
        {
            foreach (var market in markets)
            {
                if (Equals(market))
                {
                    return true;
                }
            }
            return false;
        }

        public static explicit operator Market(string text)
        {
            return Parse(text);
        }

        public bool Equals(Market other)
        {
            return other is not null && Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Market);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public static bool operator ==(Market left, Market right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(Market left, Market right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
