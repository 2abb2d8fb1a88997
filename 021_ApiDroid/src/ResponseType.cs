/*
 * Lists response formats; JSON is the only member, with value 0.
 */
namespace ApiDroid
{
    public enum ResponseType
    {
        JSON,
    }
}
