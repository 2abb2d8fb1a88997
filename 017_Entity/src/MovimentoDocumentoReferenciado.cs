using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A fiscal document that an invoice refers to (an access key, or the data of a paper, rural producer or ECF document).
    /// </summary>
    [Serializable]
    public class MovimentoDocumentoReferenciado
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Movimento__Ide { get; set; }
        public int Tipo { get; set; }
        public string ChaveAcesso { get; set; }
        public string UF { get; set; }
        public string AnoMes { get; set; }
        public string CNPJ { get; set; }
        public string Inscricao { get; set; }
        public string Modelo { get; set; }
        public int Serie { get; set; }
        public int Numero { get; set; }
        public decimal FunRural { get; set; }
        public int OrdemECF { get; set; }
        public int COO { get; set; }
        public Guid TokenBridge { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        /// <summary>
        /// "CPF:" or "CNPJ:" (by the number of digits) followed by the number.
        /// </summary>
        public string getDescricaoCpfCnpj() => (CNPJ.removeCaracteresEspeciais().Length.Equals(11) ? "CPF:" : "CNPJ:") + CNPJ;

        /// <summary>
        /// The kind of document referred to (Tipo). An access key (NF-e/NFC-e) is the default, as
        /// a new row's Tipo of 0; the other kinds are identified by their printed data.
        /// </summary>
        public enum TIPO_MODELO_REFERENCIADO
        {
            [System.ComponentModel.Description("NF-e / NFC-e (chave de acesso)")]
            NFE = 0,
            [System.ComponentModel.Description("Nota fiscal modelo 1/1A")]
            MODELO_1_1A = 1,
            [System.ComponentModel.Description("Nota fiscal de produtor rural")]
            PRODUTOR_RURAL = 2,
            [System.ComponentModel.Description("Cupom fiscal (ECF)")]
            CUPOM_FISCAL = 3,
            [System.ComponentModel.Description("CT-e (chave de acesso)")]
            CTE = 4,
        }

        public bool isModelo1A() => Tipo.Equals(TIPO_MODELO_REFERENCIADO.MODELO_1_1A.toInt());
        public bool isNotaRural() => Tipo.Equals(TIPO_MODELO_REFERENCIADO.PRODUTOR_RURAL.toInt());
        public bool isCupomFiscal() => Tipo.Equals(TIPO_MODELO_REFERENCIADO.CUPOM_FISCAL.toInt());
        /// <summary>A CT-e by its kind, or an access key whose model (positions 21-22) is 57.</summary>
        public bool isCTe() => Tipo.Equals(TIPO_MODELO_REFERENCIADO.CTE.toInt())
            || (Tipo.Equals(TIPO_MODELO_REFERENCIADO.NFE.toInt()) && ChaveAcesso != null && ChaveAcesso.Length.Equals(44) && ChaveAcesso.Substring(20, 2).Equals("57"));

        /// <summary>The CPF/CNPJ digits only.</summary>
        public string getFormatCNPJ() => CNPJ.removeCaracteresEspeciais();
        /// <summary>The XML tag of the issuer's document: CPF for 11 digits, else CNPJ.</summary>
        public string getTagCpfCnpjXML() => getFormatCNPJ().Length.Equals(11) ? "CPF" : "CNPJ";
        /// <summary>The state registration digits, or ISENTO as written.</summary>
        public string getFormatInscricaoEstadual() => Inscricao.Trim().ToUpper().Equals("ISENTO") ? "ISENTO" : Inscricao.removeCaracteresEspeciais();

        public MovimentoDocumentoReferenciado()
        {
            Ide = Guid.Empty;
            Id = 0;
            Movimento__Ide = Guid.Empty;
            Tipo = 0;
            ChaveAcesso = string.Empty;
            UF = string.Empty;
            AnoMes = string.Empty;
            CNPJ = string.Empty;
            Inscricao = string.Empty;
            Modelo = string.Empty;
            Serie = 0;
            Numero = 0;
            FunRural = 0;
            OrdemECF = 0;
            COO = 0;
            TokenBridge = Guid.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }
    }
}
