/*
 * Two linked records. A Jardim carries a list of Jazigo, and each Jazigo points back to its
 * Jardim. Jazigo uses 1900-01-01 as the "not set" date, and DataTratada turns such a date into an
 * empty string.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    [Serializable]
    public class Jardim
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public bool Ossuario { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }

        public List<Entity.Jazigo> Jazigo { get; set; }

        /// <summary>
        /// The constructor leaves this null, unlike the Jazigo list.
        /// </summary>
        public Jazigo Jazigo_Jardim { get; set; }

        public const string EXCEPTION_JARDIM_CODIGO = "Código do jardim é obrigatório.";
        public const string EXCEPTION_JARDIM_NOME = "Nome do jardim é obrigatório.";
        public const string EXCEPTION_CODIGO = "Código do jardim deve ser maior que 0.";
        public const string EXCEPTION_DELET_JARDIM = "Não é possível apagar o Jardim, pois existem jazigos relacionados.";

        public Jardim()
        {
            Nome = string.Empty;
            Codigo = 0;
            Data_Alteracao = DateTime.Now;
            Ossuario = false;
            Status = 0;
            Jazigo = new List<Jazigo>();
        }
    }

	[Serializable]
	public class Jazigo
	{
		public Guid Ide { get; set; }
		public int Id { get; set; }
		/// <summary>
		/// Both accessors replace a null Jardim with a new one. A read therefore has a side effect:
		/// afterwards Jardim is non-null and the returned id is Guid.Empty.
		/// </summary>
		public Guid Jardim__Ide { get { if (Jardim == null) { Jardim = new Jardim(); } return Jardim.Ide; } set { if (Jardim == null) { Jardim = new Jardim(); } Jardim.Ide = value; } }
		public string Codigo { get; set; }
		public DateTime Data_Construcao { get; set; }
		public DateTime Data_Alteracao { get; set; }
		public decimal Valor { get; set; }
		public int Ocupantes { get; set; }
		public bool Construcao_Concluida { get; set; }
		public bool Liberado_Para_Venda { get; set; }
		private int status;

    public int Status
    {
      get { return status; }
      set { status = value; }
    }

    public Jardim Jardim { get; set; }

        public const string EXCEPTION_JAZIGO_CODIGO = "Código do jazigo é obrigatório.";
        public const string EXCEPTION_JARDIM_IDE = "Código do Jardim é obrigatório";
        public const string EXCEPTION_DELET_JARDIM = "Não é possível apagar o Jardim, pois existem jazigos relacionados.";
        /// <summary>
        /// Checks only the year, so any construction date in 1900 shows as empty. Other dates are
        /// formatted with the short date pattern of the current culture.
        /// </summary>
        public string DataTratada { get { return Data_Construcao.Year.Equals(1900) ? string.Empty : Data_Construcao.Date.ToString("d"); } }

		public Jazigo()
		{
			Ide = Guid.Empty;
			Id = 0;
			Codigo = string.Empty;
			// 1900-01-01 is the placeholder that DataTratada recognises as "no date".
			Data_Alteracao = new DateTime(1900, 1, 1);
			Data_Construcao = new DateTime(1900, 1, 1);
			// Each Jazigo gets its own empty Jardim, so Jardim__Ide starts as Guid.Empty.
			Jardim = new Jardim();
			// This is zero with a scale of 2, so it prints with two decimal places, for example
			// "0.00", instead of "0".
			Valor = new decimal(0, 0, 0, false, 2);
			Ocupantes = 0;
			Construcao_Concluida = false;
			Liberado_Para_Venda = false;
			Status = 0;
		}
	}
}
