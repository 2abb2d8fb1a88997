/*
 * Holds two Portuguese user messages about print areas: a delete blocked by a related product, and
 * a missing selection.
 */
namespace ConstantManager.Exceptions
{
    public class AreaImpressaoExceptionConstant
    {
        public const string PRODUTO_COM_AREA_IMPRESSAO = "Não é possível apagar, pois existe produto relacionado";
        public const string SelecioneAreaImpressao = "Selecione uma área de impressão";
    }
}
