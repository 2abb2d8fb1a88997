namespace ConstantManager.Exceptions
{
    public class FeriadoExceptionConstant
    {
        //Formatação vem atravez da {0} para a concatenação.
        public const string FeriadoCadastrado = "Feriado já cadastrado na filial {0}.";

        /// <summary>
        /// Shown when the year is outside the search period.
        /// </summary>
        public const string AnoForaDoPeridoDeBusca = "Ano está fora do período de busca.";
    }
}
