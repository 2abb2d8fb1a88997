/*
 * Holds the branch, the operation and a comma-separated list of state codes for an import, and
 * checks them through isValid. Both objects are created in the constructor, so the code properties
 * work right away.
 */
using System.Collections.Generic;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace Entity.Configs
{
	/// <summary>
	/// Configurações para a tela de Importação
	/// </summary>
	public class ImportTxtClasseImpostoConfig
	{
		/// <summary>
		/// Filial selecionada na conexão da importação
		/// </summary>
		public Filial Filial { get; set; }
		/// <summary>
		/// Reads and writes through Filial, so assigning null to Filial makes this throw
		/// NullReferenceException.
		/// </summary>
		public int Filial__Codigo { get { return Filial.Codigo; } set { Filial.Codigo = value; } }

		/// <summary>
		/// Operação selecionada na conexão da importação
		/// </summary>
		public Operacao Operacao { get; set; }
		public int Operacao__Codigo { get { return Operacao.Codigo; } set { Operacao.Codigo = value; } }

		public string EstadosSelecionados { get; set; }

		public string TELA = "IMPORTTXTCLASSEIMPOSTO_CONFIG";

		public ImportTxtClasseImpostoConfig()
		{
			this.Filial = new Filial();
			this.Operacao = new Operacao();
			this.EstadosSelecionados = string.Empty;
		}

		public List<string> getEstadosSelecionados
		{
			// Splits on commas and drops empty entries: "SP,,RJ," gives [SP, RJ], and an empty
			// string gives an empty list.
			get { return this.EstadosSelecionados.Split(',').Where(i => i.isNotEmpty()).ToList(); }
			set { this.EstadosSelecionados = value.convertToStringWithVirgulas(); }
		}

		public void isValid()
		{
			// The checks run in this order, and the first that fails throws ExceptionFP with its
			// message.
			if (this.Filial__Codigo.isZero())
				throw new ExceptionFP("Filial é obrigatório.");
			if (this.Operacao__Codigo.isZero())
				throw new ExceptionFP("Operação é obrigatório");
			if(getEstadosSelecionados.isEmpty())
				throw new ExceptionFP("Selecione ao menos uma Uf para importação");
		}
	}
}
