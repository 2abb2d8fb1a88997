/*
 * Pairs one TipoRelatorioGerencial value with its description as Nome. listTipoRelatorio builds
 * one instance for each value returned by EnumExtends.toList(true, true).
 */
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.RelatoriosGerenciaisEnumerators;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity
{
	public class RelatorioGerencial
	{
		public TipoRelatorioGerencial Tipo { get; set; }
		public string Nome { get; set; }
		/// <summary>
		/// Computed from Tipo on every read, so it follows later changes to Tipo. Nome, by
		/// contrast, is fixed when the constructor runs.
		/// </summary>
		public int Codigo => Tipo.toInt();
		public RelatorioGerencial(TipoRelatorioGerencial tipo)
		{
			Tipo = tipo;
			Nome = tipo.toStringDescription();
		}

		public static List<RelatorioGerencial> listTipoRelatorio() => EnumExtends<TipoRelatorioGerencial>.toList(true, true).Select(i => new RelatorioGerencial(i)).ToList();
	}
}
