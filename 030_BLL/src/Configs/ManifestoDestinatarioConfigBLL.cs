/*
 * Keeps the recipient manifest's last-query time for each filial and a flag for generating an
 * effective entry, as key/value rows under the fixed screen name MANIFESTO_DESTINATARIO_CONFIG.
 */
using Entity.Configs;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Configs
{
    public class ManifestoDestinatarioConfigBLL
    {
        /// <summary>
        /// Returns one item per stored UltimaConsulta row, pairing each row's filial with its
        /// parsed date, so every filial that has queried shows up.
        /// </summary>
        public static List<ManifestoDestinatarioConfig> getUltimaCydaro()
        {
            return ConfiguracaoBLL.listByTela("MANIFESTO_DESTINATARIO_CONFIG")
                .Where(i => i.Config.Equals("UltimaConsulta"))
                .Select(i => new ManifestoDestinatarioConfig { Filial =  i.Filial, UltimaConsulta = i.Valor.toDateTime() }).ToList();
        }

        public static void save(ManifestoDestinatarioConfig obj)
        {
            var conf = new Entity.Configuracao
            {
                Filial = obj.Filial.Equals(0) ? Entity.Login.get.Filial.Codigo :  obj.Filial,
                Tela = "MANIFESTO_DESTINATARIO_CONFIG",
                Config = "UltimaConsulta",
                Valor = obj.UltimaConsulta.ToString(),
            };
            ConfiguracaoBLL.save(conf, true);

            // GerarEntradaEfetiva is always stored under the logged-in filial, even when the
            // UltimaConsulta row above went to another filial.
            conf = new Entity.Configuracao
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Tela = "MANIFESTO_DESTINATARIO_CONFIG",
                Config = "GerarEntradaEfetiva",
                Valor = obj.GerarEntradaEfetiva.ToString(),
            };
            ConfiguracaoBLL.save(conf, true);
        }

        public static ManifestoDestinatarioConfig get()
        {
            var config = new ManifestoDestinatarioConfig();
            var config2 = ConfiguracaoBLL.listByTela("MANIFESTO_DESTINATARIO_CONFIG");

            // Every row of the screen is scanned regardless of filial. When several filiais have a
            // row with the same key, the one later in the list overwrites the earlier values.
            foreach (var c in config2)
            {
                if (c.Config.Equals("GerarEntradaEfetiva"))
                    config.GerarEntradaEfetiva = c.Valor.toBool();
                else if (c.Config.Equals("UltimaConsulta"))
                    config.UltimaConsulta = c.Valor.toDateTime();
            }

            return config;
        }
    }
}
