namespace Entity.Models.Input.BotXmlInputModels
{
    /// <summary>
    /// Questor autenticacao input model
    /// </summary>
    public class QuestorAutenticacaoInputModel
    {
        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string cnpj { get; set; }

        /// <summary>
        /// email dataset
        /// </summary>
        public string email { get; set; }

        /// <summary>
        /// Codigo acesso dataset
        /// </summary>
        public string codigoAcesso { get; set; }
    }
}
