/*
 * Prompts and notices for price tables: default cost table saved, a confirmation before a full
 * re-markup that can be slow and lock workstations, and a movement recalculated to the automatic
 * table.
 */
namespace ConstantManager.Messages
{
    public class TabelaPrecoMessageConstant
    {
        public const string GravouTabelaCusto = "Gravou tabela de custo padrão";

        /// <summary>
        /// The literal pieces joined with + form one constant at compile time. Each "\n" is a bare
        /// line feed, not Environment.NewLine.
        /// </summary>
        public const string TemCertezaQuerDesejaSalvarRemarcar = "Identificamos alterações na tabela calculada isso precisará de rodar uma Remarcação total nos itens\n" +
                "Dependendo do tamanho do banco pode ser demorado e travar as estações\n" +
                "Tem certeza que deseja prosseguir com a alteração?";

        public const string TemCertezaQuerRemarcar = "Tem certeza que deseja rodar a remarcação?\n" +
                "Dependendo do tamanho do banco pode ser demorado e travar as estações.";

        public const string ConfirmarRemarcacao = "Confirmar execução";

        public const string TabelaParaAtacadoAlteradaTitulo = "Alteração de tabela";

        public const string TabelaParaAtacadoAlterada = "Movimento recalculado para a tabela automática";
    }
}
