/*
 * Holds the kitchen-ticket print question and the print dialog title.
 */
namespace ConstantManager.Messages
{
    public class ImpressaoMessageConstant
    {
        public const string PerguntaSeDesejaImprimirTicketCozinha = "Imprimir ticket de cozinha?";
        public const string TituloImpressao = "Impressão";
    }
}
