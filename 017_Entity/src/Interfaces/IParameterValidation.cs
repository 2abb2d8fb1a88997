/*
 * Has no access modifier, so it is internal to its assembly.
 */
namespace Entity.Interfaces
{
    interface IParameterValidation
    {
        void isValid();
    }
}
