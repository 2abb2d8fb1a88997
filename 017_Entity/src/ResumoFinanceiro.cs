/*
 * Holds a financial summary for one Filial and Data. It keeps amounts receivable and payable up to
 * today, and amounts to receive, received, to pay and paid in the month, each with a matching
 * count. The constructor starts everything at zero with default dates.
 */
using System;
using Util.Extensions;

namespace Entity
{
	public class ResumoFinanceiro
	{
		public Guid Ide { get; set; }
		public int Id { get; set; }
		/// <summary>
		/// Each decimal total is followed by its Qtde int, which holds the number of entries behind
		/// that amount.
		/// </summary>
		public decimal TotalReceberAteHoje { get; set; }
		public int QtdeTotalContasAReceberAteHoje { get; set; }
		public decimal TotalPagarAteHoje { get; set; }
		public int QtdeTotalContasAPagarAteHoje { get; set; }
		public decimal TotalReceberMes { get; set; }
		public int QtdeTotalReceberMes { get; set; }
		public decimal TotalRecebidoMes { get; set; }
		public int QtdeTotalRecebidoMes { get; set; }
		public decimal TotalPagarMes { get; set; }
		public int QtdeTotalPagarMes { get; set; }
		public decimal TotalPagoMes { get; set; }
		public int QtdeTotalPagoMes { get; set; }
		public int Filial { get; set; }
		public DateTime Data { get; set; }
		public DateTime DataAlteracao { get; set; }
		public int Status { get; set; }

		public ResumoFinanceiro()
		{
			Ide = Guid.Empty;
			Id = 0;
			// Chained assignment gives all six decimal totals 0.00m, and the next line gives all
			// six counts 0.
			TotalPagoMes = TotalPagarMes = TotalRecebidoMes = TotalReceberMes = TotalPagarAteHoje = TotalReceberAteHoje = 0.00m;
			QtdeTotalPagarMes = QtdeTotalPagoMes = QtdeTotalRecebidoMes = QtdeTotalReceberMes = QtdeTotalContasAPagarAteHoje = QtdeTotalContasAReceberAteHoje = 0;
			this.Filial = 0;
			Data = Util.Tool.getDefaultDateTime();
			DataAlteracao = Util.Tool.getDefaultDateTime();
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
		}
	}
}
