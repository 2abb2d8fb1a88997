/*
 * Holds one TEF request as a flat record of string properties, each carrying a numeric suffix,
 * together with nested enums whose integer values serve as the codes for currency, transaction
 * type, installment plan, card type, financing, operation and a second pair of financing and
 * installment schemes. Several enums declare alias members that share a value with another member,
 * so one code can be reached by two or three names. The constructor gives most properties an empty
 * string, so a fresh request reads as blank fields rather than nulls, and callers fill in only
 * what an operation needs.
 */
using System;

namespace Entity
{
    /// <summary>
    /// Marked serializable; every property is a string, so amounts, dates, counts and enum codes
    /// are held as text and nothing in this class checks their format or length.
    /// </summary>
    [Serializable()]
    public class ArquivoTefSolicitacao
    {
        /// <summary>
        /// Real is an alias of REAL, so both names give 0; because two names share that value,
        /// ToString on 0 may return either name, and Enum.GetValues lists 0 twice.
        /// </summary>
        public enum TIPO_MOEDA
        {
            // The names callers also use for these values.
            Real = REAL,
            REAL = 0, //0
	        DOLAR //1
        } //TIPO_MOEDA

        /// <summary>
        /// Values are grouped by tens, as CREDITO_VISTA 10 to PRE_AUTORIZACAO_CARTAO 13 and CDC 40
        /// with CONSULTA_CDC 41; a member without an explicit value takes the previous value plus
        /// one. The trailing comments show two-digit codes, but OUTRA_OPERACAO_ADMINISTRATIVA and
        /// FECHAMENTO convert to the number strings 0 and 1, with no leading zero.
        /// </summary>
        public enum TIPO_TRANSACAO
        {
            OUTRA_OPERACAO_ADMINISTRATIVA, //00
	        FECHAMENTO, //01
	        CREDITO_VISTA = 10, //10
	        CREDITO_PARCELADO_ESTABELECIMENTO, //11
	        CREDITO_PARCELADO_ADMINISTRADORA, //12
	        PRE_AUTORIZACAO_CARTAO, //13
	        DEBITO_AVISTA = 20, //20
	        /// <summary>
	        /// Declared out of numeric order, which is harmless only because both values are
	        /// explicit: if the = 21 on DEBITO_PRE_DATADO were dropped it would become 23, one past
	        /// DEBITO_PARCELADA.
	        /// </summary>
	        DEBITO_PARCELADA = 22, //22
	        DEBITO_PRE_DATADO = 21, //21
	        DEBITO_PRE_DATADO_FORCADA = 24, //24
	        OUTROS_CARTOES = 30, //30
	        CDC = 40, //40
	        CONSULTA_CDC, //41
	        PIX_SCOPE = 50, //50
	        VOUCHER = 60, //60
	        CONSULTA_CHEQUE = 70, //70
	        GARANTIA_CHEQUE, //71
	        OUTRAS = 99, //99
        } //TIPO_TRANSACAO

        /// <summary>
        /// LOJA is an alias of ESTABELECIMENTO, so either name yields code 0; ADMINISTRADORA
        /// follows as 1.
        /// </summary>
        public enum TIPO_PARCELAMENTO
        {
            // The names callers also use for these values.
            LOJA = ESTABELECIMENTO,
            ESTABELECIMENTO = 0, //0
	        ADMINISTRADORA //1
        } //TIPO_PARCELAMENTO

        /// <summary>
        /// Credito, Debito, PIX, Voucher and Nenhum are aliases of the other members, so for
        /// instance PIX and Pix are both 9; the codes run 0 to 3 and then jump to 9, leaving 4 to 8
        /// unnamed.
        /// </summary>
        public enum TIPO_CARTAO
        {
            // The names callers also use for these values.
            Credito = CREDITO,
            Debito = DEBITO,
            PIX = Pix,
            Voucher = VOUCHER,
            Nenhum = NAO_DEFINIDO,
            NAO_DEFINIDO = 0, //0
	        CREDITO, //1
	        DEBITO, //2
	        VOUCHER, //3
	        Pix = 9
        } //TIPO_CARTAO

