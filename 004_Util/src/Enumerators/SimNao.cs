using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// Yes/no as the NFS-e layouts write it: 1 for yes, 2 for no.
    /// </summary>
    public enum SimNao
    {
        [Description("1")]
        Sim = 1,
        [Description("2")]
        Nao = 2,
        // The names the Gourmet's callers use
        Null = 3
    }
}
