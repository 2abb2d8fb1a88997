namespace ApiImendes.Responses
{
    /// <summary>
    /// Header of every reply: the service's message ("OK" when all went well) and how many
    /// products were sent and returned.
    /// </summary>
    public class CabecalhoResponse
    {
        public string mensagem { get; set; }
        public int prodEnv { get; set; }
        public int prodRet { get; set; }

        public CabecalhoResponse()
        {
            mensagem = string.Empty;
        }
    }
}
