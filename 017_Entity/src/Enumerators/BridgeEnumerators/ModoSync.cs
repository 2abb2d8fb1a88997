namespace Entity.Enumerators.BridgeEnumerators
{
    /// <summary>
    /// Sync modules written as single bits, so they can be combined with bitwise OR. For example
    /// Pdv | Ifood = 1 + 8 = 9.
    /// </summary>
    public enum ModoSync
    {
        None = 0b00000000000000,
        Pdv = 0b00000000000001,
        MultiLoja = 0b00000000000010,
        MultiNf = 0b00000000000100,
        Ifood = 0b00000000001000,
        Mercos = 0b00000000010000,
        ScannTech = 0b00000000100000,
        CcmPedido = 0b00000001000000,
        Mde = 0b00000010000000,
        NuvemShop = 0b00000100000000,
        Imendes = 0b00001000000000,
        GalnoVia = 0b00010000000000,
        TelriBex = 0b00100000000000, //2048
        BotXml = 0b01000000000000,
        CalvaTro = 0b10000000000000,
        /// <summary>
        /// CresceVendas uses 15 binary digits, value 16384. It is one bit above CalvaTro, which is
        /// 8192.
        /// </summary>
        CresceVendas = 0b100000000000000,
        // The names the Bridge settings give the two Bridge modes: one PDV syncing its
        // differences, or a branch of several syncing page by page with its head office.
        Diferenca = Pdv,
        Pagina = MultiLoja,
    }
}
