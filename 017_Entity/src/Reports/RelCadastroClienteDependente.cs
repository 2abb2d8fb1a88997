namespace Entity.Reports
{
    /// <summary>
    /// A line of the dependants report: a customer and one of its dependants (contacts).
    /// </summary>
    public class RelCadastroClienteDependente
    {
        public Cli_For Cliente { get; set; }
        public Cli_For_Contato Dependente { get; set; }

        public RelCadastroClienteDependente()
        {
            Cliente = new Cli_For();
            Dependente = new Cli_For_Contato();
        }
    }
}
