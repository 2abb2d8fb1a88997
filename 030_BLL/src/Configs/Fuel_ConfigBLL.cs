/*
 * Validates, saves and loads the fuel settings for the logged-in branch, which are the port and
 * the refresh interval, each kept as a name/value row through ConfiguracaoBLL under the entity's
 * Tela. The row names are whatever Tool.GETNAME returns for the property lambdas, and save and get
 * build them the same way so the keys line up. save calls validConfig first, so nothing is written
 * when either value is rejected.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Exceptions;

namespace BLL.Configs
{
    public class Fuel_ConfigBLL
    {
        public static void validConfig(Entity.Configs.Fuel_Config obj)
        {
            bool isNumeric;
            int verif;
            // Only whether Porta parses as an int matters; verif is not used afterwards. For
            // example, "8080" passes and "COM1" fails.
            isNumeric = int.TryParse(obj.Porta, out verif);

            if (string.IsNullOrEmpty(obj.Porta) || !isNumeric) throw new ExceptionFP("Porta inválida");
            // The accepted range is 0 to 1000 inclusive; the messages treat 1000 as one second.
            if(obj.Intervalo_Atualizacao > 1000) throw new ExceptionFP("O intervalo de atualização não pode ser maior que 1 segundo!");
            if(obj.Intervalo_Atualizacao < 0) throw new ExceptionFP("O intervalo de atualização não pode ser menor que 0 segundo!");
        }

        public static void save(Entity.Configs.Fuel_Config obj)
        {
            validConfig(obj);

            //Porta
            Entity.Configuracao config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.Tela;
            config.Config = Tool.GETNAME<string>(x => obj.Porta);
            // Porta is already a string, and validation above guarantees it is non-empty here.
            config.Valor = obj.Porta.ToString();

            ConfiguracaoBLL.save(config, true);

            //Intervalo
            config = new Entity.Configuracao();
            config.Filial = Entity.Login.get.Filial.Codigo;
            config.Tela = obj.Tela;
            config.Config = Tool.GETNAME<int>(x => obj.Intervalo_Atualizacao);
            config.Valor = obj.Intervalo_Atualizacao.ToString();

            ConfiguracaoBLL.save(config, true);
        }

        public static Entity.Configs.Fuel_Config get()
        {
            Entity.Configs.Fuel_Config obj = new Entity.Configs.Fuel_Config();
            List<Entity.Configuracao> configuracoes;
            configuracoes = ConfiguracaoBLL.listByTelaFilialPadrao(Entity.Login.get.Filial.Codigo, obj.Tela);

            foreach (Entity.Configuracao item in configuracoes)
            {
                if (item.Config.Equals(Tool.GETNAME<string>(x => obj.Porta))) obj.Porta = item.Valor.ToString();
                // int.Parse throws if the stored text is not an integer, so get fails rather than
                // keeping the default interval.
                if (item.Config.Equals(Tool.GETNAME<int>(x => obj.Intervalo_Atualizacao))) obj.Intervalo_Atualizacao = int.Parse(item.Valor);
            }

            return obj;
        }
    }
}
