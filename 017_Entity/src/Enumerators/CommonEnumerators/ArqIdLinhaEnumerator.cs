/*
 * Numbers eight settings, from the data source to the employee password, 0 to 7; the leading zeros
 * are padding only.
 */
namespace Entity.Enumerators.CommonEnumerators;

public enum ArqIdLinhaEnumerator {
    DataSource						= 00,
    User							= 01,
    Password						= 02,
    TimeOut							= 03,
    PasswordEncrypted				= 04,
    Filial__Codigo					= 05,
    Funcionario__Ide				= 06,
    Funcionario__Password			= 07
}
