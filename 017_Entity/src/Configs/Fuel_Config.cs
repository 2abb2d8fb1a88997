/*
 * Holds a connection type, a port and a refresh interval; Tipo_Conexao is not set in the
 * constructor, so it starts at 0, which matches neither TIPO value.
 */
namespace Entity.Configs
{
    public class Fuel_Config
    {
        public enum TIPO
        {
            SOCKET = 1,
            SERIAL = 2
        }

        public int Tipo_Conexao { get; set; }
        public string Porta { get; set; }
        public int Intervalo_Atualizacao { get; set; }
        public string Tela = "FUEL_CONFIG";
        public Fuel_Config()
        {
            this.Porta = string.Empty;
            Intervalo_Atualizacao = 0;
        }
    }
}
