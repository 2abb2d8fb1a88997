/*
 * Display wrapper around a MesaDroid with preformatted strings for seats, time open, status color,
 * waiter, associated comanda total, customer and comanda number, plus a font size derived from the
 * table number.
 */
using System.ComponentModel;

namespace EntityDroid
{
    public class MesaWrapperDroid
    {
        public MesaDroid Mesa { get; set; }
        public string getLugares { get; set; }
        public string getTempoMesaAberta { get; set; }
        public string getColorBackgroundStatusDroid { get; set; }
        public string getApelidoGarcom { get; set; }
        public string getTotalComandaAssociada { get; set; }
        public string getClienteNome { get; set; }
        public string getNumeroComandaComIdentificacao { get; set; }

        public MesaWrapperDroid()
        {
            this.Mesa = new MesaDroid();
            // The chained assignment sets all seven display strings to empty, and Mesa gets a new
            // MesaDroid, so nothing is null on a new instance.
            this.getLugares = this.getTempoMesaAberta = this.getColorBackgroundStatusDroid = getApelidoGarcom = this.getTotalComandaAssociada = getClienteNome = this.getNumeroComandaComIdentificacao = string.Empty;
        }

        public float getTextSize
        {
            get
            {
                // Picks the size from the character count of Mesa.Numero: up to 2 gives 50,
                // exactly 3 gives 35 and more gives 22, e.g. 7 gives 50, 120 gives 35 and 1500
                // gives 22; a minus sign counts as a character.
                return this.Mesa.Numero.ToString().Length <= 2 ? 50 : this.Mesa.Numero.ToString().Length <= 3 ? 35 : 22;
            }
        }
        /// <summary>
        /// FECHADA carries the display text "Disponível", so the enum member name and the shown
        /// text differ.
        /// </summary>
        public enum STATUS_MESA
        {
            [Description("Aberta")]
            ABERTA = 1,
            [Description("Conferência")]
            CONFERENCIA = 2,
            [Description("Disponível")]
            FECHADA = 3,
            [Description("Mesclada")]
            MESCLADA = 4,
            [Description("Cancelada")]
            CANCELADA = 5,
            [Description("Reservada")]
            RESERVADA = 6
        }
    }
}
