/*
 * Certificate import messages: missing password, no certificate imported for the branch, and wrong
 * password.
 */
namespace ConstantManager.Exceptions
{
    public class CertificadoExceptionConstant
    {
        public const string SenhaCertificadoObrigatoria = "Necessário informar senha para importação";

        public const string CertificadoNaoEncontrado = "Filial não contém certificado importado";

        public const string SenhaCertificadoIncorreta = "A senha do certificado está incorreta";
    }
}
