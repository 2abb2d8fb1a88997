/*
 * Stores six price-table ides for the price-adjustment screen as six Configuracao rows. The rows
 * are keyed by the names Tool.GETNAME yields for Tabela1 through Tabela6 and hold the Guid in
 * string form. get scans the screen's rows and parses each matched value with Guid.Parse, while
 * save writes all six rows stamped with the logged-in branch code.
 */
using System;
using System.Collections.Generic;
using Util;

namespace BLL.Configs
{
    public class ReajustePrecoConfigBLL
    {
        /// <summary>
        /// A table with no stored row keeps its ReajustePrecoConfig default. Guid.Parse throws
        /// FormatException for a value that is not a valid Guid, such as an empty string, so a
        /// malformed row makes get fail rather than skip that table.
        /// </summary>
        public static Entity.Configs.ReajustePrecoConfig get()
        {
            Entity.Configs.ReajustePrecoConfig obj = new Entity.Configs.ReajustePrecoConfig();
            List<Entity.Configuracao> configs = ConfiguracaoBLL.listByTela(obj.TELA);
            foreach (Entity.Configuracao item in configs)
            {
                // Each key must equal the name save writes for the same property, or the stored
                // ide is silently ignored.
                if (item.Config.Equals(Tool.GETNAME((Guid x) => obj.Tabela1)))
                    obj.Tabela1 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Tool.GETNAME((Guid x) => obj.Tabela2)))
                    obj.Tabela2 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Tool.GETNAME((Guid x) => obj.Tabela3)))
                    obj.Tabela3 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Tool.GETNAME((Guid x) => obj.Tabela4)))
                    obj.Tabela4 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Tool.GETNAME((Guid x) => obj.Tabela5)))
                    obj.Tabela5 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Tool.GETNAME((Guid x) => obj.Tabela6)))
                    obj.Tabela6 = Guid.Parse(item.Valor);
            }
            return obj;
        }
        /// <summary>
        /// Writes all six values every time, including tables left unset, as separate saves with no
        /// transaction opened here. Each Guid's ToString output is what Guid.Parse in get reads
        /// back.
        /// </summary>
        public static void save(Entity.Configs.ReajustePrecoConfig obj)
        {
            Entity.Configuracao config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((Guid x) => obj.Tabela1);
            config.Valor = obj.Tabela1.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((Guid x) => obj.Tabela2);
            config.Valor = obj.Tabela2.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((Guid x) => obj.Tabela3);
            config.Valor = obj.Tabela3.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((Guid x) => obj.Tabela4);
            config.Valor = obj.Tabela4.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((Guid x) => obj.Tabela5);
            config.Valor = obj.Tabela5.ToString();
            ConfiguracaoBLL.save(config, true);
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME((Guid x) => obj.Tabela6);
            config.Valor = obj.Tabela6.ToString();
            ConfiguracaoBLL.save(config, true);
        }
    }
}
