/*
 * Remembers the last saved path and the last carteira used, both starting as empty strings.
 */
namespace Entity.Configs
{
    public class Exportar_Remessa_Config
    {
        public string UltimoCaminhoSalvo { get; set; }

        public string UltimaCarteiraUsada { get; set; }
        public string TELA = "EXPORTAR_REMESSA_BOLETO";

        public Exportar_Remessa_Config()
        {
            this.UltimoCaminhoSalvo =
            this.UltimaCarteiraUsada = string.Empty;
        }
    }
}
