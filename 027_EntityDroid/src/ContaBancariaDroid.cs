/*
 * Bank account entry with code, name and a nested ContaBancariaCarteiraDroid; the constructor
 * creates the nested object, so Carteira is not null on a new instance.
 */
using System;

namespace EntityDroid
{
    public class ContaBancariaDroid
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public ContaBancariaCarteiraDroid Carteira { get; set; }

        public ContaBancariaDroid() 
        {
            this.Ide = Guid.Empty;
            this.Codigo = 0;
            this.Nome = string.Empty;
            this.Carteira = new ContaBancariaCarteiraDroid();
        }
    }
}
