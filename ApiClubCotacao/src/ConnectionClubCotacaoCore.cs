namespace ApiClubCotacao
{
    /// <summary>
    /// The quotation service's address, the branch's login and the token it gives.
    /// </summary>
    public class ConnectionClubCotacaoCore
    {
        private static ConnectionClubCotacaoCore instance;

        /// <summary>
        /// No address is configured in the settings, so the service's own is kept here.
        /// </summary>
        public string Host { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }
        public string TokenClubCotacao { get; set; }

        private ConnectionClubCotacaoCore()
        {
            Host = "https://api.clubdacotacao.example/";
            Usuario = Senha = TokenClubCotacao = string.Empty;
        }

        public static ConnectionClubCotacaoCore get
        {
            get
            {
                if (instance == null)
                    instance = new ConnectionClubCotacaoCore();
                return instance;
            }
        }
    }
}
