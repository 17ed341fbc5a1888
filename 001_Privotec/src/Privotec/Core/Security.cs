using System;

namespace Privotec.Core
{
    /// <summary>
    /// A security: a market and a code. Two securities are equal when market and code are equal.
    /// </summary>
    public sealed class Security : IEquatable<Security>
    {
        /// <summary>
        /// The security that stands for "none": no market, no code.
        /// </summary>
        public static readonly Security BadSecurity = new Security(Market.BadMarket, string.Empty);

        public Security(Market market, string code)
        {
            Market = market ?? Market.BadMarket;
            Code = code ?? string.Empty;
        }

        public Security(string market, string code) : this(Market.Parse(market), code)
        {
        }

        public Market Market { get; }

        public string Code { get; }

        public static Security FromString(Market market, string code)
        {
            return new Security(market, code);
        }

        public static Security FromString(string market, string code)
        {
            return new Security(Market.Parse(market), code);
        }

        /// <summary>
        /// Reads "market:code" (the market as a name or an old id), or a four-letter market name
        /// followed by the code ("USZA300033"). Anything else gives BadSecurity.
        /// </summary>
        public static Security FromString(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return BadSecurity;
            }
            var split = text.Split(':');
            if (split.Length == 2)
            {
                return new Security(Market.Parse(split[0]), split[1]);
            }
            if (text.Length > Market.NameLength && char.IsLetter(text[0]))
            {
                return new Security(Market.Parse(text.Substring(0, Market.NameLength)), text.Substring(Market.NameLength));
            }
            return BadSecurity;
        }

        public static bool IsNullOrBad(Security security)
        {
            return security == null || security.Market.IsBad || string.IsNullOrEmpty(security.Code);
        }

        public bool Equals(Security other)
        {
            return other is not null && Market.Equals(other.Market) && Code == other.Code;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Security);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Market, Code);
        }

        public static bool operator ==(Security left, Security right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(Security left, Security right)
        {
            return !(left == right);
        }

        /// <summary>
        /// "market:code", the form that FromString(string) reads back.
        /// </summary>
        public override string ToString()
        {
            return $"{Market}:{Code}";
        }
    }
}
