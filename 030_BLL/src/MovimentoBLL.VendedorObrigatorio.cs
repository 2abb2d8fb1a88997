using Entity;

namespace BLL
{
    /// <summary>Members the sales screens (Comercial/SaidaUIs) call.</summary>
    public partial class MovimentoBLL
    {
        /// <summary>
        /// The customer's mandatory salesperson becomes the movement's salesperson; with
        /// alterarItens the items take it too, and the commission is recalculated.
        /// </summary>
        public static void alteraVendedorObrigatorio(Movimento movimento, bool alterarItens, bool habilitarVendedor2)
        {
            movimento.Vendedor = FuncionarioBLL.get(movimento.Cli_For.Vendedor_Obrigatorio__Ide);
            recalculaComissaoAoTrocarDeVendedor(movimento, alterarItens);
        }
    }
}
