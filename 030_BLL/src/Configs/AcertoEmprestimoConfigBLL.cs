/*
 * Saves and reads AcertoEmprestimoConfig as a single JSON entry through ConfiguracaoBLL, passing
 * -1 on both sides so save and get address the same entry.
 */
namespace BLL.Configs
{
    public class AcertoEmprestimoConfigBLL
    {
        public static void save(Entity.Configs.AcertoEmprestimoConfig obj)
        {
            ConfiguracaoBLL.saveJson(obj, -1);
        }

        public static Entity.Configs.AcertoEmprestimoConfig get()
        {
            return ConfiguracaoBLL.getJson<Entity.Configs.AcertoEmprestimoConfig>(-1, "");
        }
    }
}
