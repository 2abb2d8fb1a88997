/*
 * Holds the messages for person address rules: required owner, required city and state, inactive
 * addresses, and deletion blocked by related movements.
 */
namespace ConstantManager.Exceptions
{
    public class EnderecoPessoaExceptionConstant
    {
        public const string PESSOA_OBRIGATORIA = "Pessoa do endereço é obrigatória.";

        /// <summary>
        /// Another class in this namespace uses the same name, DADOS_OBRIGATORIOS, for different
        /// text. Always qualify it with the class name.
        /// </summary>
        public const string DADOS_OBRIGATORIOS = "Cidade e UF são campos obrigatórios.";

        public const string ENDERECO_INATIVO = "Não é possível selecionar endereços inativos.";

        public const string ENDERECO_UTILIZADO = "Não é possível apagar o endereço pois há movimentos relacionados.";
    }
}
