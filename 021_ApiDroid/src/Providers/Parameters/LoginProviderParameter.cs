/*
 * Adds ide and senha from a LoginRequest to the START_LOGIN URI.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class LoginProviderParameter
    {
        public static void addStartLoginParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            LoginRequest request = entity as LoginRequest;
            Api.addUriParameter(requestUri, "ide", request.Ide.ToString());
            // Senha is passed as it is, without ToString, unlike every other value in these
            // builders.
            Api.addUriParameter(requestUri, "senha", request.Senha);
        }
    }
}
