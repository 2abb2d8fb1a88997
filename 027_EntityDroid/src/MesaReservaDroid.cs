/*
 * Reservation request with a people count, a note and a date; Data starts at a fixed date built in
 * the constructor rather than DateTime.MinValue.
 */
using System;

namespace EntityDroid
{
    public class MesaReservaDroid
    {
        public int QtdePessoa { get; set; }
        public string Obs { get; set; }
        public DateTime Data { get; set; }

        public MesaReservaDroid()
        {
            this.Obs = string.Empty;
            this.Data = new DateTime(1900, 01, 01);
        }
    }
}
