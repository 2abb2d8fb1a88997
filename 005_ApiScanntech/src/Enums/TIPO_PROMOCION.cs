namespace ApiScanntech.Enums
{
    /// <summary>
    /// The promotion kinds the promotions service sends in "tipo" (read by name). Their details
    /// carry the matching value: paga for LLEVA_PAGA, precio for PRECIO_FIJO, descuento for the
    /// discounts.
    /// </summary>
    public enum TIPO_PROMOCION
    {
        LLEVA_PAGA = 1,
        PRECIO_FIJO = 2,
        DESCUENTO_FIJO = 3,
        DESCUENTO_VARIABLE = 4,
        ADICIONAL_DESCUENTO = 5,
        ADICIONAL_REGALO = 6
    }
}
