using EntityDroid;

namespace ApiDroid.Requests
{
    /// <summary>
    /// Request for the add-ons of one product, identified by its product code.
    /// </summary>
    public class AdicionalRequest : BaseEntity
    {
        public string CodProduto { get; set; }


        /// <summary>
        /// Utilizado na chamada de metodo ListAdicionais
        /// </summary>
        /// <param name="codProduto"></param>
        /// <returns></returns>
        public static AdicionalRequest fillForListAdicionais(string codProduto) => new AdicionalRequest() { CodProduto = codProduto };
    }
}
