/*
 * Represents one activity-log record that records who did what, on which screen, machine and
 * branch, and when. The parameterless constructor fills the branch, user, machine name and version
 * from the Login singleton, so Login.get.Filial must already be set. The other constructor takes
 * them as arguments and reads the machine name from the environment. Both start with empty
 * identifiers, an active status and the default change date.
 */
using System;
using System.Windows;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Log
    {
        
        public int Id { get; set; }
        public Guid Ide { get; set; }
        public int Filial { get; set; }
        public DateTime Data { get; set; }
        /// <summary>
        /// Time of creation as "HH:mm:ss" text, captured in a separate DateTime.Now call from Data.
        /// </summary>
        public String Hora { get; set; }
        public String Tipo { get; set; }
        public String Tela { get; set; }
        public String Descricao { get; set; }
        public String Computador { get; set; }
        public Guid Identificador { get; set; }
        public String Versao { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }

        #region Funcionario
        public Funcionario FuncionarioObj { get; set; }
        /// <summary>
        /// These accessors create a new Funcionario when FuncionarioObj is null.
        /// </summary>
        public int Funcionario
        {
            // Creating an empty Funcionario on read means a log built with a null employee reports
            // that new object's code instead of throwing.
            get {
                if (FuncionarioObj == null)
                    FuncionarioObj = new Funcionario();
                return FuncionarioObj.Codigo;
            }
            set {
                if (FuncionarioObj == null)
                    FuncionarioObj = new Funcionario();
                FuncionarioObj.Codigo = value;
            }
        }
        /// <summary>
        /// Ide de produto
        /// </summary>
        public Guid Funcionario__Ide {
            get {
                if (FuncionarioObj == null)
                    FuncionarioObj = new Funcionario();
                return FuncionarioObj.Ide; 
            }
            set { 
                if (FuncionarioObj == null)
                    FuncionarioObj = new Funcionario();
                FuncionarioObj.Ide = value; 
            }
        }

        #endregion
        //Construtor
        public Log() {
            Ide = Guid.Empty;
            Id = 0;
            Filial = Login.get.Filial.Codigo;
            // Uses Login.copyUser, which passes the logged-in User through a deep-clone helper,
            // rather than holding User itself.
            FuncionarioObj = Login.get.copyUser;
            Data = DateTime.Now;
            Hora = DateTime.Now.ToString("HH:mm:ss");
            Tipo = String.Empty;
            Tela = String.Empty;
            Descricao = String.Empty;
            Computador = Login.get.Machine_Name;
            Versao = Login.get.AppVersion;
            Identificador = Guid.Empty;
            Status = Registro.Status.ATIVO.toInt();
            DataAlteracao = Tool.getDefaultDateTime();
        }
        public Log(Filial filial, Funcionario funcionario, String tipo, String tela, String descricao, String versao)
        {
            Ide = Guid.Empty;
            Id = 0;
            // Keeps only the branch code; a null filial throws here.
            Filial = filial.Codigo;
            FuncionarioObj = funcionario;
            Data = DateTime.Now;
            Hora = DateTime.Now.ToString("HH:mm:ss");
            Tipo = tipo;
            Tela = tela;
            Descricao = descricao;
            Computador = Environment.MachineName.ToString().Trim();
            Versao = versao;
            Identificador = Guid.Empty;
            Status = Registro.Status.ATIVO.toInt();
            DataAlteracao = Tool.getDefaultDateTime();
        }
        
        public int Tela_Codigo { get; set; }

    }
}
