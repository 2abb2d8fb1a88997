/*
 * Messages for NFS-e issuing: a branch city not enabled for NFS-e, no certificate found, and
 * access to a resource being denied.
 */
namespace ConstantManager.Exceptions
{
    public class PlugNotasExceptionConstant
    {
        public const string CIDADE_NAO_HOMOLOGADA =
            "A cidade desta filial não está homologada para o envio de NFS-e.";

        public const string CERTIFICADO_NAO_ENCONTRADO = "Nenhum certificado encontrado.";
        
        public const string STATUS_UNAUTHORIZED = "Sem permissão para acessar recurso.";
    }
}
