/*
 * Loads and saves the four order-checking settings as key/value Configuracao rows under the
 * config's TELA. get matches each setting by the key Tool.GETNAME builds from the member
 * expression and converts the stored text back to a number. saveTransaction checks the write
 * permission, then writes all four rows for the logged-in filial inside one database transaction,
 * rolling back on any failure.
 */
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class ConferenciaPedidoConfigBLL
    {

        public static ConferenciaPedidoConfig get()
        {
            var config = new ConferenciaPedidoConfig();
            List<Configuracao> configs = ConfiguracaoBLL.listByTela(config.TELA);

            // When no row has the key, FirstOrDefault yields null, and the ?? substitutes an empty
            // Configuracao. The conversion then runs on that object's default Valor instead of
            // dereferencing null. The same fallback applies to the three margins below.
            config.TipoCalculoImposto = (configs.FirstOrDefault(i => i.Config.Equals(Tool.GETNAME<int>(j => config.TipoCalculoImposto))) ?? new Configuracao()).Valor.toInt();
            // The margins are parsed with toDecimal from text that saveTransaction wrote with
            // decimal.ToString(), so both sides depend on the current culture agreeing.
            config.MargemQtdeDif = (configs.FirstOrDefault(i => i.Config.Equals(Tool.GETNAME<decimal>(j => config.MargemQtdeDif))) ?? new Configuracao()).Valor.toDecimal();
            config.MargemValorDif = (configs.FirstOrDefault(i => i.Config.Equals(Tool.GETNAME<decimal>(j => config.MargemValorDif))) ?? new Configuracao()).Valor.toDecimal();
            config.MargemFracionadoDif = (configs.FirstOrDefault(i => i.Config.Equals(Tool.GETNAME<decimal>(j => config.MargemFracionadoDif))) ?? new Configuracao()).Valor.toDecimal();

            return config;
        }

        public static void saveTransaction(ConferenciaPedidoConfig obj)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.SalvarConfiguracaoPadraoConferenciaPedido, TipoPermissionEnumerator.Gravar);

                // All four saves share this transaction: either every row is committed or, on any
                // exception, Rollback runs and the original exception is rethrown with its stack
                // trace.
                DbHelper.instance.BeginTransaction();
                // Every row is tagged with the filial of the logged-in user rather than a filial
                // carried by obj.
                var config = new Configuracao()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = Tool.GETNAME<int>(x => obj.TipoCalculoImposto),
                    Valor = obj.TipoCalculoImposto.ToString(),
                };
                ConfiguracaoBLL.save(config, true);

                config = new Configuracao()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = Tool.GETNAME<decimal>(x => obj.MargemQtdeDif),
                    Valor = obj.MargemQtdeDif.ToString(),
                };
                ConfiguracaoBLL.save(config, true);

                config = new Configuracao()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = Tool.GETNAME<decimal>(x => obj.MargemValorDif),
                    Valor = obj.MargemValorDif.ToString(),
                };
                ConfiguracaoBLL.save(config, true);

                config = new Configuracao()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = Tool.GETNAME<decimal>(x => obj.MargemFracionadoDif),
                    Valor = obj.MargemFracionadoDif.ToString(),
                };
                ConfiguracaoBLL.save(config, true);

                // Commit comes only after the fourth save, so a failure in any earlier save never
                // leaves part of the set committed through this path.
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }

        }
    }
}
