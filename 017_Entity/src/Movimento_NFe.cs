/*
 * Holds one fiscal document record (NF-e, NFC-e, CF-e, MDF-e or NFS-e, chosen by the integer
 * Modelo) plus the enumerations whose integer values its fields store. The constructor gives the
 * stored columns neutral defaults, and setSaveProperties stamps time and machine data from
 * Login.get before a save. NFe_Situacao derives a one-letter situation from Modelo, the cancelled,
 * inutilized and closed flags, Codigo_Status and Tipo_Emissao. Many of the is* and get* helpers
 * compare against that letter, so changing the order of its checks changes all of them. The XML
 * getters join the stored fragments into complete processed documents.
 */
using Entity.Enumerators;
using static Entity.Enumerators.DfeEnumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;
using static Entity.Filial;

namespace Entity
{
    /// <summary>
    /// 
    ///	Registrar e controlar as NF-es geradas pelo sistema
    /// </summary>
    [Serializable]
    public class Movimento_NFe
    {
        /// <summary>
        /// Normal is 1 and the rest count up implicitly: Complementar 2, Ajuste 3, Devolucao 4,
        /// Credito 5, Debito 6. The constructor stores (int)Normal into Finalidade.
        /// </summary>
        public enum FINALIDADE
        {
            Normal = 1,
            Complementar,
            Ajuste,
            Devolucao,
            Credito,
            Debito,
            // The names the SPED and SINTEGRA code uses for the same values.
            DEVOLUCAO = Devolucao,
        }

        /// <summary>
        /// ENTRADA is 0 and SAIDA is 1, and the mixed-case members are aliases with the same
        /// values, so turning a stored number back into a name can give either spelling. The
        /// constructor defaults Tipo_Documento to SAIDA.
        /// </summary>
        public enum TIPO_DOCUMENTO
        {
            [Description("Entrada")]
            ENTRADA = 0,
            [Description("Saída")]
            SAIDA = 1,
            [System.ComponentModel.Description("Entrada")] Entrada = ENTRADA,
            [System.ComponentModel.Description("Saída")] Saida = SAIDA
        }

        /// <summary>
        /// These values are the integers kept in Modelo, and getModelo, the is* checks,
        /// getTipo_Impressao and the XML getters compare against them; NFSe uses -1.
        /// </summary>
        public enum MODELO
        {
            [Description("NFSe")]
            NFSe = -1,
            [Description("NFe")]
            NFe = 55,
            [Description("MDFe")]
            MDFE = 58,
            [Description("CFe")]
            CFe = 59,
            [Description("NFCe")]
            NFCe = 65
        }

        /// <summary>
        /// Normal is 1 and the following members count up implicitly (ContingenciaFSIA 2, SCAN 3,
        /// EPEC 4, FSDA 5, SVCAN 6, SVCRS 7), while ContingenciaOffLine is fixed at 9. The aliases
        /// resolve to these even when declared above them, so CONTIGENCIA_OFFLINE,
        /// CONTINGENCIA_DENEGADA and CONTINGENCIA_DFE are all 9, and ENTRADA and NORMAL are 1.
        /// NFe_Situacao treats a Tipo_Emissao of 9 as contingency.
        /// </summary>
        public enum TIPO_EMISSAO
        {
            // The names callers also use for these values.
            CONTIGENCIA_FS = ContingenciaFSIA,
            CONTIGENCIA_OFFLINE = ContingenciaOffLine,
            CONTINGENCIA_DENEGADA = ContingenciaOffLine,
            ENTRADA = Normal,
            Normal = 1,
            ContingenciaFSIA,
            ContingenciaSCAN,
            ContingenciaEPEC,
            ContingenciaFSDA,
            ContingenciaSVCAN,
            ContingenciaSVCRS,
            ContingenciaOffLine = 9,
            NORMAL = Normal,
            FSDA = ContingenciaFSDA,
            // The NFC-e's DF-e contingency is the offline one (tpEmis 9).
            CONTINGENCIA_DFE = ContingenciaOffLine

        }

        /// <summary>
        /// PRODUCAO is 1 and HOMOLOGACAO, declared after it, is 2; Homologacao is an alias of 2.
        /// isProducao and isHomologacao compare Tipo_Ambiente with
        /// MovimentoEnumerators.TipoAmbienteDfe, not with this enum.
        /// </summary>
        public enum AMBIENTE
        {
            // The names callers also use for these values.
            [Description("Homologação")]
            Homologacao = HOMOLOGACAO,
            [Description("Produção")]
            PRODUCAO = 1,
            [Description("Homologação")]
            HOMOLOGACAO
        }
        /// <summary>
        /// Each stored value is the character code of its letter, so CANCELADA is (byte)'C', which
        /// is 67, and each Description holds that letter. NFe_Situacao returns these Description
        /// strings, so the situation checks in this class compare single-letter strings. The
        /// members from EmDigitacao on use plain numbers starting at 900.
        /// </summary>
        public enum SITUACAO
        {
            [Description("C")]
            CANCELADA = (byte)'C',
            [Description("I")]
            INUTILIZADA = (byte)'I',
            [Description("A")]
            AUTORIZADA = (byte)'A',
            [Description("T")]
            CONTINGENCIA = (byte)'T',
            [Description("P")]
            PENDENTE = (byte)'P',
            [Description("E")]
            ENCERRADA = (byte)'E',
            [Description("D")]
            Denegada = (byte)'D',
            // The names the Gourmet's callers use
            EmDigitacao = 900,
            [Description("A")]
            Rejeitado = 901,
            Valido = 902,
            Processando = 903,
            Transmitida = 904
        }

        /// <summary>
        /// NENHUMA is 0 and the rest count up to Denegada at 6; the Descriptions are the display
        /// labels.
        /// </summary>
        public enum SITUACAO_BUSCA_VENDA
        {
            [Description("")]
            NENHUMA = 0,
            [Description("Cancelada")]
            CANCELADA,
            [Description("Inutilizada")]
            INUTILIZADA,
            [Description("Autorizada")]
            AUTORIZADA,
            [Description("Contingência")]
            CONTINGENCIA,
            [Description("Pendente")]
            PENDENTE,
            [Description("Denegada")]
            Denegada
        }

