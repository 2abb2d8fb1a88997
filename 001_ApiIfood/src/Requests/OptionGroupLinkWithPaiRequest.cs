using Entity;

namespace ApiIfood.Requests
{
    /// <summary>
    /// Puts an add-on group (by its classification Ide) on the parent item.
    /// </summary>
    public class OptionGroupLinkWithPaiRequest
    {
        public string optionGroupExternalCode { get; set; }

        public OptionGroupLinkWithPaiRequest createRequest(Adicional adicional)
        {
            optionGroupExternalCode = adicional.ProdutoAdicional.Classificacao_Mercadologica.Ide.ToString();
            return this;
        }
    }
}
