/*
 * Records an active user session: the employee, the machine name and MAC, the login time, a type
 * and the branch. The constructor gives each session a new Ide and takes the branch code from the
 * current Login.
 */
using System;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Usuarios_Ativos
    {
        public Guid Ide { get; set; }
        /// <summary>
        /// The setter creates a Funcionario when one is missing, but the getter reads it directly
        /// and relies on the constructor's instance.
        /// </summary>
        public int Funcionario__Codigo { get { return this.Funcionario.Codigo; } set { if (this.Funcionario == null) this.Funcionario = new Funcionario(); this.Funcionario.Codigo = value; } }
        public Guid Funcionario__Ide { get { if (this.Funcionario == null) this.Funcionario = new Funcionario(); return this.Funcionario.Ide; } set { if (this.Funcionario == null) this.Funcionario = new Funcionario(); this.Funcionario.Ide = value; } }
        public Funcionario Funcionario { get; set; }
        public string Micro { get; set; }
        public string MAC { get; set; }
        public DateTime Data_Login { get; set; }
        public int Tipo { get; set; }
        public int Filial__Codigo { get; set; }

        public Usuarios_Ativos()
        {
            Ide = Guid.NewGuid();
            this.Funcionario = new Funcionario();
            Micro = string.Empty;
            MAC = string.Empty;
            Data_Login = new DateTime(1900, 1, 1);
            Tipo = 0;
            // Reads Login.get at construction, so a session object takes the branch of whoever is
            // logged in when it is created.
            Filial__Codigo = Login.get.Filial.Codigo;
        }
    }

    internal class Usuarios_Ativos_LogConstant
    {
    }
}
