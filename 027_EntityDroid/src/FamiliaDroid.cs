/*
 * Code-and-name entry; the constructor starts Nome as an empty string.
 */
using Newtonsoft.Json;

namespace EntityDroid
{
    public class FamiliaDroid
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }

        public FamiliaDroid() => Nome = string.Empty;
    }
}
