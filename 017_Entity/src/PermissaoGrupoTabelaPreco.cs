/*
 * Links a group, by Grupo__Ide, to a price table held as a TabelaPreco object.
 */
using System;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    [Serializable]
    public class PermissaoGrupoTabelaPreco
    {
        public Guid Ide { get; set; }
        public Guid Grupo__Ide { get; set; }
        public TabelaPreco TabelaPreco { get; set; }
        /// <summary>
        /// Reads and writes the nested TabelaPreco's Ide, so it depends on the object the
        /// constructor creates. Grupo__Ide is left as Guid.Empty.
        /// </summary>
        public Guid TabelaPreco__Ide
        {
            get => this.TabelaPreco.Ide;
            set => this.TabelaPreco.Ide = value; 
        }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public PermissaoGrupoTabelaPreco()
        {
            Ide = Guid.Empty;
            TabelaPreco = new TabelaPreco();
            DataAlteracao = Util.Tool.getDefaultDateTime();
            Status = Registro.Status.NORMAL.toInt();
            SaveWeb = false;
        }
    }
}
