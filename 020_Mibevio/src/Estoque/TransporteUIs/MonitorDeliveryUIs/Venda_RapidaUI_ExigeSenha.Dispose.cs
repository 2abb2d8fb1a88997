namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// The delivery monitor opens the password window in a using block; like the other dialogs it
    /// holds nothing to release.
    /// </summary>
    public partial class Venda_RapidaUI_ExigeSenha : System.IDisposable
    {
        public void Dispose() { }
    }
}