        /// <summary>
        /// Only DATA_VENDA 1, DATA_AUTORIZACAO 2 and DataEmissao 3 have their own values, and every
        /// other member is an alias of one of them. For example, Data_de_Cadastro_no_Sistema
        /// resolves through SISTEMA to DataEmissao, which is 3. Each alias repeats its target's
        /// Description, so the label stays the same whichever name is used.
        /// </summary>
        public enum TIPO_DATA_RELATORIO
        {
            // The names callers also use for these values.
            [Description("Data de autorização")]
            AUTORIZACAO = DATA_AUTORIZACAO,
            [Description("Data de autorização")]
            Autorizacao = DATA_AUTORIZACAO,
            [Description("Data de autorização")]
            autorizacao = DATA_AUTORIZACAO,
            [Description("Data de autorização")]
            AUTORIZACAO_DFE = DATA_AUTORIZACAO,
            [Description("Data de autorização")]
            AUTORIZADA = DATA_AUTORIZACAO,
            // The SEFAZ issue date is the document's emission date (MovimentoBLL's NF-e report
            // filters NFeDR.Data_Emissao under this name).
            [Description("Data de emissão")]
            EMISSAO_SEFAZ = DataEmissao,
            [Description("Data de emissão")]
            EMISSAO = DataEmissao,
            [Description("Data de emissão")]
            emissao = DataEmissao,
            [Description("Data de emissão")]
            EMISSAO_DFE = DataEmissao,
            // The reports filter the movement's own date (Movimento.Data) under these names.
            [Description("Data da venda")]
            EMISSAO_NF = DATA_VENDA,
            [Description("Data da venda")]
            RELATORIO = DATA_VENDA,
            [Description("Data da venda")]
            EMISSAO_MOVIMENTO = DATA_VENDA,
            [Description("Data da venda")]
            LANCTO = DATA_VENDA,
            [Description("Data da venda")]
            Lancamento = DATA_VENDA,
            // The report under this name filters the document's emission date (NFeDR.Data_Emissao).
            [Description("Data de emissão")]
            SISTEMA = DataEmissao,
            [Description("Data da venda")]
            DATA_VENDA = 1,
            [Description("Data de autorização")]
            DATA_AUTORIZACAO = 2,
            [Description("Data de emissão")]
            DataEmissao = 3,
            [System.ComponentModel.Description("Data de emissão")] DATA_EMISSAO = DataEmissao,
            [System.ComponentModel.Description("Data da venda")] DATA_CADASTRO = DATA_VENDA,
            [System.ComponentModel.Description("Data da venda")] LANCAMENTO = DATA_VENDA,
            [System.ComponentModel.Description("Data de emissão")] Data_de_Cadastro_no_Sistema = SISTEMA,
            [System.ComponentModel.Description("Data de emissão")] DATA_IMPRESSAO = DataEmissao

        }
        /// <summary>
        /// Each Description is the member's own value written as a digit.
        /// </summary>
        public enum TIPO_RPS
        {
            [Description("1")]
            RPS = 1,
            [Description("2")]
            MISTA = 2,
            [Description("3")]
            CUPOM = 3
        }
        /// <summary>
        /// NORMAL is 1 and CANCELADO is 2; Normal is an alias of 1 with the same Description.
        /// </summary>
        public enum STATUS_RPS
        {
            // The names callers also use for these values.
            [Description("1")]
            Normal = NORMAL,
            [Description("1")]
            NORMAL = 1,
            [Description("2")]
            CANCELADO = 2
        }
        /// <summary>
        /// Values run from NAO_RECEBIDO 1 to CANCELAMENTO_PENDENTE 7, and the Descriptions repeat
        /// the upper-case names. The aliases Rejeitado, Erro, Autorizado, Cancelado and Pendente
        /// map onto 3, 3, 4, 6 and 1.
        /// </summary>
        public enum STATUS_NFSE
        {
            // The names callers also use for these values.
            [Description("REJEITADO")]
            Rejeitado = REJEITADO,
            [Description("CONCLUIDO")]
            Autorizado = CONCLUIDO,
            [Description("NAO_RECEBIDO")]
            NAO_RECEBIDO = 1,
            [Description("PROCESSANDO")]
            PROCESSANDO = 2,
            [Description("REJEITADO")]
            REJEITADO = 3,
            [Description("CONCLUIDO")]
            CONCLUIDO = 4,
            [Description("DENEGADO")]
            DENEGADO = 5,
            [Description("CANCELADO")]
            CANCELADO = 6,
            [Description("CANCELAMENTO_PENDENTE")]
            CANCELAMENTO_PENDENTE = 7,
            [System.ComponentModel.Description("CANCELADO")] Cancelado = CANCELADO,
            [System.ComponentModel.Description("REJEITADO")] Erro = REJEITADO,
            [System.ComponentModel.Description("NAO_RECEBIDO")] Pendente = NAO_RECEBIDO
        }

        /// <summary>
        /// No values are given, so SAIDA_MIBEVIO is 0, VENDA_RAPIDA_MIBEVIO 1, GOURMET 2 and PDV 3.
        /// Reordering the members changes the number behind each name.
        /// </summary>
        public enum TELA_ORIGEM
        {
            [Description("Saída MibeVio")]
            SAIDA_MIBEVIO,

            [Description("Venda Rápida MibeVio")]
            VENDA_RAPIDA_MIBEVIO,

            [Description("Gourmet")]
            GOURMET,

            [Description("Venda Rápida PDV")]
            PDV
        }

