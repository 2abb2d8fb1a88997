/*
 * Stores the delivery monitor's interval in seconds and three on/off flags as configuration rows
 * for the logged-in branch. save writes four rows keyed by GETNAME on each property. get reads the
 * branch's rows through listByTelaFilialPadrao and converts them with toInt and toBool.
 */
using DALCore.Databases;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Entity.Login;
using System;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL.Configs
{
    public class MonitorDeliveryConfigBLL
    {
        #region save
        public static void save(Entity.Configs.MonitorDeliveryConfig obj)
        {
            Entity.Configuracao config = new Entity.Configuracao();

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<int>(x => obj.IntervaloSegundos);
            // The interval is stored as decimal text; for example, 30 becomes "30", which get
            // turns back into 30 with toInt.
            config.Valor = obj.IntervaloSegundos.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<bool>(x => obj.OcultarRecebiveis);
            // Flags are stored as "True" or "False" by bool.ToString and read back with toBool.
            config.Valor = obj.OcultarRecebiveis.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<bool>(x => obj.DesabilitarAvisoSonoro);
            config.Valor = obj.DesabilitarAvisoSonoro.ToString();
            ConfiguracaoBLL.save(config);

            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<bool>(x => obj.ConfirmarIntegracaoAutomatico);
            config.Valor = obj.ConfirmarIntegracaoAutomatico.ToString();
            ConfiguracaoBLL.save(config);
        }
        #endregion

        #region get
        public static Entity.Configs.MonitorDeliveryConfig get()
        {
            Entity.Configs.MonitorDeliveryConfig retorno = new Entity.Configs.MonitorDeliveryConfig();

            // get passes the logged-in branch code explicitly to listByTelaFilialPadrao, which is
            // the branch save stamps on each row.
            var list = BLL.ConfiguracaoBLL.listByTelaFilialPadrao(Entity.Login.get.Filial.Codigo, retorno.TELA);

            foreach (var item in list)
            {
                // These are separate ifs rather than else-if, so every row is tested against all
                // four keys. Since the four keys differ, at most one assignment fires per row.
                if (item.Config.Equals(Util.Tool.GETNAME<int>(x => retorno.IntervaloSegundos))) retorno.IntervaloSegundos = item.Valor.toInt();
                if (item.Config.Equals(Util.Tool.GETNAME<bool>(x => retorno.OcultarRecebiveis))) retorno.OcultarRecebiveis = item.Valor.toBool();
                if (item.Config.Equals(Util.Tool.GETNAME<bool>(x => retorno.DesabilitarAvisoSonoro))) retorno.DesabilitarAvisoSonoro = item.Valor.toBool();
                if (item.Config.Equals(Util.Tool.GETNAME<bool>(x => retorno.ConfirmarIntegracaoAutomatico))) retorno.ConfirmarIntegracaoAutomatico = item.Valor.toBool();
            }

            // A setting with no stored row keeps the default the constructor gave it.
            return retorno;
        }
        #endregion

    }
}
