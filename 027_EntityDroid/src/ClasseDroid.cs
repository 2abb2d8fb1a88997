/*
 * Code-and-name classification entry; Nome starts empty rather than null.
 */
using Newtonsoft.Json;

namespace EntityDroid
{
    public class ClasseDroid
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }

        public ClasseDroid() => Nome = string.Empty;
    }
}
