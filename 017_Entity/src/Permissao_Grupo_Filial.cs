/*
 * Grants a permission group (Grupo__Ide) access to one branch, optionally for reports only
 * (Apenas_Relatorio). New records start active with a fresh Filial.
 */
using System;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Permissao_Grupo_Filial
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Grupo__Ide { get; set; }
        public Filial Filial { get; set; }
        /// <summary>
        /// Reads and writes Filial.Codigo, so Filial must not be null.
        /// </summary>
        public int Filial__Codigo { get { return this.Filial.Codigo; } set { this.Filial.Codigo = value; } }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public Boolean Apenas_Relatorio { get; set; }
        public Boolean SaveWeb { get; set; }

        public Permissao_Grupo_Filial()
        {
            this.Ide = System.Guid.Empty;
            this.Id = 0;
            this.Grupo__Ide = System.Guid.Empty;
            // Created here so Filial__Codigo works right after construction.
            this.Filial = new Filial();            
            this.Data_Alteracao = Util.Tool.getDefaultDateTime();
            this.Status = Util.Enumerators.Registro.Status.Ativo.toInt();
            this.Apenas_Relatorio = this.SaveWeb = false;
        }
    }
}
