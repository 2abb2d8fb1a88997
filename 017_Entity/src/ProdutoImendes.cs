/*
 * Holds a product's IdImendes number, its send, inclusion and return dates, a return reason and a
 * TipoRefeicao flag, linked to the product through Produto__Ide. It also defines the filter enum
 * for sync status.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Util.Extensions;

namespace Entity
{
	[DataContract]
	[Serializable]
	public class ProdutoImendes
	{

		/// <summary>
		/// The members take the char codes 'T', 'S' and 'P' as their numeric values. The aliases
		/// share those values, so Enviado, SINCRONIZADO and SINCRONIZADOS are the same value, and
		/// each Description is that letter.
		/// </summary>
		public enum StatusSinconizacaoImendes
		{
			[Description("T")]
			TODOS = 'T',
			[Description("S")]
			SINCRONIZADOS = 'S',
			[Description("P")]
			PENDENTES = 'P',
			[System.ComponentModel.Description("T")] Todos = TODOS,
			[System.ComponentModel.Description("S")] Enviado = SINCRONIZADOS,
			[System.ComponentModel.Description("S")] SINCRONIZADO = SINCRONIZADOS,
			[System.ComponentModel.Description("P")] Pendente = PENDENTES
		}

		public Guid Ide { get; set; }
		public int Id { get; set; }
		public Guid Produto__Ide { get; set; }
		public DateTime DataEnvio { get; set; }
		public DateTime DataInclusao { get; set; }
		public DateTime DataDevolucao { get; set; }
		public int IdImendes { get; set; }
		public bool TipoRefeicao { get; set; }
		public string MotivoDevolucao { get; set; }
		public DateTime DataAlteracao { get; set; }
		public int Status { get; set; }

		public ProdutoImendes()
		{
			Ide = Guid.Empty;
			Id = 0;
			Produto__Ide = Guid.Empty;
			DataEnvio = DataInclusao = DataDevolucao = Util.Tool.getDefaultDateTime();
			IdImendes = 0;
			TipoRefeicao = false;
			MotivoDevolucao = string.Empty;
			DataAlteracao = Util.Tool.getDefaultDateTime();
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
		}

		/// <summary>
		/// Builds a new record with a fresh Ide for the given product. It copies only TipoRefeicao
		/// from that product's ProdutoImendes, which must be non-null, and leaves IdImendes and the
		/// dates at their defaults.
		/// </summary>
		public static ProdutoImendes createNewObjectForClone(Produto produtoQueContemImendesAntigo)
		{
			bool tipoRefeicao = produtoQueContemImendesAntigo.ProdutoImendes.TipoRefeicao;
			return new ProdutoImendes()
			{
				Ide = Guid.NewGuid(),
				Produto__Ide = produtoQueContemImendesAntigo.Ide,
				TipoRefeicao = tipoRefeicao
			};
		}

		/// <summary>
		/// Either condition is enough. For example, TipoRefeicao false with IdImendes 0 gives
		/// false, while IdImendes 5 gives true.
		/// </summary>
		public bool habilitadoParaSalvar() => TipoRefeicao || IdImendes.isGreaterThanZero();
	}
}
