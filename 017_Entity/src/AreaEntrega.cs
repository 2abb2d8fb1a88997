/*
 * Delivery-area record whose properties map to table columns through TableField, keyed by the Guid
 * Ide. The constructor gives every property a non-null neutral value, so strings start empty
 * rather than null.
 */
namespace Entity {
    using System;
    using System.Data.Linq.Mapping;
    using Util.Commons.Attributes;

    [Serializable]
    public class AreaEntrega {
        public AreaEntrega()
            : base() {
                this.Ide = Guid.Empty;
                this.Id = 0;
                this.UF = String.Empty;
                this.Cidade = String.Empty;
                this.Bairro = String.Empty;
                this.Valor = Decimal.Zero;
                // A fixed placeholder date is used here, while the other entities take their
                // default from Tool.getDefaultDateTime().
                this.DataAlteracao = new DateTime(1900, 01, 01);
                this.Status = 0;
                this.SaveWeb = false;
            }

        #region get/set

        [PrimaryKey]
        [TableField("Ide")]
        public Guid Ide { get; set; }
        /// <summary>
        /// The Id property is stored in the column named Codigo.
        /// </summary>
        [TableField("Codigo")]
        public int Id { get; set; }
        [TableField("UF")]
        public String UF { get; set; }
        [TableField("Cidade")]
        public String Cidade { get; set; }
        [TableField("Bairro")]
        public String Bairro { get; set; }
        [TableField("valor")]
        public Decimal Valor { get; set; }
        [TableField("data_alteracao")]
        public DateTime DataAlteracao { get; set; }
        [TableField("status")]
        public int Status { get; set; }
        /// <summary>
        /// SaveWeb carries no TableField attribute, unlike the properties above it.
        /// </summary>
        public Boolean SaveWeb { get; set; }

        #endregion get/set
    }
}
