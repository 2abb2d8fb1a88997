/*
 * Holds the const texts for stock screens: progress messages while loading counts and product
 * lists, confirmations before zeroing or recalculating stock, and success notices and log lines
 * for posting and reversing counts. Several hold composite-format slots that the caller fills.
 */
namespace ConstantManager.Messages
{
    public class EstoqueAtualMessageConstant
    {
        /// <summary>
        /// Ends with ": " so the item description is appended directly.
        /// </summary>
        public const string ADICIONANDO_ITEM = "Adicionado ou atualizado item: ";
        public const string ATUALIZANDO_ITENS_CONTAGEM = "Aguarde, atualizando itens na contagem...";
        public const string CARREGANDO_ARQUIVO_CONTAGEM = "Aguarde, carregando arquivo de contagem...";
        public const string CARREGANDO_LISTA_ESTOQUE = "Aguarde, carregando lista de estoque...";
        public const string CARREGANDO_LISTA_PRODUTOS = "Aguarde, carregando lista de produtos...";
        public const string ZERAR_ESTOQUE_NAO_PODE_SER_DESFEITO = "Essa operação de zerar estoque não pode ser desfeita.";
        public const string EfetivadoEstoqueSucesso = "Efetivado estoque com sucesso";
        public const string EstornadoEstoqueSucesso = "Estornado estoque com sucesso";
        public const string AlterouEstoqueMinimoIdeal = "Alterou estoque mínimo e ideal do produto {0} na filial {1}";
        /// <summary>
        /// Contains "\n " so the question starts on its own line after a leading space.
        /// </summary>
        public const string TemCertezaCalculoEstoqueMinimoIdeal = "Calcular o estoque mínimo e ideal dos produtos selecionados é um processo irreversível. \n Tem certeza que deseja prosseguir?";
        public const string IniciandoProcesso = "Iniciando processo...";
        /// <summary>
        /// Progress counter: string.Format(AjustandoEstoque, 3, 10) yields "Ajustando estoque 3 de
        /// 10".
        /// </summary>
        public const string AjustandoEstoque = "Ajustando estoque {0} de {1}";
        public const string EnviandoIa = "Enviando à IA";
        /// <summary>
        /// Three slots, for product, grade and then branch; this is one more slot than
        /// AlterouEstoqueMinimoIdeal, so here the branch moves to {2}.
        /// </summary>
        public const string AlterouEstoqueMinimoIdealGrade = "Alterou estoque mínimo e ideal do produto {0}, grade {1} na filial {2}";
        public const string AtualizarEstoque = "Esta operação irá atualizar o estoque dos produtos.";
        public const string DesefetivarContagem = "Desefetivar a contagem: ";
        public const string DesefetivandoContagem = "Aguarde desefetivando...";
        public const string DesefetivacaoConcluida = "Contagem desefetivada!";
        public const string EfetivarContagem = "Efetivar a contagem: ";
        public const string DesefetivadaContagemSaveLog = "Desefetivou a contagem de estoque {0} da filial {1}";
        public const string ZerarContagemEstoque = "Esta operação irá zerar o estoque dos produtos.";
        public const string ZerarEstoqueFilial = "Zerar o estoque da filial {0}";
    }
}
