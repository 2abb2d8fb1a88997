/*
 * Loads and stores the XML export screen's settings as name/value rows keyed by the screen's TELA
 * value. get walks the stored rows for that screen and fills a new config object by matching each
 * row's Config against a property name. save writes one row per property for the logged-in branch.
 */
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class NFe_ExportXML_ConfigBLL
    {
        public static NFe_ExportXML_Config get()
        {
            NFe_ExportXML_Config obj = new NFe_ExportXML_Config();
            List<Configuracao> list = ConfiguracaoBLL.listByTela(obj.TELA);
            foreach (var item in list)
            {
                // Row names are compared with Equals, so a match must be exact and case-sensitive.
                if (item.Config.Equals(Tool.GETNAME(() => obj.CaminhoPadrao)))
                {
                    if (string.IsNullOrEmpty(item.Valor))
                    {
                        var caminho = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        // The folder name is xml followed by the current four-digit year and
                        // two-digit month, ending with a backslash.
                        item.Valor = caminho + @"\xml" + DateTime.Now.ToString("yyyyMM") + @"\";
                    }
                    // The fallback path is assigned to the row as well as the object, so the
                    // returned config never carries an empty path.
                    obj.CaminhoPadrao = item.Valor;
                }
                else if (item.Config.Equals(Tool.GETNAME(() => obj.TipoRelatorioData)))
                    obj.TipoRelatorioData = int.Parse(item.Valor);
            }

            return obj;
        }

        public static void save(NFe_ExportXML_Config obj)
        {
            Configuracao config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME(() => obj.CaminhoPadrao);
            config.Valor = obj.CaminhoPadrao.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME(() => obj.TipoRelatorioData);
            config.Valor = obj.TipoRelatorioData.ToString();
            ConfiguracaoBLL.save(config);
        }
    }
}
