/*
 * Holds one variation type, a code and a name, that Variacao refers to through its parent
 * property.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class TipoVariacao
    {
        #region Basic
        public Guid Ide { get; set; }
        public int Id { get; set; }

        public int Codigo { get; set; }
        public string Nome { get; set; }

        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        #endregion /Basic

        /// <summary>
        /// Status starts as Registro.Status.Normal and DataAlteracao as the library's default date.
        /// </summary>
        public TipoVariacao()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;

            this.Codigo = 0;
            this.Nome = string.Empty;

            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = EnumExtension.toInt(Registro.Status.Normal);
        }
    }
}