        /// <summary>
        /// Six alias names point at four values: AVista is 1, PreDatado is 4, PARCELADO_ADM and
        /// Parcelado_Virgula are 2, and PARCELADO_LOJISTA and Parcelado_Barra are 3;
        /// PRE_DATADO_FORCADO, 5, has no alias.
        /// </summary>
        public enum TIPO_FINANCIAMENTO
        {
            // The names callers also use for these values.
            AVista = AVISTA,
            PreDatado = PRE_DATADO,
            PARCELADO_ADM = PARCELADO_EMISSOR,
            PARCELADO_LOJISTA = PARCELADO_ESTABELECIMENTO,
            Parcelado_Barra = PARCELADO_ESTABELECIMENTO,
            Parcelado_Virgula = PARCELADO_EMISSOR,
            NAO_DEFINIDO = 0, //0
	        AVISTA, //1
	        PARCELADO_EMISSOR, //2
	        PARCELADO_ESTABELECIMENTO, //3
	        PRE_DATADO, //4
	        PRE_DATADO_FORCADO, //5
        } //TIPO_FINANCIAMENTO

        /// <summary>
        /// Numbered from CREDITO as 1 to CREDIARIO as 5 with no zero member, so a
        /// default-initialized value of this type holds 0, which matches no name.
        /// </summary>
        public enum MODALIDADE_CAPPTA
        {
            CREDITO = 1,
            DEBITO,
            PRIVATE,
            VOUCHER,
            CREDIARIO
        } //MODALIDADE_CAPPTA

        /// <summary>
        /// Each cancellation code is its operation plus 50: VENDA 1 and CANCELAMENTO_VENDA 51,
        /// PRE_AUTORIZACAO 2 and 52, PAGAMENTO_CONTA_DINHEIRO 10 and 60, PAGAMENTO_CONTA_CARTAO 11
        /// and 61. CONSUTLA_CHEQUE and GARANTIA_CHEQUE take 4 and 5 implicitly after
        /// CONSULTA_CARTAO; there is no zero member here either.
        /// </summary>
        public enum OPERACAO
        {
            VENDA = 1, //1
	        CANCELAMENTO_VENDA = 51, //51
            PRE_AUTORIZACAO = 2, //2
	        CANCELAMENTO_PRE_AUTORIZACAO = 52, //52
            CONSULTA_CARTAO = 3, //3
	        CONSUTLA_CHEQUE, //4
	        GARANTIA_CHEQUE, //5
	        SAQUE = 6, //6
            DOACAO_DINHEIRO = 8, //8
	        DOACAO_CARTAO, //9
            PAGAMENTO_CONTA_DINHEIRO = 10, //10
	        CANCELAMENTO_PAGAMENTO_CONTA_DINHEIRO = 60, //60
            PAGAMENTO_CONTA_CARTAO = 11, //11
	        CANCELAMENTO_PAGAMENTO_CONTA_CARTAO = 61, //61
            COMPRA_RECARGA_CELULAR_DINHEIRO = 12, //12
	        COMPRA_RECARGA_CELULAR_CARTAO = 13, //13
            FECHAMENTO = 48, //48
	        OUTRA_OPERACAO_ADMINISTRATIVA = 49 //49
        } //OPERACAO

        /// <summary>
        /// AVISTA is an alias of VISTA, so both are 0 and PARCELADO is 1.
        /// </summary>
        public enum TIPO_FINANCIAMENTO_MULTIPLUS
        {
            // The names callers also use for these values.
            AVISTA = VISTA,
            VISTA = 0,
            PARCELADO = 1
        } //TIPO_FINANCIAMENTO_MULTIPLUS

