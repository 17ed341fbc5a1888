/*
 * Fluent builder of SpecificCodeSelectors: codes are included or intersected by code type,
 * included as securities, or given as one block code, then Build returns them.
 */
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface ISpecificCodeSelectorsBuilder
    {
        ISpecificCodeSelectorsBuilder IncludeCodes(string codeType, List<string> codes);

        ISpecificCodeSelectorsBuilder IntersectionCodes(string codeType, List<string> codes);

        ISpecificCodeSelectorsBuilder IncludeCodes(List<Security> codes);

        ISpecificCodeSelectorsBuilder IncludeBlockCode(Security blockCode);

        SpecificCodeSelectors Build();
    }
}
