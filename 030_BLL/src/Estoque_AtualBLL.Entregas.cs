using System.Collections.Generic;
using System.Linq;
using Entity;

namespace BLL
{
    public partial class Estoque_AtualBLL
    {
        /// <summary>
        /// The product search details' branch rows with each branch's scheduled deliveries of the
        /// product (or variant). The rows passed in stay unchanged; copies are returned.
        /// </summary>
        public static List<Produto_Detalhes> listEstoqueFiliaisMaisDetalhes(Produto produto, List<Produto_Detalhes> detalhes, ProdutoGrade produtoGrade)
        {
            List<Produto_Detalhes> maisDetalhes = detalhes.Select(i => new Produto_Detalhes { Codigo__Filial = i.Codigo__Filial, Nome__Filial = i.Nome__Filial, Estoque = i.Estoque }).ToList();
            MovimentoProdutoEntregaBLL.fillEntregasForDetalheProduto(produto, produtoGrade, maisDetalhes);
            return maisDetalhes;
        }
    }
}
