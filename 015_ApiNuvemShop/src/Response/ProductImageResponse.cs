/*
 * One product image: its source, its position and the id of the product it belongs to.
 */
namespace ApiNuvemShop.Response
{
    public class ProductImageResponse : BaseResponseNuvemShop
    {
        #region Properties

        public string src { get; set; }
        public int position { get; set; }
        public int product_id { get; set; }

        #endregion Properties
    }
}
