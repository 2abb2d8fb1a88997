namespace Entity.MenuFiscal
{
    /// <summary>
    /// Identificacao usuario ou desenvolvedora
    /// </summary>
    public class IdentificacaoUsuarioOuDesenvolvedora
    {
        /// <summary>
        /// tipo dataset
        /// </summary>
        public string Tipo { get; set; }

        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// inscricao Estadual dataset
        /// </summary>
        public string InscricaoEstadual { get; set; }

        /// <summary>
        /// inscricao Municipal dataset
        /// </summary>
        public string InscricaoMunicipal { get; set; }

        /// <summary>
        /// razao Social dataset
        /// </summary>
        public string RazaoSocial { get; set; }

        /// <summary>
        /// The identificacao usuario ou desenvolvedora
        /// </summary>
        public IdentificacaoUsuarioOuDesenvolvedora()
        {
            // All identification fields start empty until the caller fills them.
            RazaoSocial = Tipo = InscricaoMunicipal = InscricaoEstadual = Cnpj = string.Empty;
        }
    }
}
