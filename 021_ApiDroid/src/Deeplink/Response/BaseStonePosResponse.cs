/*
 * Shared status fields for the POS replies, each starting as an empty string, plus two checks that
 * turn an error reply into an exception.
 */
using EntityDroid.Util;
using System;

namespace ApiDroid.Deeplink.Response
{
    public abstract class BaseStonePosResponse
    {
        public string sucess { get; set; } = string.Empty;
        public string reason { get; set; } = string.Empty;
        public string response_code { get; set; } = string.Empty;
        public string code { get; set; } = string.Empty;
        public string message { get; set; } = string.Empty;

        public void validPagamentoCodeResponse()
        {
            // Any nonzero code throws with the reply's own message, while "0" passes.
            if (code.toInt().isNotZero())
                throw new Exception(message);
        }

        public void validCancelamentoCodeResponse()
        {
            // Only a negative response_code fails here, so "-1" throws while "0" or "5" passes.
            if (response_code.toInt().isLessThanZero())
                throw new Exception("Erro ao cancelar financeiro");
        }
    }
}
