/*
 * Holds a work-schedule type with code, description and a Tipo int from
 * TipoJornadaTrabalhoEnumerators.TipoHora. JornadaTrabalho refers to it through
 * objTipoJornadaTrabalho and its Ide.
 */
using Entity.Enumerators.ConfiguracaoEnumerators;
using System;
using Util.Extensions;
using TipoJornadaTrabalhoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.TipoJornadaTrabalhoEnumerators;

namespace Entity
{
	[Serializable]
	public class TipoJornadaTrabalho
	{
		public Guid Ide { get; set; }
		public int Id { get; set; }
		public int Codigo { get; set; }
		public int Tipo { get; set; }
		public string Descricao { get; set; }

		public DateTime DataAlteracao { get; set; }
		public int Status { get; set; }

		public TipoJornadaTrabalho()
		{
			Ide = Guid.Empty;
			Id = 0;
			Codigo = 0;
			// New types count as HoraTrabalhada unless Tipo is changed.
			Tipo = TipoJornadaTrabalhoEnumerators.TipoHora.HoraTrabalhada.toInt();
			Descricao = string.Empty;
			DataAlteracao = Util.Tool.getDefaultDateTime();
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
		}
	}
}
