using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// Lowest level of the chart of accounts: each entry belongs to one PlanoConta2 and is the account that payables and receivables name.
    /// </summary>
    [Serializable]
    public class PlanoConta1
    {
        public PlanoConta2 PlanoConta2 { get; set; }
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public int PlanoConta2__Codigo { get { return PlanoConta2.Codigo; } set { PlanoConta2.Codigo = value; } }
        public Guid PlanoConta2__Ide { get { return PlanoConta2.Ide; } set { PlanoConta2.Ide = value; } }
        // The names of the levels above, as the grids show them (read through PlanoConta2).
        public string PlanoConta2__Nome => PlanoConta2.Nome;
        public string PlanoConta3__Nome => PlanoConta2.PlanoConta3.Nome;
        public string PlanoConta3__getTipoShort => PlanoConta2.PlanoConta3__getTipoShort;
        public string Nome { get; set; }
        public bool Fixo { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public string Cor { get; set; }
        public bool NaoConsiderarDre { get; set; }
        public bool SaveWeb { get; set; }
        public string IdIntegracao { get; set; }

        /// <summary>
        /// The account's colour for the lists; no colour is transparent.
        /// </summary>
        public System.Windows.Media.SolidColorBrush getBrush => string.IsNullOrEmpty(Cor)
            ? new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color())
            : (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString(Cor);

        public PlanoConta1()
        {
            PlanoConta2 = new PlanoConta2();
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            Fixo = false;
            Inativo = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            Cor = string.Empty;
            NaoConsiderarDre = false;
            SaveWeb = false;
            IdIntegracao = string.Empty;
        }
    }
}
