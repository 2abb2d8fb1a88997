using System;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// Established permission types for a group or user.
    /// </summary>
    [Serializable]
    public class Permissao
    {

        #region | Properties |

		public Guid Ide { get; set; }

		public int Id { get; set; }

		public Guid Grupo__Ide { get; set; }

		public int Permissao_Id { get; set; }

		public int Permissao_Tipo { get; set; }

		public DateTime Data_Alteracao { get; set; }

		public int Status { get; set; }

        public Tela Tela { get; set; }

        public bool Acessar { get; set; }

        public bool Gravar { get; set; }

        public bool Apagar { get; set; }

        public bool Permitir { get; set; }

        public bool SaveWeb { get; set; }
        #endregion

        #region | Enumerators |
        /// <summary>
        /// Established enumerator type for permission screens
        /// </summary>
        public enum Permissions
        {
            None = 0,
            Access = 1,
            Write = 2,
            Delete = 4,
            Allow = 8,
        }
        #endregion

        #region | Constructors |

        public Permissao()
        {
            this.Ide =
                Guid.Empty;

            this.Id = 0;

            this.Grupo__Ide =
                Guid.Empty;

            this.Permissao_Id = 0;

            this.Permissao_Tipo = 0;

            // 1900-01-01 stands in for an unset change date.
            this.Data_Alteracao =
                new DateTime(1900, 1, 1);

            this.Status =
                Util.Enumerators.Registro.Status.ACTIVE.toInt();

            this.Tela = new Tela();

            this.SaveWeb = false;
        }
        #endregion

        #region | Check's
        /// <summary>
        /// Verfies if this permission instance has the access permission
        /// </summary>
        public bool checkAccess
        {
            // True when the Access bit is set in Permissao_Tipo, whatever other bits are present.
            get { return (Convert.ToInt32(Permissions.Access) & Permissao_Tipo) != 0; }
        }

        /// <summary>
        /// Verfies if this permission instance has the write permission
        /// </summary>
        public bool checkWrite
        {
            get { return (Convert.ToInt32(Permissions.Write) & Permissao_Tipo) != 0; }
        }

        /// <summary>
        /// Verfies if this permission instance has the delete permission
        /// </summary>
        public bool checkDelete
        {
            get { return (Convert.ToInt32(Permissions.Delete) & Permissao_Tipo) != 0; }
        }

        /// <summary>
        /// Verfies if this permission instance has the allow permission
        /// </summary>
        public bool checkAllow
        {
            get { return (Convert.ToInt32(Permissions.Allow) & Permissao_Tipo) != 0; }
        }
        #endregion


        public string getCodigoNome
        {
            get
            {
                // A zero screen code shows only the name after a space; code 7 named Vendas gives
                // "007 - Vendas".
                return (this.Tela.Codigo.isZero() ? string.Empty : this.Tela.Codigo.ToString("D3") + " -") + " " + this.Tela.Nome;
            }
        }
    }
}
