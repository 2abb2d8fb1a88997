namespace ApiDroid.Requests
{
    /// <summary>
    /// The IsPix flag is the only filter this request sends for listing card administrators.
    /// </summary>
    public class AdministradoraCartaoRequest : BaseEntity
    {
        public bool IsPix { get; set; }

        /// <summary>
        /// Usado em Iniciar Recebimento pois aqui só traz o que NÃO for Voucher
        /// </summary>
        public static AdministradoraCartaoRequest fillForList(bool isPix) => new AdministradoraCartaoRequest() { IsPix = isPix };
    }
}
