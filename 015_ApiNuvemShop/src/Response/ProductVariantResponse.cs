/*
 * Product variant with price, stock and size. Price, promotional price and stock are nullable, so
 * a missing value stays apart from zero; weight and dimensions read 0 when absent.
 */
namespace ApiNuvemShop.Response
{
    public class ProductVariantResponse : BaseResponseNuvemShop
    {
        #region Properties

        public int? image_id { get; set; }
        public int? product_id { get; set; }
        public decimal? price { get; set; }
        public decimal? promotional_price { get; set; }
        public bool stock_management { get; set; }
        public decimal? stock { get; set; }
        public decimal weight { get; set; }
        public decimal width { get; set; }
        public decimal height { get; set; }
        public decimal depth { get; set; }
        public string sku { get; set; }
        public string barcode { get; set; }

        #endregion Properties
    }
}
