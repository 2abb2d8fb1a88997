/*
 * Models a weekly work schedule. For each day from Sunday to Saturday it holds entry, exit and
 * break start and end times, plus decimal totals for hours worked and break. Periodicity and break
 * type are stored as enum ints. The schedule type is a nested TipoJornadaTrabalho whose Ide is
 * exposed through JornadaTipo__Ide. The constructor gives every time the shared default date and
 * every total zero, and isIntervaloFixo and isIntervaloFlexivel read TipoIntervalo.
 */
using Entity.Enumerators.ConfiguracaoEnumerators;
using System;
using Util.Extensions;
using JornadaTrabalhoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.JornadaTrabalhoEnumerators;

namespace Entity
{
	[Serializable]
	public class JornadaTrabalho
	{
		public Guid Ide { get; set; }
		public int Id { get; set; }
		public int Codigo { get; set; }
		public string Descricao { get; set; }
		///Dommingo
		public DateTime EntradaDomingo { get; set; }
		public DateTime SaidaDomingo { get; set; }
		public DateTime IntervaloInicioDomingo { get; set; }
		public DateTime IntervaloFimDomingo { get; set; }
		public decimal TotalHorasDomingo { get; set; }
		public decimal TotalIntervaloDomingo { get; set; }
		///Segunda
		public DateTime EntradaSegunda { get; set; }
		public DateTime SaidaSegunda { get; set; }
		public DateTime IntervaloInicioSegunda { get; set; }
		public DateTime IntervaloFimSegunda { get; set; }
		public decimal TotalHorasSegunda { get; set; }
		public decimal TotalIntervaloSegunda { get; set; }
		///Terça
		public DateTime EntradaTerca { get; set; }
		public DateTime SaidaTerca { get; set; }
		public DateTime IntervaloInicioTerca { get; set; }
		public DateTime IntervaloFimTerca { get; set; }
		public decimal TotalHorasTerca { get; set; }
		public decimal TotalIntervaloTerca { get; set; }
		///Quarta
		public DateTime EntradaQuarta { get; set; }
		public DateTime SaidaQuarta { get; set; }
		public DateTime IntervaloInicioQuarta { get; set; }
		public DateTime IntervaloFimQuarta { get; set; }
		public decimal TotalHorasQuarta { get; set; }
		public decimal TotalIntervaloQuarta { get; set; }
		///Quinta
		public DateTime EntradaQuinta { get; set; }
		public DateTime SaidaQuinta { get; set; }
		public DateTime IntervaloInicioQuinta { get; set; }
		public DateTime IntervaloFimQuinta { get; set; }
		public decimal TotalHorasQuinta { get; set; }
		public decimal TotalIntervaloQuinta { get; set; }
		///Sexta
		public DateTime EntradaSexta { get; set; }
		public DateTime SaidaSexta { get; set; }
		public DateTime IntervaloInicioSexta { get; set; }
		public DateTime IntervaloFimSexta { get; set; }
		public decimal TotalHorasSexta { get; set; }
		public decimal TotalIntervaloSexta { get; set; }
		///Sábado
		public DateTime EntradaSabado { get; set; }
		public DateTime SaidaSabado { get; set; }
		public DateTime IntervaloInicioSabado { get; set; }
		public DateTime IntervaloFimSabado { get; set; }
		public decimal TotalHorasSabado { get; set; }
		public decimal TotalIntervaloSabado { get; set; }

		/// <summary>
		/// Holds a JornadaTrabalhoEnumerators.TipoPeriodicidade value as an int; it is None by
		/// default.
		/// </summary>
		public int Periodicidade { get; set; }
		/// <summary>
		/// Holds an IntervaloTipo value as an int. It defaults to Fixo and is the only input to the
		/// two isIntervalo checks.
		/// </summary>
		public int TipoIntervalo { get; set; }

		public TipoJornadaTrabalho objTipoJornadaTrabalho { get; set; }
		/// <summary>
		/// The getter creates objTipoJornadaTrabalho when it is null, but the setter writes
		/// straight into it. Assigning this property therefore requires the object to exist.
		/// </summary>
		public Guid JornadaTipo__Ide
		{
			get
			{
				if (objTipoJornadaTrabalho == null)
					objTipoJornadaTrabalho = new TipoJornadaTrabalho();
				return objTipoJornadaTrabalho.Ide;
			}
			set => objTipoJornadaTrabalho.Ide = value;
		}

		public DateTime DataAlteracao { get; set; }
		public int Status { get; set; }

		public JornadaTrabalho()
		{
			Ide = Guid.Empty;
			Id = 0;
			Codigo = 0;
			Descricao = string.Empty;

			// One chained assignment gives all 28 time fields (7 days × 4) the same default value
			// from a single getDefaultDateTime call. DateTime is a value type, so each field then
			// changes on its own.
			EntradaDomingo = SaidaDomingo = IntervaloInicioDomingo = IntervaloFimDomingo =
			EntradaSegunda = SaidaSegunda = IntervaloInicioSegunda = IntervaloFimSegunda =
			EntradaTerca = SaidaTerca = IntervaloInicioTerca = IntervaloFimTerca =
			EntradaQuarta = SaidaQuarta = IntervaloInicioQuarta = IntervaloFimQuarta =
			EntradaQuinta = SaidaQuinta = IntervaloInicioQuinta = IntervaloFimQuinta =
			EntradaSexta = SaidaSexta = IntervaloInicioSexta = IntervaloFimSexta =
			EntradaSabado = SaidaSabado = IntervaloInicioSabado = IntervaloFimSabado = Util.Tool.getDefaultDateTime();

			// The 14 decimal totals (7 days × 2) all start at zero.
			TotalHorasDomingo = TotalIntervaloDomingo =
			TotalHorasSegunda = TotalIntervaloSegunda =
			TotalHorasTerca = TotalIntervaloTerca =
			TotalHorasQuarta = TotalIntervaloQuarta =
			TotalHorasQuinta = TotalIntervaloQuinta =
			TotalHorasSexta = TotalIntervaloSexta =
			TotalHorasSabado = TotalIntervaloSabado = 0.00m;

			Periodicidade = JornadaTrabalhoEnumerators.TipoPeriodicidade.None.toInt();
			TipoIntervalo = JornadaTrabalhoEnumerators.IntervaloTipo.Fixo.toInt();

			// The object must exist before the next line, because the JornadaTipo__Ide setter
			// dereferences it without a null check.
			objTipoJornadaTrabalho = new TipoJornadaTrabalho();
			JornadaTipo__Ide = Guid.Empty;

			DataAlteracao = Util.Tool.getDefaultDateTime();
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
		}

		/// <summary>
		/// If TipoIntervalo holds a value that is neither Fixo nor IntervaloFlexivel, both checks
		/// return false.
		/// </summary>
		public bool isIntervaloFixo() => TipoIntervalo.Equals(JornadaTrabalhoEnumerators.IntervaloTipo.Fixo.toInt());
		public bool isIntervaloFlexivel() => TipoIntervalo.Equals(JornadaTrabalhoEnumerators.IntervaloTipo.IntervaloFlexivel.toInt());
	}
}
