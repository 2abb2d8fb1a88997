/*
 * Holds the messages for the entry price adjustment setup: select at least one price table, and
 * mark the base table before showing a calculated one.
 */
namespace ConstantManager.Exceptions
{
    public class ReajustePrecoEntradaConfigExceptionConstant
    {
        public const string NaoSelecionouTabela = "É necessário selecionar ao menos uma tabela de preço.";

        public const string TabelaCalculaSemBaseSelecioanda = "Tabela base precisa estar marcada para exibir tabela calculada";
    }
}
