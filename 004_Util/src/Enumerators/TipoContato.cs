namespace Util.Enumerators
{
    /// <summary>
    /// The kind of a customer's contact (Cli_For_Contato.Tipo, 1 by default). No caller names
    /// a kind, so none is listed.
    /// </summary>
    public enum TipoContato
    {
    }
}
