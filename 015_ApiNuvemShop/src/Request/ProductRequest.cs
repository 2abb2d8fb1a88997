namespace ApiNuvemShop.Request
{
    /// <summary>
    /// A product line of an order: which variant was sold, how many and at what unit price.
    /// </summary>
    public class ProductRequest : Model.ModelBaseNuvemShop
    {
        public long variant_id { get; set; }
        public decimal price { get; set; }
        public decimal quantity { get; set; }
    }
}
