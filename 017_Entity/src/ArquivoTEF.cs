using System;
using System.Collections.Generic;

namespace Entity
{
    /// <summary>
    /// Holds one parsed terminal response file; every field is kept as raw text so values are
    /// carried exactly as read, and numeric or timestamp fields must be converted by the caller.
    /// </summary>
    [Serializable()]
    public class ArquivoTEF_Resposta
    {
        /// <summary>
        /// The numeric suffix of each property is the field key in the terminal file; keep the
        /// suffixes unchanged, since the name is the only link between a property and its key.
        /// </summary>
        public string Comando_000000 { get; set; } //(M) Campo Booleano (O V false)
	    public string Identificacao_001000 { get; set; } //(M) Campo Alfanumérico: 1-50
        public string DocumentoFiscal_002000 { get; set; } //(M) Campo Alfanumérico: 1-50
	    public string ValorTotal_003000 { get; set; } //(M) Campo Numérico: 1-12
        public string Moeda_004000 { get; set; } //(O) Campo Alfanumérico: 1-3
	    public string EntidadeCliente_006000 { get; set; } //(O) Campo Alfanumérico: 1-20
	    public string IdentificadorCliente_007000 { get; set; } //(O) Campo Alfanumérico: 1-40
        public string Status_009000 { get; set; } //(O) Campo Numérico: 1-1
	    public string RedeAdquirente_010000 { get; set; } //(O) Campo Numérico: 1-20
	    public string TipoTransacao_011000 { get; set; } //(O) Campo Numérico: 1-2
        public string NSU_012000 { get; set; } //(O) Campo Numérico: 1-12
	    public string CodAutorizacao_013000 { get; set; } //(O) Campo Alfanumérico: 1-32
	    public string TimestampTransacaoHost_015000 { get; set; } //(O) Campo Numérico: 14-14
        public string TimestampTransacaoLocal_016000 { get; set; } //(O) Campo Numérico: 14-14
	    public string TipoParcelamento_017000 { get; set; } //(O) Campo Numérico: 1-1
	    public string QtdeParcelas_018000 { get; set; } //(O) Campo Numérico: 1-2
        public string DataComprovante_022000 { get; set; } //(O) Campo Numérico: 8-8
	    public string HoraComprovante_023000 { get; set; } //(O) Campo Numérico: 6-6
	    public string DataPreDatado_024000 { get; set; } //(O) Campo Numérico: 8-8
        public string NSUoriginal_025000 { get; set; } //(O) Campo Numérico: 1-12
	    public string DataHoraOriginal_026000 { get; set; } //(O) Campo Numérico: 14-14
	    public string CodControle_027000 { get; set; } //(O) Campo Alfanumérico: 1-14
        /// <summary>
        /// Declared line count for the single receipt below; it is stored as text and is never
        /// checked against the list length here.
        /// </summary>
        public string TamanhoViaUnica_028000 { get; set; } //(O) Campo Numérico: 1-3
	    /// <summary>
	    /// Fields ending in XXX repeat with a running index, so each receipt line becomes one list
	    /// entry, in file order.
	    /// </summary>
	    public List<string> ViaUnicaComprovante_029XXX { get; set; } //(O) Campo Alfanumérico: 1-120
	    public string MensagemOperador_030000 { get; set; } //(O) Campo Alfanumérico: 1-500
        public string NomeCartao_040000 { get; set; } //(O) Campo Alfanumérico: 1-10
	    public string ValorOriginal_707000 { get; set; } //(O) Campo Numérico: 1-12
	    public string ValorTroco_708000 { get; set; } //(O) Campo Numérico: 1-12
        public string ValorDesconto_709000 { get; set; } //(O) Campo Numérico: 1-12
	    public string TamanhoCupomReduzido_710000 { get; set; } //(O) Campo Numérico: 1-3
	    /// <summary>
	    /// Reduced coupon lines, one entry per indexed key, in the order read.
	    /// </summary>
	    public List<string> CupomReduzido_711XXX { get; set; } //(O) Campo Alfanumérico: 1-120
        public string TamanhoViaCliente_712000 { get; set; } //(O) Campo Numérico: 1-3
	    /// <summary>
	    /// Customer copy lines allow up to 125 characters each, while the single-receipt and
	    /// reduced-coupon lines allow 120.
	    /// </summary>
	    public List<string> ViaClienteComprovante_713XXX { get; set; } //(O) Campo Alfanumérico: 1-125
	    public string TamanhoViaEstabelecimento_714000 { get; set; } //(O) Campo Numérico: 1-3
        public List<string> ViaEstabelecimentoComprovante_715XXX { get; set; } //(O) Campo Alfanumérico: 1-125
	    public string NumeroLogicoTerminal_718000 { get; set; } //(O) Campo Numérico: 1-8
	    public string CodigoEstabelecimento_719000 { get; set; } //(O) Campo Alfanumérico: 1-15
        public string StatusConfirmacao_729000 { get; set; } //(O) Campo Alfanumérico: 1-1
        public string Operacao_730000 { get; set; } //(M) tabela 18 
        public string TipoCartao_731000 { get; set; } //(O) tabela 19
	    public string TipoFinanciamento_732000 { get; set; } //(O) tabela 28
        public string ViasComprovante_737000 { get; set; } //(O) campo numérico 1-1
	    /// <summary>
	    /// Closing record of the file; a response is complete only once this field has been read.
	    /// </summary>
	    public string RegistroFinalizador_999999 { get; set; } //(M) Campo Alfanumérico: 6-6
        /// <summary>
        /// Not part of the terminal layout; holds the whole raw file text alongside the parsed
        /// fields.
        /// </summary>
        public string Arquivo { get; set; } //(M) CAMPO NÃO PRESENTE NO LAYOUT CAPPTA, UTILIZADO PARA ARMAZENAR ARQUIVO TEL

