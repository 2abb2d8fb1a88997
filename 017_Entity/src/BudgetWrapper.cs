/*
 * Pairs a PlanoConta1 with its current and previous Budget for display. Amounts and months are
 * read and written through to those Budget objects, while the calculated amounts live here.
 * Differences, percentages and note opacity are derived from these values.
 */
using System;
using Entity.Configs;
using Util.Extensions;

namespace Entity {
    public class BudgetWrapper {
        public PlanoConta1 PlanoConta { get; set; }
        public Budget BudgetAnterior { get; set; }
        public Budget BudgetAtual { get; set; }

        public BudgetWrapper() {
            PlanoConta = new PlanoConta1();
            BudgetAnterior = new Budget();
            BudgetAtual = new Budget();
            // These assignments write into the two Budget objects created just above, so they must
            // come after them.
            AnteriorCalculado = AnteriorBudgeted = AtualCalculado = AtualBudgeted = 0;
            MesAtual = MesAnterior = Util.Tool.getDefaultDateTime();
            Show = true;
        }

        public bool IsReceita() => PlanoConta.PlanoConta2.PlanoConta3.isReceita();
        public bool IsDespesa() => !IsReceita();

        /// <summary>
        /// Verifica se deve ser mostrado na lista para o usuario
        /// </summary>
        public bool Show {
            get;set;
        }

        public BudgetWrapper(PlanoConta1 planoConta, BudgetConfig budgetConfig):this() {
            PlanoConta = planoConta;
            
            // Only a revenue plan takes its visibility from VerReceita; any other plan keeps the
            // Show = true set by the default constructor.
            if(IsReceita())
                Show = budgetConfig.VerReceita;
        }

        public decimal AtualBudgeted { get => BudgetAtual.ValorBase; set => BudgetAtual.ValorBase = value; }
        public decimal AnteriorBudgeted { get => BudgetAnterior.ValorBase; set => BudgetAnterior.ValorBase = value; }

        public decimal AtualCalculado { get; set; }
        public decimal AnteriorCalculado { get; set; }

        public DateTime MesAtual { get => BudgetAtual.MesBase; set => BudgetAtual.MesBase = value; }
        public DateTime MesAnterior { get => BudgetAnterior.MesBase; set => BudgetAnterior.MesBase = value; }

        /// <summary>
        /// The sign flips so that a positive result is favourable: an expense budgeted at 100 and
        /// calculated at 80 gives 20, while revenue with the same numbers gives -20.
        /// </summary>
        public decimal AtualDif => IsDespesa() ? AtualBudgeted - AtualCalculado : AtualCalculado - AtualBudgeted;
        public decimal AnteriorDif => IsDespesa() ? AnteriorBudgeted - AnteriorCalculado : AnteriorCalculado - AnteriorBudgeted;

        public string getMesAtualHeader => MesAtual.ToString("MMM yyyy");
        public string getMesAnteriorHeader => MesAnterior.ToString("MMM yyyy");


        public string PlanoConta__Nome => PlanoConta.Nome;
        public string PlanoConta__PaiNome => PlanoConta.PlanoConta2.Nome;

        /// <summary>
        /// Gives 1 minus calculated over budgeted, or 0 when nothing is budgeted so there is no
        /// division by zero: budgeted 200, calculated 150 gives 0.25.
        /// </summary>
        public decimal getAtualPercentage => AtualBudgeted.isNotZero() ? 1 - (AtualCalculado / AtualBudgeted) : 0;
        public decimal getAnteriorPercentage => AnteriorBudgeted.isNotZero() ? 1 - (AnteriorCalculado / AnteriorBudgeted) : 0;

        /// <summary>
        /// An empty note shows at half opacity and any other note fully opaque.
        /// </summary>
        public double getOpacityBudgetAnteriorNota => BudgetAnterior.Nota.isEmpty()? 0.5 : 1;
        public double getOpacityBudgetAtualNota => BudgetAtual.Nota.isEmpty()? 0.5 : 1;
    }
}
