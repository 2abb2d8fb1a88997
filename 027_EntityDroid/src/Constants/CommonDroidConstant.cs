namespace EntityDroid.Constants
{
    public static class CommonDroidConstant
    {
        public const string TOKEN_DE_REQUISICAO_INVALIDO_EXCEPTION = "Não foi possível validar a licença do seu dispositivo.";
        /// <summary>
        /// A CNPJ made of fourteen digits, used here as a constant value.
        /// </summary>
        public const string CnpjSyterix = "00000000000000";
        public const string OpcaoInvalida = "Opção inválida";
        /// <summary>
        /// Both messages prompt for the GalnoVia tokens when they are missing or invalid.
        /// </summary>
        public const string InformePrivateTokenGalnoVia = "Informe o private token do GalnoVia.";
        public const string InformePublicTokenGalnoVia = "PublicToken do GalnoVia inválido, necessário gerar novamente.";
    }
}