        /// <summary>
        /// Store and administrator are numbered opposite to TIPO_PARCELAMENTO: here ADM is 0 and
        /// LOJA, alias FINANCIADO_LOJA, is 1, while there ESTABELECIMENTO is 0 and ADMINISTRADORA
        /// 1, so casting a value from one enum to the other by number swaps the meaning.
        /// FINANCIADO_CLIENTE is an alias of ADM.
        /// </summary>
        public enum TIPO_PARCELAMENTO_MULTIPLUS
        {
            // The names callers also use for these values.
            FINANCIADO_LOJA = LOJA,
            FINANCIADO_CLIENTE = ADM,
            ADM = 0,
            LOJA = 1
        } //TIPO_PARCELAMENTO_MULTIPLUS

        public string Comando_000000 { get; set; } //(M) 
        public string Identificacao_001000 { get; set; } //(M) 
        public string DocumentoFiscal_002000 { get; set; } //(M) 
        public string ValorTotal_003000 { get; set; } //(M) 
        public string Moeda_004000 { get; set; } //(M) 
        public string CMC7_005000 { get; set; } //(M) 
        public string EntidadeCliente_006000 { get; set; } //(M) 
        public string IdentificadorCliente_007000 { get; set; } //(M) 
        public string DataCheque_008000 { get; set; } //(M) 
        public string Status_009000 { get; set; } //(M) 
        public string RedeAdquirente_010000 { get; set; } //(M) 
        public string TipoTansacao_011000 { get; set; } //(M) 
        public string NSU_012000 { get; set; } //(M) 
        public string CodAutorizacao_013000 { get; set; } //(M)
        public string TipoParcelamento_017000 { get; set; } //(O) 
        public string QtdeParcelas_018000 { get; set; } //(M) 
        public string DataComprovante_022000 { get; set; } //(M) 
        public string HoraComprovante_023000 { get; set; } //(M) 
        public string DataPreDatado_024000 { get; set; } //(M) 
        public string CodControle_027000 { get; set; } //(M) 
        public string Banco_033000 { get; set; } //(M) 
        public string Agencia_034000 { get; set; } //(M) 
        public string AgenciaDC_035000 { get; set; } //(M) 
        public string ContaCorrente_036000 { get; set; } //(M) 
        public string ContaCorrenteDC_037000 { get; set; } //(M) 
        public string NumCheque_038000 { get; set; } //(M) 
        public string NumChequeDC_039000 { get; set; } //(M) 
        public string Modalidade_500000 { get; set; } //(M) 
        public string NomeSoftware_701000 { get; set; } //(M)
        public string IndiceEstabelecimento_702000 { get; set; } //(M)
        public string CapacidadeAutomacao_706000 { get; set; } //(O)
        public string EmpresaAutomacao_716000 { get; set; } //(M)
        public string DataHoraFiscal_717000 { get; set; } //(M)
        public string DadosAdicionais1_722000 { get; set; } //(O)
        public string DadosAdicionais2_723000 { get; set; } //(O)
        public string DadosAdicionais3_724000 { get; set; } //(O)
        public string DadosAdicionais4_725000 { get; set; } //(O)
        public string IdiomaCliente_726000 { get; set; } //(O)
        public string TaxaServico_727000 { get; set; } //(O)
        public string TaxaEmbarque_728000 { get; set; } //(O)
        public string Operacao_730000 { get; set; } //(M) tabela 18 
        public string TipoCartao_731000 { get; set; } //(O) tabela 19
        public string TipoFinanciamento_732000 { get; set; } //(O) tabela 28
        public string VersaoInterface_733000 { get; set; } //(M)
        public string NomeAutomacao_735000 { get; set; } //(M)
        public string VersaoAutomacao_736000 { get; set; } //(M)
        public string RegistroCertificacao_738000 { get; set; } //(M)
        public string IndiceRedeAdquirente_739000 { get; set; } //(M)
        public string FormaDePagamento_749000 { get; set; } //(M)
        public string RegistroFinalizador_999999 { get; set; } //(M)

