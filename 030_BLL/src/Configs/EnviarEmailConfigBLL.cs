/*
 * Reads and saves the e-mail sending settings as one JSON configuration kept under filial -1.
 */
using Entity.Configs;

namespace BLL.Configs
{
    public class EnviarEmailConfigBLL
    {
        public static EnviarEmailConfig get()
        {
            return ConfiguracaoBLL.getJson<EnviarEmailConfig>(-1, "");
        }

        public static void save(EnviarEmailConfig enviarEmail)
        {
            ConfiguracaoBLL.saveJson(enviarEmail, -1);
        }
    }
}
