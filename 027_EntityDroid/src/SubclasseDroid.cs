/*
 * Holds a code and a name. Nome starts empty and Codigo starts at zero.
 */
namespace EntityDroid
{
    public class SubclasseDroid
    {
        /// <summary>
        /// Código
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Nome
        /// </summary>
        public string Nome { get; set; }

        public SubclasseDroid()
        {
            Nome = string.Empty;
        }
    }
}
