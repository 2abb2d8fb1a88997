/*
 * Empty request type that sends only what BaseEntity already carries.
 */
namespace ApiDroid.Requests
{
    public class ContaBancariaRequest : BaseEntity
    {
    }
}