        /// <summary>
        /// Guid.Empty means the record has no identity yet; isPendenteMultiNF is false while it is
        /// empty.
        /// </summary>
        public Guid Ide { get; set; }
        public string Chave_Acesso { get; set; }
        public int Filial { get; set; }
        public Guid Movimento__Ide { get; set; }
        public int Sequencia { get; set; }
        public int Tipo_Documento { get; set; }
        /// <summary>
        /// Holds a TIPO_EMISSAO value; 9 makes NFe_Situacao report contingency unless an earlier
        /// check there matches first.
        /// </summary>
        public int Tipo_Emissao { get; set; }
        /// <summary>
        /// Holds a MODELO value. The constructor default of 0 matches no member, so getModelo
        /// reports NFCe and every is* model check is false until this is set.
        /// </summary>
        public int Modelo { get; set; }
        public int Serie { get; set; }
        public int Numero_Nota { get; set; }
        public string Lote { get; set; }
        public DateTime Data_Emissao { get; set; }
        public string Numero_Recibo { get; set; }
        /// <summary>
        /// Compared with MovimentoEnumerators.TipoAmbienteDfe values by isProducao and
        /// isHomologacao; it starts as None.
        /// </summary>
        public int Tipo_Ambiente { get; set; }
        public string Protocolo_Autorizacao { get; set; }
        public string Protocolo_Denegado { get; set; }
        /// <summary>
        /// NFe_Situacao reads this code: 100 or 150 count as authorized for NF-e, NFC-e and MDF-e,
        /// 100 for NFS-e and 6000 for CF-e. The static status lists and the isEmissao* helpers also
        /// test it.
        /// </summary>
        public int Codigo_Status { get; set; }
        /// <summary>
        /// isDenegada needs this text to contain "Denegado" as well as a code from
        /// listStatusDenegada.
        /// </summary>
        public string Descricao_Status { get; set; }
        public int Exportada { get; set; }
        public bool Email_Enviado { get; set; }
        public string XML_Documento { get; set; }
        public string XML_Autorizacao { get; set; }
        public string XML_Recibo { get; set; }
        public DateTime Data_Autorizacao { get; set; }
        public DateTime Data_Saida { get; set; }
        public bool Data_Saida_Branco { get; set; }
        public string Digest_Value { get; set; }
        /// <summary>
        /// Checked first in every branch of NFe_Situacao, so a cancelled record reports cancelled
        /// whatever its status code.
        /// </summary>
        public bool Cancelado { get; set; }
        public DateTime Data_Cancelamento { get; set; }
        public string Hora_Cancelamento { get; set; }
        public string Protocolo_Cancelamento { get; set; }
        public string XML_Canc { get; set; }
        public string XML_Retorno_Canc { get; set; }
        public int Finalidade { get; set; }
        /// <summary>
        /// NFe_Situacao reads this flag, like Encerrado, only for models other than NFS-e and CF-e.
        /// </summary>
        public bool Inutilizada { get; set; }
        public DateTime Data_Inutilizada { get; set; }
        public string Protocolo_Inutilizada { get; set; }
        public string XML_Inutilizada { get; set; }
        public string XML_Retorno_Inutilizada { get; set; }
        public int Id { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Liberar_Movimento { get; set; }
        public string Save_Machine_Name { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string Machine_Name_Alteracao { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public int UltimaSequenciaEvento { get; set; }
        public bool Encerrado { get; set; }
        public DateTime DataEncerramento { get; set; }
        public string ProtocoloEncerramento { get; set; }
        public string XMLEncerramento { get; set; }
        public string XMLRetornoEncerramento { get; set; }
        /// <summary>
        /// getCfeNumeroNota shows this number instead of Numero_Nota once Cancelado is set.
        /// </summary>
        public int NumeroCupomCancelamento { get; set; }
        public int NumeroSerieSatEmissao { get; set; }
        public int NumeroSerieSatCancelamento { get; set; }
        public string ChaveAcessoCancelamento { get; set; }
        public string DigestValueCFeCancelamento { get; set; }
        public string AssinaturaQRCodeCupom { get; set; }
        public string AssinaturaQRCodeCupomCancelado { get; set; }
        public Guid TokenBridge { get; set; }
        /// <summary>
        /// Starts true. isPendenteMultiNF combines it with a non-empty Ide and a status outside
        /// listStatusAutorizada.
        /// </summary>
        public bool PendenteMultiNf { get; set; }
        public int cMsg { get; set; }
        public string xMsg { get; set; }
        public Guid NfseProtocolo { get; set; }
        public string NfseId { get; set; }
        public string RpsTipo { get; set; }
        public string RpsSerie { get; set; }
        public int RpsLote { get; set; }
        public int RpsNumero { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        /// <summary>
        /// isImpresso reports printed only when isNotDefaultDate holds for this value.
        /// </summary>
        public DateTime ImpressoData { get; set; }
        public string DadoIntegracao { get; set; }
        public int NfseDps { get; set; }

        /// <summary>
        /// Gives the stored columns their defaults: empty strings, empty Guids and 1 January 1900
        /// dates, with Tipo_Documento SAIDA and Tipo_Emissao and Finalidade Normal. Id is never
        /// assigned and stays 0. Data_Hora_Recebimento and strMensagemRetorno are not set either,
        /// so they stay null.
        /// </summary>
        public Movimento_NFe()
        {
            this.Ide = Guid.Empty;
            this.Chave_Acesso = string.Empty;
            this.Movimento__Ide = Guid.Empty;
            this.Filial = 0;
            this.Sequencia = 0;
            this.Tipo_Documento = Util.Extensions.EnumExtension.toInt(TIPO_DOCUMENTO.SAIDA);
            this.Tipo_Emissao = Util.Extensions.EnumExtension.toInt(TIPO_EMISSAO.Normal);
            this.Modelo = 0;
            this.Serie = 0;
            this.Numero_Nota = 0;
            this.Lote = string.Empty;
            // 1 January 1900 stands for an unset date in every date column set here except
            // ImpressoData.
            this.Data_Emissao = new DateTime(1900, 1, 1);
            this.Numero_Recibo = string.Empty;
            this.Tipo_Ambiente = Entity.Enumerators.MovimentoEnumerators.TipoAmbienteDfe.None.toInt();
            this.Protocolo_Autorizacao = string.Empty;
            this.Protocolo_Denegado = string.Empty;
            this.Codigo_Status = 0;
            this.Descricao_Status = string.Empty;
            this.Exportada = 0;
            this.Email_Enviado = false;
            this.XML_Documento = string.Empty;
            this.XML_Autorizacao = string.Empty;
            this.XML_Recibo = string.Empty;
            this.Data_Autorizacao = new DateTime(1900, 1, 1);
            this.Data_Saida = new DateTime(1900, 1, 1);
            this.Data_Saida_Branco = false;
            this.Digest_Value = string.Empty;
            this.Cancelado = false;
            this.Data_Cancelamento = new DateTime(1900, 1, 1);
            this.Hora_Cancelamento = string.Empty;
            this.Protocolo_Cancelamento = string.Empty;
            this.XML_Canc = string.Empty;
            this.XML_Retorno_Canc = string.Empty;
            this.Finalidade = (int)FINALIDADE.Normal;
            this.Inutilizada = false;
            this.Data_Inutilizada = new DateTime(1900, 1, 1);
            this.Protocolo_Inutilizada = string.Empty;
            this.XML_Inutilizada = string.Empty;
            this.XML_Retorno_Inutilizada = string.Empty;
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Save_Machine_Name = string.Empty;
            this.Save_Machine_Mac = string.Empty;
            this.Machine_Mac_Alteracao = string.Empty;
            this.Machine_Name_Alteracao = string.Empty;
            this.Liberar_Movimento = 0;
            this.UltimaSequenciaEvento = 0;
            this.Encerrado = false;
            this.DataEncerramento = new DateTime(1900, 1, 1);
            this.ProtocoloEncerramento = string.Empty;
            this.XMLEncerramento = string.Empty;
            this.XMLRetornoEncerramento = string.Empty;
            this.NumeroCupomCancelamento = 0;
            this.NumeroSerieSatEmissao = 0;
            this.NumeroSerieSatCancelamento = 0;
            this.ChaveAcessoCancelamento = string.Empty;
            this.DigestValueCFeCancelamento = string.Empty;
            this.AssinaturaQRCodeCupom = string.Empty;
            this.AssinaturaQRCodeCupomCancelado = string.Empty;
            this.TokenBridge = Guid.Empty;
            // Because this starts true, a new record that gets an Ide while its status is not
            // authorized counts as pending in isPendenteMultiNF.
            this.PendenteMultiNf = true;
            this.cMsg = 0;
            this.xMsg = string.Empty;
            this.NfseProtocolo = Guid.Empty;
            this.RpsTipo = this.RpsSerie = this.NfseId = string.Empty;
            this.RpsLote = this.RpsNumero = 0;
            this.Status = Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.Normal);
            // Created here so callers can add correction letters at once without a null check.
            this.CartasCorrecao = new List<MovimentoNFeCartaCorrecao>();
            this.SaveWeb = false;
            // ImpressoData takes the Util default date instead of 1900, and isImpresso tests it
            // through isNotDefaultDate.
            this.ImpressoData = Util.Tool.getDefaultDateTime();
            this.DadoIntegracao = string.Empty;
            this.NfseDps = 0;
        }

        #region Campos auxiliares não da tabela

        /// <summary>
        /// Correction letters kept with the record; the region marks this as not part of the table.
        /// </summary>
        public List<MovimentoNFeCartaCorrecao> CartasCorrecao
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Stamps audit data from Login.get before a save, and does nothing when the session is the
        /// sync bridge. Save_Machine_Name, Save_Machine_Mac and TokenBridge are filled only while
        /// empty, so the first saver's values are kept. The two alteration fields and
        /// Data_Alteracao are overwritten on every call, and SaveWeb is reset to false.
        /// </summary>
        public void setSaveProperties()
        {
            if (!Login.get.IsSyncBridge)
            {
                this.Data_Alteracao = System.DateTime.Now;
                if (StringExtension.isEmpty(this.Save_Machine_Name))
                    this.Save_Machine_Name = Login.get.Machine_Name;
                if (StringExtension.isEmpty(this.Save_Machine_Mac))
                    this.Save_Machine_Mac = Login.get.Machine_Mac;
                if (GuidExtension.isEmpty(this.TokenBridge))
                    this.TokenBridge = Login.get.TokenBridge;
                this.Machine_Mac_Alteracao = Login.get.Machine_Mac;
                this.Machine_Name_Alteracao = Login.get.Machine_Name;
                this.SaveWeb = false;
            }
        }

        public string Data_Hora_Recebimento { get; set; }

        public string strMensagemRetorno { get; set; }

        /// <summary>
        /// getMotivoContingenciaInformacaoesComplementares repeats this text as a literal, so
        /// editing one leaves the other unchanged.
        /// </summary>
        public const string getMotivoContingencia = "Problemas tecnicos no contribuinte";

        /// <summary>
        /// With Serie 1 and Numero_Nota 123 this gives "1-123" with no padding;
        /// getNumeroNotaWithSerie builds the same string.
        /// </summary>
        public string getSerieAndNumeroNota()
        {
            return string.Format("{0}-{1}", this.Serie, this.Numero_Nota);
        }

        public string getNumeroNotaWithSerie
        {
            get { return string.Format("{0}-{1}", this.Serie, this.Numero_Nota); }
        }

        /// <summary>
        /// Maps the stored integer back to MODELO. Any value other than MDFE, NFe, CFe or NFSe,
        /// including the default 0, falls through to NFCe.
        /// </summary>
        public MODELO getModelo
        {
            get
            {
                if (this.Modelo == EnumExtension.toInt(MODELO.MDFE))
                    return MODELO.MDFE;
                else if (this.Modelo == EnumExtension.toInt(MODELO.NFe))
                    return MODELO.NFe;
                else if (this.Modelo == EnumExtension.toInt(MODELO.CFe))
                    return MODELO.CFe;
                else if (this.Modelo == EnumExtension.toInt(Movimento_NFe.MODELO.NFSe))
                    return Movimento_NFe.MODELO.NFSe;
                else
                    return MODELO.NFCe;
            }
        }

        public Boolean isProducao()
        {
            return this.Tipo_Ambiente.Equals(Entity.Enumerators.MovimentoEnumerators.TipoAmbienteDfe.Producao.toInt());
        }
        public Boolean isHomologacao()
        {
            return this.Tipo_Ambiente.Equals(Entity.Enumerators.MovimentoEnumerators.TipoAmbienteDfe.Homologacao.toInt());
        }
        /// <summary>
        /// Computes a modulo-11 check digit from the key passed in; the instance fields are not
        /// used. It walks the key from its last character to its first, multiplies each digit by a
        /// weight that runs 2 to 9 and then restarts at 2, and sums the products. A remainder of 0
        /// or 1 gives 0; otherwise the digit is 11 minus the remainder. Example: "12" gives 2×2 +
        /// 1×3 = 7, remainder 7, digit 4.
        /// </summary>
        public int genDigitoVerificadorNFe(string chave)
        {
            int soma = 0;
            int resto = -1;
            int dv = -1;
            int peso = 2;

            for (int i = chave.Length - 1; i != -1; i--)
            {
                // Each digit's value comes from subtracting '0', so the key has to hold only
                // digits 0 to 9.
                int numero = chave[i] - '0';

                soma += numero * peso;

                // After weight 9 the cycle restarts, so the ninth digit from the right gets weight
                // 2 again.
                if (peso < 9)
                    peso++;
                else
                    peso = 2;
            }
            resto = soma % 11;

            // 11 minus 0 or 1 would give 11 or 10, neither a single digit, so both cases map to 0.
            if (resto == 0 || resto == 1)
                dv = 0;
            else
                dv = 11 - resto;

            return dv;
        }
        public Boolean isNfce()
        {
            return this.Modelo.Equals(Entity.Movimento_NFe.MODELO.NFCe.toInt());
        }
        public Boolean isNfe()
        {
            return this.Modelo.Equals(Entity.Movimento_NFe.MODELO.NFe.toInt());
        }
        /// <summary>
        /// True for every other model, including NFCe and an unset 0.
        /// </summary>
        public bool isNotNfe()
        {
            return !isNfe();
        }
        public bool isCfe()
        {
            return this.Modelo.Equals(MODELO.CFe.toInt());
        }

        public bool isNotCfe()
        {
            return !isCfe();
        }

        public bool isMdfe()
        {
            return this.Modelo.Equals(Entity.Movimento_NFe.MODELO.MDFE.toInt());
        }

        public bool isNFSe()
        {
            return this.Modelo.Equals(Entity.Movimento_NFe.MODELO.NFSe.toInt());
        }
        public bool isNotNfse()
        {
            return !isNFSe();
        }

        /// <summary>
        /// NFe gives 1 and NFCe gives 4; every other model, CF-e, MDF-e and NFS-e included, gives
        /// 0.
        /// </summary>
        public int getTipo_Impressao
        {
            get
            {
                if (this.Modelo == EnumExtension.toInt(MODELO.NFe))
                    return 1;
                else if (this.Modelo == EnumExtension.toInt(MODELO.NFCe))
                    return 4;
                else
                    return 0; // Sem geração de DANFE
            }
        }

        /// <summary>
        /// Returns 1 for every record, whatever its model.
        /// </summary>
        public int getInd_Presencial
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Checks in order. An NFC-e always gives 9, then a fisica_juridica of exactly "F" gives 9,
        /// then an ie of "ISENTO" or empty gives 2, and any other ie gives 1. Example: an NF-e to a
        /// company with ie "ISENTO" returns 2, while the same NFC-e returns 9. The comparisons are
        /// ordinal and case-sensitive, so "f" or "isento" do not match.
        /// </summary>
        public int getInd_IE_Dest(string ie, string fisica_juridica)
        {
            if (this.Modelo == EnumExtension.toInt(MODELO.NFCe))
                return 9;
            else if (fisica_juridica.Equals("F"))
                return 9;
            else if (ie.Equals("ISENTO") || ie.Length == 0)
                return 2;
            else
                return 1;
        }

        /// <summary>
        /// Returns the Description letter of a SITUACAO, with separate rules for NFS-e, for CF-e
        /// and for all other models. The first check that matches decides the result, and an empty
        /// string means none matched.
        /// </summary>
        public string NFe_Situacao
        {
            get
            {
                // For NFS-e only the cancelled flag and status 100 are recognized, and anything
                // else is pending, so an NFS-e never yields an empty result.
                if (this.Modelo.Equals(Entity.Movimento_NFe.MODELO.NFSe.toInt()))
                {
                    if (Cancelado)
                        return SITUACAO.CANCELADA.toStringDescription();
                    if (this.Codigo_Status.Equals(100))
                        return SITUACAO.AUTORIZADA.toStringDescription();
                    else
                        return SITUACAO.PENDENTE.toStringDescription();
                }
                else if (!this.Modelo.Equals(MODELO.CFe.toInt()))
                {
                    // The cancelled, inutilized and closed flags override any status code, and an
                    // authorized status overrides contingency. Example: Codigo_Status 150 with
                    // Tipo_Emissao 9 reports authorized, while status 0 with Tipo_Emissao 9
                    // reports contingency. A record that matches none of these and has Numero_Nota
                    // 0 falls through to empty.
                    if (this.Cancelado)
                        return SITUACAO.CANCELADA.toStringDescription();
                    else if (this.Inutilizada)
                        return SITUACAO.INUTILIZADA.toStringDescription();
                    else if (this.Encerrado)
                        return SITUACAO.ENCERRADA.toStringDescription();
                    else if (this.Codigo_Status == 100 || this.Codigo_Status == 150)
                        return SITUACAO.AUTORIZADA.toStringDescription();
                    else if (this.Tipo_Emissao == 9)
                        return SITUACAO.CONTINGENCIA.toStringDescription();
                    else if (isDenegada())
                        return SITUACAO.Denegada.toStringDescription();
                    else if (this.Codigo_Status != 100 && this.Codigo_Status != 150 && this.Numero_Nota > 0)
                        return SITUACAO.PENDENTE.toStringDescription();
                    else
                        return string.Empty;
                }
                else
                {
                    // For CF-e only the cancelled flag and status 6000 count; inutilization,
                    // closing and contingency do not apply, and anything else is empty.
                    if (Cancelado)
                        return SITUACAO.CANCELADA.toStringDescription();
                    else if (this.Codigo_Status.Equals(6000))
                        return SITUACAO.AUTORIZADA.toStringDescription();
                    else
                        return string.Empty;
                }

            }
            // The setter discards assigned values; the property is recomputed from the fields on
            // every read.
            private set { }
        }

        /// <summary>
        /// Reads the Cancelado flag directly instead of going through NFe_Situacao.
        /// </summary>
        public string getStringCancelado
        {
            get { return Cancelado ? "Cancelado" : string.Empty; }
        }

        /// <summary>
        /// Turns the letter from NFe_Situacao into a Portuguese label; the empty result, and any
        /// letter not listed, becomes "Não enviada".
        /// </summary>
        public string getNFe_Situacao
        {
            get
            {
                string situacao = NFe_Situacao;

                if (situacao.Equals(SITUACAO.CANCELADA.toStringDescription()))
                    return "Cancelada";
                else if (situacao.Equals(SITUACAO.INUTILIZADA.toStringDescription()))
                    return "Inutilizada";
                else if (situacao.Equals(SITUACAO.AUTORIZADA.toStringDescription()))
                    return "Autorizada";
                else if (situacao.Equals(SITUACAO.CONTINGENCIA.toStringDescription()))
                    return "Contingência";
                else if (situacao.Equals(SITUACAO.PENDENTE.toStringDescription()))
                    return "Pendente";
                else if (situacao.Equals(SITUACAO.Denegada.toStringDescription()))
                    return "Denegada";
                else if (situacao.Equals(SITUACAO.ENCERRADA.toStringDescription()))
                    return "Encerrada";
                else
                    return "Não enviada";
            }
            private set { }
        }

        /// <summary>
        /// Left-pads to six digits, so Numero_Nota 42 gives "000042"; longer numbers are not
        /// truncated. When Cancelado is set, NumeroCupomCancelamento is shown instead.
        /// </summary>
        public string getCfeNumeroNota
        {
            get { return Cancelado ? NumeroCupomCancelamento.ToString().PadLeft(6, '0') : Numero_Nota.ToString().PadLeft(6, '0'); }
        }

        /// <summary>
        /// Ranks the situation as cancelled or closed 4, authorized 3, inutilized 2, contingency 1
        /// and pending 0. Anything else, denied or empty included, gets -1. Each comparison
        /// evaluates NFe_Situacao again.
        /// </summary>
        public int getNFe_Situacao_Prioridade
        {
            get
            {
                if (this.NFe_Situacao.Equals(SITUACAO.CANCELADA.toStringDescription()) || this.NFe_Situacao.Equals(SITUACAO.ENCERRADA.toStringDescription()))
                    return 4;
                else if (this.NFe_Situacao.Equals(SITUACAO.AUTORIZADA.toStringDescription()))
                    return 3;
                else if (this.NFe_Situacao.Equals(SITUACAO.INUTILIZADA.toStringDescription()))
                    return 2;
                else if (this.NFe_Situacao.Equals(SITUACAO.CONTINGENCIA.toStringDescription()))
                    return 1;
                else if (this.NFe_Situacao.Equals(SITUACAO.PENDENTE.toStringDescription()))
                    return 0;
                else
                    return -1;
            }
        }
        /// <summary>
        /// Contingency, pending and closed records map to an empty string.
        /// </summary>
        public string getNFeSituacaoForSintegra
        {
            get
            {
                //Normal, Cancelado, Inutilizado ou Denegado
                if (this.NFe_Situacao.Equals(SITUACAO.CANCELADA.toStringDescription()))
                    return Sintegra.Sintegra.SITUACAO_DOC_FISCAL.CANCELADA.toStringDescription();
                else if (this.NFe_Situacao.Equals(SITUACAO.AUTORIZADA.toStringDescription()))
                    return Sintegra.Sintegra.SITUACAO_DOC_FISCAL.NORMAL.toStringDescription();
                else if (this.NFe_Situacao.Equals(SITUACAO.INUTILIZADA.toStringDescription()))
                    return Sintegra.Sintegra.SITUACAO_DOC_FISCAL.INUTILIZADA.toStringDescription();
                else if (this.NFe_Situacao.Equals(SITUACAO.Denegada.toStringDescription()))
                    return Sintegra.Sintegra.SITUACAO_DOC_FISCAL.DENEGADA.toStringDescription();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// A key of 44 or more characters yields its last character; a null, empty or shorter key
        /// yields an empty string.
        /// </summary>
        public string getChaveAcessoDigitoVerificador
        {
            get
            {
                if (string.IsNullOrEmpty(this.Chave_Acesso) || !(this.Chave_Acesso.Length > 43))
                    return string.Empty;
                else
                    return this.Chave_Acesso.Substring(this.Chave_Acesso.Length - 1, 1);
            }
        }

        /// <summary>
        /// Splits the key into blocks of four separated by single spaces, so a 44-digit key becomes
        /// 11 blocks; shorter keys return empty. Each step takes exactly four characters, so the
        /// key length has to be a multiple of four.
        /// </summary>
        public string getChave_Acesso_Formatada
        {
            get
            {
                if (string.IsNullOrEmpty(this.Chave_Acesso) || !(this.Chave_Acesso.Length > 43))
                    return string.Empty;
                else
                {
                    Byte cont;
                    String chaveFormatada = null;
                    chaveFormatada = string.Empty;
                    for (cont = 0; cont < this.Chave_Acesso.Length; cont = Convert.ToByte(cont + 4))
                    {
                        // Each block is prefixed with a space, and the Trim below removes the
                        // leading one.
                        chaveFormatada = chaveFormatada + " " + this.Chave_Acesso.Substring(cont, 4);
                    }
                    string saida = chaveFormatada.Trim();
                    return saida;
                }
            }
        }

        /// <summary>
        /// Same block formatting as getChave_Acesso_Formatada, applied to ChaveAcessoCancelamento.
        /// </summary>
        public string getChave_Acesso_CancelamentoFormatada
        {
            get
            {
                if (string.IsNullOrEmpty(this.ChaveAcessoCancelamento) || !(this.ChaveAcessoCancelamento.Length > 43))
                    return string.Empty;
                else
                {
                    Byte cont;
                    String chaveFormatada = null;
                    chaveFormatada = string.Empty;
                    for (cont = 0; cont < this.ChaveAcessoCancelamento.Length; cont = Convert.ToByte(cont + 4))
                    {
                        chaveFormatada = chaveFormatada + " " + this.ChaveAcessoCancelamento.Substring(cont, 4);
                    }
                    string saida = chaveFormatada.Trim();
                    return saida;
                }
            }
        }

        /// <summary>
        /// Falls back to Data_Emissao while no authorization protocol is stored.
        /// </summary>
        public DateTime getDataAutorizacaoForPrintNfce
        {
            get { return Protocolo_Autorizacao.isEmpty() ? Data_Emissao : Data_Autorizacao; }
        }

        /// <summary>
        /// CF-e returns XML_Autorizacao as stored, and NFS-e returns XML_Documento as stored. Other
        /// models get XML_Documento followed by XML_Autorizacao, wrapped in a root element with
        /// namespace and version. For those models, if both fragments are empty nothing is written
        /// and the result is an empty string.
        /// </summary>
        public string getXML_Full
        {
            get
            {
                string saida = string.Empty;

                using (System.IO.TextWriter sw = new Utf8StringWriter())
                {
                    using (XmlTextWriter xtw = new XmlTextWriter(sw))
                    {
                        // WriteRaw copies the text without escaping or checking, so the stored
                        // fragments have to be well-formed XML for the result to be valid.
                        if (this.Modelo.Equals(MODELO.CFe.toInt()))
                            xtw.WriteRaw(XML_Autorizacao);
                        else if (this.Modelo.Equals(MODELO.NFSe.toInt()))
                            xtw.WriteRaw(XML_Documento);
                        else if (
                            (this.XML_Documento + this.XML_Autorizacao).isNotEmpty()
                        )
                        {
                            xtw.WriteStartDocument();
                            // MDF-e gets mdfeProc with versao 3.00; NF-e, NFC-e and any other
                            // model that reaches here get nfeProc with versao 4.00.
                            if (this.Modelo == EnumExtension.toInt(MODELO.MDFE))
                            {
                                xtw.WriteStartElement("mdfeProc");
                                // Writing xmlns as an attribute declares the root element's
                                // default namespace.
                                xtw.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/mdfe");
                                xtw.WriteAttributeString("versao", "3.00");
                            }
                            else
                            {
                                xtw.WriteStartElement("nfeProc");
                                xtw.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                                xtw.WriteAttributeString("versao", "4.00");
                            }
                            xtw.WriteRaw(this.XML_Documento + this.XML_Autorizacao);
                            xtw.WriteEndElement();
                            xtw.WriteEndDocument();
                        }
                        // Closing the XmlTextWriter flushes its output into the string writer
                        // before ToString reads it.
                        xtw.Close();
                    }
                    saida = sw.ToString();
                }
                return saida;
            }
        }
        /// <summary>
        /// CF-e returns XML_Retorno_Canc alone. MDF-e wraps XML_Canc and XML_Retorno_Canc in
        /// procEventoMDFe version 3.00, and every other model, NFS-e included, wraps them in
        /// procEventoNFe version 2.00. Unlike getXML_Full, the wrapper is written even when both
        /// fragments are empty.
        /// </summary>
        public string getXML_Full_Canc
        {
            get
            {
                string saida = string.Empty;
                using (System.IO.TextWriter sw = new Utf8StringWriter())
                {
                    using (XmlTextWriter xtw = new XmlTextWriter(sw))
                    {
                        if (!this.Modelo.Equals(MODELO.CFe.toInt()))
                        {
                            xtw.WriteStartDocument();
                            if (this.Modelo == EnumExtension.toInt(MODELO.MDFE))
                            {
                                xtw.WriteStartElement("procEventoMDFe");
                                xtw.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/mdfe");
                                xtw.WriteAttributeString("versao", "3.00");
                            }
                            else if (!this.Modelo.Equals(MODELO.CFe.toInt()))
                            {
                                xtw.WriteStartElement("procEventoNFe");
                                xtw.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                                xtw.WriteAttributeString("versao", "2.00");
                            }
                            xtw.WriteRaw(this.XML_Canc + this.XML_Retorno_Canc);
                            xtw.WriteEndElement();
                            xtw.WriteEndDocument();
                        }
                        else
                        {
                            xtw.WriteRaw(this.XML_Retorno_Canc);
                        }
                        xtw.Close();
                    }
                    saida = sw.ToString();
                }
                return saida;
            }
        }

        /// <summary>
        /// True only for an NF-e when the logged-in branch has ModoEnvioNfe set to ASSINCRONA, or
        /// for an MDF-e when ModoEnvioMdfe is set likewise; false for every other model. It reads
        /// Login.get.Filial, not the Filial number stored on this record.
        /// </summary>
        public Boolean isAssincrona
        {
            get
            {
                return ((this.Modelo.Equals(MODELO.NFe.toInt())
                        && Login.get.Filial.ModoEnvioNfe.Equals(EnumExtension.toInt(MODO_DE_ENVIO.ASSINCRONA)))
                    || (this.Modelo.Equals(MODELO.MDFE.toInt())
                        && Login.get.Filial.ModoEnvioMdfe.Equals(EnumExtension.toInt(MODO_DE_ENVIO.ASSINCRONA))));
            }
        }

        /// <summary>
        /// Verifica se está autorizado o documento.
        /// </summary>
        /// <returns>true, se NFe_situacao =  AUTORIZADA</returns>
        public Boolean isAutorizada()
        {
            // Because this goes through NFe_Situacao, a cancelled record is not authorized even
            // with status 100, whereas isEmissaoAutorizada checks only the code.
            return (this.NFe_Situacao.Equals(SITUACAO.AUTORIZADA.toStringDescription()));
        }

        /// <summary>
        /// These lists are static and publicly writable, so any change made to them affects the
        /// checks of every record.
        /// </summary>
        public static List<int> listStatusSemAutorizacao = new List<int>() { 0, 2, 4, 5, 6 };
        /// <summary>
        /// isPendenteMultiNF uses this list; it mixes the CF-e code 6000 with 100 and 150.
        /// </summary>
        public static List<int> listStatusAutorizada = new List<int>() { 100, 150, 6000 };
        /// <summary>
        /// isDenegada uses this list together with a text check on Descricao_Status.
        /// </summary>
        public static List<int> listStatusDenegada = new List<int>() { 301, 302, 303 };
        public bool isNotAutorizada()
        {
            return !isAutorizada();
        }

        /// <summary>
        /// Se o movimento estiver cancelado.
        /// </summary>
        public Boolean isCancelada()
        {
            return (this.NFe_Situacao.Equals(SITUACAO.CANCELADA.toStringDescription()));
        }

        public bool isNotCancelada()
        {
            return !isCancelada();
        }
        /// <summary>
        /// Tests Codigo_Status directly against fixed codes (206, 256, 662, 563) and ignores the
        /// Inutilizada flag, so its answer can differ from isInutilizada.
        /// </summary>
        public bool isStatusInutilizado()
        {
            return this.Codigo_Status.Equals(206)
                || this.Codigo_Status.Equals(206)
                 || this.Codigo_Status.Equals(256)
                 || this.Codigo_Status.Equals(662)
                 || this.Codigo_Status.Equals(563);

        }
        public Boolean isPendente()
        {
            return this.NFe_Situacao.Equals(SITUACAO.PENDENTE.toStringDescription());
        }
        /// <summary>
        /// True when NFe_Situacao matched nothing, which getNFe_Situacao shows as "Não enviada". An
        /// NFS-e never gives true, because its branch always returns a letter.
        /// </summary>
        public Boolean isNothing()
        {
            return (this.NFe_Situacao.isEmpty());
        }
        public Boolean isContingencia()
        {
            return this.NFe_Situacao.Equals(SITUACAO.CONTINGENCIA.toStringDescription());
        }

        public Boolean isNotContigencia()
        {
            return !isContingencia();
        }

        /// <summary>
        /// Needs both a code from listStatusDenegada and the word "Denegado" in Descricao_Status,
        /// and the Contains check is case-sensitive. NFe_Situacao consults it only after the
        /// cancelled, inutilized, closed, authorized and contingency checks.
        /// </summary>
        public Boolean isDenegada()
        {
            return Movimento_NFe.listStatusDenegada.Contains(this.Codigo_Status)
                && Descricao_Status.Contains("Denegado");
        }

        /// <summary>
        /// Se o movimento estiver inutilizado.
        /// </summary>
        public Boolean isInutilizada()
        {
            return (this.NFe_Situacao.Equals(SITUACAO.INUTILIZADA.toStringDescription()));
        }

        /// <summary>
        /// A record with a non-empty Ide, PendenteMultiNf still true and Codigo_Status 0 is
        /// pending, while status 100, 150 or 6000 makes this false. It does not consult
        /// NFe_Situacao, so a cancelled record can still count as pending.
        /// </summary>
        public Boolean isPendenteMultiNF()
        {
            return Ide.isNotEmpty()
                && PendenteMultiNf
                && !Movimento_NFe.listStatusAutorizada.Contains(Codigo_Status);
        }

        /// <summary>
        /// Retorna a chave de acesso onde depende do modelo do documento, 
        /// se for nfse, o valor retorna é o codigo de verificação.
        /// </summary>
        public string getChaveAcesso
        {
            get
            {
                if (Modelo.Equals(MODELO.NFSe.toInt()))
                    return this.Protocolo_Autorizacao;
                else
                    return this.Chave_Acesso;
            }
        }

        /// <summary>
        /// Lista de IBGEs das cidades que é possível cancelar o NFSE.
        /// </summary>
        public static List<int> CidadesAutorizadasCancelarNfse
        {
            // Builds a new empty list on every read, so it contains no IBGE code, and anything a
            // caller adds is gone on the next read.
            get { return new List<int>() { }; }
        }

        /// <summary>
        /// Under TIPO_EMISSAO's numbering SVCAN is 6; the checks below use SVCRS 7, FSDA 5 and
        /// offline 9.
        /// </summary>
        public Boolean isTipoEmissaoSVCAN
        {
            get { return EnumExtension.toInt(TIPO_EMISSAO.ContingenciaSVCAN).Equals(this.Tipo_Emissao); }
        }
        public Boolean isTipoEmissaoSVCRS
        {
            get { return EnumExtension.toInt(TIPO_EMISSAO.ContingenciaSVCRS).Equals(this.Tipo_Emissao); }
        }
        public Boolean isTipoEmissaoFSDA
        {
            get { return EnumExtension.toInt(TIPO_EMISSAO.ContingenciaFSDA).Equals(this.Tipo_Emissao); }
        }
        public Boolean isTipoContingenciaOffline
        {
            get { return EnumExtension.toInt(TIPO_EMISSAO.ContingenciaOffLine).Equals(this.Tipo_Emissao); }
        }
        /// <summary>
        /// True for either virtual contingency, 6 or 7; the other contingency types, FSDA and
        /// offline included, give false.
        /// </summary>
        public Boolean isSVCAnOuSVCRs
        {
            get { return isTipoEmissaoSVCAN || isTipoEmissaoSVCRS; }
        }

        /// <summary>
        /// Formats the entry time with toStringDateTimeOrEmpty and joins it to the same
        /// justification text as getMotivoContingencia; the result ends with a trailing " -".
        /// </summary>
        public static string getMotivoContingenciaInformacaoesComplementares(DateTime dateTime) =>
            "Data e Hora de Entrada em Contingência: " + dateTime.toStringDateTimeOrEmpty() + " - Justificativa de Entrada em Contingência: Problemas tecnicos no contribuinte -";

        /// <summary>
        /// Returns a new array on each call, so callers may change it without affecting later
        /// calls. It holds the three RetornoRecepcaoEventoEnumerator codes that this class treats
        /// as cancellation results for NF-e and CF-e.
        /// </summary>
        public static int[] getRetornosCancelamentoNfeCfe() =>
            new int[] {
                RetornoRecepcaoEventoEnumerator.EventoRegistradoVinculadoNfe.toInt(),
                RetornoRecepcaoEventoEnumerator.CancelamentoForaPrazo.toInt(),
                RetornoRecepcaoEventoEnumerator.SatCancelado.toInt()
            };
        public bool isImpresso() => ImpressoData.isNotDefaultDate();
        public bool isNotImpresso() => !isImpresso();
        /// <summary>
        /// Checks Codigo_Status alone against the two authorization codes, ignoring the cancelled
        /// flag and the model, unlike isAutorizada.
        /// </summary>
        public bool isEmissaoAutorizada() => Codigo_Status.Equals(RetornoRecepcaoEventoEnumerator.AutorizadoParaUso.toInt()) || Codigo_Status.Equals(RetornoRecepcaoEventoEnumerator.AutorizadoParaUsoPoremForaDoPrazo.toInt());
        /// <summary>
        /// Like isEmissaoAutorizada, this reads only Codigo_Status and matches either of the two
        /// duplicity return codes.
        /// </summary>
        public bool isEmissaoComDuplicidade() => Codigo_Status.Equals(RetornoRecepcaoEventoEnumerator.DuplicidadeNfe.toInt()) || Codigo_Status.Equals(RetornoRecepcaoEventoEnumerator.DuplicidadeNfeComDiferencaChaveDeAcesso.toInt());
    }
}
