using Entity.Configs;

namespace BLL.Configs
{
    public class BackOfficeConfigBLL
    {
        /// <summary>
        /// Ele não pode utilizar nenhum método que faz a chamada da tela BackOfficeConfigView para não gerar um loop. Caso necessario criar o método direto no formulario.
        /// </summary>
        public static BackOfficeConfig get() => ConfiguracaoBLL.getJson<BackOfficeConfig>(-1, "");
        /// <summary>
        /// Saved under the same -1 key that get reads, so a save followed by a get returns this
        /// record.
        /// </summary>
        public static void save(BackOfficeConfig config) => ConfiguracaoBLL.saveJson<BackOfficeConfig>(config, -1);

    }
}
