/*
 * Loads and saves the ExibirPrecoReport flag of RomaneioConfig as one configuration row keyed by
 * screen and property name. No transaction is opened around the save.
 */
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class RomaneioConfigBLL
    {
        /// <summary>
        /// Obter as configurações
        /// </summary>
        /// <returns></returns>
        public static RomaneioConfig get()
        {
            RomaneioConfig obj = new RomaneioConfig(); //Inicia Default
            List<Configuracao> configuracoes = ConfiguracaoBLL.listByTela(obj.TELA);
            // The constructor's default survives when no row carries the ExibirPrecoReport key.
            // Other keys for this screen are skipped.
            foreach (Configuracao item in configuracoes)
            {
                if (item.Config.Equals(Tool.GETNAME<bool>(i => obj.ExibirPrecoReport)))
                    obj.ExibirPrecoReport = item.Valor.toBool();
                
            }
            return obj;
        }

        /// <summary>
        /// Salvar as configurações
        /// </summary>
        /// <param name="obj"></param>
        public static void save(RomaneioConfig obj)
        {
            // The bool is stored as its ToString text, "True" or "False", which get reads back
            // through toBool.
            Configuracao config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<bool>(x => obj.ExibirPrecoReport),
                Valor = obj.ExibirPrecoReport.ToString()
            };
            ConfiguracaoBLL.save(config, true);
        }
    }
}
