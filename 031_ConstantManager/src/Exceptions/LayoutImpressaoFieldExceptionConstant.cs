/*
 * Supplies the fixed Portuguese messages shown when a print-layout field fails validation; every
 * member is a public compile-time string constant, and the class has no logic.
 */
namespace ConstantManager.Exceptions
{
    public class LayoutImpressaoFieldExceptionConstant
    {
        public const string IDE_OBRIGATORIO = "Ide é obrigatório.";
        public const string CAMPO_OBRIGATORIO = "Campo é obrigatório.";
        /// <summary>
        /// The line, position and font-size texts all say "greater than zero", so they describe a
        /// value of 0 as invalid, not only negative values.
        /// </summary>
        public const string LINHA_MAIOR_ZERO = "Linha deve ser maior que zero.";
        public const string POSICAO_MAIOR_ZERO = "Posição deve ser maior do que zero.";
        public const string GRUPO_NAO_INFORMADO = "Grupo não informado.";
        public const string IDE_LAYOUT_OBRIGATORIO = "Não encontramos o ticket para relacionamento.";
        public const string TEXTO_PERSONALIZADO_NAO_PERMITIDO = "Texto personlizado não é permitido para esse campo.";
        public const string FONT_SIZE_ZERO = "Tamanho da fonte deve ser maior que zero.";
    }
    
}
