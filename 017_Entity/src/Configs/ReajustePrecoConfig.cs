/*
 * Holds six price table Guids and returns them as a list, either alone or with the login's default
 * cost table appended.
 */
using System;
using System.Collections.Generic;

namespace Entity.Configs
{
    public class ReajustePrecoConfig
    {
        public Guid Tabela1 { get; set; }
        public Guid Tabela2 { get; set; }
        public Guid Tabela3 { get; set; }
        public Guid Tabela4 { get; set; }
        public Guid Tabela5 { get; set; }
        public Guid Tabela6 { get; set; }
        public string TELA = "REAJUSTEPRECOCONFIG";

        public ReajustePrecoConfig()
        {
            this.Tabela1 = Guid.Empty;
            this.Tabela2 = Guid.Empty;
            this.Tabela3 = Guid.Empty;
            this.Tabela4 = Guid.Empty;
            this.Tabela5 = Guid.Empty;
            this.Tabela6 = Guid.Empty;
        }

        /// <summary>
        /// Always returns six entries in Tabela1 to Tabela6 order; Guid.Empty slots and duplicates
        /// are not removed.
        /// </summary>
        public List<Guid> listTabelasReajustar()
        {
            return new List<Guid>() {
                this.Tabela1,
                this.Tabela2,
                this.Tabela3,
                this.Tabela4,
                this.Tabela5,
                this.Tabela6
            };
        }

        /// <summary>
        /// Returns the same six entries plus Login.get.TabelaPrecoCustoPadrao__Ide as the seventh,
        /// read when the method runs, so it can differ between calls.
        /// </summary>
        public List<Guid> listTabelasReajustarWithCusto()
        {
            return new List<Guid>() {
                this.Tabela1,
                this.Tabela2,
                this.Tabela3,
                this.Tabela4,
                this.Tabela5,
                this.Tabela6,
                Login.get.TabelaPrecoCustoPadrao__Ide
            };
        }
    }
}
