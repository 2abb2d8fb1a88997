namespace Entity.Configs
{
    public class ContingenciaConfig
    {
        /// <summary>
        /// Se usa a série global definida nas configurações da filial.
        /// </summary>
        public bool UtilizarSerieFilialLogada { get; set; }

        /// <summary>
        /// Nome da tela das configurações.
        /// </summary>
        public string TELA = "CONTINGENCIA_CONFIG";

        public ContingenciaConfig()
        {
            // False by default, so the global series of the branch is not used.
            UtilizarSerieFilialLogada = false;
        }
    }
}
