/*
 * Messages for flyers (encarte): unique names, notices for adding and removing products, and
 * invalid or zero prices. They also cover a required price table and period, saving before some
 * operations, and rules on editing, deleting, deactivating and activating by active state.
 */
namespace ConstantManager.Exceptions
{
    public class EncarteExceptionConstant
    {
        public const string EncarteJaExiste = "Já existe um encarte com este nome.";

        /// <summary>
        /// This entry, ProdutoAdicionado, ProdutoRemovido, EncarteAtivado, EncarteDesativado and
        /// JaExisteUmEncarteAtivo each take one argument in {0}. Four of them are success notices,
        /// not errors.
        /// </summary>
        public const string ProdutoJaAdicionadoNoEncarte = "Produto {0} já adicionado.";

        public const string ProdutoAdicionado = "Produto {0} adicionado.";

        public const string ProdutoRemovido = "Produto {0} removido.";

        public const string PrecoInvalido = "Informe um preço válido.";

        public const string ImpossivelAlterarEncarteAtivo = "Não é possível alterar um encarte ativo.";

        public const string ImpossivelApagarEncarteAtivo = "Não é possível apagar um encarte ativo.";

        /// <summary>
        /// The text blocks deactivation only after the active period has begun.
        /// </summary>
        public const string ImpossivelInativarEncarteIniciado = "Não é possível inativar encarte após o ínicio do período de atividade.";

        public const string EncarteSemProdutos = "Este encarte não possui produtos cadastrados. Por favor, insira pelo menos um produto.";

        public const string EncarteAtivado = "Encarte {0} ativado.";

        public const string EncarteDesativado = "Encarte {0} desativado.";

        public const string JaExisteUmEncarteAtivo = "Já existe um encarte ativo com a tabela {0}.";

        public const string TabelaPrecoObrigatoria = "Tabela de preço é obrigatória.";

        public const string PeriodoValidoObrigatoria = "Período é obrigatório.";

        public const string EncarteProdutosComValorZero = "Não é possível utilizar produto com valor zerado.";

        public const string SalveEncarteAntes = "Salve o encarte antes para realizar essa operação.";
    }
}
