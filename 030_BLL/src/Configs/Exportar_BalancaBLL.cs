/*
 * Loads and stores the scale-export settings for the logged-in branch as name/value rows through
 * ConfiguracaoBLL, filed under the entity's TELA value. get starts from a fresh entity, so any key
 * missing from the returned rows keeps the entity's own default, and it converts the numeric and
 * Guid keys from their stored text. save writes all six keys as separate rows, turning non-string
 * fields into text with ToString so get can parse them back.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace BLL.Configs
{
    public class Exportar_BalancaBLL
    {
        public static Entity.Configs.Exportar_Balanca get()
        {
            Entity.Configs.Exportar_Balanca config = new Entity.Configs.Exportar_Balanca();
            // Rows are fetched for the current login's branch code and this screen's TELA, so a
            // logged-in branch must already be set.
            List<Entity.Configuracao> configuracaos = ConfiguracaoBLL.listByTelaFilialPadrao(Entity.Login.get.Filial.Codigo, config.TELA);

            foreach (var item in configuracaos)
            {
                // Keys match by exact, case-sensitive equality; if two rows carry the same key,
                // the later row wins because each match overwrites the field.
                if (item.Config.Equals("UltimoCaminhoSalvo")) config.UltimoCaminhoSalvo = item.Valor;
                if (item.Config.Equals("TipoBalanca")) config.TipoBalanca = item.Valor;
                if (item.Config.Equals("LayoutFilizola")) config.LayoutFilizola = item.Valor.toInt();
                // Guid.Parse throws on stored text that is not a valid GUID, so one bad row makes
                // the whole get call fail instead of falling back.
                if (item.Config.Equals("TabelaPreco__Ide")) config.TabelaPreco__Ide = Guid.Parse(item.Valor);
                if (item.Config.Equals("Intervalo")) config.Intervalo = item.Valor.toInt();
                if (item.Config.Equals("LayoutToledo")) config.LayoutToledo = item.Valor.toInt();
            }

            return config;
        }

        public static void save(Entity.Configs.Exportar_Balanca obj)
        {
            // The round trip depends on each Config string here matching the literal that get
            // compares against; renaming one side alone silently drops that setting on load.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Config = "UltimoCaminhoSalvo",
                Tela = obj.TELA,
                Valor = obj.UltimoCaminhoSalvo
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Config = "TipoBalanca",
                Tela = obj.TELA,
                Valor = obj.TipoBalanca
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Config = "LayoutFilizola",
                Tela = obj.TELA,
                Valor = obj.LayoutFilizola.ToString()
            }, true);

            // The Guid is stored as its ToString text, which is the form Guid.Parse in get reads
            // back.
            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Config = "TabelaPreco__Ide",
                Tela = obj.TELA,
                Valor = obj.TabelaPreco__Ide.ToString()
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Config = "Intervalo",
                Tela = obj.TELA,
                Valor = obj.Intervalo.ToString()
            }, true);

            ConfiguracaoBLL.save(new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Config = "LayoutToledo",
                Tela = obj.TELA,
                Valor = obj.LayoutToledo.ToString()
            }, true);
        }
    }
}
