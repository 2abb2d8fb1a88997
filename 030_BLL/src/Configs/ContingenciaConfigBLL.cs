/*
 * Loads and saves the UtilizarSerieFilialLogada flag of ContingenciaConfig as a per-screen
 * configuration row keyed by the property name. save writes the single row directly and opens no
 * transaction.
 */
using Entity;
using Entity.Configs;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class ContingenciaConfigBLL
    {
        /// <summary>
        /// Obter as configurações
        /// </summary>
        /// <returns></returns>
        public static ContingenciaConfig get()
        {
            ContingenciaConfig obj = new ContingenciaConfig(); //Inicia Default
            List<Configuracao> configuracoes = ConfiguracaoBLL.listByTela(obj.TELA);
            // Rows whose key is not UtilizarSerieFilialLogada are ignored. If several rows match,
            // the last one read wins. With no match, the constructor's default stays.
            foreach (Configuracao item in configuracoes)
            {
                if (item.Config.Equals(Tool.GETNAME<bool>(i => obj.UtilizarSerieFilialLogada)))
                    obj.UtilizarSerieFilialLogada = item.Valor.toBool();
                
            }
            return obj;
        }

        /// <summary>
        /// Salvar as configurações
        /// </summary>
        /// <param name="obj"></param>
        public static void save(ContingenciaConfig obj)
        {
            Configuracao config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<bool>(x => obj.UtilizarSerieFilialLogada),
                Valor = obj.UtilizarSerieFilialLogada.ToString()
            };
            ConfiguracaoBLL.save(config, true);
        }
    }
}
