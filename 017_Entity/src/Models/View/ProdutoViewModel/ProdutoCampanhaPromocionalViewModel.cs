/*
 * Represents a product row in a promotional campaign, built either empty or from a Produto. The
 * Produto constructor copies the codes, the sort codes, the name and the promotion type, and marks
 * the row as new. The parameterless one leaves it not new. HasPromocao needs TipoPromocao to pass
 * isGreaterThanZero and IsNovo to be true, so a row built empty reports no promotion until IsNovo
 * is set. The shown code and the sort field both come from Produto.getCodigoPadraoFilial.
 */
using Util.Extensions;
using Entity.Enumerators.EstoqueEnumerators.PromocaoEnumerators;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoCampanhaPromocionalViewModel
    {
        public System.Guid Ide { get; set; }
        public System.String Codigo { get; set; }
        public System.String CodigoOrdenacao { get; set; }
        public System.String CodigoFabricante1 { get; set; }
        public System.String CodigoFabricante1Ordenacao { get; set; }
        public System.String CodigoFabricante2 { get; set; }
        public System.String CodigoFabricante2Ordenacao { get; set; }
        public System.String CodigoEan { get; set; }
        public System.String CodigoEanOrdenacao { get; set; }
        public System.String CodigoAdicional { get; set; }
        public System.String Nome { get; set; }
        public System.Int32 Status { get; set; }
        public System.Int32 TipoPromocao { get; set; }
        public System.Boolean IsNovo { get; set; }
        public System.Boolean HasPromocao() => TipoPromocao.isGreaterThanZero() && IsNovo;
        public System.Boolean isNotNovo() => !IsNovo;
        /// <summary>
        /// The description is read from TipoConflitoProduto each time, so it follows any change to
        /// that property.
        /// </summary>
        public System.String getTipoConflitoProduto => TipoConflitoProduto.toStringDescription();
        public TipoConflitoProdutoEnumerator TipoConflitoProduto { get; set; }
        public System.Boolean EncerradoCampanhaPromocional { get; set; }
        public string getCodigoPadraoFilial => Entity.Produto.getCodigoPadraoFilial(Codigo, CodigoFabricante1, CodigoFabricante2, CodigoEan);

        public ProdutoCampanhaPromocionalViewModel()
        {
            Ide = System.Guid.Empty;
            Codigo = Nome = string.Empty;
            Status = 0;
            TipoPromocao = 0;

            IsNovo = false;
            EncerradoCampanhaPromocional = false;
        }

        /// <summary>
        /// Status, EncerradoCampanhaPromocional and TipoConflitoProduto are not set here and keep
        /// their language defaults.
        /// </summary>
        public ProdutoCampanhaPromocionalViewModel(Produto produto)
        {
            Ide = produto.Ide;
            Codigo = produto.Codigo;
            CodigoOrdenacao = produto.Codigo_Ordenacao;
            CodigoFabricante1 = produto.Codigo_Fabricante1;
            CodigoFabricante1Ordenacao = produto.Codigo_Fabricante1_Ordenacao;
            CodigoFabricante2 = produto.Codigo_Fabricante2;
            CodigoFabricante2Ordenacao = produto.Codigo_Fabricante2_Ordenacao;
            CodigoEan = produto.Codigo_EAN;
            CodigoEanOrdenacao = produto.Codigo_EAN_Ordenacao;
            Nome = produto.Nome;
            TipoPromocao = produto.Tipo_Promocao;
            IsNovo = true;
        }

        /// <summary>
        /// Passes the names of the sort properties instead of their values, so whichever string
        /// getCodigoPadraoFilial picks is returned as the name of the property to sort by.
        /// </summary>
        public static string getSortFieldForCodigo() => Entity.Produto.getCodigoPadraoFilial("CodigoOrdenacao", "CodigoFabricante1Ordenacao", "CodigoFabricante2Ordenacao", "CodigoEanOrdenacao");
    }
}
