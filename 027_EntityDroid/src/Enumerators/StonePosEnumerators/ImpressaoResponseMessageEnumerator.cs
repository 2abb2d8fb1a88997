/*
 * Print result statuses, each with a Portuguese message in its Description for showing the outcome
 * to the user.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.StonePosEnumerators
{
    public enum ImpressaoResponseMessageEnumerator
    {
        /// <summary>
        /// No explicit values, so SUCCESS is 0 and the rest follow in order up to 9; reordering
        /// changes their numbers. Names are upper snake case, so Enum.Parse matches a status string
        /// only when spelled exactly.
        /// </summary>
        [Description("Impressão realizada com sucesso!")]
        SUCCESS,
        [Description("Impressora sem papel ou tampa aberta")]
        PRINTER_OUT_OF_PAPER,
        [Description("Erro ao inicializar impressora")]
        PRINTER_INIT_ERROR,
        [Description("Máquina sem energia")]
        PRINTER_LOW_ENERGY,
        [Description("Impressora ocupada")]
        PRINTER_BUSY,
        [Description("Formato de impressora inválido")]
        PRINTER_UNSUPPORTED_FORMAT,
        [Description("Limite máximo do buffer foi ultrapassado")]
        PRINTER_INVALID_DATA,
        [Description("Superaquecimento da impressora")]
        PRINTER_OVERHEATING,
        [Description("Papel preso na caixa de bobina")]
        PRINTER_PAPER_JAM,
        [Description("Erro desconhecido")]
        PRINTER_PRINT_ERROR
    }
}
