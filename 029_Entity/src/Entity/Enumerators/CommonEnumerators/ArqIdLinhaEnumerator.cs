/*
 * Gives the zero-based line positions used by ArqIDCore's older fixed-position format.
 */
namespace Entity.Enumerators.CommonEnumerators
{
    public enum ArqIdLinhaEnumerator
    {
        DataSource,
		User,
		Password,
		TimeOut,
		PasswordEncrypted,
        Filial__Codigo,
        Funcionario__Ide,
        Funcionario__Password
    }
}
