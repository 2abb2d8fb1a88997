/*
 * Holds the Portuguese messages shown when an add-on rule is broken. They are public const
 * strings, read through the class name without creating an instance. A const value is copied into
 * each compiled caller, so an edited text reaches another assembly only after that assembly is
 * rebuilt.
 */
namespace ConstantManager.Exceptions
{
    public class AdicionalExceptionConstant
    {
        public const string AdicionalNaoEncontrado = "Não foi possível identificar o adicional selecionado.";

        public const string SelecioneUmAdicional = "Selecione um adicional.";

        public const string SelecioneUmAdicionalParaExcluir = "Selecione um adicional para excluir.";

        public const string InformeTipoAdicional = "É necessário informar o tipo de adicional";

        public const string LimiteAdicionaisAlcancados = "Limite de adicionais alcançado para o item";

        public const string NaoPermiteAdicionalComBalancaOuVendaPorPreco =  "Não pode adicional em item com balança ou venda por preço.";

        public const string NaoPodeIncluirProdutoAdicionalQueJafoiInseridoNoProduto = "Não permite incluir um produto adicional que já foi inserido como produto.";

        public const string NaoPodeIncluirEssasOpcoesComAutoIncluir = "Essas opções não são permitidas com o Auto Incluir.";

        public const string InformeAoMenosUmAdicional = "Informe ao menos 1 adicional";

        public const string NaoPermitimosAdicionarFabricadoQueNaoSejaComBaixaPorOrdemProducao = "Não permitimos adicionar fabricado que não seja por ordem de produção";

        /// <summary>
        /// This text and the next differ only at the end. One rejects a non-Normal product in a kit
        /// and the other rejects one as an add-on, so pick the one that matches the rejected case.
        /// </summary>
        public const string SomenteProdutoNormalKit = "Somente produtos do tipo Normal podem fazer parte de um kit";
        public const string SomenteProdutoNormalAdicional = "Somente produtos do tipo Normal podem ser adicionais";
    }
}
