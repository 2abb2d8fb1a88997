using Entity.Sped.ViewModel;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// The entry, exit, adjustment and complementary items of the SPED movements, in the
        /// movements' order.
        /// </summary>
        public static List<MovimentoProdutoSpedViewModel> extractMovimentoProdutosOnlyEntradaSaidaAjusteComplementarForSped(List<MovimentoSpedViewModel> listMovimentos)
            => listMovimentos.SelectMany(i => i.ProdutosOnlyEntradaSaidaAjusteComplementar).ToList();
    }
}
