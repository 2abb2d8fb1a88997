/*
 * Data holder for a GTIN lookup response, with a status code, version, reason, response date,
 * product name, NCM and CEST code. It has no table mapping attributes. The constructor sets every
 * string to empty rather than null and the date to the shared default.
 */
namespace Entity {
    using System;
    using System.Data.Linq.Mapping;
    using Util;

    using Util.Extensions;

    public class DadosProdutoGtin {
        public DadosProdutoGtin() {
            this.CodigoStatus = 0;
            this.Versao = 0;
            this.VersaoAplicativo = string.Empty;
            this.Motivo = string.Empty;
            this.DataRespota = Tool.getDefaultDateTime();
            this.Gtin = string.Empty;
            this.TipoGtin = string.Empty;
            this.NomeProduto = string.Empty;
            this.Ncm = string.Empty;
            this.CestCodigo = string.Empty;
        }

        public int CodigoStatus { get; set; }

        public int Versao { get; set; }

        public string VersaoAplicativo { get; set; }

        public string Motivo { get; set; }

        public DateTime DataRespota { get; set; }

        public string Gtin { get; set; }

        public string TipoGtin { get; set; }

        public string NomeProduto { get; set; }

        public string Ncm { get; set; }

        public string CestCodigo { get; set; }
    }
}
