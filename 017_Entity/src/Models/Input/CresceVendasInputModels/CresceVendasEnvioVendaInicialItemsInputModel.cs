using Util;
using Util.Extensions;

namespace Entity.Models.Input.CresceVendasInputModels
{
    public class CresceVendasEnvioVendaInicialItemsInputModel
    {
        public string category { get; set; }//varchar(100) /Nome da categoria (de acordo com o cadastro do produto)
        public string subcategory { get; set; }//varchar(100) /Nome da subcategoria (de acordo com o cadastro do produto)
        public string product_name { get; set; }//varchar(100; obrigatório /Nome do produto
        public string code { get; set; }//varchar(50); obrigatório /Identificador interno do produto(normalmente o código) evitar usar quaisquer caracteres fora do padrão alfanumérico (ASCII 32 até 127)
        public string unit_type { get; set; }//varchar(10); obrigatório / Unidade de medida do item (KG, G, UNID, LT, etc.)
        public decimal unit_value { get; set; }//decimal(10,2); obrigatório / Preço unitário do item (no caso de itens com peso/volume será o valor por KG/H/LT)
        public decimal quantity { get; set; }//decimal(10,3); obrigatório / Caso for um item pesado/com volume, informar a quantidade total em KG, G ou LT

        /// <summary>
        /// Same mapping as the final item, except unit_type comes from the unit code rather than
        /// the unit name.
        /// </summary>
        public CresceVendasEnvioVendaInicialItemsInputModel(Movimento_Produto movimentoProduto)
        {
            category = movimentoProduto.Produto.objClasse.Nome.whenDefaultReturn("SEM CLASSE");
            subcategory = movimentoProduto.Produto.objSubclasse.Nome.whenDefaultReturn("SEM SUBCLASSE");
            product_name = movimentoProduto.Produto.Nome;
            code = movimentoProduto.Produto.Codigo_EAN.whenDefaultReturn(movimentoProduto.Produto.Codigo);
            unit_type = movimentoProduto.Produto.UnidadeMedida__Codigo;
            // Rounded to 2 and 3 decimals for the decimal(10,2) and decimal(10,3) fields.
            unit_value = movimentoProduto.Valor_Unit.getRound(2);
            quantity = movimentoProduto.Qtde.getRound(3);
        }

    }
}