        /// <summary>
        /// The 800001 to 800007 group is separate from the similarly named fields above, such as
        /// QtdeParcelas_018000 beside QtdeParcelas_800004 and TipoTansacao_011000 beside
        /// TipoTransacao_800001, and nothing in this class copies one into the other.
        /// </summary>
        public string TipoTransacao_800001 { get; set; } //(O) Codigo do modo de operacao para pagamentos atraves da rede E-Rede
        public string FormaPagamento_800002 { get; set; } //(O) Indica como sera dividida a operacao em vezes: avista, via estabelecimento, via administradora
        public string JurosTransacao_800003 { get; set; } //(O) Valor de juros no parcelamento
        public string QtdeParcelas_800004 { get; set; } //(O) Numero de prestacoes para o parcelamento
        public string CNPJEstabelecimento_800005 { get; set; } //(O) CNPJ do estabelecimento de venda
        public string EquipamentoRecebimento_800006 { get; set; } //(O) Numero de serie do POS ou outra informacao identificadora do ponto de venda/captura no estabelecimento
        public string CodigoControle_800007 { get; set; } //(O) Esta informacao eh usada para fazer correspondecia com as reversoes do tef POS/Cliente

        /// <summary>
        /// Assigns string.Empty to each property except Status_009000, Modalidade_500000 and
        /// NomeSoftware_701000, which are not assigned here and so start as null until a caller
        /// sets them.
        /// </summary>
        public ArquivoTefSolicitacao()
        {
            Comando_000000 = string.Empty;
            Identificacao_001000 = string.Empty;
            DocumentoFiscal_002000 = string.Empty;
            ValorTotal_003000 = string.Empty;
            Moeda_004000 = string.Empty;
            CMC7_005000 = string.Empty;
            EntidadeCliente_006000 = string.Empty;
            IdentificadorCliente_007000 = string.Empty;
            DataCheque_008000 = string.Empty;
            RedeAdquirente_010000 = string.Empty;
            TipoTansacao_011000 = string.Empty;
            NSU_012000 = string.Empty;
            CodAutorizacao_013000 = string.Empty;
            TipoParcelamento_017000 = string.Empty;
            QtdeParcelas_018000 = string.Empty;
            DataComprovante_022000 = string.Empty;
            HoraComprovante_023000 = string.Empty;
            DataPreDatado_024000 = string.Empty;
            CodControle_027000 = string.Empty;
            Banco_033000 = string.Empty;
            Agencia_034000 = string.Empty;
            AgenciaDC_035000 = string.Empty;
            ContaCorrente_036000 = string.Empty;
            ContaCorrenteDC_037000 = string.Empty;
            NumCheque_038000 = string.Empty;
            NumChequeDC_039000 = string.Empty;
            IndiceEstabelecimento_702000 = string.Empty;
            CapacidadeAutomacao_706000 = string.Empty;
            EmpresaAutomacao_716000 = string.Empty;
            DataHoraFiscal_717000 = string.Empty;
            DadosAdicionais1_722000 = string.Empty;
            DadosAdicionais2_723000 = string.Empty;
            DadosAdicionais3_724000 = string.Empty;
            DadosAdicionais4_725000 = string.Empty;
            IdiomaCliente_726000 = string.Empty;
            TaxaServico_727000 = string.Empty;
            TaxaEmbarque_728000 = string.Empty;
            Operacao_730000 = string.Empty;
            TipoCartao_731000 = string.Empty;
            TipoFinanciamento_732000 = string.Empty;
            VersaoInterface_733000 = string.Empty;
            NomeAutomacao_735000 = string.Empty;
            VersaoAutomacao_736000 = string.Empty;
            RegistroCertificacao_738000 = string.Empty;
            IndiceRedeAdquirente_739000 = string.Empty;
            FormaDePagamento_749000 = string.Empty;
            RegistroFinalizador_999999 = string.Empty;
            TipoTransacao_800001 = string.Empty;
            FormaPagamento_800002 = string.Empty;
            JurosTransacao_800003 = string.Empty;
            QtdeParcelas_800004 = string.Empty;
            CNPJEstabelecimento_800005 = string.Empty;
            EquipamentoRecebimento_800006 = string.Empty;
            CodigoControle_800007 = string.Empty;
        }
    } //ArquivoTefSolicitacao
}
