namespace Entity.Reports
{
    /// <summary>
    /// A line of the totals by neighbourhood report: how many customers a neighbourhood of a city has.
    /// </summary>
    public class RelCadastroClienteBairro
    {
        public string Cidade { get; set; } = string.Empty;
        public string Bairro { get; set; } = string.Empty;
        public int Quantidade { get; set; }
    }
}
