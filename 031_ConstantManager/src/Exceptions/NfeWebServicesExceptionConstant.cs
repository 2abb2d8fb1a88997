/*
 * Holds the messages for NFe web service setup. The state, URL, service, environment and version
 * are each required.
 */
namespace ConstantManager.Exceptions
{
    public class NfeWebServicesExceptionConstant
    {
        public const string UfObrigatorio = "Uf é obrigatório.";

        public const string UrlObrigatorio = "Url é obrigatório.";

        public const string ServicoObrigatorio = "Serviço é obrigatório.";

        public const string AmbienteObrigatorio = "Ambiente é obrigatório.";

        public const string VersaoObrigatorio = "Versão é obrigatório.";
    }
}
