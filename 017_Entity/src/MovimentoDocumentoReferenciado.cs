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
