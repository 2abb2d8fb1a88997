/*
 * Holds a default report Guid, six price table Guids and the last chosen print order, stored as an
 * integer.
 */
using System;
using Util.Extensions;

namespace Entity.Configs
{
    public class Etiqueta_Report_Config
    {
        public Guid DefaultReport { get; set; }
        public Guid TabelaPreco1 { get; set; }
        public Guid TabelaPreco2 { get; set; }
        public Guid TabelaPreco3 { get; set; }
        public Guid TabelaPreco4 { get; set; }
        public Guid TabelaPreco5 { get; set; }
        public Guid TabelaPreco6 { get; set; }

        public int LastSelectedOrdemImpressao { get; set; }

        public Etiqueta_Report_Config()
        {
            this.TabelaPreco6 = this.TabelaPreco5 = this.TabelaPreco4 = this.TabelaPreco3 = this.TabelaPreco2 = this.TabelaPreco1 = this.DefaultReport = Guid.Empty;
            // Stores the enum's integer through toInt, so the print order starts at the Codigo
            // ordering.
            this.LastSelectedOrdemImpressao = Enumerators.OrdemImpressaoEtiqueta.Codigo.toInt();
        }
        /// <summary>
        /// TELA is static here, unlike the instance TELA fields of the other configs, so it is read
        /// on the type.
        /// </summary>
        public static string TELA = "ETIQUETA_REPORT_CONFIG";
    }
}
