/*
 * Provides Portuguese messages for label and payment booklet printing and related selections as
 * public const strings; ImpressaoAgendadaComSucesso reports success rather than an error.
 */
namespace ConstantManager.Exceptions
{
    public class EtiquetaExceptionConstant
    {
        /// <summary>
        /// Worded as strictly above zero, so a quantity of 0 is described as invalid along with
        /// negatives.
        /// </summary>
        public const string SUPERIOR_ZERO = "A quantidade deve ser superior a zero.";
        public const string SEM_REGISTROS_IMPRESSAO = "Não há registros para imprimir";
        public const string SEM_REGISTROS_DELETAR = "Não há registros para deletar";
        public const string SELECIONE_REGISTROS = "Selecione o(s) registro(s)";
        public const string SEM_MODELO_ETIQUETA = "Sem modelo de etiqueta configurado";
        public const string ImpressaoAgendadaComSucesso = "As impressões de etiqueta foram agendadas com sucesso!";
        public const string NaoTemParcelaNoMovimentoParaCarne = "Não existe Parcelado em aberto no movimento para impressão do carnê.";
        public const string SelecioneFuncionario = "Selecione um funcionário.";
        public const string SemModeloEtiquetaNfeCancelamento = "Sem modelo de etiqueta configurado para NFe cancelada.";
        /// <summary>
        /// This and the next message are worded for a product not sold in fractions, given a
        /// decimal price or a quantity such as 2.5.
        /// </summary>
        public const string ValorDecimalParaProdutoValorInteiro = "Etiqueta com valor decimal para produto não fracionado";
        public const string QtdeDecimalParaProdutoQtdeInteira = "Etiqueta com quantidade decimal para produto não fracionado";
    }
}
