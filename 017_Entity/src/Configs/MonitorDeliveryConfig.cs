/*
 * Holds receivables and sound flags, an automatic-confirmation flag and an interval in seconds,
 * all starting at false or 0.
 */
namespace Entity.Configs
{
    public class MonitorDeliveryConfig
    {
        public bool OcultarRecebiveis
       {
            get; set;
       }

       public bool DesabilitarAvisoSonoro
       {
            get; set;
       }

        public int IntervaloSegundos
        {
            get; set;
        }
        public bool ConfirmarIntegracaoAutomatico
        {
            get; set;
        }
        public string TELA = "MONITOR_DELIVERY_CONFIG";

        public MonitorDeliveryConfig()
        {
            this.DesabilitarAvisoSonoro = this.ConfirmarIntegracaoAutomatico = false;
            this.OcultarRecebiveis = false;
            // The class sets no bounds on IntervaloSegundos, so 0 or negative values are accepted
            // as they are.
            this.IntervaloSegundos = 0;
        }
    }
}
