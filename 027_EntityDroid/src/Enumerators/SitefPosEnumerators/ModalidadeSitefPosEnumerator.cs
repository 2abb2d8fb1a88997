/*
 * Mode codes for the card integration; the values are sparse codes, so reordering members does not
 * change them, but edits must keep each number exact.
 */
namespace EntityDroid.Enumerators.SitefPosEnumerators
{
    public enum ModalidadeSitefPosEnumerator
    {
        PagamentoGenerico = 0,
        Debito = 2,
        Credito = 3,
        MenuAdministrativo = 110,
        ReimpressaoComprovanteEspecifico = 113,
        Pix = 122,
        CancelamentoPix = 123,
        CancelamentoGenerico = 200,
        CancelamentoComCartaoCredito = 210,
        CancelamentoComCartaoDebito = 211
    }
}
