/*
 * Holds one flag for showing prices on the report, which is on by default.
 */
namespace Entity.Configs
{
    
    public class RomaneioConfig
    {
        public bool ExibirPrecoReport { get; set; }
        public string TELA = "ROMANEIO_CONFIG";

        public RomaneioConfig()
        {
            this.ExibirPrecoReport = true;
        }
    }
}
