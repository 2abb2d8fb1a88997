/*
 * Links a CliFor, by its Ide, to a default TabelaPreco with a Margem, a status and a change date;
 * the constructor starts it ATIVO with a new TabelaPreco and a zero margin.
 */
using System;
using Util.Enumerators;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace Entity {
    [Serializable]
    public class CliForTabelaPrecoPadrao {

        public Guid Ide {
            get; set;
        }
        public int Id {
            get; set;
        }
        public Guid CliFor__Ide {
            get; set;
        }

        public TabelaPreco TabelaPreco {
            get; set;
        }
        /// <summary>
        /// Both accessors first replace a null TabelaPreco with a new one, so even a read can
        /// assign TabelaPreco, and reading after TabelaPreco = null returns the new object's Ide.
        /// </summary>
        public Guid TabelaPreco__Ide {
            get {
                if (this.TabelaPreco == null) this.TabelaPreco = new Entity.TabelaPreco();
                return this.TabelaPreco.Ide;
            }
            set {
                if (this.TabelaPreco == null) this.TabelaPreco = new Entity.TabelaPreco();
                this.TabelaPreco.Ide = value;
            }
        }
        public decimal Margem {
            get; set;
        }
        public DateTime DataAlteracao {
            get; set;
        }
        public int Status {
            get; set;
        }
        public CliForTabelaPrecoPadrao() {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.CliFor__Ide = Guid.Empty;
            this.TabelaPreco = new Entity.TabelaPreco();
            this.Margem = 0.00M;
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.Status = (int) Registro.Status.ATIVO;
        }
    }
}
