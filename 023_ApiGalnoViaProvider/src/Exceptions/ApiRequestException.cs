using ApiGalnoVia.ViewModel;
using ApiTelriBex.Exceptions;

namespace ApiGalnoVia.Exceptions
{
    /// <summary>
    /// The service answered with a status outside 2xx; Error holds the status code and its message.
    /// </summary>
    public class ApiRequestException : ApiException
    {
        public ErrorWebViewModel Error { get; private set; }

        public ApiRequestException(ErrorWebViewModel error)
            : base(string.Format("Erro na requisição (HTTP Code {0}): {1}", error.StatusCode, error.Message))
        {
            Error = error;
        }
    }
}
