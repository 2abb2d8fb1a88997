/*
 * Wraps one TEF identifier string, which ToString returns unchanged.
 */
namespace Entity
{
    public class IdentificadorTefContainer
    {
        public string IdentificadorTef { get; set; }

        public override string ToString()
        {
            return IdentificadorTef;
        }
    }
}
