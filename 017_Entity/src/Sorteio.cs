/*
 * Defines a prize draw with a date range, a minimum value and a minimum quantity. It can test
 * whether a Movimento qualifies and whether the draw is active today. createModeloSorteio gives a
 * filled demo instance.
 */
using System;
using Util.Collections;
using Util.Extensions;

namespace Entity
{
	[Serializable]
	public class Sorteio
	{
		public Guid Ide { get; set; }
		public int Filial__Codigo { get; set; }
		public DateTime DataInicio { get; set; }

		public DateTime DataFim { get; set; }
		public string Nome { get; set; }
		public string Descricao { get; set; }

		public decimal ValorMinimo { get; set; }
		public int QuantidadeMinima { get; set; }
		public int Status { get; set; }
		public bool Inativo { get; set; }
		public DateTime DataAlteracao { get; set; }
		public bool SaveWeb { get; set; }

		public Sorteio()
		{
			Ide = Guid.Empty;
			// Every new Sorteio, including the demo one, takes its filial code from
			// Login.get.Filial at construction, so that must be available.
			Filial__Codigo = Login.get.Filial.Codigo;
			DataInicio = DataFim = Util.Tool.getDefaultDateTime();
			Nome = Descricao = string.Empty;
			ValorMinimo = decimal.Zero;
			QuantidadeMinima = 0;
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
			DataAlteracao = Util.Tool.getDefaultDateTime();
			SaveWeb = Inativo = false;
		}

		/// <summary>
		/// A ValorMinimo of zero turns this criterion off and gives false. For example, a minimum
		/// of 50 and a total of 49.99 gives false, while 50 gives true.
		/// </summary>
		public bool isMovimentoMatchValorMinimo(Movimento movimento) => ValorMinimo.isGreaterThanZero() && movimento.Total_Final >= ValorMinimo;
		/// <summary>
		/// Works the same way for quantity: zero gives false, and otherwise the movement's total
		/// quantity, as a decimal, must reach QuantidadeMinima.
		/// </summary>
		public bool isMovimentoMatchQuantidadeMinima(Movimento movimento) => QuantidadeMinima.isGreaterThanZero() && movimento.getQtde_Total.toDecimal() >= QuantidadeMinima;

		/// <summary>
		/// Active only when DateRangeVr reports today inside DataInicio–DataFim and the Inativo
		/// flag is off.
		/// </summary>
		public bool isAtivo() => new DateRangeVr(DataInicio, DataFim).contains(DateTime.Today) && !Inativo;
		public bool isNotAtivo() => !isAtivo();

		/// <summary>
		/// The demo runs for today only, and both thresholds are 999.
		/// </summary>
		public static Sorteio createModeloSorteio() => new Sorteio()
		{
			Nome = "SORTEIO DE DEMONSTRAÇÃO",
			Descricao = "DESCRIÇÃO DO SORTEIO DE DEMONSTRAÇÃO",
			DataInicio = DateTime.Today,
			DataFim = DateTime.Today,
			ValorMinimo = 999,
			QuantidadeMinima = 999
		};
	}
}
