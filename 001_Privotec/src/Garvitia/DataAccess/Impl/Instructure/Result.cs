/*
 * Pairs a ResultCode with a reference-type value. Both are plain settable properties with no
 * checks.
 */
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Reponse;
using System.Text.Json.Serialization;

namespace Garvitia.DataAccess.Impl.Instructure
{
    internal class Result<T> : IResult<T> where T : class
    {
        public ResultCode InvokeCode { get; set; }

        public T Value { get; set; }
    }
}
