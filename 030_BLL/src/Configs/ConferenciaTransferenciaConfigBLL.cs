/*
 * Stores and loads the two transfer-checking error margins as key/value Configuracao rows under
 * the config's Tela. Saving checks the write permission and writes both rows for the logged-in
 * filial in one transaction. Reading matches each row by the key Tool.GETNAME builds and parses
 * its text as decimal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class ConferenciaTransferenciaConfigBLL
    {
        public static void saveTransaction(ConferenciaTransferenciaConfig obj)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.SalvarConfiguracaoPadraoConferenciaTransferencia, 
                    Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                // Both margin rows are written between BeginTransaction and Commit, so the catch
                // block rolls back a failure in either one and rethrows it unchanged.
                DbHelper.instance.BeginTransaction();

                var config = new Configuracao()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.Tela,
                    Config = Tool.GETNAME<decimal>(x => obj.MargemErroFracionado),
                    Valor = obj.MargemErroFracionado.ToString(),
                };
                ConfiguracaoBLL.save(config, true);

                config = new Configuracao()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.Tela,
                    Config = Tool.GETNAME<decimal>(x => obj.MargemErroQuantidade),
                    Valor = obj.MargemErroQuantidade.ToString(),
                };
                ConfiguracaoBLL.save(config, true);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static ConferenciaTransferenciaConfig get()
        {
            var config = new ConferenciaTransferenciaConfig();
            List<Configuracao> configs = ConfiguracaoBLL.listByTela(config.Tela);

            // A missing row falls back to an empty Configuracao, so the margin is parsed from its
            // default Valor rather than causing a null dereference.
            config.MargemErroQuantidade = (configs.FirstOrDefault(i => i.Config.Equals(Tool.GETNAME<decimal>(j => config.MargemErroQuantidade))) ?? new Configuracao()).Valor.toDecimal();
            config.MargemErroFracionado = (configs.FirstOrDefault(i => i.Config.Equals(Tool.GETNAME<decimal>(j => config.MargemErroFracionado))) ?? new Configuracao()).Valor.toDecimal();

            return config;
        }
    }
}
