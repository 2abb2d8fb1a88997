/*
 * Messages for a plate lookup: an empty plate, an API reply that can't be processed, and a failed
 * query whose {0} takes one format argument.
 */
namespace ConstantManager.Exceptions
{
    public class ApiPlacasExceptionConstant
    {
        public const string PlacaVazia = "Informe a placa para consulta.";
        public const string RetonoApiVazia = "Erro ao processar os dados da API.";
        public const string ErroNaConsulta = "Erro na consulta {0}";
    }
}
