/*
 * Holds a daily sales summary for one Filial: final total, cost total, number of sales and item
 * quantity for Data.
 */
using System;
using Util.Extensions;

namespace Entity
{
	public class ResumoVendas
	{
		public Guid Ide { get; set; }
		public DateTime DataAlteracao { get; set; }
		public DateTime Data { get; set; }
		public int Id { get; set; }
		public int Filial { get; set; }
		public decimal TotalFinalVendas { get; set; }
		public decimal TotalCustoVendas { get; set; }
		public int TotalVendasDia { get; set; }
		public decimal TotalItensDia { get; set; }
		public int Status { get; set; }

		public ResumoVendas()
		{
			Ide = Guid.Empty;
			DataAlteracao = Data = Util.Tool.getDefaultDateTime();
			// The int zero converts implicitly to 0m for the decimal totals. TotalItensDia is
			// never assigned here and stays at decimal's default of 0.
			int zero = 0;
			Filial = Id = TotalVendasDia = zero;
			TotalFinalVendas = TotalCustoVendas = zero;
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
		}
	}
}
