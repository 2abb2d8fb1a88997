/*
 * Builds ContaBancariaMovLink entries that tie bank account movements to financial account
 * entries, cash entries and other movements through Financeiro_Caixa_Link records, and fills
 * suggested matches. The single-movement fillLinkFilho returns a new list. The list overload runs
 * a fixed sequence of batch queries and then appends to each movement's ContaBancariaMovLink
 * collection. fillSugestoes clears that collection instead and rebuilds it from one date-range
 * query.
 */
using Entity;
using Entity.Models.View.ContaBancariaViewModels;
using System.Collections.Generic;
using System;
using System.Linq;
using static Util.Extensions.DecimalExtensions;
using Util.Collections;
using static Util.Extensions.DateTimeExtension;
using static Util.Extensions.ListGeneric;

namespace BLL
{
	public class ContaBancariaMovLinkBLL
	{
		/// <summary>
		/// this fill link is for extrato page, when load data info (like Mov Parent link) this fill link too
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="includeFinanceiroContaMov">
		/// this is for ContaBancariaMov of type transferencia or other situations that can exist link with two cotaBancariaMov, where propery Father not exist;
		/// </param>
		/// <returns></returns>
		public static List<ContaBancariaMovLink> fillLinkFilho(ContaBancariaMov obj, bool includeFinanceiroContaMov = false)
		{
			// The link records are looked up by this movement's Ide. Their Ide_Filho values select
			// the candidate account and cash entries below, which are then kept only when they
			// point back at obj.Ide.
			var linksPai = Financeiro_Caixa_LinkBLL.listLinkPai(obj.Ide);
			var listResult = new List<ContaBancariaMovLink>();
			// With no links the method returns an empty list, and the self link asked for by
			// includeFinanceiroContaMov is not added either.
			if (linksPai.Any())
			{
				/// financeiroConta
				listResult.AddRange(
					from i in Financeiro_ContaBLL.listFinanceiroContaForContaBancariaMov(linksPai.Select(i => i.Ide_Filho).ToList())
					where i.ContaBancariaMov__Ide.Equals(obj.Ide)
					select new ContaBancariaMovLink
					{
						FinanceiroConta = i,
						Credito = obj.Valor.isGreaterThanZero()
					});

				/// Financeiro_Caixa
				listResult.AddRange(
					from i in Financeiro_CaixaBLL.listByIdeForContaBancariaMov(linksPai.Select(i => i.Ide_Filho).ToList())
					where i.ContaBancariaMov__Ide.Equals(obj.Ide)
					select new ContaBancariaMovLink
					{
						// Unlike the other entries, Credito is left at its default here.
						FinanceiroCaixa = i,
					});

				// The movement itself is added as ContaBancariaMovPai, with Credito set from the
				// sign of its own Valor.
				if (includeFinanceiroContaMov) listResult.Add(new ContaBancariaMovLink { ContaBancariaMovPai = obj, Credito = obj.Valor.isGreaterThanZero() });
			}
			return listResult;
		}

