/*
 * Payment modes for the terminal, numbered 1 to 8 with no gaps.
 */
namespace EntityDroid.Enumerators.PagBankPosEnumerators
{
    public enum ModalidadePagBankPosEnumerator
    {
        Credito = 1,
        Debito = 2,
        Voucher = 3,
        QrCode = 4,
        Pix = 5,
        PreAutoCard = 6, 
        QrCodeCredito = 7,
        PreAutoKeyed = 8
    }
}
