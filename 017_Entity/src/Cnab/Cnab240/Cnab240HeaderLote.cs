/*
 * Models the batch header record of a CNAB 240 file, joining control, service, company and
 * charge-control parts with free-text fields and a credit date. Every reference property starts as
 * a new object or empty string and the return code at zero, so a fresh instance can be filled
 * field by field.
 */
using System;
using Util;

namespace Entity.Cnab.Cnab240
{
    [Serializable]
    public class Cnab240HeaderLote
    {
        public Controle Controle { get; set; }
        public ServicoHeader Servico { get; set; }
        public string Cnab { get; set; }
        public Empresa Empresa { get; set; }
        public string Informacao1 { get; set; }
        public string Informacao2 { get; set; }
        public ControleCobranca ControleCobranca { get; set; }
        public DateTime DataCredito { get; set; }
        public string Cnab2 { get; set; }
        public Int32 CodOcorrenciaRetorno { get; set; }

        public Cnab240HeaderLote()
        {
            this.Controle = new Controle();
            this.Servico = new ServicoHeader();
            this.Cnab = string.Empty;
            this.Empresa = new Empresa();
            Informacao1 = String.Empty;
            Informacao2 = String.Empty;
            this.ControleCobranca = new ControleCobranca();
            // DataCredito starts at whatever Tool.getDefaultDateTime returns, the same start value
            // ControleCobranca gives its DataGravacao.
            DataCredito = Tool.getDefaultDateTime();
            Cnab2 = String.Empty;
            CodOcorrenciaRetorno = 0;
        }
    }
}
