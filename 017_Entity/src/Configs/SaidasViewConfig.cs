namespace Entity.Configs
{
    /// <summary>
    /// Display options for the sales view screen.
    /// </summary>
    public class SaidasViewConfig
    {
        /// <summary>
        /// Exibir situação e número da OS na tela /Saidas/View/
        /// </summary>
        public bool ExibirSituacaoENumeroOS { get; set; }
        public string TELA = "SAIDAS_VIEW_CONFIG";
        public SaidasViewConfig()
        {
            this.ExibirSituacaoENumeroOS = false;
        }
    }
}
