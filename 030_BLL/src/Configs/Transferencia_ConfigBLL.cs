/*
 * Loads and stores the transfer screen's settings as name/value rows under the screen's TELA
 * value. get turns each stored row into a config property by matching the row name to a property
 * name, parsing four booleans and one Guid. save writes one row per property for the logged-in
 * branch, five in all.
 */
using Entity;
using Entity.Configs;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class Transferencia_ConfigBLL
    {
        public static Transferencia_Config get()
        {
            Transferencia_Config pi = new Transferencia_Config();
            List<Configuracao> list = ConfiguracaoBLL.listByTela(pi.TELA);
            list.ForEach(i =>
            {
                // Rows with unknown names are ignored, and a property with no row keeps the
                // Transferencia_Config default.
                if (i.Config.Equals(Tool.GETNAME(() => pi.Produto_Sem_Estoque)))
                    pi.Produto_Sem_Estoque = i.Valor.toBool();
                else if (i.Config.Equals(Tool.GETNAME(() => pi.Transferencia_Com_Preco)))
                    pi.Transferencia_Com_Preco = i.Valor.toBool();
                else if (i.Config.Equals(Tool.GETNAME(() => pi.Mostrar_Tabela_Custo)))
                    pi.Mostrar_Tabela_Custo = i.Valor.toBool();
                else if (i.Config.Equals(Tool.GETNAME(() => pi.QtdeManual)))
                    pi.QtdeManual = i.Valor.toBool();
                else if (i.Config.Equals("TabelaPreco__Ide"))
                    pi.TabelaPreco__Ide = i.Valor.toGuid();
            });

            return pi;
        }

        public static void save(Transferencia_Config obj)
        {
            // Each setting is saved by its own ConfiguracaoBLL.save call with no transaction, in
            // the order the properties are listed.
            Configuracao config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME(() => obj.Produto_Sem_Estoque);
            // Booleans are written with bool.ToString, which gives True or False, and get passes
            // that text to toBool.
            config.Valor = obj.Produto_Sem_Estoque.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME(() => obj.Transferencia_Com_Preco);
            config.Valor = obj.Transferencia_Com_Preco.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME(() => obj.Mostrar_Tabela_Custo);
            config.Valor = obj.Mostrar_Tabela_Custo.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME(() => obj.QtdeManual);
            config.Valor = obj.QtdeManual.ToString();
            ConfiguracaoBLL.save(config);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            // The price table id is stored under a literal name rather than a GETNAME lookup, and
            // that name must match the literal that get compares against.
            config.Config = "TabelaPreco__Ide";
            config.Valor = obj.TabelaPreco__Ide.ToString();
            ConfiguracaoBLL.save(config);
        }
    }
}
