/*
 * Code-and-name entry; Nome begins as an empty string and Codigo as zero.
 */
using Newtonsoft.Json;

namespace EntityDroid
{
    public class GrupoDroid
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }

        public GrupoDroid() => Nome = string.Empty;
    }
}
