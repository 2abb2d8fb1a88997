/*
 * Holds the photo messages for selection, loading from a URL, size limits and saving.
 */
namespace ConstantManager.Exceptions
{
    public class FotoExceptionConstant
    {
        public const string FOTO_OBJETO_INVALIDO = "Por favor, selecione uma foto.";

        public const string FOTO_ERRO_CARREGAR = "Url inválida! Por favor, tente novamente ou selecione uma imagem.";

        /// <summary>
        /// The 250 KB figure is part of the literal text, not a format slot. Changing the stated
        /// limit means editing this string.
        /// </summary>
        public const string FOTO_MUITO_GRANDE = "Imagem muito grande. O tamanho máximo permitido é 250kb.";

        public const string FOTO_ERRO_SAVE = "Erro ao salvar.";

        /// <summary>
        /// This states a 2 MB limit for movement photos, separate from the 250 KB text above. Keep
        /// the two apart.
        /// </summary>
        public const string FotoMovimentoMuitoGrande = "Imagem muito grande. O tamanho máximo permitido é 2 MB.";

        public const string SalveFotoPrimeiro = "É necessário salvar a foto primeiro.";
    }
}
