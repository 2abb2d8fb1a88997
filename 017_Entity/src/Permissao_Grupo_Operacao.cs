/*
 * Links a permission group (Grupo__Ide) to one operation. Operacao__Codigo reads and writes
 * through the Operacao object.
 */
using System;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Permissao_Grupo_Operacao
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Grupo__Ide { get; set; }
        public Operacao Operacao { get; set; }
        public int Operacao__Codigo { get { return this.Operacao.Codigo; } set { this.Operacao.Codigo = value; } }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }

        public Permissao_Grupo_Operacao()
        {
            this.Ide = System.Guid.Empty;
            this.Id = 0;
            // Created here so Operacao__Codigo does not fail on a new instance.
            this.Operacao = new Operacao();            
            this.Data_Alteracao = Util.Tool.getDefaultDateTime();
            this.Status = Util.Enumerators.Registro.Status.Ativo.toInt();
        }
    }
}
