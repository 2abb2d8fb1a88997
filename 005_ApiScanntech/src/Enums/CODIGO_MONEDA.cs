namespace ApiScanntech.Enums
{
    // OFICIAL: https://es.wikipedia.org/wiki/ISO_4217
    public enum CODIGO_MONEDA
    {
        /// <summary>
        /// The numeric ISO 4217 code, sent as its string form "986".
        /// </summary>
        BRL = 986 //OFICIAL 
    }
}
