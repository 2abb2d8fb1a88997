/*
 * Holds a budgeted amount for one PlanoConta1 entry, a base month and a Filial__Codigo, with a
 * constructor for defaults and one for a new record.
 */
using System;
using Util;
using Util.Extensions;
using Util.Enumerators;

namespace Entity {
    public class Budget {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public PlanoConta1 PlanoConta { get; set; }
        /// <summary>
        /// Ler e escrever codigo com integridade
        /// </summary>
        public int PlanoConta__Codigo { get => PlanoConta.Codigo; set => PlanoConta.Codigo = value; }
        public DateTime MesBase { get; set; }
        public decimal ValorBase { get; set; }
        public string Nota { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public int Filial__Codigo { get; set; }

        public Budget() {
            Ide = System.Guid.Empty;
            // PlanoConta is created here so PlanoConta__Codigo, which reads and writes through it,
            // has an object to use on a fresh instance.
            PlanoConta = new PlanoConta1();
            Status = Registro.Status.Aberto.toInt();
            ValorBase = 0;
            MesBase = DataAlteracao = Tool.getDefaultDateTime();
            Nota = string.Empty;
        }

        /// <summary>
        /// Runs the default constructor first, then swaps its Guid.Empty for a new Guid;
        /// Filial__Codigo is 0 when omitted.
        /// </summary>
        public Budget(PlanoConta1 plano, DateTime dataBase, int filialCodigo = 0):this() {
            this.Ide = Guid.NewGuid();
            this.PlanoConta = plano;
            this.MesBase = dataBase;
            this.Filial__Codigo = filialCodigo;
        }

        /// <summary>
        /// Compares only the plan code plus month and year, so 1 March 2024 matches 31 March 2024
        /// but not March 2023.
        /// </summary>
        public bool isSamePlanoAndData(PlanoConta1 planoConta, DateTime dataBase) {
            return (this.PlanoConta.Codigo.Equals(planoConta.Codigo) && this.MesBase.Month.Equals(dataBase.Month) && this.MesBase.Year.Equals(dataBase.Year));
        }
    }
}
