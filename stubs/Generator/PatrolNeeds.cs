// Stand-in for the licence library Generator (Generator.Key): only the member that Patrol's and
// ProgramaBackup's copy of Entity.Crypto reads. The full stand-in (stubs/Generator) replaces this
// file; its KeyCrypto is the one kept.
namespace Generator
{
    public static partial class Key
    {
        /// <summary>
        /// A key of the stand-in's own, so that Entity.Crypto round-trips the passwords it
        /// encrypts itself.
        /// </summary>
        public static readonly string KeyCrypto = "stand-in key of stubs/Generator";
    }
}
