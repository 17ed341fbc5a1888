/*
 * Stores the given context in two static holders, then loads resources; calling Initialize again
 * overwrites both stored contexts.
 */
using Privotec.Context;
using PrefabComponent.Util;
using Privotec.Table;
using System;

namespace PrefabComponent
{
    public static class PrefabLibraryClass
    {
        public static IServiceProvider ServiceProvider { get; private set; }

        public static void Initialize(IPrivotecContext privotecContext)
        {
            PrivotecContextHelper.PrivotecContext = privotecContext;
            TableServiceProvider.Instance.PrivotecContext = privotecContext;

            // Resources load only after both context assignments have run.
            Resource.InitializeResource.LoadResource();
        }
    }
}