        /// <summary>
        /// Every text field starts empty and every repeated field starts as an empty list, so
        /// readers never meet null unless a caller assigns it.
        /// </summary>
        public ArquivoTEF_Resposta()
        {
            this.Comando_000000 = string.Empty;
            this.Identificacao_001000 = string.Empty;
            this.DocumentoFiscal_002000 = string.Empty;
            this.ValorTotal_003000 = string.Empty;
            this.Moeda_004000 = string.Empty;
            this.EntidadeCliente_006000 = string.Empty;
            this.IdentificadorCliente_007000 = string.Empty;
            this.Status_009000 = string.Empty;
            this.RedeAdquirente_010000 = string.Empty;
            this.TipoTransacao_011000 = string.Empty;
            this.NSU_012000 = string.Empty;
            this.CodAutorizacao_013000 = string.Empty;
            this.TimestampTransacaoHost_015000 = string.Empty;
            this.TimestampTransacaoLocal_016000 = string.Empty;
            this.TipoParcelamento_017000 = string.Empty;
            this.QtdeParcelas_018000 = string.Empty;
            this.DataComprovante_022000 = string.Empty;
            this.HoraComprovante_023000 = string.Empty;
            this.DataPreDatado_024000 = string.Empty;
            this.NSUoriginal_025000 = string.Empty;
            this.DataHoraOriginal_026000 = string.Empty;
            this.CodControle_027000 = string.Empty;
            this.TamanhoViaUnica_028000 = string.Empty;
            this.ViaUnicaComprovante_029XXX = new List<string>();
            this.MensagemOperador_030000 = string.Empty;
            this.NomeCartao_040000 = string.Empty;
            this.ValorOriginal_707000 = string.Empty;
            this.ValorTroco_708000 = string.Empty;
            this.ValorDesconto_709000 = string.Empty;
            this.TamanhoCupomReduzido_710000 = string.Empty;
            this.CupomReduzido_711XXX = new List<string>();
            this.TamanhoViaCliente_712000 = string.Empty;
            this.ViaClienteComprovante_713XXX = new List<string>();
            this.TamanhoViaEstabelecimento_714000 = string.Empty;
            this.ViaEstabelecimentoComprovante_715XXX = new List<string>();
            this.NumeroLogicoTerminal_718000 = string.Empty;
            this.CodigoEstabelecimento_719000 = string.Empty;
            this.StatusConfirmacao_729000 = string.Empty;
            this.Operacao_730000 = string.Empty;
            this.TipoCartao_731000 = string.Empty;
            this.TipoFinanciamento_732000 = string.Empty;
            this.ViasComprovante_737000 = string.Empty;
            this.RegistroFinalizador_999999 = string.Empty;

            this.Arquivo = string.Empty;
        }
    } //ArquivoTEF_Resposta

    /// <summary>
    /// Short status reply that carries only the command, the identification and the closing record,
    /// plus the raw file text.
    /// </summary>
    [Serializable()]
    public class ArquivoTEF_Resp_Status
    {
        public string Comando_000000 { get; set; } //(M) Campo Booleano true-da inicio operação
	    public string Identificacao_001000 { get; set; } //(M) Campo Alfanumérico: 1-50
        public string RegistroFinalizador_999999 { get; set; } //(M) Campo Alfanumérico: 6-6
        public string Arquivo { get; set; } //(M) CAMPO NÃO PRESENTE NO LAYOUT CAPPTA, UTILIZADO PARA ARMAZENAR ARQUIVO TEL
        
        /// <summary>
        /// All fields start empty so an unread status reply never exposes null.
        /// </summary>
        public ArquivoTEF_Resp_Status()
        {
            this.Comando_000000 = string.Empty;
            this.Identificacao_001000 = string.Empty;
            this.RegistroFinalizador_999999 = string.Empty;
            
            this.Arquivo = string.Empty;
        }
    } //ArquivoTEF_Resp_Status
}
