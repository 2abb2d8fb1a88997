/*
 * Drives a WPF window that collects filters for the paid-receivables reports and opens the chosen
 * report. The user picks a receivable type and a grouping, then fills optional filters: branch,
 * client, seller, account plan, city, card administrator and brand, installment types and a date
 * range. Each filter pairs a text box with a search dialog and a lost-focus lookup, keeps the
 * chosen entity in a field, and has a fill method that mirrors it back to the screen. fillTipoRel
 * reacts to type, card and grouping changes by showing the matching panels, filtering the grouping
 * list and refreshing the favorite buttons. On print, callPrint picks one callRel method by type
 * and grouping; each builds its own parameter object from the shared fields and opens
 * RecebivelPagoRelatorioResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Entity;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Data.Filtering;
using Entity.Enumerators;
using Util.Extensions;
using Util.Collections;
using Util;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.FuncionarioUIs;
using Util.CustomClasses;
using Entity.Enumerators.ParameterEnumerators.FinanceiroParameterEnumerators.RelatorioRecebivelPagoEnumerators;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Configs;
using Entity.Reports;
using Entity.Reports.Enums;
using Entity.Parameters.Reports.Financeiro;
using Entity.Parameter.RelatorioParameter.Financeiro.RecebivelPagoRelatorioParameter;
using BLL;
using AdministradoraCartaoEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;
using MibeVio.CRM.CidadesUIs;

namespace MibeVio.Financeiro.Relatorios.RecebiveisPagosUIs
{
    /// <summary>
    /// Interação lógica para RecebivelPagoRelatorioUI.xaml
    /// </summary>
    public partial class RecebivelPagoRelatorioUI : DevExpress.Xpf.Core.ThemedWindow
    {
		#region Declaracao
		/// <summary>
		/// Selected entities for each filter; initializeWindow replaces these nulls with fresh
		/// objects before any fill method reads them, and every report parameter receives them as
		/// they stand at print time.
		/// </summary>
		Filial selFilial = null;
		Cli_For selCliente = null;
		Funcionario selFuncionario = null;
		AdministradoraCartao selAdministradora = null;
		PlanoConta1 selPlanoConta = new PlanoConta1();
		/// <summary>
		/// Holds the favorite looked up by removeFavorito; nothing else in this class reads it.
		/// </summary>
		FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
		/// <summary>
		/// Grouping choices shown in cbAgrupamento, sorted by Text in initializeWindow; each item's
		/// Value is a report code as text, which the constructor and the grouping filters match
		/// against.
		/// </summary>
		List<ItemCombobox> loAgrupamento = new List<ItemCombobox>();
		/// <summary>
		/// Unlike the other selections, this one is not reset in initializeWindow, so its field
		/// initializer is its only starting value.
		/// </summary>
		Cidades selCidade = new Cidades();
		BandeiraCartao bandeiraCartaoSelecionada;
		/// <summary>
		/// Installment-type codes rebuilt from cbParcelamento on every print and handed to each
		/// report parameter.
		/// </summary>
		List<string> listTiposParcelamento = new List<string>();
		#endregion
		#region Metodos

		public RecebivelPagoRelatorioUI() => initializeWindow();
		public RecebivelPagoRelatorioUI(int selectedTipoRelatorio)
		{
			initializeWindow();
			// The paid-after-due grouping is hidden by the card filter and by the catch-all filter
			// in fillTipoRel, and is offered only under the installment type. Switching cbTipo first
			// keeps that grouping selectable.
			if (selectedTipoRelatorio.Equals(MenuReportItem.RecebiveisPagosQuitadoAposVencimento.Codigo))
				cbTipo.selectIndexFromStringValue(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription());
			// The report code is turned to a string and compared with each item's Value; if no
			// item matches, FirstOrDefault returns null and the selection is cleared.
			cbAgrupamento.SelectedItem = loAgrupamento.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
			// Reapplies the type rules to the new grouping; after a cleared selection
			// SelectedIndex is below zero, so fillTipoRel sets index 1, the second entry of the
			// Text-sorted list.
			fillTipoRel();
		}

		/// <summary>
		/// Runs once per window from either constructor. The active-user check comes before
		/// InitializeComponent, and the permission check and access log run before any list is
		/// filled, so an exception from any of them ends construction before data is loaded.
		/// </summary>
		public void initializeWindow()
		{
			App.valCurrentUserActive();

			InitializeComponent();

			PermissionValidatorBLL.valPermissao(Entity.Tela.Recebiveis_Rel);
			LogBLL.save(default(TipoPermissionEnumerator), Tela.Recebiveis_Rel.logAcessou(), Tela.Recebiveis_Rel);

			// Groupings come from the report menu items of the paid-receivables submenu; sorting
			// by Text fixes which item index 1 refers to in fillTipoRel.
			loAgrupamento = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS).OrderBy(i => i.Text).ToList();
			cbAgrupamento.ItemsSource = loAgrupamento;

			// Fresh objects fill each selection so the fill methods and report parameters start
			// from an object rather than null; selFilial is overwritten further down with the
			// logged-in branch.
			selFilial = new Filial();
			selCliente = new Cli_For();
			selFuncionario = new Funcionario();
			selAdministradora = new AdministradoraCartao();
			selPlanoConta = new PlanoConta1();
			bandeiraCartaoSelecionada = new BandeiraCartao();

			// The receivable's type (Recebiveis_LancUI's list); installments first.
			cbTipo.SelectedIndex = 0;
			// Runs here so panels and the grouping filter match the initial type before the other
			// combos are filled.
			fillTipoRel();

			cbCartao.fillFrom_filtroCartao();
			// Fills the installment-type list from TipoContaEnumerator and checks every item, so a
			// first print includes all types.
			cbParcelamento.fillByCharEnum<TipoContaEnumerator>(true);
			cbParcelamento.SelectAllItems();
			// Date shortcuts; the handler below writes the chosen range into txtDataIN and
			// txtDataFN.
			cbShortcutData.fillShortcutData();

			// The default branch is the current login's branch; fillFilial shows its code and
			// name.
			selFilial = Login.get.copyFilial;
			fillFilial();


			cbTipo.Focus();
		}
		#endregion

		private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) => cbShortcutData.setDataEdits(txtDataIN, txtDataFN);

		private void btnImprimir_Click(object sender, RoutedEventArgs e) => callPrint();

		/// <summary>
		/// Validates the installment choice, then dispatches to one report builder by receivable
		/// type and grouping. Any exception on the way, including one from a builder, is caught and
		/// its message replaces the waiting text in bStatus.
		/// </summary>
		private void callPrint()
		{
			try
			{
				InitializeComponent();

				// The button stays disabled until the finally block re-enables it, which happens
				// even when a report fails.
				btnImprimir.IsEnabled = false;

				bStatus.Content = "Aguarde, gerando relatório...";

				App.DoEvents();

				// The list is a field reused across prints, so it is cleared before being rebuilt
				// from the checked items.
				listTiposParcelamento.Clear();
				// A null EditValue aborts the print before any report is built; the throw lands in
				// the catch below and its message is shown.
				if ((cbParcelamento.EditValue is null)) throw new Exception("Tipo de parcelamento é obrigatório");

				// If EditValue is not a List<object>, the as-cast yields null and the loop throws,
				// which the catch reports like any other error.
				var lsTipo = cbParcelamento.EditValue as List<object>;
				foreach (var item in lsTipo) listTiposParcelamento.Add(item.ToString());

				// Card receivables have their own report set, including the card-administrator
				// grouping; every other type goes to the else branch, which offers the
				// paid-after-due grouping instead. A grouping code with no branch opens nothing
				// and just clears the status.
				if (cbTipo.getStringValue().Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription()))
				{
					if(cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorQuitacao.Codigo)) 
						callRelRecebivelCartaoQuitacao();
					else if(cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorRenegociacao.Codigo)) 
						callRelRecebivelCartaoRenegociacao();
					else if(cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorVendedor.Codigo)) 
						callRelRecebivelCartaoQuitVendedor();
					else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorClienteResumido.Codigo)) 
						callRelRecebivelClienteResumido();
					else if(cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorPlanoConta.Codigo))
						callRelRecebivelPlanoContas();
					else if(cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorAdminCartao.Codigo))
						callRelRecebivelAdminCartao();
					else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosClienteEmissao.Codigo))
						callRelatorioRecebiveisPagoPorClienteEmissao();
					else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebivelPagoPlanoContaRecebimento.Codigo))
						callRelatorioRecebiveisPagoRecebimento();
				}
				else
				{
					// Client summary, account plan, client by issue and receipt by plan use the
					// same builders as the card branch; cbTipo's value goes into each parameter,
					// so the type still reaches them.
					if(cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorQuitacao.Codigo)) 
						callRelRecebivelQuitacao();
					else if(cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorRenegociacao.Codigo)) 
						callRelRecebivelRenegociacao();
					else if(cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorVendedor.Codigo))
						callRelRecebivelVendedorQuitacao();
					else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosQuitadoAposVencimento.Codigo)) 
						callRelRecebivelAposVencimento();
					else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorClienteResumido.Codigo)) 
						callRelRecebivelClienteResumido();
					else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorPlanoConta.Codigo))
						callRelRecebivelPlanoContas();
					else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosClienteEmissao.Codigo))
						callRelatorioRecebiveisPagoPorClienteEmissao();
					else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebivelPagoPlanoContaRecebimento.Codigo))
						callRelatorioRecebiveisPagoRecebimento();
				}

				// Cleared once dispatch returns without an exception.
				bStatus.Content = string.Empty;
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
			finally
			{
				btnImprimir.IsEnabled = true;
				App.DoEvents();
			}
		}

		/// <summary>
		/// Card report by settlement: passes situation QUITADA with every shared selection, the
		/// administrator, and the card filter code cast to FILTRO_CARTAO.
		/// </summary>
		private void callRelRecebivelCartaoQuitacao()
		{
			var relParameter = new RecebivelPagoCartaoQuitacaoRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
			};

			// isValid runs before the result window is built; its return value is not read, and an
			// exception from it or from the window propagates to callPrint's catch.
			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// Same shape as the card settlement report but passes situation RENEGOCIADA.
		/// </summary>
		private void callRelRecebivelCartaoRenegociacao()
		{
			var relParameter = new RecebivelPagoCartaoRenegociacaoRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.RENEGOCIADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
			};

			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// Card report by seller on QUITADA receivables; the seller is the selFuncionario chosen
		/// through txtVendedor.
		/// </summary>
		private void callRelRecebivelCartaoQuitVendedor()
		{
			var relParameter = new RecebivelPagoCartaoQuitVendedorRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
			};

			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// Non-card counterpart of the settlement report, built from the same fields with situation
		/// QUITADA.
		/// </summary>
		private void callRelRecebivelQuitacao()
		{
			var relParameter = new RecebivelPagoQuitacaoRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
				
			};
			
			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// Non-card renegotiation report with situation RENEGOCIADA.
		/// </summary>
		private void callRelRecebivelRenegociacao()
		{
			var relParameter = new RecebivelPagoRenegociacaoRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.RENEGOCIADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
				
			};
			
			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}
		/// <summary>
		/// Non-card report by seller on QUITADA receivables.
		/// </summary>
		private void callRelRecebivelVendedorQuitacao()
		{
			var relParameter = new RecebivelPagoVendedorQuitacaoRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
			};
			
			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// QUITADA receivables with FiltrarVencidos set to true; fillTipoRel's filters leave this
		/// grouping selectable only under the installment type.
		/// </summary>
		private void callRelRecebivelAposVencimento()
		{
			var relParameter = new RecebivelPagoAposVencimentoRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
				FiltrarVencidos = true
			};

			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// Client summary, reached from both branches of callPrint.
		/// </summary>
		private void callRelRecebivelClienteResumido()
		{
			var relParameter = new RecebivelPagoClienteRelatorioResumido(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
			};

			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// Account-plan report, shared by both branches; the plan comes from selPlanoConta, whose
		/// lookups here are restricted to RECEITA plans.
		/// </summary>
		private void callRelRecebivelPlanoContas()
		{
			var relParameter = new RecebivelPagoPlanoContaRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
			};

			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// Client summary by issue: same inputs as the other builders, with FiltroData set to
		/// EMISSAO.
		/// </summary>
		private void callRelatorioRecebiveisPagoPorClienteEmissao()
		{
			var relParameter = new RecebivelPagoEmissaoPorClienteResumidoParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
				FiltroData = RelatorioRecebiveisPagoFiltroDataEnumerator.EMISSAO
			};

			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		/// <summary>
		/// Card-administrator report; only the card branch of callPrint calls it, and fillTipoRel
		/// filters this grouping out for every other type.
		/// </summary>
		private void callRelRecebivelAdminCartao()
		{
			var relParameter = new RecebivelPagoAdminCartaoRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				AdminCartao = selAdministradora,
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = (Financeiro_Conta.FILTRO_CARTAO)cbCartao.getIntValue(),
			};

			relParameter.isValid();
			
			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}
		/// <summary>
		/// Receipt report by account plan. Unlike the other builders it is public and converts the
		/// card filter code to FILTRO_CARTAO with toEnum instead of a cast.
		/// </summary>
		public void callRelatorioRecebiveisPagoRecebimento()
		{
			var relParameter = new RecebivelPagoPlanoContaRecebimentoRelatorioParameter(
				cbTipo.getStringValue(),
				selFilial,
				selCliente,
				selFuncionario,
				new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
				Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
				selPlanoConta,
				selCidade,
				bandeiraCartaoSelecionada)
			{
				TiposParcelamento = listTiposParcelamento,
				TipoCartao = cbCartao.getIntValue().toEnum<Financeiro_Conta.FILTRO_CARTAO>(),
			};

			relParameter.isValid();

			var relInst = new RecebivelPagoRelatorioResult(relParameter);
			relInst.Show();
		}

		private void btnCancelar_Click(object sender, RoutedEventArgs e) => Close();

		private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e) => fillTipoRel();

		/// <summary>
		/// Changing the card filter clears the chosen administrator and its display, then reruns
		/// fillTipoRel so panels and groupings follow.
		/// </summary>
		private void cbCartao_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			selAdministradora = new AdministradoraCartao();
			fillAdminCartao();
			fillTipoRel();
		}

		/// <summary>
		/// Rebuilds the form for the current type. It first collapses the type-specific panels and
		/// sets a base filter, then exactly one branch opens what that type needs and replaces the
		/// filter. Card shows the card, brand and administrator panels and hides the paid-after-due
		/// grouping; installment shows cbParcelamento and hides the administrator grouping; any
		/// other type hides both groupings. Each branch falls back to index 1 when nothing is
		/// selected, and fillRelFavorito runs last.
		/// </summary>
		private void fillTipoRel()
		{
			llyCartao.Visibility = Visibility.Collapsed;
			llgAdministradora.Visibility = Visibility.Collapsed;
			llgBandeira.Visibility = Visibility.Collapsed;
			cbParcelamento.Visibility = Visibility.Collapsed;
			// DevExpress criteria string hiding items whose Text is empty.
			cbAgrupamento.FilterCriteria = CriteriaOperator.Parse("Not(Text='')");

			if (cbTipo.getStringValue().Equals(Movimento_Financeiro.TIPO.CARTAO.toStringDescription()))
			{
				llyCartao.Visibility = Visibility.Visible;
				llgBandeira.Visibility = Visibility.Visible;
				llgAdministradora.Visibility = Visibility.Visible;
				// Value holds the report code as text, so the code is formatted straight into the
				// criteria.
				cbAgrupamento.FilterCriteria = CriteriaOperator.Parse(string.Format("Not(Value='{0}')", MenuReportItem.RecebiveisPagosQuitadoAposVencimento.Codigo));
				if (cbAgrupamento.SelectedIndex < 0)
					cbAgrupamento.SelectedIndex = 1;
			}
			else if (cbTipo.getStringValue().Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()))
			{
				// Installment receivables hide the card-administrator grouping but show the
				// installment filter.
				cbAgrupamento.FilterCriteria = CriteriaOperator.Parse(string.Format("Not(Value='{0}')", MenuReportItem.RecebiveisPagosPorAdminCartao.Codigo));
				cbParcelamento.Visibility = Visibility.Visible;
				if (cbAgrupamento.SelectedIndex.isLessThanZero())
					cbAgrupamento.SelectedIndex = 1;
			}
			else
			{
				cbParcelamento.Visibility = Visibility.Collapsed;
				llgAdministradora.Visibility = Visibility.Collapsed;
				// Other types lose both type-specific groupings: paid-after-due and card
				// administrator.
				cbAgrupamento.FilterCriteria = CriteriaOperator.Parse(string.Format("Not(Value='{0}') AND Not(Value='{1}')", MenuReportItem.RecebiveisPagosQuitadoAposVencimento.Codigo, MenuReportItem.RecebiveisPagosPorAdminCartao.Codigo));
				if (cbAgrupamento.SelectedIndex < 0)
					cbAgrupamento.SelectedIndex = 1;
			}

			fillRelFavorito();
		}

		/// <summary>
		/// Looks up the current user's favorite for the selected grouping code and lets
		/// fillFavorito show the add or remove button. Seven grouping codes are handled; for any
		/// other code the buttons keep their previous state.
		/// </summary>
		private void fillRelFavorito()
		{
			if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorQuitacao.Codigo))
				fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisPagosPorQuitacao.Codigo));
			else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorRenegociacao.Codigo))
				fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisPagosPorRenegociacao.Codigo));
			else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorVendedor.Codigo))
				fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisPagosPorVendedor.Codigo));
			else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosQuitadoAposVencimento.Codigo))
				fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisPagosQuitadoAposVencimento.Codigo));
			else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorClienteResumido.Codigo))
				fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisPagosPorClienteResumido.Codigo));
			else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorPlanoConta.Codigo))
				fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisPagosPorPlanoConta.Codigo));
			else if (cbAgrupamento.getIntValue().Equals(MenuReportItem.RecebiveisPagosPorAdminCartao.Codigo))
				fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RecebiveisPagosPorAdminCartao.Codigo));
		}

		#region Filial
		/// <summary>
		/// Opens the branch search seeded with the typed text; after the modal dialog closes, its
		/// filialSelected replaces selFilial and the field is redrawn.
		/// </summary>
		private void callFilialSearch(string start_filtro)
		{
			using (FilialUI_Search uiSearch = new FilialUI_Search(start_filtro))
			{
				uiSearch.ShowDialog();
				this.selFilial = uiSearch.filialSelected;
				fillFilial();
			}
		}

		/// <summary>
		/// Down arrow opens the search, as in the other lookup fields.
		/// </summary>
		private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down) callFilialSearch(txtFilial.DisplayText);
		}

		/// <summary>
		/// The typed code is looked up on leaving the field; an empty box resets the branch to a
		/// fresh Filial.
		/// </summary>
		private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
		{
			bStatus.Content = string.Empty;
			if (txtFilial.DisplayText.isNotEmpty())
				selFilial = FilialBLL.get(txtFilial.getIntValue(), false);
			else selFilial = new Filial();
			fillFilial();
		}

		private void searchFilial_Click(object sender, RoutedEventArgs e) => callFilialSearch(txtFilial.DisplayText);

		/// <summary>
		/// The code text is left empty for a zero Codigo, so an unset branch shows nothing rather
		/// than 0.
		/// </summary>
		private void fillFilial()
		{
			txtFilial.Text = selFilial.Codigo.isNotZero() ? selFilial.Codigo.ToString() : string.Empty;
			lblFilial__Nome.Label = selFilial.Nome;
	
		}

		private void fillCliente()
		{
			txtCliente.Text = selCliente.Codigo.isNotZero() ? selCliente.Codigo.ToString() : string.Empty;
			lblCliente__Nome.Label = selCliente.Nome;	
		}

		/// <summary>
		/// Search limited to Cli_For of type CLIENTE with the SAIDAS search configuration; its
		/// selectedObject becomes the client filter.
		/// </summary>
		private void callSearchCliente(string start_filtro)
		{
			using (var ui_search = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS))
			{
				ui_search.ShowDialog();
				selCliente = ui_search.selectedObject;
				fillCliente();
			}
		}

		private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down) callSearchCliente(txtCliente.DisplayText);
		}

		/// <summary>
		/// Client codes are read as long, unlike the int codes of branch and seller.
		/// </summary>
		private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
		{
			if (txtCliente.DisplayText.isNotEmpty())
				selCliente = Cli_ForBLL.get(txtCliente.getLongValue());
			else selCliente = new Cli_For();
			fillCliente();
		}

		/// <summary>
		/// Opens the client form with its true flag and takes its selectedObject as the filter;
		/// exceptions from the form are shown in bStatus.
		/// </summary>
		private void newCliente_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				using (var u = new MibeVio.CRM.ClienteUI(true))
				{
					u.ShowDialog();
					selCliente = u.selectedObject;
					fillCliente();
				}
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void searchCliente_Click(object sender, RoutedEventArgs e) => callSearchCliente(txtCliente.DisplayText);
		#endregion

		#region Funcionario
		private void fillVendedor()
		{
			txtVendedor.Text = selFuncionario.Codigo.isNotZero() ? selFuncionario.Codigo.ToString() : string.Empty;
			lblVendedor__Nome.Label = selFuncionario.Nome;
		}

		/// <summary>
		/// Passes null as the second search argument and the MIBEVIO search type; the dialog's
		/// selectedObject becomes the seller filter.
		/// </summary>
		private void callSearchFuncionario(string start_filtro)
		{
			using (var u = new FuncionarioUI_Search(start_filtro, null, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO))
			{
				u.ShowDialog();
				selFuncionario = u.selectedObject;
				fillVendedor();
			}
		}

		private void txtVendedor_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down)
				callSearchFuncionario(txtVendedor.DisplayText);
		}

		/// <summary>
		/// Empty text resets the seller to a fresh Funcionario; otherwise the code is looked up.
		/// </summary>
		private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
		{
			if (txtVendedor.DisplayText.isNotEmpty())
				selFuncionario = FuncionarioBLL.get(txtVendedor.getIntValue());
			else selFuncionario = new Funcionario();
			fillVendedor();
		}

		private void searchVendedor_Click(object sender, RoutedEventArgs e) => callSearchFuncionario(txtVendedor.DisplayText);
		#endregion

		#region Plano
		/// <summary>
		/// emptyIfZero keeps a zero plan code out of the box.
		/// </summary>
		private void fillPlano()
		{
			txtPlano.EditValue = selPlanoConta.Codigo.emptyIfZero();
			lblPlano__Nome.Label = selPlanoConta.Nome;
		}

		/// <summary>
		/// Plan search limited to RECEITA plans, the same restriction the lost-focus lookup
		/// applies.
		/// </summary>
		private void callSearchPlano(string start_filtro)
		{
			using (var uiSearch = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.RECEITA))
			{
				uiSearch.ShowDialog();
				selPlanoConta = uiSearch.selObject;
				fillPlano();
			}
		}

		private void txtPlano_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down) callSearchPlano(txtPlano.DisplayText);
		}

		/// <summary>
		/// The lookup runs even for an empty box, through getIntValue; if it throws, selPlanoConta
		/// keeps its earlier value and the message goes to bStatus.
		/// </summary>
		private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				bStatus.Content = string.Empty;

				selPlanoConta = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), PlanoConta3.TIPO.RECEITA);
				fillPlano();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void searchPlano_Click(object sender, RoutedEventArgs e)
			=> callSearchPlano(txtPlano.DisplayText);
		#endregion

		#region AdministradoraCartao
		/// <summary>
		/// Administrator search with FiltrarTipoPix.Ignorar, the same option the lost-focus lookup
		/// uses.
		/// </summary>
		private void callSearchAdmin_Cartao(string start_filtro)
		{
			using (var uiSearch = new MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs.AdministradoraCartaoUI_Search(start_filtro, AdministradoraCartaoEnumerators.FiltrarTipoPix.Ignorar))
			{
				uiSearch.ShowDialog();
				selAdministradora = uiSearch.selectedObject;
				fillAdminCartao();
			}
		}

		private void txtAdmin_Cartao_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down)
				callSearchAdmin_Cartao(txtAdmin_Cartao.DisplayText);
		}

		/// <summary>
		/// Empty text resets the administrator to a fresh object; otherwise the typed code is
		/// looked up.
		/// </summary>
		private void txtAdmin_Cartao_LostFocus(object sender, RoutedEventArgs e)
		{
			bStatus.Content = string.Empty;

			if (txtAdmin_Cartao.DisplayText.isNotEmpty())
				selAdministradora = AdministradoraCartaoBLL.get(txtAdmin_Cartao.getIntValue(), AdministradoraCartaoEnumerators.FiltrarTipoPix.Ignorar);
			else selAdministradora = new AdministradoraCartao();
			fillAdminCartao();
		}

		private void searchAdmin_Cartao_Click(object sender, RoutedEventArgs e) => callSearchAdmin_Cartao(txtAdmin_Cartao.DisplayText);

		private void fillAdminCartao()
		{
			txtAdmin_Cartao.Text = selAdministradora.Codigo.isNotZero() ? selAdministradora.Codigo.ToString() : string.Empty;
			lblAdmin_Cartao__Nome.Label = selAdministradora.Nome;
		}
		#endregion

		#region RelatorioFavoritoRotina
		/// <summary>
		/// Exactly one of the two buttons is visible: add when the favorite's Ide is empty, remove
		/// when it is not.
		/// </summary>
		private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
		{
			btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
			btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
		}

		private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e)
		{
			salvaFavorito();
		}

		private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e)
		{
			removeFavorito();
		}

		/// <summary>
		/// Builds a new favorite for the current user and grouping code, saves it, then sets the
		/// buttons from that object's Ide as it is after save.
		/// </summary>
		private void salvaFavorito()
		{
			try
			{
				var fav = new FuncionarioRelatorioFavorito();
				fav.Funcionario__Ide = Login.get.copyUser.Ide;
				fav.RelatorioId = cbAgrupamento.getIntValue();
				FuncionarioRelatorioFavoritoBLL.save(fav);
				fillFavorito(fav);
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}
		/// <summary>
		/// Fetches the favorite again by user and grouping code, deletes it by its Ide, and resets
		/// the buttons with a fresh favorite.
		/// </summary>
		private void removeFavorito()
		{
			try
			{
				relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbAgrupamento.getIntValue());
				FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
				fillFavorito(new FuncionarioRelatorioFavorito());
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.getExceptionMessage();
			}
		}
		#endregion

		/// <summary>
		/// A grouping change reruns fillTipoRel, which reapplies the type filter and refreshes the
		/// favorite buttons for the new code.
		/// </summary>
		private void CbAgrupamento_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			fillTipoRel();
		}	

		private void txtCidade_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down)
				callCidadeClienteSearch(txtCidade.DisplayText);
		}

		private void searchCidadeCliente_Click(object sender, RoutedEventArgs e) => callCidadeClienteSearch(txtCidade.DisplayText);

		/// <summary>
		/// City search; the dialog's selObj replaces selCidade.
		/// </summary>
		private void callCidadeClienteSearch(string start_filtro)
		{
			using (var ui_search = new CidadesSearch(start_filtro))
			{
				ui_search.ShowDialog();

				this.selCidade = ui_search.selObj;

				fillCidade();
			}
		}

		/// <summary>
		/// Shows the Id, or nothing when it is zero, plus the city name and UF labels.
		/// </summary>
		private void fillCidade()
		{
			txtCidade.EditValue = selCidade.Id.isZero() ? string.Empty : selCidade.Id.ToString();
			lblCidadeNome.Label = selCidade.Cidade;
			lblUFNome.Label = selCidade.UF;
		}

		/// <summary>
		/// No empty-text branch here: the lookup uses whatever getIntValue returns.
		/// </summary>
		private void txtCidade_LostFocus(object sender, RoutedEventArgs e)
		{
			selCidade = CidadesBLL.get(txtCidade.getIntValue());
			fillCidade();
		}

		#region	BandeiraCartao

		/// <summary>
		/// Brand search; its bandeiraCartaoSelected replaces the brand filter passed to every
		/// report.
		/// </summary>
		private void callSearchBandeira(string start_filtro)
		{
			using (var ui = new Financeiro.RecebiveisUIs.BandeiraCartaoUIs.BandeiraCartaoUISearch(start_filtro))
			{
				ui.ShowDialog();
				bandeiraCartaoSelecionada = ui.bandeiraCartaoSelected;
				fillBandeira();
			}
		}

		private void txtBandeira_Cartao_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down)
				callSearchBandeira(txtBandeira_Cartao.getStringValue());
		}

		/// <summary>
		/// A failing lookup keeps the previous brand and shows ex.Message in bStatus.
		/// </summary>
		private void txtBandeira_Cartao_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				bandeiraCartaoSelecionada = BandeiraCartaoBLL.get(txtBandeira_Cartao.getIntValue());
				fillBandeira();
			}
			catch (Exception ex)
			{
				bStatus.Content = ex.Message;
			}
		}

		private void searchBandeira_Cartao_Click(object sender, RoutedEventArgs e) => callSearchBandeira(txtBandeira_Cartao.DisplayText);

		/// <summary>
		/// emptyIfZero blanks a zero brand code.
		/// </summary>
		private void fillBandeira()
		{
			txtBandeira_Cartao.EditValue = bandeiraCartaoSelecionada.Codigo.emptyIfZero();
			lblBandeira_Cartao__Nome.Label = bandeiraCartaoSelecionada.Nome;
		}
		#endregion
	}
}
