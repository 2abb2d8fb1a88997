/*
 * Holds the XML export settings: a default path that starts empty, and a report date type that
 * starts at Movimento_NFe.TIPO_DATA_RELATORIO.DATA_AUTORIZACAO.
 */
using System;
using Util.Extensions;

namespace Entity.Configs
{
    public class NFe_ExportXML_Config
    {
        public string CaminhoPadrao { get; set; }
        public int TipoRelatorioData { get; set; }

        public String TELA = "NFE_EXPORTXML";
        public NFe_ExportXML_Config()
        {
            CaminhoPadrao = string.Empty;
            TipoRelatorioData = Movimento_NFe.TIPO_DATA_RELATORIO.DATA_AUTORIZACAO.toInt();
        }
    }
}
