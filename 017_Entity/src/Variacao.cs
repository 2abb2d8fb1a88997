/*
 * Holds one variation value, a code and a name, under a parent TipoVariacao. The constructor
 * creates that parent so its forwarding property and name getter can read it from the start.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Variacao
    {
        #region Basic

        #region Parents
        public TipoVariacao TipoVariacao { get; set; }
        /// <summary>
        /// Reads and writes the parent's Ide directly, so replacing TipoVariacao with null makes
        /// this throw.
        /// </summary>
        public Guid TipoVariacao__Ide
        {
            get { return this.TipoVariacao.Ide; }
            set { this.TipoVariacao.Ide = value; }
        }
        #endregion /Parents

        public Guid Ide { get; set; }
        public int Id { get; set; }

        public int Codigo { get; set; }

        public string Nome { get; set; }

        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        #endregion /Basic

        #region Complement
        public Variacao()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;

            this.Codigo = 0;
            this.TipoVariacao = new TipoVariacao();
            this.Nome = string.Empty;

            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = EnumExtension.toInt(Registro.Status.Normal);
        }

        #region getters
        /// <summary>
        /// Returns the parent type's name as stored, empty for a newly built parent.
        /// </summary>
        public string getNomeTipoVariacao => TipoVariacao.Nome;

        #endregion /getters
        #endregion /Complement

    }
}
