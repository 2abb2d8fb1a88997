/*
 * One screen-level permission row for an employee, holding access, save, delete and allow flags
 * plus the linked `Tela`. The employee link is a full `Funcionario` object, and the code and GUID
 * wrappers create one on demand before reading or writing through it.
 */
using System;

namespace Entity
{
    [Serializable]
    public class FuncionarioPermissao
    {
        public Guid Ide { get; set; }
        /// <summary>
        /// The code wrapper writes `Funcionario.Codigo`, creating the employee first if the
        /// reference is null.
        /// </summary>
        public Int32 FuncionarioID
        {
            get
            {
                if (Funcionario == null)
                    Funcionario = new Funcionario();
                return Funcionario.Codigo;
            }
            set
            {
                if (Funcionario == null)
                    Funcionario = new Funcionario();
                Funcionario.Codigo = value;
            }
        }
        public Int32 PermissaoID { get; set; }
        public Tela Tela { get; set; }
        public Boolean Acessar { get; set; }
        public Boolean Gravar { get; set; }
        public Boolean Apagar { get; set; }
        public Boolean Permitir { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public Int32 Status { get; set; }
        public Funcionario Funcionario { get; set; }
        public Guid Funcionario__Ide
            {
            get
            {
                if(Funcionario == null)
                    Funcionario = new Funcionario();
                return Funcionario.Ide;
            }
            set
            {
                if(Funcionario == null)
                    Funcionario = new Funcionario();
                Funcionario.Ide = value;
            }
        }

        public FuncionarioPermissao ()
	    {
            this.Ide = Guid.Empty;
            this.FuncionarioID = 0;
            this.PermissaoID = 0;
            this.Tela = new Tela();
            this.Acessar = false;
            this.Gravar = false;
            this.Apagar = false;
            this.Permitir = false;
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Status = 0;
            this.Funcionario = new Funcionario();
	    }
    }
}