		/// <summary>
		/// Each query runs once for the whole list, and results are matched to each movement in
		/// memory. Results are appended without clearing, so a second call adds the same links
		/// again.
		/// </summary>
		public static void fillLinkFilho(List<ContaBancariaMov> lo)
		{
			if (lo.isEmpty()) return;

			var listFinanceiroContaViewModel = new List<FinanceiroContaForContaBancariaMovViewModel>();
			var listFinanceiroCaixaViewModel = new List<FinanceiroCaixaForContaBancariaMovViewModel>();
			// usado na segunda query 
			var linksPai = Financeiro_Caixa_LinkBLL.listLinkPai(lo.Select(i => i.Ide).ToList());
			// Nothing is filled when none of the movements has link records.
			if (linksPai.isEmpty()) return;
			listFinanceiroContaViewModel = Financeiro_ContaBLL.listFinanceiroContaForContaBancariaMov(linksPai.Select(i => i.Ide_Filho).ToList());
			listFinanceiroCaixaViewModel = Financeiro_CaixaBLL.listByIdeForContaBancariaMov(linksPai.Select(i => i.Ide_Filho).ToList());
			var listParents = ContaBancariaMovBLL.list(linksPai.Select(i => i.Ide_Pai).ToList());
			/// financeiro_caixa
			var linksFilho = Financeiro_Caixa_LinkBLL.listLinkFilho(listFinanceiroContaViewModel.Select(i => i.Ide).ToList());
			// These are movements reached from the financial account entries found above, used for
			// the sibling links added further down.
			var listFilhos = ContaBancariaMovBLL.list(linksFilho.Select(i => i.Ide_Pai).ToList());
			var linkViewModel = Financeiro_Caixa_LinkBLL.getContaBancariaMov(lo.Select(i => i.Ide).ToList());
			foreach (var item in lo)
			{
				item.ContaBancariaMovLink.AddRange
					(
						from i in listFinanceiroContaViewModel
						where i.ContaBancariaMov__Ide.Equals(item.Ide)
						select new ContaBancariaMovLink
						{
							FinanceiroConta = i,
							Credito = item.Valor.isGreaterThanZero()
						});

				item.ContaBancariaMovLink.AddRange
					(
					from i in listFinanceiroCaixaViewModel
					where i.ContaBancariaMov__Ide.Equals(item.Ide)
					select new ContaBancariaMovLink
					{
						FinanceiroCaixa = i,
						Credito = item.Valor.isGreaterThanZero()
					});
				// A movement from listFilhos is linked when linkViewModel has an entry whose
				// IdePai is this item and whose IdeComparison is that movement's Ide. Credito
				// follows that movement's own Valor.
				if (linksFilho.isNotEmpty())
					item.ContaBancariaMovLink.AddRange
					(
						from i in listFilhos
						where linkViewModel.Where(j => j.IdePai.Equals(item.Ide)).Select(k => k.IdeComparison).Contains(i.Ide)
						select new ContaBancariaMovLink { ContaBancariaMovPai = i, Credito = i.Valor.isGreaterThanZero() }
					);
				// Parents are the movements named by Ide_Pai in link records whose Ide_Filho is
				// this item. Credito stays at its default.
				if (listParents.isNotEmpty())
					item.ContaBancariaMovLink.AddRange
					(
						from i in listParents.FindAll(i => linksPai.Where(j => j.Ide_Filho.Equals(item.Ide)).Select(j => j.Ide_Pai).Contains(i.Ide))
						select new ContaBancariaMovLink { ContaBancariaMovPai = i }
					);
			}
		}

		/// <summary>
		/// propleyLink sugestao verde da linha.
		/// referencia: feat 4127
		/// </summary>
		/// <param name="lo"></param>
		/// <param name="filialCodigo"></param>
		public static void fillSugestoes(List<ContaBancariaMov> lo, int filialCodigo = 0)
		{
			if (lo.isEmpty()) return;

			// The upper bound uses the adjusted date so the query covers the due dates compared
			// below, while the lower bound uses the raw earliest Data.
			var listFinanceiroConta = Financeiro_ContaBLL.listSugestaoForContaBancariaMov(new DateRangeVr(lo.Min(i => i.Data), lo.Max(i => i.Data.getSegundaFeiraIfFimDeSemana())), filialCodigo);

			foreach (var item in lo)
			{
				// Existing links, including any added by fillLinkFilho, are discarded so only the
				// suggestions remain.
				item.ContaBancariaMovLink.Clear();
				// Example: a movement with Valor -150 matches only isPagar entries whose Valor
				// equals its ValorAwaysPositivo and whose Vencimento equals its Data after
				// getSegundaFeiraIfFimDeSemana.
				item.ContaBancariaMovLink.InsertRange(
					0,
					from i in listFinanceiroConta
					where (item.Valor.isGreaterThanZero() ? i.isReceber() : i.isPagar())
					&& i.Valor.Equals(item.ValorAwaysPositivo)
					/// rule
					&& i.Vencimento.Equals(item.Data.getSegundaFeiraIfFimDeSemana())
					select new ContaBancariaMovLink
					{
						FinanceiroConta = i,
						Credito = item.Valor.isGreaterThanZero()
					});
				// Each suggested entry is marked with this movement's Ide.
				item.ContaBancariaMovLink.ForEach(i => i.FinanceiroConta.ContaBancariaMov__Ide = item.Ide);
				// The change notification is raised once per movement, after its links are
				// rebuilt.
				item.RaisePropertyChanged(string.Empty);
			}
		}
	}
}
