/*
 * Exports the products marked for scale export to the fixed-width text files read by two scale
 * families. listProdBalanca loads the flagged, active products with their optional nutrition data
 * and attaches to each one a price from the given price table. exportBalanca calls it, then passes
 * the list to the Toledo or Filizola writer chosen by an integer type code. Each writer builds one
 * line per product by joining fields in a set order, and writes fixed file names inside the
 * destination folder, replacing files of the same name. SETORES.TXT, Infnutri.txt and Txinfo.txt
 * are written only when at least one product has data for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using BLL;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.BalancaEnumerators;
using System.IO;
using System.Text;

namespace BLL
{
	public class ProdutoExportarBalancaBLL
	{
		public static List<Entity.Produto> listProdBalanca(Entity.TabelaPreco tabela, bool incluirPrecoEncarteSeHouver)
		{
			var db = new DAL.ProdutoDAL();
			db.select = db.tbl.allFields() + ",\r\n                           " + db.tbl.InformacaoNutricionalDR.allFields() + " ";
			db.join = DALCore.Databases.SqlRecords.SqlJoin.join<int>(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT, db.tbl.InformacaoNutricionalDR.TABLE_ALIAS, () => db.tbl.InformacaoNutricional__Ide, () => db.tbl.InformacaoNutricionalDR.Ide, db.tbl.TABLE_ALIAS) + " AND " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.InformacaoNutricionalDR.Status);
			db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Exportar_Balanca) + ") AND \r\n                          (" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Inativo) + ") AND\r\n                          (" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";
			db.param = new List<System.Data.SqlClient.SqlParameter>{
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Exportar_Balanca), System.Data.SqlDbType.Bit, true),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, false),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.TODOS.toInt()),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.InformacaoNutricionalDR.Status), System.Data.SqlDbType.Int ,Util.Enumerators.Registro.Status.TODOS.toInt())
            };
			db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Nome);
			// listJoinInformacaoNutricional runs with the select, join, filter, parameters and
			// order assigned above, so those properties must be set before this call.
			List<Entity.Produto> lp = db.listJoinInformacaoNutricional();
			// An empty result throws here, so a caller never receives an empty list from this
			// method.
			if (!lp.Any())
				throw new Exception("Nenhum item encontrado.");
			// Prices for all product ids in the given table are fetched in one call rather than
			// one query per product; tabela must not be null because its Ide is read here.
			List<Entity.ProdutoPreco> lpc = BLL.ProdutoPrecoBLL.listPrecosForProduto((from i in lp
																					  select i.Ide).ToList(), tabela.Ide);
			foreach (var item in lp)
			{
				Entity.ProdutoPreco p = new Entity.ProdutoPreco();
				// A product with no price row in the table gets a new, empty ProdutoPreco, so its
				// SelectedPreco is whatever that empty object yields and no exception occurs. If
				// several rows share a product id, the first one returned is used.
				p = (from i in lpc
					 where i.Produto__Ide.Equals((item.Ide))
					 select i).FirstOrDefault() ?? new Entity.ProdutoPreco();
				// The flag picks between the ProdutoPreco.getPreco() result and the raw Preco
				// field; this value is what both writers put in the price field.
				item.SelectedPreco = incluirPrecoEncarteSeHouver ? p.getPreco() : p.Preco;
			}
			return lp;
		}
		/// <summary>
		/// tipo is compared with the integer values of TIPO_BALANCA.TOLEDO and
		/// TIPO_BALANCA.FILIZOLA; any other value raises ExceptionFP after the products have
		/// already been loaded. layout is used only by the Filizola writer and layoutToledo only by
		/// the Toledo writer. destino must name an existing folder, because file names are appended
		/// to it after a backslash.
		/// </summary>
		public static void exportBalanca(string destino, int tipo, Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA layout, Entity.TabelaPreco tabela, LayoutToledoEnumerator layoutToledo, bool incluirPrecoEncarteSeHouver, bool nomeEmissao)
		{
			List<Entity.Produto> lp = listProdBalanca(tabela, incluirPrecoEncarteSeHouver);
			if (lp.isEmpty())
				throw new Util.Exceptions.ExceptionFP("Não foi localizado itens para exportar");
			if (tipo.Equals(Entity.Configs.Exportar_Balanca.TIPO_BALANCA.TOLEDO.toInt()))
				exportBalanca_Toleto(destino, lp, layoutToledo, nomeEmissao);
			else if (tipo.Equals(Entity.Configs.Exportar_Balanca.TIPO_BALANCA.FILIZOLA.toInt()))
				exportBalanca_Filizola(destino, lp, layout, nomeEmissao);
			else
				throw new Util.Exceptions.ExceptionFP("Tipo não informado");
		}
		/// <summary>
		/// Writes CADTXT.TXT with one line per product: code, a P/U flag from Fracionado, the
		/// 22-position name, the price, the validity days and, when the product has a nutrition
		/// row, a nutrition block. The layout changes which fields that block holds. SETORES.TXT is
		/// produced only after this file is closed.
		/// </summary>
		private static void exportBalanca_Filizola(string destino, List<Entity.Produto> lp, Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA layout, bool nomeEmissao)
		{
			StreamWriter sw;
			// StreamWriter created from a path replaces any existing CADTXT.TXT in the folder.
			sw = new StreamWriter(destino + @"\CADTXT.TXT");
			foreach (Entity.Produto p in lp)
			{
				string record = p.getCodigo_PadraoFilial.formatString(6, '0');
				record += p.Fracionado ? "P" : "U";
				// When nomeEmissao is set and NomeNF is not empty, NomeNF is printed; in every
				// other case Nome is printed. Either one goes through toNFeRemoveEspeciais before
				// being fitted to 22 left-aligned positions.
				record += nomeEmissao && p.NomeNF.isNotEmpty() ? p.NomeNF.toNFeRemoveEspeciais().formatString(22, leftAlign: true) : p.Nome.toNFeRemoveEspeciais().formatString(22, leftAlign: true);
				// The price becomes a digit string in hundredths: the "n" format uses the current
				// culture, normally with two decimals, and both '.' and ',' are stripped, so
				// either decimal mark works. Example: 1234.5 gives "1,234.50" or "1.234,50", both
				// become "123450", then that is fitted to 7 positions with '0'.
				record += p.SelectedPreco.ToString("n").Replace(".", string.Empty).Replace(",", string.Empty).formatString(7, '0');
				record += p.Validade_Dias.ToString().formatString(3, '0');
				// Ide is non-empty only when the LEFT join found a nutrition row; products without
				// one end right after the validity field.
				if (p.InformacaoNutricional.Ide.isNotEmpty())
				{
					record += Entity.InformacaoNutricional.SEPARATOR;
					record += p.InformacaoNutricional.Porcao.ToString().formatString(35, leftAlign: true);
					record += p.InformacaoNutricional.ValorCalorico.ToString().formatString(5, '0');
					record += p.InformacaoNutricional.ValorCaloricoVd.ToString().filterChar().formatString(4, '0');
					// For INDUSTRIALIZADO, carbohydrate, protein and sodium send only the integer
					// part (Math.Truncate, so 12.7 becomes "12"); other layouts send the full
					// value's string through filterChar.
					record += (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.INDUSTRIALIZADO) ? Math.Truncate(p.InformacaoNutricional.Carboidrato).ToString() : p.InformacaoNutricional.Carboidrato.ToString().filterChar()).formatString(5, '0');
					record += p.InformacaoNutricional.CarboidratoVd.ToString().filterChar().formatString(4, '0');
					record += (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.INDUSTRIALIZADO) ? Math.Truncate(p.InformacaoNutricional.Proteina).ToString() : p.InformacaoNutricional.Proteina.ToString().filterChar()).formatString(5, '0');
					record += p.InformacaoNutricional.ProteinaVd.ToString().filterChar().formatString(4, '0');
					record += p.InformacaoNutricional.GorduraTotal.ToString().filterChar().formatString(5, '0');
					record += p.InformacaoNutricional.GorduraTotalVd.ToString().filterChar().formatString(4, '0');
					record += p.InformacaoNutricional.GorduraSaturada.ToString().filterChar().formatString(5, '0');
					record += p.InformacaoNutricional.GorduraSaturadaVd.ToString().filterChar().formatString(4, '0');
					// This slot holds cholesterol for INDUSTRIALIZADO and trans fat for TXT_360;
					// any other layout writes neither value-and-percentage pair, so its block is
					// shorter.
					if (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.INDUSTRIALIZADO))
					{
						record += p.InformacaoNutricional.Colesterol.ToString().formatString(5, '0');
						record += p.InformacaoNutricional.ColesterolVd.ToString().filterChar().formatString(4, '0');
					}
					else if (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.TXT_360))
					{
						record += p.InformacaoNutricional.GorduraTrans.ToString().filterChar().formatString(5, '0');
						record += p.InformacaoNutricional.GorduraTransVd.ToString().filterChar().formatString(4, '0');
					}
					record += p.InformacaoNutricional.Fibra.ToString().filterChar().formatString(5, '0');
					record += p.InformacaoNutricional.FibraVd.ToString().filterChar().formatString(4, '0');
					// Calcium and iron come from the product only for INDUSTRIALIZADO; other
					// layouts fill these four fields with get360DefaultValue and
					// get360DefaultPerc.
					record += (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.INDUSTRIALIZADO) ? p.InformacaoNutricional.Calcio.ToString().filterChar() : p.InformacaoNutricional.get360DefaultValue).formatString(5, '0');
					record += (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.INDUSTRIALIZADO) ? p.InformacaoNutricional.CalcioVd.ToString().filterChar() : p.InformacaoNutricional.get360DefaultPerc).formatString(4, '0');
					record += (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.INDUSTRIALIZADO) ? p.InformacaoNutricional.Ferro.ToString().filterChar() : p.InformacaoNutricional.get360DefaultValue).formatString(5, '0');
					record += (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.INDUSTRIALIZADO) ? p.InformacaoNutricional.FerroVd.ToString().filterChar() : p.InformacaoNutricional.get360DefaultPerc).formatString(4, '0');
					record += (layout.Equals(Entity.Configs.Exportar_Balanca.LAYOUT_FILIZOLA.INDUSTRIALIZADO) ? Math.Truncate(p.InformacaoNutricional.Sodio).ToString() : p.InformacaoNutricional.Sodio.ToString().filterChar()).formatString(5, '0');
					record += p.InformacaoNutricional.SodioVd.ToString().filterChar().formatString(4, '0');
				}
				sw.WriteLine(record);
			}
			sw.Close();

			// Sector data is exported from the same list, so it covers exactly the products
			// written to CADTXT.TXT.
			exportBalancaFilizolaSetores(destino, lp);
		}

		/// <summary>
		/// Writes SETORES.TXT linking each product whose Departamento is greater than zero to that
		/// department. When no product has one, the method returns without creating or touching any
		/// file, so an existing SETORES.TXT in the folder stays as it was.
		/// </summary>
		private static void exportBalancaFilizolaSetores(string destino, List<Entity.Produto> lp)
		{
			if (lp.Any(i => i.Departamento.isGreaterThanZero()))
			{
				var ps = lp.Where(i => i.Departamento.isGreaterThanZero()).ToList();
				StreamWriter sw = new StreamWriter(destino + @"\SETORES.TXT");
				foreach (var p in ps)
				{
					// Each line is the department left-aligned in 12 positions, the 6-position
					// product code, and two zero fields formatted to 4 and 3 positions.
					string record = p.Departamento.ToString().formatString(12, leftAlign: true) + p.getCodigo_PadraoFilial.formatString(6, '0') + "0".formatString(4, '0') + "0".formatString(3, '0');
					sw.WriteLine(record);
				}
				sw.Close();
			}
		}

		/// <summary>
		/// Writes ITENSMGV.TXT with one item line per product, plus one Infnutri.txt line for each
		/// product whose nutrition data reports hasAnyInfo. Extra-information text is buffered in
		/// sbEncoding and written last as Txinfo.txt. The layout decides which nutrition fields
		/// follow the product code, and whether the extra-information link and buffer are used.
		/// </summary>
		private static void exportBalanca_Toleto(string destino, List<Entity.Produto> lp, LayoutToledoEnumerator layout, bool nomeEmissao)
		{
			StreamWriter swInfo = null;
			StreamWriter sw = new StreamWriter(destino + @"\ITENSMGV.TXT");

			StringBuilder sbEncoding = new StringBuilder();
			// Infnutri.txt is opened only if some product has nutrition info, so swInfo stays null
			// otherwise; it is written only under the same per-product hasAnyInfo test, so the
			// null writer is never used.
			if (lp.Any(i => i.InformacaoNutricional.hasAnyInfo()))
				swInfo = new StreamWriter(Path.GetFullPath(destino + @"\Infnutri.txt"));
			foreach (Entity.Produto p in lp)
			{
				string record;
				// The department is formatted with "00", so 5 becomes "05"; a department of 100 or
				// more yields three digits before formatString is applied.
				record = p.Departamento.ToString("00").formatString(2, '0');
				// "0" when Fracionado is true and "1" when it is false.
				record += p.Fracionado ? "0" : "1";
				record += p.getCodigo_PadraoFilial.formatString(6, '0');
				// Same hundredths conversion as the Filizola writer, but in 6 positions: 19.9
				// becomes "1990" before padding.
				record += p.SelectedPreco.ToString("n").Replace(".", string.Empty).Replace(",", string.Empty).formatString(6, '0');
				record += p.Validade_Dias.ToString().formatString(3, '0');
				record += nomeEmissao && p.NomeNF.isNotEmpty() ? p.NomeNF.toNFeRemoveEspeciais().formatString(50, leftAlign: true) : p.Nome.toNFeRemoveEspeciais().formatString(50, leftAlign: true);
				// This field links the item to its extra-information record by repeating the
				// product code, or six zeros when no extra-information record is written.
				record += p.InformacaoNutricional.hasAnyInfo() && (layout.Equals(LayoutToledoEnumerator.INDUSTRIALIZADO_V4) || layout.Equals(LayoutToledoEnumerator.INDUSTRIALIZADO_V3)) && (p.InformacaoNutricional.ObservacaoInformacaoExtra.isNotEmpty() || p.InformacaoNutricional.LinhaInformacaoExtra.isNotEmpty()) ? p.getCodigo_PadraoFilial.formatString(6, '0') : new string('0', 6);
				record += new string('0', 4);
				// Nutrition link: the product code when hasAnyInfo is true, matching the code at
				// the start of that product's Infnutri.txt line, otherwise six zeros.
				record += p.InformacaoNutricional.hasAnyInfo() ? p.getCodigo_PadraoFilial.formatString(6, '0') : new string('0', 6);
				// Two flags from validity: the first is "1" only when Validade_Dias is above zero;
				// the second is also "1" when ImprimeDataEmbalagem is set, so a product with zero
				// validity days can still carry the second flag.
				record += (p.Validade_Dias.isGreaterThanZero() ? "1" : "0").formatString(1, '0');
				record += (p.Validade_Dias.isGreaterThanZero() || p.ImprimeDataEmbalagem ? "1" : "0").formatString(1, '0');
				// The remaining fields are constants, zero-filled blocks of the given widths and
				// one "1"; their count and widths set the line length, so they must stay in this
				// order.
				record += new string('0', 4);
				record += new string('0', 12);
				record += new string('0', 11);
				record += "1".formatString(1, '0');
				record += new string('0', 4);
				record += new string('0', 4);
				record += new string('0', 4);
				record += new string('0', 4);
				record += new string('0', 4);
				record += new string('0', 4);
				record += new string('0', 4);
				record += new string('0', 12);
				record += new string('0', 6);

				sw.WriteLine(record);
				if (p.InformacaoNutricional.hasAnyInfo())
				{
					//Record for TXN2910 [product data]
					string rInfo = new string('N', 1);
					// The nutrition line starts with 'N' and the same 6-position code that
					// ITENSMGV.TXT writes in its nutrition link field.
					rInfo += p.getCodigo_PadraoFilial.formatString(6, '0');
					// V4 replaces the whole first block with 42 zeros and carries its data only in
					// the block after the '|'; every other layout writes a '0' and then the first
					// block of values.
					if (layout.Equals(LayoutToledoEnumerator.INDUSTRIALIZADO_V4))
						rInfo += new string('0', 42);
					else
					{
						rInfo += new string('0', 1);
						// Gênero alimentício - NÃO PREENCHER 2019

						/// <summary>
						/// Porção Alimentar
						/// </summary>
						rInfo += p.InformacaoNutricional.Porcao.ToString().formatString(3, '0');

						/// <summary>
						/// Unidade de Medida da Porção
						/// </summary>
						rInfo += p.InformacaoNutricional.UnidadePorcao.ToString().formatString(1, '0');

						/// <summary>
						/// Medidas Caseiras da Porção - Parte Inteira
						/// </summary>
						rInfo += p.InformacaoNutricional.MedidaCaseiraInteira.ToString().formatString(2, '0');

						/// <summary>
						/// Medidas Caseiras da Porção - Parte Decimal
						/// </summary>
						rInfo += p.InformacaoNutricional.MedidaCaseiraDecimal.ToString().formatString(1, '0');

						/// <summary>
						/// Tipo de Medida Caseira
						/// </summary>
						rInfo += p.InformacaoNutricional.MedidaCaseira.ToString().formatString(2, '0');

						/// <summary>
						/// Valor Energético (Kcal)
						/// </summary>
						rInfo += p.InformacaoNutricional.ValorCalorico.ToString().formatString(4, '0', false, false);

						/// <summary>
						/// Carboidratos (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.Carboidrato.ToString().filterChar().formatString(4, '0', false, false);

						/// <summary>
						/// Proteínas (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.Proteina.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Gorduras Totais (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.GorduraTotal.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Gorduras Saturadas (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.GorduraSaturada.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Gorduras Trans
						/// </summary>
						rInfo += p.InformacaoNutricional.GorduraTrans.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Fibra Alimentar (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.Fibra.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Sódio (Mg)
						/// </summary>
						rInfo += p.InformacaoNutricional.Sodio.ToString().filterChar().formatString(5, '0');
						// The four trailing single-zero fields are written for every layout except
						// V5, so V5 lines are four positions shorter here.
						if (!layout.Equals(LayoutToledoEnumerator.INDUSTRIALIZADO_V5))
						{
							/// <summary>
							/// Vit B6 
							/// </summary>
							rInfo += new string('0', 1);

							/// <summary>
							/// Vit B12 
							/// </summary>
							rInfo += new string('0', 1);

							/// <summary>
							/// Ferro 
							/// </summary>
							rInfo += new string('0', 1);

							/// <summary>
							/// Macronutriente Declarado 
							/// </summary>
							rInfo += new string('0', 1);

						}
					}

					// Only V3 and V4 append the '|' separator and this second block, which adds
					// sugars, lactose, galactose and the three flags from getAltoEmAcucar,
					// getAltoEmGorduraSaturada and getAltoEmSodio. So V3 carries both blocks, V4
					// the zero block plus this one, and V5 and the other layouts only the first
					// block.
					if (layout.Equals(LayoutToledoEnumerator.INDUSTRIALIZADO_V4) ||
						layout.Equals(LayoutToledoEnumerator.INDUSTRIALIZADO_V3))
					{
						/// <summary>
						/// Separador das informações principais e secundária / Caracter: '|'
						/// </summary>
						rInfo += new string('|', 1);


						/// <summary>
						/// Porção Alimentar
						/// </summary>
						rInfo += p.Fracionado ? "1" : "0";

						/// <summary>
						/// Porções Por Embalagem
						/// </summary>
						rInfo += p.InformacaoNutricional.PorcaoPorEmbalagem.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Porção Alimentar
						/// </summary>
						rInfo += p.InformacaoNutricional.Porcao.ToString().formatString(3, '0');

						/// <summary>
						/// Unidade de Medida da Porção
						/// </summary>
						rInfo += p.InformacaoNutricional.UnidadePorcao.ToString().formatString(1, '0');

						/// <summary>
						/// Medidas Caseiras da Porção - Parte Inteira
						/// </summary>
						rInfo += p.InformacaoNutricional.MedidaCaseiraInteira.ToString().formatString(2, '0');

						/// <summary>
						/// Medidas Caseiras da Porção - Parte Decimal
						/// </summary>
						rInfo += p.InformacaoNutricional.MedidaCaseiraDecimal.ToString().formatString(1, '0');

						/// <summary>
						/// Tipo de Medida Caseira
						/// </summary>
						rInfo += p.InformacaoNutricional.MedidaCaseira.ToString().formatString(2, '0');

						/// <summary>
						/// Valor Energético (Kcal)
						/// </summary>
						rInfo += p.InformacaoNutricional.ValorCalorico.ToString().formatString(4, '0', false, false);

						/// <summary>
						/// Carboidratos (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.Carboidrato.ToString().filterChar().formatString(4, '0', false, false);

						/// <summary>
						/// Açúcares Total (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.AcucarTotal.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Açúcares Adicionado (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.AcucarAdicionado.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Proteínas (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.Proteina.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Gorduras Totais (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.GorduraTotal.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Gorduras Saturadas (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.GorduraSaturada.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Gorduras Trans
						/// </summary>
						rInfo += p.InformacaoNutricional.GorduraTrans.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Fibra Alimentar (g)
						/// </summary>
						rInfo += p.InformacaoNutricional.Fibra.ToString().filterChar().formatString(3, '0', false, false);

						/// <summary>
						/// Sódio (Mg)
						/// </summary>
						rInfo += p.InformacaoNutricional.Sodio.ToString().filterChar().formatString(5, '0', false, false);

						/// <summary>
						/// Etiqueta Preta em Açúcar 
						/// </summary>
						rInfo += p.InformacaoNutricional.getAltoEmAcucar() ? "1" : "0";

						/// <summary>
						/// Etiqueta Preta em Gordura Saturada 
						/// </summary>
						rInfo += p.InformacaoNutricional.getAltoEmGorduraSaturada() ? "1" : "0";

						/// <summary>
						/// Etiqueta Preta em Sódio 
						/// </summary>
						rInfo += p.InformacaoNutricional.getAltoEmSodio() ? "1" : "0";

						/// <summary>
						/// Valor Lactose 
						/// </summary>
						rInfo += p.InformacaoNutricional.Lactose.ToString().filterChar().formatString(5, '0', false, false);

						/// <summary>
						///  Valor Galactose 
						/// </summary>
						rInfo += p.InformacaoNutricional.Galactose.ToString().filterChar().formatString(5, '0', false, false);

						// The extra-information lines are collected only for the V3 and V4
						// layouts, so Txinfo.txt is written only for those layouts, and
						// ITENSMGV.TXT references the extra-information code under the same test.
						if (p.InformacaoNutricional.ObservacaoInformacaoExtra.isNotEmpty() || p.InformacaoNutricional.LinhaInformacaoExtra.isNotEmpty())
						{
							// Each Txinfo.txt line is the 6-position code, the observation in 100
							// left-aligned positions and the extra-information line in 1120
							// left-aligned positions, ended by AppendLine.
							sbEncoding.Append(p.getCodigo_PadraoFilial.formatString(6, '0'));
							sbEncoding.Append(p.InformacaoNutricional.ObservacaoInformacaoExtra.formatString(100, leftAlign: true));
							sbEncoding.AppendLine(p.InformacaoNutricional.LinhaInformacaoExtra.formatString(1120, leftAlign: true));
						}
					}
					// swInfo is non-null here because this branch requires hasAnyInfo for this
					// product, which made the earlier check open the file.
					swInfo.WriteLine(rInfo);
				}
			}
			// Both writers are closed before Txinfo.txt is written; swInfo is checked because it
			// was never opened when no product had nutrition info.
			if (swInfo != null)
				swInfo.Close();
			sw.Close();

			// Txinfo.txt is created only when some V3 or V4 product had extra-information text;
			// File.WriteAllText replaces any existing file with that name.
			if (sbEncoding.Length.isGreaterThanZero())
				File.WriteAllText(Path.Combine(destino, $"Txinfo.txt"), sbEncoding.ToString());

		}

	}
}
