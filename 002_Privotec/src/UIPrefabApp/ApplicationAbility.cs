/*
 * Holds the ability objects that InitApplication installs; only Compressor has a default, and the
 * others start null.
 */
using Privotec.Core.Interfaces;

namespace UIPrefabApp
{
    class ApplicationAbility : IApplicationAbility
    {
        public INotifyAbility NotifyAbility { get; set; }

        public IDataProcessingAbility DataProcesser { get; set; }

        public IBase64 Base64 { get;set; }

        public ICryptography Cryptography { get;set; }

        public ICompressor Compressor { get; set; } = new CompressionsAbility();
    }
}
