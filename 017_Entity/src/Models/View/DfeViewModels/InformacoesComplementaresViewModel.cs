/*
 * Holds the complementary information section as one complete text.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class InformacoesComplementaresViewModel
    {
        public string TextoCompleto { get; set; }
    }
}
