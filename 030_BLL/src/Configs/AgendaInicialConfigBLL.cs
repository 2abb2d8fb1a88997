using Entity.Configs;
using System.Collections.Generic;

namespace BLL.Configs
{
    public class AgendaInicialConfigBLL
    {
        /// <summary>
        /// Retorna a Lista de AgendaInicialConfig, pode syncar para todos os caixas.
        /// </summary>
        public static List<AgendaInicialConfig> list() => ConfiguracaoBLL.listAllJson<AgendaInicialConfig>();
        /// <summary>
        /// Reads the single record stored under -1; list returns every stored AgendaInicialConfig
        /// instead.
        /// </summary>
        public static AgendaInicialConfig get() => ConfiguracaoBLL.getJson<AgendaInicialConfig>(-1, "");
        public static void save(AgendaInicialConfig config) => ConfiguracaoBLL.saveJson<AgendaInicialConfig>(config, -1);

    }
}
