/*
 * Common base of every reply model; its three text fields start empty.
 */
using System;

namespace ApiTelriBex.Models
{
    [Serializable]
    public class BaseResponse : ModelBaseTelriBex
    {
        public string HttpRequest { get; set; }
        public string JsonResponse { get; set; }
        public string Error { get; set; }

        public BaseResponse()
        {
            this.HttpRequest = string.Empty;
            this.JsonResponse = string.Empty;
            this.Error = string.Empty;
        }

        /// <summary>
        /// Does nothing when erros is empty. Otherwise it numbers each error from 1 with its
        /// mensagem and campo, appends the whole response to every entry, and throws a plain
        /// Exception; two errors give entries "Erro: 1" and "Erro: 2".
        /// </summary>
        public void validResponse(string response)
        {
            var erros = string.Empty;
            if (this.hasError())
            {
                var cont = 1;
                foreach (var error in this.erros)
                {
                    erros += string.Format("{0} Erro: {1}:{2} Mensagem: {3} {4} Campo: {5}. {6} {7}",
                        Environment.NewLine, cont, Environment.NewLine, error.mensagem, Environment.NewLine, error.campo, Environment.NewLine, response);
                    cont++;
                }

                throw new Exception(erros);
            }
        }
    }
}
