/*
 * Holds one labelled total as display text, with both strings starting empty.
 */
namespace EntityDroid
{
    public class TotaisMovimentoDroid
    {
        public string Descricao { get; set; }

        public string Valor { get; set; }

        public TotaisMovimentoDroid()
        {
            Descricao = string.Empty;

            Valor = string.Empty;
        }
    }
}
