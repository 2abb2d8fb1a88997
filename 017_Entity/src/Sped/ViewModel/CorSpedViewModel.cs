/*
 * Holds a colour name, which starts as an empty string rather than null.
 */
using Util;

namespace Entity.Sped.ViewModel
{
    public class CorSpedViewModel
    {
        public string Nome { get; set; }

        public CorSpedViewModel()
        {
            Nome = string.Empty;
        }
    }
}
