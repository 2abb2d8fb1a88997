/*
 * Holiday record for a branch, keyed by Ide. It stores a date, a name and a Recorrencia flag. New
 * instances start Ativo with default dates and an empty name.
 */
namespace Entity {
    using System;
    using System.Data.Linq.Mapping;
    using Util;
    using Util.Commons.Attributes;
    using Util.Enumerators;
    using Util.Extensions;

    [Serializable]
    public class Feriado  {
        public Feriado()
            : base() {
                this.Ide = Guid.Empty;
                this.Data = Tool.getDefaultDateTime();
                this.Nome = string.Empty;
                this.Recorrencia = false;
                // Status is stored as the int value of Registro.Status.Ativo.
                this.Status = (int)Registro.Status.Ativo;
                this.DataAlteracao = Tool.getDefaultDateTime();
                this.SaveWeb = false;
            }

        /// <summary>
        /// Chains to the parameterless constructor, so every default is set before Filial__Codigo.
        /// </summary>
        public Feriado(int filialCodigo)
            : this() {
                this.Filial__Codigo = filialCodigo;
        }

        [PrimaryKey]
        [TableField("Ide")]
        public Guid Ide { get; set; }

        /// <summary>
        /// The parameterless constructor does not set this, so it stays 0 unless a branch code is
        /// passed in.
        /// </summary>
        [TableField("filial")]
        public int Filial__Codigo { get; set; }

        [TableField("data")]
        public DateTime Data { get; set; }

        [TableField("nome", "DESC", "Geral")]
        public String Nome { get; set; }

        [TableField("recorrencia")]
        public Boolean Recorrencia { get; set; }

        [TableField("status")]
        public Int32 Status { get; set; }

        [TableField("data_alteracao")]
        public DateTime DataAlteracao { get; set; }

        public Boolean SaveWeb { get; set; }
    }
}
