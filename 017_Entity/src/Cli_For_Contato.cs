/*
 * Stores one contact or dependent linked to a parent record through Cli_For__Ide. Its type, person
 * kind and kinship are kept as ints, and the read-only getters cast them back to their enums to
 * get display text.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity
{
	[Serializable]
	public class Cli_For_Contato
	{
		public Guid Ide { get; set; }
		public int Id { get; set; }
		public Guid Cli_For__Ide { get; set; }
		public int Tipo { get; set; }
		public string Nome { get; set; }
		public string InscricaoEstadual { get; set; }
		public string Telefone { get; set; }
		public string Email { get; set; }
		public DateTime Data_Alteracao { get; set; }
		public int Status { get; set; }
		public DateTime NascimentoDependente { get; set; }
		public int TipoFisicaOuJuridica { get; set; }
		public string Cnpj { get; set; }
		public int Parentesco { get; set; }

		/// <summary>
		/// Starts every string empty rather than null, so the getters and formatting calls can use
		/// the values without null checks. Enum-backed fields get the int of a fixed enum member,
		/// and dates get the shared default.
		/// </summary>
		public Cli_For_Contato()
		{
			Ide = Cli_For__Ide = Guid.Empty;
			Tipo = ((Util.Enumerators.TipoContato)1).toInt();
			Nome = InscricaoEstadual = Telefone = Email = Cnpj = string.Empty;
			Data_Alteracao = Util.Tool.getDefaultDateTime();
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
			NascimentoDependente = Util.Tool.getDefaultDateTime();
			TipoFisicaOuJuridica = Cli_For.FISICA_JURIDICA.FISICA.toInt();
			Parentesco = ((Util.Enumerators.TipoParentesco)0).toInt();
		}

		/// <summary>
		/// Keeps only the first character of the TipoContato description, so the description must
		/// not be empty or Substring throws.
		/// </summary>
		public string getTipoExtenso => ((Util.Enumerators.TipoContato)(this.Tipo)).toStringDescription().Substring(0, 1);

		/// <summary>
		/// Like getTipoExtenso, this returns the first letter of the FISICA_JURIDICA description.
		/// </summary>
		public string getTipoFisicaOuJuridica => ((Cli_For.FISICA_JURIDICA)(this.TipoFisicaOuJuridica)).toStringDescription().Substring(0, 1);
		public string getTipoParentesco => ((Util.Enumerators.TipoParentesco)Parentesco).toStringDescription();
		/// <summary>
		/// True only when the stored int equals the JURIDICA member's int; any other value,
		/// including FISICA, gives false.
		/// </summary>
		public bool isTipoJuridica() => TipoFisicaOuJuridica.Equals(Cli_For.FISICA_JURIDICA.JURIDICA.toInt());

		public string getFormatInscricaoEstadual() => InscricaoEstadual.formatInscricaoEstadual();

		/// <summary>
		/// Gives the same result as getTipoParentesco.
		/// </summary>
		public string getParentesco => ((Util.Enumerators.TipoParentesco)Parentesco).toStringDescription();
	}
}
