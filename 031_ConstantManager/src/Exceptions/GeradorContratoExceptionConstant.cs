/*
 * Holds the messages for generating receivables and boletos from contracts. They cover missing
 * contracts, duplicates, limits reached, invalid save paths, non-boleto accounts and bad dates.
 */
namespace ConstantManager.Exceptions
{
    public class GeradorContratoExceptionConstant
    {
        public const string BoletosDoContratoNaoEncontrados = "Boletos não encontrados";
        public const string ContratoJaAdicionado = "Contrato já adicionado";
        public const string AdicioneAlgumContratoParaGeracao = "Adicione algum contrato para geração dos recebíveis";
        /// <summary>
        /// Worded for a partial outcome: it tells the user that some contracts, not necessarily
        /// all, reached their maximum number of generated receivables.
        /// </summary>
        public const string ContratosComLimiteMaximoGerado = "Alguns contratos tiveram seu limite máximo de recebível gerado";
        public const string RecebiveisNaoEncontrados = "Não foram encontrados nenhum recebivel nesse contrato";
        public const string CaminhoInvalidoParaSalvarOsBoletos = "Caminho inválido";
        public const string DetectadoContasQueNaoSaoTipoBoleto = "Foram detectado contas que não são do tipo boleto";
        /// <summary>
        /// This is for a start date later than the end date of the generation period. The other
        /// date text, DiaBaseInvalido, is for an invalid base day.
        /// </summary>
        public const string DataInicioPeriodoGeracaoMaiorQueDataFinal = "Data inicial do período de geração maior que a data final";
        public const string DiaBaseInvalido = "Dia base inválido para geração do contrato";
    }
}
