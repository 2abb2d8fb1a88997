/*
 * Records a call from a table for a waiter: when it was requested, whether and when it was
 * answered, and which employee answered it. Mesa__Ide and SolicitacaoAtendidaPor__Ide read and
 * write the Ide inside the nested Mesa and Funcionario objects. Those objects must therefore
 * exist, and the constructor creates both.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;


namespace Entity
{
    public class GarcomNotificacao
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Mesa Mesa { get; set; }
        public Guid Mesa__Ide
        {
            get => this.Mesa.Ide;
            set => this.Mesa.Ide = value;
        }

        public DateTime SolicitacaoData { get; set; }
        public bool SolicitacaoAtendida { get; set; }
        public DateTime SolicitacaoAtendidaData { get; set; }
        public Funcionario SolicitacaoAtendidaPor { get; set; }
        public Guid SolicitacaoAtendidaPor__Ide
        {
            get => this.SolicitacaoAtendidaPor.Ide;
            set => this.SolicitacaoAtendidaPor.Ide = value;
        }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public GarcomNotificacao()
        {
            Ide = Guid.Empty;
            Id = 0;
            Mesa = new Mesa();
            // The request, change and answer times all start at Tool's default date until real
            // values are assigned.
            SolicitacaoData = DataAlteracao = SolicitacaoAtendidaData = Tool.getDefaultDateTime();
            SolicitacaoAtendida = false;
            SolicitacaoAtendidaPor = new Funcionario();
            Status = Registro.Status.NORMAL.toInt();
        }

        public string getAtendidaEm => SolicitacaoAtendidaData.toStringOrEmpty();
    }
}
