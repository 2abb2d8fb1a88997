/*
 * Describes a unit of measure: a code, a name and whether quantities in it may be fractional,
 * along with identifiers, change date and status.
 */
using System;
using Util.Enumerators;
using Util;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class UnidadeMedida
    {       
        public Guid Ide { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public bool QtdeFracionada { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Id { get; set; }        
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        /// <summary>
        /// A new unit starts empty and active, with Guid.Empty as Ide and fractional quantities
        /// off.
        /// </summary>
        public UnidadeMedida()
        {
            Ide = Guid.Empty;
            Codigo = string.Empty;
            Nome = string.Empty;
            QtdeFracionada = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Id = 0;            
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }
    }
}
