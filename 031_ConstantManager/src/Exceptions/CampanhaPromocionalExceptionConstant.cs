/*
 * Messages for promotional campaigns: campaigns with no promotions or products, duplicate or
 * missing product membership, and edits to a closed campaign. They also cover blocks on changing a
 * product's class, singly or in bulk, while the product is in a campaign.
 */
namespace ConstantManager.Exceptions
{
    public class CampanhaPromocionalExceptionConstant
    {
        public const string CampanhaPorClasseSemProdutos = "Não existem produtos na classe especificada!";

        public const string CampanhaSemPromocoes = "Esta campanha não possui promoções cadastradas. Por favor, insira pelo menos uma promoção.";

        public const string CampanhaSemProdutos = "Esta campanha não possui produtos cadastrados. Por favor, insira pelo menos um produto.";

        public const string ImpossivelAlterarCampanhaEncerrada = "Não é possível alterar uma campanha encerrada.";

        /// <summary>
        /// The text tells the user the remedy: take the product out of the campaign and retry.
        /// ImpossivelAlterarClasseEmLote is the bulk form of this rule.
        /// </summary>
        public const string ImpossivelMudarClasseProdutoEmCampanha = "Não é possível alterar a classe deste produto pois o mesmo se encontra em campanha promocional. Retire-o da campanha e tente novamente.";

        public const string ProdutoJaAdicionadoCampanha = "Produto já adicionado a campanha!";

        /// <summary>
        /// Only one active class campaign is allowed per class.
        /// </summary>
        public const string CampanhaClasseAtiva = "Já existe uma campanha de classe ativa para esta classe!";

        public const string ProdutoSemCampanha = "Este produto não está em uma campanha promocional!";

        public const string ImpossivelAlterarClasseEmLote = "Não é possível alterar a classe. Produtos ou classes estão em campanha promocional";

        /// <summary>
        /// Promotions built for a class can't be cloned onto a different product.
        /// </summary>
        public const string ImpossivelClonarCampanhaClasseOutroProduto = "Não é possível clonar promoções de classe para outro produto.";

        public const string ProdutoEmCampanhaTenteNovamente = "Um ou mais produtos escolhidos estão em campanha. Retire-os da campanha e tente novamente.";
    }
}
