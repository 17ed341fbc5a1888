/*
 * Supplies context values: AppFlag starts null, Cookie defaults to the literal "cookie", and
 * ServerTime is read from DataCenter.Current on each access.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Context;
using System;

namespace Garvitia.DataAccess.Impl.Instructure.Services
{
    internal class ContextProvider : IContextProvider
    {
        public string AppFlag { get; set; } 
        public string Cookie { get; set; }= "cookie"; 
        public DateTime ServerTime => DataCenter.Current.ServerTime;
    }
}
