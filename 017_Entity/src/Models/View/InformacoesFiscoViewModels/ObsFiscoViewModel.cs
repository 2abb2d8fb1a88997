/*
 * One field and value observation, both starting empty; indiceObsFisco is left at 0.
 */
using System;

namespace Entity.Models.View.InformacoesFiscoViewModels
{
    public class ObsFiscoViewModel
    {
        public String Campo { get; set; }

        public String Valor { get; set; }

        public ObsFiscoViewModel()
        {
            this.Campo = this.Valor = string.Empty;
        }

        public int indiceObsFisco { get; set; }
    }
}
