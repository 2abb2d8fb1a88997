/*
 * Remembers the last saved path and the last operation, both starting as empty strings.
 */
namespace Entity.Configs
{
    public class SPED_Prosoft_Entrada_Config
    {
        public string UltimoCaminhoSalvo { get; set; }
        public string UltimaOperacao { get; set; }

        public string TELA = "SPED_PROSOFT_ENTRADA";

        public SPED_Prosoft_Entrada_Config()
        {
            this.UltimoCaminhoSalvo =
            this.UltimaOperacao = string.Empty;
        }
    }
}
