namespace Entity.Cnab
{
    /// <summary>
    /// The codes a remittance (and its return) is chosen by: the bank and the file layout of the
    /// wallet (ContaBancariaCarteira.LayoutCnab).
    /// </summary>
    public class CnabRemessa
    {
        /// <summary>
        /// Compensation code of each bank that has a remittance writer.
        /// </summary>
        public enum CnabBancoCodigo
        {
            BancoBrasil = 1,
            Caixa = 104,
            Bradesco = 237,
            Itau = 341,
            Sicredi = 748,
            Sicoob = 756,
            BancoDoBrasil = BancoBrasil,
            BancoSicredi = Sicredi,
            Codigo_748_SICREDI = Sicredi
        }

        /// <summary>
        /// The line width of a wallet's files. Wallets that existed before the 240 layout were
        /// moved to 400 (update 446).
        /// </summary>
        public enum LayoutCnab
        {
            Cnab240 = 1,
            Cnab400 = 2
        }
    }
}
