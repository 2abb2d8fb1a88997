using Entity.Configs;
using Entity;

namespace BLL.Configs
{
    public class SaidaImportProdutosConfigBLL
    {
        /// <summary>
        /// Obter as configurações
        /// </summary>
        /// <returns></returns>
        public static SaidaImportProdutosConfig get() => ConfiguracaoBLL.getJson<SaidaImportProdutosConfig>(-1);

        /// <summary>
        /// Salvar as configurações
        /// </summary>
        /// <param name="obj"></param>
        public static void save(SaidaImportProdutosConfig obj) => ConfiguracaoBLL.saveJson(obj);
    }
}
