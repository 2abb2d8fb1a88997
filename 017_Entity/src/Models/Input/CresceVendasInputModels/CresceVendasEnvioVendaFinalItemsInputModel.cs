using Newtonsoft.Json;
using Util.Extensions;

namespace Entity.Models.Input.CresceVendasInputModels
{
    /// <summary>
    /// Item line of the final report. Fields marked JsonIgnore are used only locally.
    /// </summary>
    public class CresceVendasEnvioVendaFinalItemsInputModel
    {
        public string category { get; set; }//varchar(100) /Nome da categoria (de acordo com o cadastro do produto)
        public string subcategory { get; set; }//varchar(100) /Nome da subcategoria (de acordo com o cadastro do produto)
        public string product_name { get; set; }//varchar(100; obrigatório /Nome do produto
        public string code { get; set; }//varchar(50); obrigatório /Identificador interno do produto(normalmente o código) evitar usar quaisquer caracteres fora do padrão alfanumérico (ASCII 32 até 127)
        public string unit_type { get; set; }//varchar(10); obrigatório / Unidade de medida do item (KG, G, UNID, LT, etc.)
        /// <summary>
        /// Rounded to 2 and 3 decimals to fit decimal(10,2) and decimal(10,3). For example, 4.9876
        /// becomes 4.99 and a quantity of 1.23456 becomes 1.235.
        /// </summary>
        public decimal unit_value { get; set; }//decimal(10,2); obrigatório / Preço unitário do item (no caso de itens com peso/volume será o valor por KG/H/LT)
        public decimal quantity { get; set; }//decimal(10,3); obrigatório / Caso for um item pesado/com volume, informar a quantidade total em KG, G ou LT
        /// <summary>
        /// The voucher discount is added back, so total_value is the price before that discount.
        /// For example, 18.00 final plus 2.00 voucher gives 20.00.
        /// </summary>
        public decimal total_value { get; set; }

        [JsonIgnore]
        public string coupon { get; set; }

        [JsonIgnore]
        public decimal desconto { get; set; }

        [JsonIgnore]
        public decimal formaPagamentoDesconto { get; set; }

        internal static CresceVendasEnvioVendaFinalItemsInputModel fromMovimento(Movimento_Produto movimentoProduto)
        {
            return new CresceVendasEnvioVendaFinalItemsInputModel()
            {
                category = movimentoProduto.Produto.objClasse.Nome.whenDefaultReturn("SEM CLASSE"),
                subcategory = movimentoProduto.Produto.objSubclasse.Nome.whenDefaultReturn("SEM SUBCLASSE"),
                product_name = movimentoProduto.Produto.Nome,
                code = movimentoProduto.Produto.Codigo_EAN.whenDefaultReturn(movimentoProduto.Produto.Codigo),
                unit_type = movimentoProduto.Produto.UnidadeMedida__Nome,
                unit_value = movimentoProduto.Valor_Unit.getRound(2),
                quantity = movimentoProduto.Qtde.getRound(3),
                total_value = movimentoProduto.Valor_Final + movimentoProduto.DescontoValeComprasCresceVendas
            };
        }
    }
}
