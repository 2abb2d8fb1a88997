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
        /// tribISSQN of a service, the code the NFS-e (DPS) carries as is: 1 taxable, 2 immunity
        /// (with its tpImunidade), 3 export of the service, 4 no incidence; None is a service
        /// without it. A suspended requirement (exigSusp, with tpSusp) is a taxable operation.
        /// </summary>
        public enum TipoIssqnMunicipalEnumerator
        {
            [Description("")]
            None = 0,
            [Description("1 - Operação tributável")]
            OperacaoTributavel = 1,
            [Description("2 - Imunidade")]
            Imunidade = 2,
            [Description("3 - Exportação de serviço")]
            ExportacaoServico = 3,
            [Description("4 - Não incidência")]
            NaoIncidencia = 4,
            // The names callers also use for these values: the immunity rules of the ISS tab and of the
            // NFS-e writer (tpImunidade only with immunity), the suspension group of a taxable
            // operation.
            [Description("2 - Imunidade")]
            EXIGIVEL_R_RETENCAO = Imunidade,
            [Description("2 - Imunidade")]
            imunidade = Imunidade,
            [Description("2 - Imunidade")]
            ImuneDeIss = Imunidade,
            [Description("2 - Imunidade")]
            TributadoIsenta = Imunidade,
            [Description("1 - Operação tributável")]
            ExigibilidadeSuspensa = OperacaoTributavel,
            [Description("1 - Operação tributável")]
            exigibilidadeSuspensa = OperacaoTributavel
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
            // retEnvEvento: the batch of events was processed; each event's own result is in its retEvento.
            LoteEventoProcessado = 128,
            EventoRegistradoVinculadoNfe = 135,
            // retEvento: the event was registered but not linked to an NF-e (CC-e accepted all the same).
            EventoRegistradoNaoVinculadoNfe = 136,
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
        /// How a branch sends its NFS-e: to its city's web service (Filial.TIPO_INTEGRACAO_NFSE.WEBSERVICE,
        /// as the branch window saves it) or to the national system (none of the window's values).
        /// </summary>
        public enum NfseTipoIntegracaoEnumerator
        {
            WebService = 1,
            NfseNacional = 0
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

        /// <summary>
        /// The ISS CST codes of a service performed abroad (not taxed, taxed): the service's city
        /// in the NFS-e is then chosen by its own rule.
        /// </summary>
        public enum TipoServicoEnumerator
        {
            executadoNoExterior = 5,
            executadoNoExteriorTributado = 6
        }
        /// <summary>
        /// cStat of the NF-e distribution service (NFeDistribuicaoDFe) that are answers rather than
        /// failures: 138 documents found, 137 none found, 656 improper consumption (ask again later
        /// from the ultNSU returned), 589 the NSU sent is above the largest one held (there is
        /// nothing pending after it: start again from 0).
        /// </summary>
        public enum RetornosValidosDistribuicaoDFe
        {
            [Description("137 - Nenhum documento localizado")]
            NenhumDocumentoLocalizado = 137,
            [Description("138 - Documento localizado")]
            DocumentoLocalizado = 138,
            [Description("589 - NSU informado superior ao maior NSU da base de dados")]
            PropNaoTrazPendenciaDeNFe = 589,
            [Description("656 - Consumo indevido")]
            Rejeicao_ConsumoIndevido = 656
        }

        /// <summary>
        /// tpRetPisCofins of the national NFS-e (DPS): which of PIS, COFINS and CSLL the taker
        /// withholds. The names the NFS-e writer uses stand for: both withheld
        /// (PisCofinsRetidoComCodigo), neither (PisCofinsRetidoSemCodigo), COFINS only
        /// (ApenasCofinsRetidoComCodigo), PIS only (ApenasCofinsRetidoSemCodigo).
        /// </summary>
        public enum TipoRetencaoPisCofinsEnumerator
        {
            [Description("0 - PIS/COFINS/CSLL não retidos")]
            PisCofinsCsllNaoRetidos = 0,
            [Description("1 - PIS/COFINS retidos")]
            PisCofinsRetidoComCodigo = 1,
            [Description("2 - PIS/COFINS não retidos")]
            PisCofinsRetidoSemCodigo = 2,
            [Description("3 - PIS/COFINS/CSLL retidos")]
            PisCofinsCsllRetidos = 3,
            [Description("4 - PIS/COFINS retidos, CSLL não retido")]
            PisCofinsRetidosCsllNaoRetido = 4,
            [Description("5 - PIS retido, COFINS/CSLL não retidos")]
            ApenasCofinsRetidoSemCodigo = 5,
            [Description("6 - COFINS retido, PIS/CSLL não retidos")]
            ApenasCofinsRetidoComCodigo = 6,
            [Description("7 - PIS não retido, COFINS/CSLL retidos")]
            PisNaoRetidoCofinsCsllRetidos = 7,
            [Description("8 - PIS/COFINS não retidos, CSLL retido")]
            PisCofinsNaoRetidosCsllRetido = 8,
            [Description("9 - COFINS não retido, PIS/CSLL retidos")]
            CofinsNaoRetidoPisCsllRetidos = 9
        }

        /// <summary>tpEmit of the DPS: who issues it.</summary>
        public enum TpEmitNfseEnumerator
        {
            [Description("1 - Prestador")]
            Prestador = 1,
            [Description("2 - Tomador")]
            Tomador = 2,
            [Description("3 - Intermediário")]
            Intermediario = 3
        }

        /// <summary>cStat of an issued national NFS-e.</summary>
        public enum CstatNfseEnumerator
        {
            [Description("NFS-e gerada")]
            Gerada = 100,
            [Description("NFS-e de substituição gerada")]
            SubstituicaoGerada = 101,
            [Description("NFS-e de decisão judicial")]
            DecisaoJudicial = 102,
            [Description("NFS-e avulsa")]
            Avulsa = 103
        }

        /// <summary>finNFSe (IBS/CBS group): the purpose of the NFS-e.</summary>
        public enum FinNfseEnumerator
        {
            [Description("0 - NFS-e regular")]
            Regular = 0
        }

        /// <summary>regApTribSN: how a Simples Nacional provider settles its taxes.</summary>
        public enum RegimeApuracaoSimplesNacional
        {
            [Description("1 - Tributos federais e municipal pelo Simples Nacional")]
            FederaisMunicipalPeloSn = 1,
            [Description("2 - Tributos federais pelo Simples Nacional e ISSQN pela NFS-e conforme a legislação municipal")]
            FederaisPeloSnIssqnPelaNfse = 2,
            [Description("3 - Tributos federais e municipal pela NFS-e conforme as respectivas legislações")]
            FederaisMunicipalPelaNfse = 3
        }

        /// <summary>tpSusp: why the ISSQN is not due.</summary>
        public enum TpSuspEnumerator
        {
            [Description("1 - Exigibilidade suspensa por decisão judicial")]
            DecisaoJudicial = 1,
            [Description("2 - Exigibilidade suspensa por processo administrativo")]
            ProcessoAdministrativo = 2
        }

        /// <summary>motRedAdRem: why the ad rem rate of a single-phase ICMS item is reduced.</summary>
        public enum MotivoReducaoAdRemEnumerator
        {
            [Description("1 - Transporte coletivo de passageiros")]
            TransporteColetivoPassageiros = 1,
            [Description("9 - Outros")]
            OutrosCasos = 9
        }

        /// <summary>tPag: the payment means of a detPag group, its two-digit code as description.</summary>
        public enum MeioPagamentoNf
        {
            [Description("01")] Dinheiro = 1,
            [Description("02")] Cheque = 2,
            [Description("03")] CartaoCredito = 3,
            [Description("04")] CartaoDebito = 4,
            [Description("05")] CreditoLoja = 5,
            [Description("10")] ValeAlimentacao = 10,
            [Description("11")] ValeRefeicao = 11,
            [Description("12")] ValePresente = 12,
            [Description("13")] ValeCombustivel = 13,
            [Description("15")] BoletoBancario = 15,
            [Description("16")] DepositoBancario = 16,
            [Description("17")] PixDinamico = 17,
            [Description("18")] TransferenciaBancaria = 18,
            [Description("19")] ProgramaFidelidade = 19,
            [Description("20")] PixEstatico = 20,
            [Description("21")] CreditoEmLoja = 21,
            [Description("22")] PagamentoEletronicoNaoInformado = 22,
            [Description("90")] SemPagamento = 90,
            [Description("99")] Outros = 99
        }

        /// <summary>
        /// The kind of Pix written in the NFC-e's "tPix" observation (obsCont): a charge of the
        /// sale (QR code of the receipt) or a plain transfer.
        /// </summary>
        public enum TipoPagamentoPixEnumerator
        {
            [Description("Pix cobrança")]
            PixCobranca = 1,
            [Description("Pix transferência")]
            PixTransferencia = 2
        }
    }
}
