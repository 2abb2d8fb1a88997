/*
 * Issuer kinds: BANCO = 1, CLIENTE = 2. The default, 0, has no name.
 */
namespace Entity.Cnab.Cnab400 {
    public enum TIPO_EMITENTE {
        BANCO = 1,
        CLIENTE = 2
    }
}
