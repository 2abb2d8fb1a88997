/*
 * Holds a payable and a receivable PlanoConta3, a month count, a VerReceita flag and a branch
 * code, with TELA fixed to BUDGET_CONFIG.
 */
using System.Collections.Generic;

namespace Entity.Configs{

    public class BudgetConfig { 

        public const string TELA = "BUDGET_CONFIG";

        public PlanoConta3 PlanoConta3Pagar { get; set; }

        /// <summary>
        /// Reads and writes the code on the wrapped PlanoConta3, so that object must not be null;
        /// the constructor creates it.
        /// </summary>
        public int PlanoConta3Pagar__Codigo
        {
            get => PlanoConta3Pagar.Codigo;
            set => PlanoConta3Pagar.Codigo = value;
        }

        public PlanoConta3 PlanoConta3Recebiveis { get; set; }

        public int PlanoConta3Recebiveis__Codigo
        {
            get => PlanoConta3Recebiveis.Codigo;
            set => PlanoConta3Recebiveis.Codigo = value;
        }

        public int NumeroMeses { get; set; }
        public bool VerReceita { get; set; }
        public int Filial__Codigo { get; set; }

        /// <summary>
        /// Defaults are two months, VerReceita on and branch 0, with empty PlanoConta3 objects so
        /// the __Codigo accessors work at once.
        /// </summary>
        public BudgetConfig()
        {
            PlanoConta3Pagar = new PlanoConta3();
            PlanoConta3Recebiveis = new PlanoConta3();
            NumeroMeses = 2;
            VerReceita = true;
            Filial__Codigo = 0;
        }

        /// <summary>
        /// Returns the payable code, then the receivable code; duplicates and zero codes are kept,
        /// so the list always has two entries.
        /// </summary>
        public List<int> listCodigoPlano3()
        {
            return new List< int>
            {
                PlanoConta3Pagar.Codigo,
                PlanoConta3Recebiveis.Codigo
            };
        }
    }
}
