/*
 * Messages for size records: required fields, an invalid code, and deletion blocked while a grid
 * uses the size.
 */
namespace ConstantManager.Exceptions
{
    public class TamanhoExceptionConstant
    {
        public const string CODIGO_OBRIGATORIO = "O código é obrigatório";
        public const string NOME_OBRIGATORIO = "Nome é obrigatório";
        /// <summary>
        /// The protected code 9999 appears only in these two texts, so changing it means editing
        /// both.
        /// </summary>
        public const string TAMANHO_NAO_ALTERA = "O código 9999 do tamanho não pode ser alterado";
        public const string TAMANHO_NAO_APAGA = "O código 9999 do tamanho não pode ser apagado";
        public const string EXISTE_REFERENCIA = "Esse tamanho não pode ser apagado, pois existe uma grade que utiliza ele";
        public const string CodigoInvalido = "O código do tamanho é inválido";
    }
}
