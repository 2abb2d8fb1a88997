/*
 * Three fiscal-file messages: an invalid layout and invalid entry and exit date filters. These
 * texts are held apart from similar ones in other classes.
 */
namespace ConstantManager.Exceptions
{
    public class SpedExceptionConstant
    {
        public const string LAYOUT_CONTRIBUICOES_INVALIDO = "Layout do SPED Contribuições inválido.";
        public const string FiltroDataEntradaInvalido = "Filtro de data para as entradas inválido.";
        public const string FiltroDataSaidaInvalido = "Filtro de data para as saídas inválido.";
    }
}
