/*
 * Links a Sorteio to a Movimento by their Ide values and carries status, change date and a SaveWeb
 * flag. The two-argument constructor is the one that assigns a fresh Ide.
 */
using System;
using Util.Extensions;

namespace Entity
{
	[Serializable]
	public class MovimentoSorteio
	{
		public Guid Ide { get; set; }
		public Guid Sorteio__Ide { get; set; }
		public Guid Movimento__Ide { get; set; }
		public int Status { get; set; }
		public DateTime DataAlteracao { get; set; }
		public bool SaveWeb { get; set; }

		public MovimentoSorteio()
		{
			Sorteio__Ide = Movimento__Ide = Guid.Empty;
			Ide = Guid.Empty;
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
			DataAlteracao = Util.Tool.getDefaultDateTime();
			SaveWeb = false;
		}

		/// <summary>
		/// Calling this() first applies every default, then this body overrides only the Ide and
		/// the two link ids.
		/// </summary>
		public MovimentoSorteio(Guid sorteio__Ide, Guid movimento__Ide) : this()
		{
			Ide = Guid.NewGuid();
			Sorteio__Ide = sorteio__Ide;
			Movimento__Ide = movimento__Ide;
		}
	}
}
