/*
 * Carries an integer code and a message string, with no behavior.
 */
using System;

namespace Entity.Models.View.ShipayViewModels
{
    public class ErrorViewModel 
    {
        public int code { get; set; }
        public String message { get; set; }
    }
}
