/*
 * Persists label report settings as rows under the static Etiqueta_Report_Config.TELA screen for
 * the logged-in branch: a default report id, six price table ids and the last selected print
 * order. save writes one row per setting, eight in all. get fetches rows through
 * listByTelaFilialPadrao with the logged-in branch code and maps each recognised key back. The
 * seven Guid settings are read with Guid.Parse, which throws on text that is not a Guid, while the
 * print order goes through toInt.
 */
using DALCore.Databases;
using System.Linq.Expressions;
using static Entity.Login;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using Entity.Configs;
using System;

namespace BLL.Configs
{
    public class Etiqueta_Report_ConfigBLL
    {
        #region save
        /// <summary>
        /// Rows are saved one call at a time, in the order the properties are listed, with no
        /// transaction opened here.
        /// </summary>
        public static void save(Entity.Configs.Etiqueta_Report_Config obj)
        {
            Entity.Configuracao config = new Entity.Configuracao();

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            // TELA is read from the type rather than from obj; it is the same value get passes
            // when reading.
            config.Tela = Etiqueta_Report_Config.TELA;
            config.Config = Util.Tool.GETNAME<Guid>(i => obj.DefaultReport);
            // Guid.ToString writes the hyphenated form that Guid.Parse in get accepts back.
            config.Valor = obj.DefaultReport.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = Etiqueta_Report_Config.TELA;
            config.Config = Util.Tool.GETNAME<Guid>(i => obj.TabelaPreco1);
            config.Valor = obj.TabelaPreco1.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = Etiqueta_Report_Config.TELA;
            config.Config = Util.Tool.GETNAME<Guid>(i => obj.TabelaPreco2);
            config.Valor = obj.TabelaPreco2.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = Etiqueta_Report_Config.TELA;
            config.Config = Util.Tool.GETNAME<Guid>(i => obj.TabelaPreco3);
            config.Valor = obj.TabelaPreco3.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = Etiqueta_Report_Config.TELA;
            config.Config = Util.Tool.GETNAME<Guid>(i => obj.TabelaPreco4);
            config.Valor = obj.TabelaPreco4.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = Etiqueta_Report_Config.TELA;
            config.Config = Util.Tool.GETNAME<Guid>(i => obj.TabelaPreco5);
            config.Valor = obj.TabelaPreco5.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = Etiqueta_Report_Config.TELA;
            config.Config = Util.Tool.GETNAME<Guid>(i => obj.TabelaPreco6);
            config.Valor = obj.TabelaPreco6.ToString();
            ConfiguracaoBLL.save(config);

            // This key is a literal rather than a GETNAME result, so get must compare against the
            // same text.
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = Entity.Login.get.Filial.Codigo, Tela = Etiqueta_Report_Config.TELA, Config = ("LastSelectedOrdemImpressao"), Valor = obj.LastSelectedOrdemImpressao.ToString()});
        }
        #endregion

        #region get
        public static Entity.Configs.Etiqueta_Report_Config get()
        {
            Entity.Configs.Etiqueta_Report_Config retorno = new Entity.Configs.Etiqueta_Report_Config();
            
            // The branch code is passed explicitly, here the logged-in branch's, which matches the
            // branch save writes under.
            var list = BLL.ConfiguracaoBLL.listByTelaFilialPadrao(Entity.Login.get.Filial.Codigo, Etiqueta_Report_Config.TELA);

            foreach (var item in list)
            {
                // A Valor that is null or not a Guid makes Guid.Parse throw, which ends get
                // instead of skipping the row.
                if (item.Config.Equals(Util.Tool.GETNAME<Guid>(x => retorno.DefaultReport))) retorno.DefaultReport = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Util.Tool.GETNAME<Guid>(x => retorno.TabelaPreco1))) retorno.TabelaPreco1 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Util.Tool.GETNAME<Guid>(x => retorno.TabelaPreco2))) retorno.TabelaPreco2 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Util.Tool.GETNAME<Guid>(x => retorno.TabelaPreco3))) retorno.TabelaPreco3 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Util.Tool.GETNAME<Guid>(x => retorno.TabelaPreco4))) retorno.TabelaPreco4 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Util.Tool.GETNAME<Guid>(x => retorno.TabelaPreco5))) retorno.TabelaPreco5 = Guid.Parse(item.Valor);
                else if (item.Config.Equals(Util.Tool.GETNAME<Guid>(x => retorno.TabelaPreco6))) retorno.TabelaPreco6 = Guid.Parse(item.Valor);
                else if (item.Config.Equals("LastSelectedOrdemImpressao")) retorno.LastSelectedOrdemImpressao = item.Valor.toInt();
            }

            // A property without a row keeps its constructor default, and for a duplicated key the
            // later row wins.
            return retorno;
        }
        #endregion
    }
}
