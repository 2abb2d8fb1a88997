/*
 * Identifier plus Carteira and Convenio strings; the constructor sets an empty Guid and empty
 * strings so nothing starts null.
 */
using System;

namespace EntityDroid
{
    public class ContaBancariaCarteiraDroid
    {
        public Guid Ide { get; set; }
        public string Carteira { get; set; }
        public string Convenio { get; set; }

        public ContaBancariaCarteiraDroid() 
        { 
            this.Ide = Guid.Empty;
            this.Carteira = this.Convenio = string.Empty; 
        }
    }
}
