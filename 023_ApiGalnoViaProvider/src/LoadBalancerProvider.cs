/*
 * Client for a fixed gateway endpoint that issues tokens; it takes no host or token argument. It
 * replaces the base default headers with an Authorization header. generatePublicToken posts a
 * private token id to the publicToken path. generatePrivateToken posts a bridge token, an employee
 * id and an email to privateToken/user.
 */
using System;
using System.Net.Http;

namespace ApiGalnoVia.Provider
{
	public class LoadBalancerProvider : Api
	{
		/// <summary>
		/// Given to the base constructor, so every URI here starts from this value instead of a
		/// caller-supplied host.
		/// </summary>
		public const string LoadBalanceUri = "https://gateway.example/api";

		public LoadBalancerProvider() : 
			base(LoadBalanceUri)
		{
		}

		/// <summary>
		/// The Authorization value is the string form of a token member not declared in this class.
		/// </summary>
		public override void setHeaderDefault(HttpClient httpClient)
		{			
			httpClient.DefaultRequestHeaders.Add("Authorization", TokenBotJorge.ToString());
		}

		public ViewModel.PublicTokenViewModel generatePublicToken(Guid privateTokenIde)
		{
			var uri = new System.Text.StringBuilder(UrlEndPoint);
			addUriPath(uri, "publicToken");

			var privateTokenInput = new InputModel.PrivateTokenInputModel(privateTokenIde);

			return requestPost<ViewModel.PublicTokenViewModel, InputModel.PrivateTokenInputModel>(uri, privateTokenInput, null);
		}

		public ViewModel.PrivateTokenUserViewModel generatePrivateToken(Guid funcionarioIde, 
			Guid privateTokenBridge, string email)
		{
			var uri = new System.Text.StringBuilder(UrlEndPoint);
			addUriPath(uri, "privateToken");
			addUriPath(uri, "user");

			// The input model takes privateTokenBridge first and funcionarioIde second, the
			// reverse of this method's parameter order.
			var input = new InputModel.PrivateTokenUserInputModel(privateTokenBridge, funcionarioIde, email);

			return requestPost<ViewModel.PrivateTokenUserViewModel, InputModel.PrivateTokenUserInputModel>(uri, input, null);
		}
	}
}
