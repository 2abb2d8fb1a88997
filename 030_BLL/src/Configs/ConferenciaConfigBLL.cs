/*
 * Reads and saves the QtdeManualEntrada flag of ConferenciaConfig as one row in the generic
 * configuration table, keyed by screen (TELA) and the property's name. get starts from a default
 * object and overwrites the flag from the stored rows. saveTransaction wraps the write in a
 * database transaction.
 */
using System.Linq;
using Entity.Configs;
using Util;
using Entity;
using Util.Extensions;
using System;
using DALCore.Databases;
using DevExpress.XtraPrinting.Native;

namespace BLL.Configs
{
    public class ConferenciaConfigBLL
    {
        /// <summary>
        /// Obter as configurações
        /// </summary>
        /// <returns></returns>
        public static ConferenciaConfig get()
        {
            ConferenciaConfig obj = new ConferenciaConfig();
            var lstConfiguracoes = ConfiguracaoBLL.listByTela(obj.TELA);
            // When no stored row matches, a new empty Configuracao is used instead of null, so the
            // chain does not dereference null and the flag comes from that object's default Valor.
            obj.QtdeManualEntrada = (lstConfiguracoes.FirstOrDefault(i => i.Config.Equals(Tool.GETNAME<bool>(j => obj.QtdeManualEntrada))) ?? new Configuracao()).Valor.toBool();
            return obj;
        }

        /// <summary>
        /// Salvar as configurações
        /// </summary>
        /// <param name="obj"></param>
        public static void saveTransaction(ConferenciaConfig obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                Configuracao config = new Configuracao
                {
                    Filial = Login.get.Filial.Codigo,
                    Tela = obj.TELA,
                    Config = Tool.GETNAME<bool>(x => obj.QtdeManualEntrada),
                    Valor = obj.QtdeManualEntrada.ToString()
                };
                ConfiguracaoBLL.save(config, true);

                DbHelper.instance.Commit();
            }
            catch
            {
                // Any failure rolls the transaction back and rethrows, so callers still see the
                // original exception.
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
