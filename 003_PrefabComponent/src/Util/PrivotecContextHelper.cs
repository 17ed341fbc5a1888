using Privotec.Context;
using Privotec.Core.Interfaces.Interface.DataAccess;

namespace PrefabComponent.Util
{
    /// <summary>
    /// The panels' access to the context. It holds no value of its own: it reads and sets the one
    /// of Privotec.Sdk.PrivotecContextHelper, so both holders always agree.
    /// </summary>
    public static class PrivotecContextHelper
    {
        public static IPrivotecContext PrivotecContext
        {
            get => Privotec.Sdk.PrivotecContextHelper.PrivotecContext;
            set => Privotec.Sdk.PrivotecContextHelper.PrivotecContext = value;
        }

        public static IPrivotecCbas PrivotecCbas => PrivotecContext?.GetInterface<IPrivotecCbas>();

        public static IDataAccessor DataAccessor => PrivotecContext?.DataAccessor;
    }
}
