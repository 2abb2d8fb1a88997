/*
 * Permission kinds numbered 0 to 5; Acessar is the default (0).
 */
namespace Entity.Enumerators.PermissionValidatorEnumerators
{
    public enum TipoPermissionEnumerator
    {
        Acessar = 0,
        Gravar = 1,
        Apagar = 2,
        Permitir = 3,
        Avancado = 4,
        Clicar = 5
    }
}
