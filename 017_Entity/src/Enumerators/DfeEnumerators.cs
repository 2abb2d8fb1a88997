using System.ComponentModel;

namespace Entity.Enumerators
{
    /// <summary>
    /// Codes of the electronic fiscal documents (NF-e, NFC-e, NFS-e) as their layouts define them;
    /// each enum holds the value written to or read from the document. Where the callers name one
    /// code under several names, the names share its value.
    /// </summary>
    public class DfeEnumerators
    {
        /// <summary>
        /// The state registration kind of a person (kept as its one-letter description).
        /// </summary>
        public enum TipoIe
        {
            [Description("")]
            Indefinida = ' ',
            [Description("C")]
            CONTRIBUINTE = 'C',
            [Description("C")] C = CONTRIBUINTE,
            [Description("C")] Contribuinte = CONTRIBUINTE,
            [Description("I")]
            ISENTO = 'I',
            [Description("I")] I = ISENTO,
            [Description("I")] Isento = ISENTO,
            [Description("I")] Isenta = ISENTO,
            [Description("I")] CONTRIBUINTE_ISENTO = ISENTO,
            [Description("N")]
            NAO_CONTRIBUINTE = 'N',
            [Description("N")] NaoContribuinte = NAO_CONTRIBUINTE
        }

        /// <summary>
        /// indPres: how the buyer was present at the sale.
        /// </summary>
        public enum IndicadorPresencaEnumerator
        {
            None = 0,
            Presencial = 1,
            NaoPresencialInternet = 2,
            NaoPresencialTeleatendimento = 3,
            EntregaDomicilio = 4,
            PresencialForaEstabelecimento = 5
        }

        /// <summary>
        /// indFinal: 0 normal, 1 final consumer; None (not yet decided) is not a layout value.
        /// </summary>
        public enum IndicadorConsumidorFinalEnumerator
        {
            None = -1,
            Normal = 0,
            ConsumidorFinal = 1
        }

        /// <summary>
        /// idDest: where the operation ends.
        /// </summary>
        public enum IdentificadorLocalDestinoEnumerator
        {
            Interna = 1,
            Interestadual = 2,
            Exterior = 3
        }

        /// <summary>
        /// CRT: the issuer's tax regime.
        /// </summary>
        public enum RegimeTributarioEnumerator
        {
            None = 0,
            Simples = 1,
            SimplesNacional = Simples,
            Normal = 3,
            NORMAL = Normal,
            Mei = 4
        }

        /// <summary>
        /// tpIntegra: whether the card payment went through an integrated terminal.
        /// </summary>
        public enum TipoIntegracaoCartaoEnumerator
        {
            PagamentoIntegrado = 1,
            PagamentNaoIntegrado = 2
        }

        /// <summary>
        /// tribISSQN of a service; None is a service without it.
        /// </summary>
        public enum TipoIssqnMunicipalEnumerator
        {
            None = 0,
            EXIGIVEL_R_RETENCAO = 1001
        }

        /// <summary>
        /// tpRetISSQN: who withholds the ISSQN.
        /// </summary>
        public enum TipoRetencaoIssqnEnumerator
        {
            NaoRetido = 1
        }

        /// <summary>
        /// tpImunidade of an immune service.
        /// </summary>
        public enum TipoImunidadeIssqnEnumerator
        {
            ImunidadeNaoInformadoNotaOrigem = 0
        }

        /// <summary>
        /// cStat answers of the GTIN lookup.
        /// </summary>
        public enum RetornoRejeicaoConsultarGtin
        {
            PRODUTO_ENCONTRADO__9490 = 9490,
            _9490 = PRODUTO_ENCONTRADO__9490
        }
        /// <summary>
        /// cStat answers of the tax authority (and of the SAT) to an invoice or an event.
        /// </summary>
        public enum RetornoRecepcaoEventoEnumerator
        {
            AutorizadoParaUso = 100,
            EventoRegistradoVinculadoNfe = 135,
            EventoRegistradoVinculadoANF = EventoRegistradoVinculadoNfe,
            AutorizadoParaUsoPoremForaDoPrazo = 150,
            CancelamentoForaPrazo = 155,
            DuplicidadeNfe = 204,
            DuplicidadeNfeComDiferencaChaveDeAcesso = 539,
            SatCancelado = 7000
        }

        /// <summary>
        /// The colour an invoice's situation is shown in; None shows no colour.
        /// </summary>
        public enum CorSituacaoDfeEnumerator
        {
            [Description("")]
            None = 0,
            [Description("#4CAF50")]
            Autorizada = 1,
            [Description("#F44336")]
            Cancelada = 2,
            [Description("#9E9E9E")]
            Inutilizada = 3,
            [Description("#FF9800")]
            Contigencia = 4,
            [Description("#FFC107")]
            Pendente = 5
        }

        /// <summary>
        /// opSimpNac of the NFS-e: the issuer's standing in the Simples Nacional.
        /// </summary>
        public enum SituacaoSimplesNacionalEnumerator
        {
            NaoOptante = 1,
            OptanteMei = 2,
            OptanteMicroEmpresa = 3
        }

        /// <summary>
        /// regEspTrib of the NFS-e: the special municipal regime; Nenhum for none.
        /// </summary>
        public enum RegimeEspecialMunicipalEnumerator
        {
            Nenhum = 0
        }

        /// <summary>
        /// How a branch sends its NFS-e: to its city's web service or to the national system.
        /// </summary>
        public enum NfseTipoIntegracaoEnumerator
        {
            WebService = 0,
            NfseNacional = 1
        }

        /// <summary>
        /// indImport of a fuel: national or imported.
        /// </summary>
        public enum IndicadorImportacaoCombustivelEnumerator
        {
            Nacional = 0
        }

        /// <summary>
        /// tpOperGov: the kind of operation with a government body.
        /// </summary>
        public enum TipoOperacaoEnteGovernamentalEnumerator
        {
            Recebimento = 2
        }
    }
}
