/*
 * Loads and saves the ExibirSituacaoENumeroOS flag of SaidasViewConfig. saveTransaction checks the
 * Gravar permission, then writes the row and a log entry inside one transaction.
 */
using Entity;
using Entity.Configs;
using System.Linq;
using Util;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DALCore.Databases;
using System;
using Util.Extensions;

namespace BLL.Configs
{
    public class SaidasViewConfigBLL
    {
        /// <summary>
        /// Obter as configurações
        /// </summary>
        /// <returns></returns>
        public static SaidasViewConfig get()
        {
            SaidasViewConfig obj = new SaidasViewConfig();
            var lstConfiguracoes = ConfiguracaoBLL.listByTela(obj.TELA);
            // Where picks rows with the flag's key and FirstOrDefault takes the first of them.
            // With none, a new empty Configuracao avoids a null dereference, and the flag comes
            // from its default Valor.
            obj.ExibirSituacaoENumeroOS = (lstConfiguracoes.Where(i => i.Config.Equals(Tool.GETNAME<bool>(j => obj.ExibirSituacaoENumeroOS))).FirstOrDefault() ?? new Configuracao()).Valor.toBool();
            return obj;
        }

        /// <summary>
        /// Salvar as configurações
        /// </summary>
        /// <param name="obj"></param>
        public static void saveTransaction(SaidasViewConfig obj)
        {
            // The permission check sits before the try, so a refusal throws before any transaction
            // starts and never reaches Rollback.
            PermissionValidatorBLL.valPermissao(Tela.SaidasViewConfig, TipoPermissionEnumerator.Gravar);
            try
            {
                DbHelper.instance.BeginTransaction();
                Configuracao config = new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = Tool.GETNAME<bool>(x => obj.ExibirSituacaoENumeroOS),
                    Valor = obj.ExibirSituacaoENumeroOS.ToString()
                };
                ConfiguracaoBLL.save(config, true);
                // The log is written before Commit, so a failure while logging also rolls back the
                // configuration row.
                LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.SaidasViewConfig.logGravou(nameof(SaidasViewConfig)), Tela.SaidasViewConfig);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
