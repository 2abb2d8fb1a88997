/*
 * Collects filters for one of many sales reports, builds the matching parameter object and opens
 * it in a VendaProdutoRelatorioUIResult window. The report code chosen in cbTipo drives two
 * parallel chains of comparisons. fillTipoRel shows or collapses filter panels and refills the
 * order combo whenever the type changes. btnImprimir_Click calls the matching call* method when
 * the user prints. Each lookup field keeps a sel* field, set either by a modal search dialog or by
 * typing a code and leaving the field, and the call* methods read those fields when they build a
 * parameter. The window also keeps the user's favourite flag for each report type and a list of
 * date ranges for the period comparison report.
 */
using BLL;
using BLL.Reports;
using BLL.Reports.ComercialRelatorioBLL.VendaPorPeriodoRelatorioBLL;
using Entity;
using Entity.Configs;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorPeriodoParameter;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using MibeVio.Comercial;
using MibeVio.Comercial.RelatorioUIs;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.CRM;
using MibeVio.Estoque;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Financeiro.CaixaUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Estoque.FamiliaUIs;

namespace MibeVio.Comercial.RelatorioUIs
{
    /// <summary>
    /// Interaction logic for VendaProdutoRelatorioUI.xaml
    /// </summary>
    public partial class VendaProdutoRelatorioUI : DevExpress.Xpf.Core.ThemedWindow
    {
        #region IMPORT

        /// <summary>
        /// Full Operacao objects of output type, loaded once by fillOperacoes. At print time
        /// fillOperacao filters this list by the codes checked in cbOperacao to build selOperacao.
        /// </summary>
        private List<Operacao> operacoesSaida;
        /// <summary>
        /// Every sel* field starts as an empty entity instance rather than null, and a cleared text
        /// field resets it to a new empty instance. The fill* methods and call* methods read Codigo
        /// and Nome straight from these fields.
        /// </summary>
        Filial selFilial = new Filial();
        List<Operacao> selOperacao = new List<Operacao>();
        Caixa selCaixa = new Caixa();
        Classe selClasse = new Classe();
        Subclasse selSubclasse = new Subclasse();
        Grupo selGrupo = new Grupo();
        Familia selFamilia = new Familia();
        Funcionario selFuncionario = new Funcionario();
        Funcionario selOperadorCaixa = new Funcionario();
        Marca selMarca = new Marca();
        Cli_For selCliente = new Cli_For();
        Cli_For selFornecedor = new Cli_For();
        Produto selProduto = new Produto();
        /// <summary>
        /// Written only by removeFavorito, which reloads the stored favourite record just before
        /// deleting it by Ide.
        /// </summary>
        FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Date ranges for the period comparison report. inserirPeriodo adds a range after
        /// validating it against the ranges already here, deletarPeriodo removes one, and
        /// callVendasPorPeriodo passes the list to the parameter constructor in place of the two
        /// date edits.
        /// </summary>
        public List<DateRangeVr> periodos = new List<DateRangeVr>();
        /// <summary>
        /// Weekday values read from cbDia by getCbDiaForPrint just before the top products
        /// parameter is built. It stays empty until that report is printed once.
        /// </summary>
        List<int> listDias = new List<int>();

        /// <summary>
        /// Order choices for the sales by weekday report. cbOrdem.getIntValue turns the Value
        /// string into an int, and callVendasPorDiaSemana casts that int to
        /// RelVendaParameter.ORDEM_REL_VENDA, so "1", "2" and "3" are read as members of that enum.
        /// </summary>
        private List<ItemCombobox> comboBoxOrdemQtdeValor = new List<ItemCombobox>()
        {
            new ItemCombobox()
            {
                Text = "Ranking Qtde"
                , Value = "1"
            },
            new ItemCombobox()
            {
                Text = "Ranking Valor"
                , Value = "2"
            },
            new ItemCombobox()
            {
                Text = "Data"
                , Value = "3"
            },
        };
        /// <summary>
        /// Only the two ranking choices, for the ABC report. They carry the same values 1 and 2 as
        /// the list above, and callProdutoAbc casts them to the same order enum.
        /// </summary>
        private List<ItemCombobox> comboBoxOrdemRelAbc = new List<ItemCombobox>()
        {
                new ItemCombobox()
            {
                Text = "Ranking Qtde"
                , Value = "1"
            },
            new ItemCombobox()
            {
                Text = "Ranking Valor"
                , Value = "2"
            },
        };
        /// <summary>
        /// Code and name order for the products by weekday report. Value 3 is labelled Data in
        /// comboBoxOrdemQtdeValor and Código here. What the number means is decided by the enum
        /// each call* method casts it to.
        /// </summary>
        private List<ItemCombobox> comboBoxOrdemCodigoNome = new List<ItemCombobox>()
        {
            new ItemCombobox()
            {
                Text = "Código"
                , Value = "3"
            },
            new ItemCombobox()
            {
                Text = "Nome"
                , Value = "4"
            },
        };
        /// <summary>
        /// Report types of the sales menu. It is the ItemsSource of cbTipo, and the constructor
        /// that takes a type code searches it by Value to preselect that type.
        /// </summary>
        List<ItemCombobox> loTipo = new List<ItemCombobox>();

        /// <summary>
        /// Passed unchanged to every product search dialog opened by callSearchProduto. It is built
        /// once with all four flags false.
        /// </summary>
        Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false);
        #endregion

        /// <summary>
        /// Opens with whatever type cbTipo holds after initializeWindow, so the panels show the
        /// state fillTipoRel set for that initial selection.
        /// </summary>
        public VendaProdutoRelatorioUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// Preselects a report type. The code is compared as text with each item's Value, so 12
        /// matches an item whose Value is "12". fillTipoRel runs again afterwards, because the run
        /// inside initializeWindow happened before this type was selected.
        /// </summary>
        public VendaProdutoRelatorioUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i=>i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }
        /// <summary>
        /// Shared by both constructors. InitializeComponent must come first, because every later
        /// step touches named controls. The user, permission and log steps run before any list is
        /// loaded from the business layer. The combos for date type, report type, order, PIS/COFINS
        /// and grouping are filled next, and the filial field ends up showing the logged-in filial.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive();
            // Checks access to the sales report screen. Any exception thrown here escapes the
            // constructor before any data is loaded.
            BLL.PermissionValidatorBLL.valPermissao(Tela.Saida_Rel_Vendas);
            // Records that the user opened this screen, using the screen's access log message.
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Saida_Rel_Vendas.logAcessou(), Tela.Saida_Rel_Vendas, false);
            selFilial = new Filial();
            selOperacao = new List<Operacao>();
            // Fills the full date-type list first. fillTipoRel can refill it with a shorter list
            // for some report types.
            cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(Entity.Reports.Enums.MenuModuloSub.Vendas);
            cbTipo.ItemsSource = loTipo;
            // Sets up panels for the currently selected type. It runs before cbOperacao and the
            // motive list are loaded, and it only touches visibility, the order source, the
            // favourite buttons and, for some types, the motive list.
            fillTipoRel();
            cbTipo.Focus();
            fillCbTabela();
            fillCbDia();
            carregarListaMotivos();
            fillOperacoes();
            cbMotivoCancelamento.RefreshData();
            // Leaves no motive selected. The call* methods that read cbMotivoCancelamento pass a
            // new MotivoCancelamento when no value is selected.
            cbMotivoCancelamento.SelectedIndex = -1;
            cbShortcutData.fillShortcutData();
            // Default order list. fillTipoRel swaps it for a report-specific list on many report
            // types.
            cbOrdem.ItemsSource = RelVendaProdutoParameter.getOrdemCombobox();
            cbPisCofins.fillByEnum<Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.TipoCstPisCofinsEnumerator>(true, false);
            cbAgrupar.fillByEnum<Entity.Reports.RelVendaPorClassificacao.AGRUPAMENTO>();
            // Selects the first AGRUPAMENTO value, so callPorClassificacao has a grouping to cast
            // even if the user never opens that combo.
            cbAgrupar.SelectedIndex = 0;
            // Starts from the filial of the logged-in session (copyFilial). fillFilial then shows
            // its code and name.
            selFilial = Login.get.copyFilial;
            fillFilial();
            // Focus is set again here because the loads above may have moved it.
            cbTipo.Focus();
        }

        /// <summary>
        /// Writes the date range of the chosen shortcut into both date edits. A later change of
        /// date type can still reshape them through changeMaskData.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }

        /// <summary>
        /// Checks the inputs that every report needs before printing. Both dates must differ from
        /// the default date returned by Tool.getDefaultDateTime, which counts as empty. The start
        /// date may not be after the end date: a start on the 10th with an end on the 1st is
        /// rejected. Last, the user must be allowed to use selFilial under the
        /// APENAS_FILIAIS_DEFAULT_FUNCIONARIO rule. Each failure throws ExceptionFP, which
        /// btnImprimir_Click shows in the status bar.
        /// </summary>
        private void validForm()
        {
            if (txtDataIN.getDateTimeValue().Equals(Tool.getDefaultDateTime())) throw new ExceptionFP("Data inicial é obrigatória.");
            if (txtDataFN.getDateTimeValue().Equals(Tool.getDefaultDateTime())) throw new ExceptionFP("Data final é obrigatória.");
            if (txtDataIN.getDateTimeValue() > txtDataFN.getDateTimeValue()) throw new ExceptionFP("A data inicial não pode ser maior que a data final.");
            Login.get.User.checkFilial(Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.APENAS_FILIAIS_DEFAULT_FUNCIONARIO, selFilial);
        }

        /// <summary>
        /// Print handler. It validates, disables the button, refreshes selOperacao from the
        /// operation combo, shows a wait message and calls App.DoEvents so the disabled button and
        /// message paint before the blocking report work. It then runs the call* method whose
        /// MenuReportItem code equals cbTipo's value. Any exception from validation, isValid or a
        /// call* method lands in the catch and its message replaces the status text. The finally
        /// block always re-enables the button.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();
                btnImprimir.IsEnabled = false;
                // Must run before any call* method, because they read selOperacao rather than the
                // combo itself.
                fillOperacao();
                bStatus.Content = "Aguarde, gerando relatório...";
                App.DoEvents();

                // Each branch compares cbTipo's integer with one MenuReportItem code. The same
                // codes appear in fillTipoRel, so a new report type needs a branch both here and
                // there. A code with no branch builds nothing and simply clears the status.
                if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorRecebimentoAgrupado.Codigo))
                {
                    callPorRecebimentoAgrupado();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasTotalizadorDeVendas.Codigo))
                {
                    callTotalizadorVenda();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.Vendas.Codigo.toInt()))
                {
                    callVendas();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoComDesconto.Codigo))
                {
                    callDesconto();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorPordutoDiario.Codigo))
                {
                    callProdutoDiario();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoPorDiaDaSemana.Codigo))
                {
                    callProdutoSemana();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoCancelados.Codigo))
                {
                    callCancelados();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasRomaneioDeCompras.Codigo))
                {
                    callRomaneio();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasTicketMedio.Codigo))
                {
                    callTicketMedio();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasDiariasComDesconto.Codigo))
                {
                    callVendasDiariasPorDesconto();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasMensaisComDesconto.Codigo))
                {
                    callVendasMensaisPorDesconto();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorRecebimento.Codigo))
                {
                    callPorRecebimento();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasProdutosAbc.Codigo))
                {
                    callProdutoAbc();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorClassificacao.Codigo))
                {
                    callPorClassificacao();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorFormaDePagamento.Codigo))
                {
                    callPorFormaPagamento();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorDiaDaSemana.Codigo))
                {
                    callVendasPorDiaSemana();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoComAcrescimo.Codigo))
                {
                    callProdutoComAcrescimo();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorPlataforma.Codigo))
                {
                    callVendasPlataforma();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorPeriodos.Codigo))
                {
                    callVendasPorPeriodo();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasTopProdutos.Codigo))
                {
                    callVendasTopProdutos();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasSituacaoTributaria.Codigo))
                {
                    callVendasSituacaoTributaria();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.RelatorioVendaProdutoCombinado.Codigo))
                {
                    callVendasProdutoCombinado();
                }
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.ConsumoPorMesaComanda.Codigo))
                {
                    callConsumoPorMesaComanda();
                }
                // Reached only when no exception was thrown, so an error message stays visible
                // until the next action clears it.
                bStatus.Content = string.Empty;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                btnImprimir.IsEnabled = true;
                // Lets the re-enabled button repaint at once, even after a long report or an
                // error.
                App.DoEvents();
            }
        }
        #region RELATORIOS
        /// <summary>
        /// Picking-list report filtered by filial, date range and selected operations. The dates
        /// come from getDateTimeValue, not from parsing the display text. Whatever isValid throws
        /// propagates to the catch in btnImprimir_Click, and then no result window is created.
        /// </summary>
        private void callRomaneio()
        {
            RelVendasRomaneioParameter par = new RelVendasRomaneioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Operacao = selOperacao
            };
            par.isValid();

            new VendaProdutoRelatorioUIResult(par).Show();
        }
        /// <summary>
        /// Average ticket report. It takes only filial and date range, which matches fillTipoRel
        /// collapsing the operation, seller, cash register and operator panels for this type.
        /// </summary>
        private void callTicketMedio()
        {
            RelVendasTicketMedioParameter par = new RelVendasTicketMedioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            par.isValid();

            new VendaProdutoRelatorioUIResult(par).Show();
        }
        /// <summary>
        /// Grouped receipts report. The dates are parsed from each edit's DisplayText. When
        /// changeMaskData has switched to the date-and-time mask, the parsed values therefore
        /// include the displayed time. The cash register, seller and date type come from their sel
        /// fields and cbTipo_Data. The cast assumes cbTipo_Data values are TipoData numbers.
        /// </summary>
        private void callPorRecebimentoAgrupado()
        {
            RelVendaPorRecebimentoAgrupadoParameter param = new RelVendaPorRecebimentoAgrupadoParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime())) { Operacao = selOperacao, Caixa = selCaixa, Vendedor = selFuncionario, TipoData = (Util.Enumerators.TipoData)cbTipo_Data.getIntValue(false) };
            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Daily receipts report. It takes the same filter set as the grouped version and differs
        /// only in parameter type, which is why fillTipoRel treats the two codes in one branch.
        /// </summary>
        private void callPorRecebimento()
        {
            RelVendasPorRecebimentoDiarioParameter param = new RelVendasPorRecebimentoDiarioParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime())) { Operacao = selOperacao, Caixa = selCaixa, Vendedor = selFuncionario, TipoData = (Util.Enumerators.TipoData)cbTipo_Data.getIntValue(false) };
            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Sales totalizer. The five classification filters go into one ClassificacaoCollection,
        /// and any filter the user left blank is passed as an empty instance. The order number
        /// comes from the list fillFrom_TOTALIZADOR_VENDAS_ORDER_BY loads for this type and is cast
        /// to the totalizer's own order enum. ExibirEstoque reads the stock checkbox.
        /// </summary>
        private void callTotalizadorVenda()
        {
            RelTotalizadorVendaParameter param = new RelTotalizadorVendaParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()))
            {
                Classificacao = new Entity.Collections.ClassificacaoCollection()
                {
                    Classe = selClasse
                        ,
                    Subclasse = selSubclasse
                        ,
                    Grupo = selGrupo
                        ,
                    Familia = selFamilia
                        ,
                    Marca = selMarca
                }
                ,
                OperadorCaixa = selOperadorCaixa
                ,
                Operacao = selOperacao
                    ,
                Ordem = (RelTotalizadorVendaParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(false),
                TipoData = (Util.Enumerators.TipoData)cbTipo_Data.getIntValue(false),
                ExibirEstoque = chkExibirEstoque.IsChecked.Value,
                Fornecedor = selFornecedor,
                Produto = selProduto
            };
            param.isValid();
            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Main sales-by-product report. It adds the add-on checkbox and the selected PIS/COFINS
        /// CST codes to the totalizer's filter set. Validation goes through isValidOnlyDate instead
        /// of isValid.
        /// </summary>
        private void callVendas()
        {
            RelVendaProdutoParameter param = new RelVendaProdutoParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()))
            {
                Classificacao = new Entity.Collections.ClassificacaoCollection()
                {
                    Classe = selClasse
                        ,
                    Subclasse = selSubclasse
                        ,
                    Grupo = selGrupo
                        ,
                    Familia = selFamilia
                        ,
                    Marca = selMarca
                }
                ,
                OperadorCaixa = selOperadorCaixa
                ,
                Operacao = selOperacao
                    ,
                Ordem = (RelVendaParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(false),
                TipoData = (Util.Enumerators.TipoData)cbTipo_Data.getIntValue(false),
                ExibirEstoque = chkExibirEstoque.IsChecked.Value,
                Fornecedor = selFornecedor,
                Produto = selProduto,
                IncluirAdicionais = chkIncluiAdicionais.IsChecked.Value,
                PisCofinsCst = cbPisCofins.getIntValues(true, false)
            };
            param.isValidOnlyDate();
            new VendaProdutoRelatorioUIResult(param).Show();
        }

        /// <summary>
        /// Combined product sales report. It uses classification, order, cash operator, operations
        /// and date type, with dates read through getDateTimeValue, and isValidOnlyDate checks it.
        /// </summary>
        private void callVendasProdutoCombinado()
        {
            VendaProdutoCombinadoParameter param = new VendaProdutoCombinadoParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Classificacao = new Entity.Collections.ClassificacaoCollection()
                {
                    Classe = selClasse
                        ,
                    Subclasse = selSubclasse
                        ,
                    Grupo = selGrupo
                        ,
                    Familia = selFamilia
                        ,
                    Marca = selMarca
                }
                ,
                Ordem = (RelTotalizadorVendaParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(false),
                OperadorCaixa = selOperadorCaixa
                ,
                Operacao = selOperacao
                ,
                TipoData = (Util.Enumerators.TipoData)cbTipo_Data.getIntValue(false)
            };
            param.isValidOnlyDate();
            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Daily sales with discount. The seller, operations, cash operator and motive are passed.
        /// When cbMotivoCancelamento has no selected value, the ?? operator substitutes a new
        /// MotivoCancelamento. The empty first entry from carregarListaMotivos is also an empty
        /// MotivoCancelamento, so both paths pass an empty motive.
        /// </summary>
        private void callVendasDiariasPorDesconto()
        {
            RelVendasDiariasPorDescontoParameter param = new RelVendasDiariasPorDescontoParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()))
            {
                Vendedor = selFuncionario
                    ,
                Operacao = selOperacao
                    ,
                Operador__Caixa = selOperadorCaixa
                    ,
                Motivo = (MotivoCancelamento)cbMotivoCancelamento.SelectedItemValue ?? new MotivoCancelamento()
            };
            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Monthly counterpart of the daily discount report, with the identical filter set and
        /// motive fallback.
        /// </summary>
        private void callVendasMensaisPorDesconto()
        {
            RelVendasMensaisPorDescontoParameter param = new RelVendasMensaisPorDescontoParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()))
            {
                Vendedor = selFuncionario
                    ,
                Operacao = selOperacao
                    ,
                Operador__Caixa = selOperadorCaixa
                    ,
                Motivo = (MotivoCancelamento)cbMotivoCancelamento.SelectedItemValue ?? new MotivoCancelamento()
            };
            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Product sales with discount. Its filters and motive fallback match the daily and monthly
        /// discount reports. The motive list offered to the user is the DESCONTOS list that
        /// fillTipoRel loads for this type.
        /// </summary>
        private void callDesconto()
        {
            RelVendasPorProdutoComDescontoParameter param = new RelVendasPorProdutoComDescontoParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()))
            {
                Vendedor = selFuncionario
                    ,
                Operacao = selOperacao
                    ,
                Operador__Caixa = selOperadorCaixa
                    ,
                Motivo = (MotivoCancelamento)cbMotivoCancelamento.SelectedItemValue ?? new MotivoCancelamento()
            };

            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Daily product sales. It uses operations, order and date type. fillTipoRel hides the
        /// date-type panel for this type and forces "Data", so TipoData normally arrives as the
        /// plain date option.
        /// </summary>
        private void callProdutoDiario()
        {
            RelVendasPorProdutoDiarioParameter param = new RelVendasPorProdutoDiarioParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()))
            {
                Operacao = selOperacao
                    ,
                Ordem = (RelVendaParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(false),
                TipoData = (Util.Enumerators.TipoData)cbTipo_Data.getIntValue(false)
            };

            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Product sales per weekday. Its order comes from comboBoxOrdemCodigoNome, so the int cast
        /// to ORDEM_REL_VENDA is 3 (code) or 4 (name).
        /// </summary>
        private void callProdutoSemana()
        {
            RelVendasPorProdutoSemanalParameter param = new RelVendasPorProdutoSemanalParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()))
            {
                Operacao = selOperacao
                    ,
                Ordem = (RelVendaParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(false)
            };
            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Cancelled items report. It takes the seller, date type, operations, cash operator and
        /// motive. Its date type comes from the shorter TIPO_DATA list, and its motives come from
        /// the EXCLUSAO_DE_ITENS list that fillTipoRel loads for this type.
        /// </summary>
        private void callCancelados()
        {
            RelVendasProdutosCanceladosParameter param = new RelVendasProdutosCanceladosParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Vendedor = selFuncionario
            ,
                TipoData = (Util.Enumerators.TipoData)cbTipo_Data.getIntValue(false),
                Operacao = selOperacao
                 ,
                OperadorCaixa = selOperadorCaixa
                 ,
                Motivo = (MotivoCancelamento)cbMotivoCancelamento.SelectedItemValue ?? new MotivoCancelamento()
            };

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// ABC curve report. ClasseA and ClasseB are the decimal values typed into the two class
        /// fields, and the order comes from comboBoxOrdemRelAbc (1 for quantity ranking, 2 for
        /// value ranking).
        /// </summary>
        private void callProdutoAbc()
        {
            RelVendaPorProdutoAbcParameter param = new RelVendaPorProdutoAbcParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Vendedor = selFuncionario
                    ,
                Operacao = selOperacao
                    ,
                Produto = selProduto
                    ,
                ClasseA = txtClasseA.getDecimalValue(),
                ClasseB = txtClasseB.getDecimalValue(),
                Ordem = (RelVendaParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(false)
            };

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// The classification report takes its grouping (class, subclass, group, family or brand)
        /// from cbAgrupar.
        /// </summary>
        private void callPorClassificacao()
        {
            // The grouping is the int behind cbAgrupar's selected item, cast to AGRUPAMENTO, and
            // initializeWindow preselects index 0.
            RelVendaPorClassificacaoParameter param = new RelVendaPorClassificacaoParameter(selFilial
                                                                                            , new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue())
                                                                                            , (Entity.Reports.RelVendaPorClassificacao.AGRUPAMENTO)cbAgrupar.getIntValue(false));

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Payment method report. A modal warning is shown first on every print and blocks until
        /// the user presses OK. It says the figures leave out change, exchanges and returns, and
        /// movements without a payment method, and that they will differ from other reports. Only
        /// then is the parameter built and checked.
        /// </summary>
        private void callPorFormaPagamento()
        {
            System.Windows.MessageBox.Show("Esse relatório possui sérias limitações:"
                + System.Environment.NewLine
                + System.Environment.NewLine + "- Não considera TROCO."
                + System.Environment.NewLine + "- Não considera TROCA ou DEVOLUÇÕES."
                + System.Environment.NewLine + "- Não considera movimento do MibeVio ou sem forma de pagamento."
                + System.Environment.NewLine

                + System.Environment.NewLine + "Não utilize esse relatório para apurar suas vendas, pagar comissões ou algo do tipo, principalmente se utiliza algumas das situações citadas acima."

                + System.Environment.NewLine + System.Environment.NewLine
                + System.Environment.NewLine + "Esse relatório não vai ser igual os valores apresentados nos demais do sistema, não quer dizer que esteja errado, mas apenas que puxa outras informações para outro propósito.", "MUITA ATENÇÃO", MessageBoxButton.OK);
            RelVendasPorFormaPagamentoParameter param = new RelVendasPorFormaPagamentoParameter(selFilial
                                                                                                , new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Sales by weekday, with detail. It takes only filial, dates and the order from
        /// comboBoxOrdemQtdeValor (1, 2 or 3).
        /// </summary>
        private void callVendasPorDiaSemana()
        {
            RelVendaDiaSemanaDetalhadoParameter param = new RelVendaDiaSemanaDetalhadoParameter(selFilial
                                                                                                , new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Ordem = (RelVendaParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(false)
            };
            new VendaProdutoRelatorioUIResult(param).Show();
        }
        /// <summary>
        /// Product sales with surcharge. It takes the same seller, operation, operator and motive
        /// filters as the discount reports, with the same fallback to an empty motive.
        /// </summary>
        private void callProdutoComAcrescimo()
        {
            RelVendasPorProdutoComAcrescimoParameter param = new RelVendasPorProdutoComAcrescimoParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()))
            {
                Vendedor = selFuncionario
                    ,
                Operacao = selOperacao
                    ,
                Operador__Caixa = selOperadorCaixa
                    ,
                Motivo = (MotivoCancelamento)cbMotivoCancelamento.SelectedItemValue ?? new MotivoCancelamento()
            };
            param.isValid();

            new VendaProdutoRelatorioUIResult(param).Show();
        }

        private void callPromocoesScanntech()
        {
            RelPromocaoScanntechParameter param = new RelPromocaoScanntechParameter(selFilial, new DateRangeVr(txtDataIN.DisplayText.toDateTime(), txtDataFN.DisplayText.toDateTime()));
            param.isValid();
            new VendaProdutoRelatorioUIResult(param).Show();
        }

        /// <summary>
        /// Runs a second, report-specific permission check at print time, in addition to the screen
        /// check in initializeWindow. If it throws, the catch in btnImprimir_Click shows the
        /// message and no parameter is built.
        /// </summary>
        private void callVendasPlataforma()
        {
            BLL.PermissionValidatorBLL.valPermissao(Tela.RelatorioVendaPlataforma);
            VendaProdutoPorPlataformaRelatorioParameter param = new VendaProdutoPorPlataformaRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            param.isValid();
            new VendaProdutoRelatorioUIResult(param).Show();
        }

        /// <summary>
        /// Period comparison report. It uses the periodos list instead of the two date edits,
        /// although validForm still requires both edits to hold dates. The order is cast to the
        /// period report's own enum. If periodos is empty, no window opens and btnImprimir_Click
        /// then clears the status line.
        /// </summary>
        private void callVendasPorPeriodo()
        {
            VendaPorPeriodoRelatorioParameter param = new VendaPorPeriodoRelatorioParameter(selFilial, periodos)
            {
                Classificacao = new Entity.Collections.ClassificacaoCollection()
                {
                    Classe = selClasse
                        ,
                    Subclasse = selSubclasse
                        ,
                    Grupo = selGrupo
                        ,
                    Familia = selFamilia
                        ,
                    Marca = selMarca
                }
            };
            param.Ordem = (Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.VendaPorPeriodoRelatorioEnumerators.OrdemVendaPorPeriodoRelatorioEnumerators)cbOrdem.getIntValue(false);

            if (param.periodos.Any())
            {
                VendaProdutoRelatorioUIResult result = new VendaProdutoRelatorioUIResult(param);
                result.Show();
            }
        }

        /// <summary>
        /// Top N products report. getCbDiaForPrint runs first so listDias holds the chosen
        /// weekdays, and it throws when none are chosen. The parameter gets two ranges: the date
        /// edits, and the hour edits that fillHora resets to a full day. It also gets the N typed
        /// into txtTopNumero, the selected price table and listDias. The classification, operator,
        /// operations, supplier and product filters are then set, and the order is cast to
        /// OrdemTopProduto.
        /// </summary>
        private void callVendasTopProdutos()
        {
            getCbDiaForPrint();

            VendaTopProdutosRelatorioParameter param =
                new VendaTopProdutosRelatorioParameter(
                    selFilial,
                    new DateRangeVr(
                        this.txtDataIN.getDateTimeValue(),
                        this.txtDataFN.getDateTimeValue()
                        ),
                    new DateRangeVr(
                        this.txtHoraIN.getDateTimeValue(),
                        this.txtHoraFN.getDateTimeValue()
                        ),
                    this.txtTopNumero.getIntValue(),
                    (TabelaPreco)this.cbTabela.SelectedItem,
                    listDias
                    )
                {
                    Classificacao = new Entity.Collections.ClassificacaoCollection()
                    {
                        Classe = selClasse
                        ,
                        Subclasse = selSubclasse
                        ,
                        Grupo = selGrupo
                        ,
                        Familia = selFamilia
                        ,
                        Marca = selMarca
                    }
                    ,
                    OperadorCaixa = this.selOperadorCaixa
                    ,
                    Operacao = this.selOperacao
                    ,
                    Fornecedor = selFornecedor
                    ,
                    Produto = selProduto
                };

            param.OrdemRelatorioTopProduto = (Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter.VendaTopProdutosRelatorioParameter.OrdemTopProduto)this.cbOrdem.getIntValue(false);

            param.isValid();

            VendaProdutoRelatorioUIResult VendaTopProdutosRelatorio = new VendaProdutoRelatorioUIResult(param);
            VendaTopProdutosRelatorio.Show();
        }

        /// <summary>
        /// Sales by tax situation. It uses the classification collection, product and order, and
        /// isValidOnlyDate checks it.
        /// </summary>
        private void callVendasSituacaoTributaria()
        {
            VendaSituacaoTributariaRelatorioParameter param = new VendaSituacaoTributariaRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Classificacao = new Entity.Collections.ClassificacaoCollection()
                {
                    Classe = selClasse
                        ,
                    Subclasse = selSubclasse
                        ,
                    Grupo = selGrupo
                        ,
                    Familia = selFamilia
                        ,
                    Marca = selMarca
                }
                ,
                Produto = selProduto
                    ,
                Ordem = (RelVendaParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(false)
            };

            param.isValidOnlyDate();

            VendaProdutoRelatorioUIResult VendaSituacaoTributaria = new VendaProdutoRelatorioUIResult(param);
            VendaSituacaoTributaria.Show();
        }

        /// <summary>
        /// Consumption per table or tab. Besides filial and dates, only the seller filter is used,
        /// which is the one panel fillTipoRel makes visible for this type.
        /// </summary>
        private void callConsumoPorMesaComanda()
        {
            ConsumoPorMesaComandaRelatorioParameter param = new ConsumoPorMesaComandaRelatorioParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                Vendedor = selFuncionario
            };

            param.isValid();
            VendaProdutoRelatorioUIResult VendasProdutosMesaComanda = new VendaProdutoRelatorioUIResult(param);
            VendasProdutosMesaComanda.Show();
        }
        #endregion

        /// <summary>
        /// Closes the window without printing. Result windows opened earlier are separate windows
        /// created with Show.
        /// </summary>
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Keeps the visible panels in step with the selected report type.
        /// </summary>
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipoRel();
        }

        /// <summary>
        /// First collapses a common set of panels, resets cbOrdem to the default list and selects
        /// index 0. Then the branch for the current type shows what its call* method reads.
        /// lgrOperacao, llyOrdem, llyCaixa, llyOperadorCaixa, llyCliente, llgFilial and lliAtalho
        /// are not reset here. They keep whatever an earlier branch left unless the new branch sets
        /// them. Every branch calls fillFavorito with the stored favourite for its code, so the add
        /// and remove buttons match the type. A code with no branch leaves only the reset applied.
        /// </summary>
        private void fillTipoRel()
        {
            llyVendedor.Visibility = Visibility.Collapsed;
            llyData.Visibility = Visibility.Collapsed;
            lgHora.Visibility = Visibility.Collapsed;
            lliTopNumero.Visibility = Visibility.Collapsed;
            chkExibirEstoque.Visibility = Visibility.Collapsed;
            chkIncluiAdicionais.Visibility = Visibility.Collapsed;
            cbOrdem.ItemsSource = RelVendaProdutoParameter.getOrdemCombobox();
            llyAgrupar.Visibility = Visibility.Collapsed;
            layMotivo.Visibility = Visibility.Collapsed;
            llgPeriodo.Visibility = Visibility.Collapsed;
            btnInserirData.Visibility = Visibility.Collapsed;

            // Applied to the default list. Branches that swap ItemsSource below rely on the
            // combo's own handling of the new source.
            cbOrdem.SelectedIndex = 0;
            lgTabela.Visibility = Visibility.Collapsed;
            lgDiaSemana.Visibility = Visibility.Collapsed;
            tabSelecao.Visibility = Visibility.Collapsed;
            llgClasse.Visibility = Visibility.Collapsed;
            llgSubclasse.Visibility = Visibility.Collapsed;
            llgGrupo.Visibility = Visibility.Collapsed;
            llgFamilia.Visibility = Visibility.Collapsed;
            llgMarca.Visibility = Visibility.Collapsed;
            llgProduto.Visibility = Visibility.Collapsed;
            llgFornecedor.Visibility = Visibility.Collapsed;
            llcClassificacaoABC.Visibility = Visibility.Collapsed;
            llyPisCofins.Visibility = Visibility.Collapsed;

            // Receipt reports: the cash register and seller lookups are shown, with the full
            // date-type list. The favourite is read for whichever of the two receipt codes is
            // selected.
            if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorRecebimento.Codigo)
                || cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorRecebimentoAgrupado.Codigo))
            {
                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Visible;
                this.llyVendedor.Visibility = Visibility.Visible;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;

                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                llyData.Visibility = Visibility.Visible;

                fillFavorito(
                    FuncionarioRelatorioFavoritoBLL.get(
                        Login.get.copyUser.Ide,
                        cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorRecebimento.Codigo)
                        ? MenuReportItem.VendasPorRecebimento.Codigo
                        : MenuReportItem.VendasPorRecebimentoAgrupado.Codigo
                        )
                    );
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasTotalizadorDeVendas.Codigo))
            {
                lgrOperacao.Visibility = Visibility.Visible;
                llyData.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Visible;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Visible;
                this.llyCliente.Visibility = Visibility.Collapsed;
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                chkExibirEstoque.Visibility = Visibility.Visible;
                cbOrdem.ItemsSource = null;
                cbOrdem.fillFrom_TOTALIZADOR_VENDAS_ORDER_BY();
                chkIncluiAdicionais.Visibility = Visibility.Collapsed;
                habilitaTabSelecao();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasTotalizadorDeVendas.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.Vendas.Codigo))
            {
                lgrOperacao.Visibility = Visibility.Visible;
                llyData.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Visible;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Visible;
                this.llyCliente.Visibility = Visibility.Collapsed;
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                chkExibirEstoque.Visibility = Visibility.Visible;
                chkIncluiAdicionais.Visibility = Visibility.Visible;

                llgClasse.Visibility = Visibility.Visible;
                llgSubclasse.Visibility = Visibility.Visible;
                llgGrupo.Visibility = Visibility.Visible;
                llgFamilia.Visibility = Visibility.Visible;
                llgMarca.Visibility = Visibility.Visible;
                llgProduto.Visibility = Visibility.Visible;
                llyPisCofins.Visibility = Visibility.Visible;
                cbOrdem.ItemsSource = null;
                cbOrdem.ItemsSource = RelVendaProdutoParameter.getOrdemCombobox();
                habilitaTabSelecao();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.Vendas.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasMensaisComDesconto.Codigo) || cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoComDesconto.Codigo))
            {
                atualizaComboBoxTipoData();

                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Visible;
                this.llyOperadorCaixa.Visibility = Visibility.Visible;
                this.llyCliente.Visibility = Visibility.Collapsed;
                layMotivo.Visibility = Visibility.Visible;
                if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoComDesconto.Codigo) || cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoComAcrescimo.Codigo))
                    carregarListaMotivos(MotivoCancelamento.TIPO_CANCELAMENTO.DESCONTOS);
                else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasDiariasComDesconto.Codigo) || cbTipo.getIntValue(false).Equals(MenuReportItem.VendasMensaisComDesconto.Codigo))
                    carregarListaMotivos(MotivoCancelamento.TIPO_CANCELAMENTO.DESCONTOS_MENSAIS_E_DIARIOS);

                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue(false).Equals(MenuReportItem.VendasMensaisComDesconto.Codigo) ? MenuReportItem.VendasMensaisComDesconto.Codigo : MenuReportItem.VendasPorProdutoComDesconto.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoComAcrescimo.Codigo))
            {
                atualizaComboBoxTipoData();
                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Visible;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;

                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasPorProdutoComAcrescimo.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasDiariasComDesconto.Codigo))
            {
                atualizaComboBoxTipoData();
                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasDiariasComDesconto.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorPordutoDiario.Codigo))
            {
                atualizaComboBoxTipoData();
                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Visible;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasPorPordutoDiario.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoPorDiaDaSemana.Codigo))
            {
                atualizaComboBoxTipoData();
                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Visible;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                cbOrdem.ItemsSource = comboBoxOrdemCodigoNome;
                fillFavorito(
                    FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide,
                    cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorPordutoDiario.Codigo)
                    ? MenuReportItem.VendasPorPordutoDiario.Codigo
                    : MenuReportItem.VendasPorProdutoPorDiaDaSemana.Codigo)
                        );
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorProdutoCancelados.Codigo))
            {
                lgrOperacao.Visibility = Visibility.Visible;
                llyData.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Visible;
                this.llyOperadorCaixa.Visibility = Visibility.Visible;
                this.llyCliente.Visibility = Visibility.Collapsed;
                layMotivo.Visibility = Visibility.Visible;

                cbTipo_Data.fillFrom_TIPO_DATA();
                carregarListaMotivos(MotivoCancelamento.TIPO_CANCELAMENTO.EXCLUSAO_DE_ITENS);
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasPorProdutoCancelados.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasRomaneioDeCompras.Codigo))
            {
                atualizaComboBoxTipoData();
                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasRomaneioDeCompras.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasTicketMedio.Codigo))
            {
                atualizaComboBoxTipoData();

                lgrOperacao.Visibility = Visibility.Collapsed;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasTicketMedio.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasProdutosAbc.Codigo))
            {
                llyData.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                llgProduto.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Visible;
                llgFilial.Visibility = Visibility.Visible;
                lliAtalho.Visibility = Visibility.Visible;
                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Visible;
                cbOrdem.Items.Clear();
                cbOrdem.ItemsSource = comboBoxOrdemRelAbc;
                tabSelecao.Visibility = Visibility.Visible;
                llcClassificacaoABC.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasProdutosAbc.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorClassificacao.Codigo))
            {
                llyData.Visibility = Visibility.Collapsed;
                llyCaixa.Visibility = Visibility.Collapsed;
                llyOperadorCaixa.Visibility = Visibility.Collapsed;
                llyCliente.Visibility = Visibility.Collapsed;
                llyVendedor.Visibility = Visibility.Collapsed;
                llyOrdem.Visibility = Visibility.Collapsed;
                lgrOperacao.Visibility = Visibility.Collapsed;
                llgFilial.Visibility = Visibility.Visible;
                lliAtalho.Visibility = Visibility.Visible;
                llyAgrupar.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasPorClassificacao.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorFormaDePagamento.Codigo))
            {
                atualizaComboBoxTipoData();
                lgrOperacao.Visibility = Visibility.Collapsed;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasPorFormaDePagamento.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorDiaDaSemana.Codigo))
            {
                atualizaComboBoxTipoData();
                llyOrdem.Visibility = Visibility.Visible;
                lgrOperacao.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                cbOrdem.Items.Clear();
                cbOrdem.ItemsSource = comboBoxOrdemQtdeValor;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasPorDiaDaSemana.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorPlataforma.Codigo))
            {
                lgrOperacao.Visibility = Visibility.Collapsed;
                llyOrdem.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasPorPlataforma.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasPorPeriodos.Codigo))
            {
                cbOrdem.Items.Clear();
                cbOrdem.ItemsSource = null;
                cbOrdem.ItemsSource = VendaPorPeriodoRelatorioParameter.getOrdemComboboxOnlyQtdeAndValor();

                llyOrdem.Visibility = Visibility.Visible;
                lgrOperacao.Visibility = Visibility.Collapsed;
                llyCaixa.Visibility = Visibility.Collapsed;
                llgProduto.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                llgPeriodo.Visibility = Visibility.Visible;
                btnInserirData.Visibility = Visibility.Visible;
                habilitaTabSelecao(false, false);
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasPorPeriodos.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasTopProdutos.Codigo))
            {
                atualizaComboBoxTipoData();

                cbOrdem.ItemsSource = null;
                cbOrdem.ItemsSource = VendaTopProdutosRelatorioParameter.getOrdemComboboxOnlyQtdeAndValor();
                lgDiaSemana.Visibility = Visibility.Visible;
                this.lgHora.Visibility = Visibility.Visible;
                lgrOperacao.Visibility = Visibility.Collapsed;
                this.lgTabela.Visibility = Visibility.Visible;
                this.lliTopNumero.Visibility = Visibility.Visible;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyCliente.Visibility = Visibility.Collapsed;
                this.llyData.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyOrdem.Visibility = Visibility.Visible;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                fillHora();
                habilitaTabSelecao();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasTopProdutos.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.VendasSituacaoTributaria.Codigo))
            {
                atualizaComboBoxTipoData();
                llyData.Visibility = Visibility.Visible;
                cbOrdem.Visibility = Visibility.Visible;
                cbOrdem.ItemsSource = RelVendaProdutoParameter.getOrdemCombobox();
                this.llyOperadorCaixa.Visibility = Visibility.Collapsed;
                this.llyCaixa.Visibility = Visibility.Collapsed;
                lgrOperacao.Visibility = Visibility.Collapsed;
                this.llyData.Visibility = Visibility.Collapsed;
                habilitaTabSelecao(true, false);
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendasSituacaoTributaria.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.RelatorioVendaProdutoCombinado.Codigo))
            {
                lgrOperacao.Visibility = Visibility.Visible;
                llyData.Visibility = Visibility.Visible;
                cbOrdem.Visibility = Visibility.Visible;
                cbOrdem.ItemsSource = VendaProdutoCombinadoParameter.getOrdemCombobox();
                this.llyCaixa.Visibility = Visibility.Collapsed;
                this.llyVendedor.Visibility = Visibility.Collapsed;
                this.llyOperadorCaixa.Visibility = Visibility.Visible;
                this.llyCliente.Visibility = Visibility.Collapsed;

                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();

                llgClasse.Visibility = Visibility.Visible;
                llgSubclasse.Visibility = Visibility.Visible;
                llgGrupo.Visibility = Visibility.Visible;
                llgFamilia.Visibility = Visibility.Visible;
                llgMarca.Visibility = Visibility.Visible;

                habilitaTabSelecao(false, false);

                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.RelatorioVendaProdutoCombinado.Codigo));
            }
            else if (cbTipo.getIntValue(false).Equals(MenuReportItem.ConsumoPorMesaComanda.Codigo))
            {
                this.lgrOperacao.Visibility =
                this.llyOperadorCaixa.Visibility =
                llyOrdem.Visibility = Visibility.Collapsed;

                llyVendedor.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ConsumoPorMesaComanda.Codigo));
            }
        }

        /// <summary>
        /// Shows the selection tab with all five classification groups. The product and supplier
        /// lookups depend on the two flags, which default to true. For example, (false, false)
        /// leaves only the classification groups.
        /// </summary>
        private void habilitaTabSelecao(bool habilitaProduto = true, bool habilitaFornecedor = true)
        {
            tabSelecao.Visibility = Visibility.Visible;
            llgClasse.Visibility = Visibility.Visible;
            llgSubclasse.Visibility = Visibility.Visible;
            llgGrupo.Visibility = Visibility.Visible;
            llgFamilia.Visibility = Visibility.Visible;
            llgMarca.Visibility = Visibility.Visible;
            llgProduto.Visibility = (habilitaProduto ? Visibility.Visible : Visibility.Collapsed);
            llgFornecedor.Visibility = (habilitaFornecedor ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Loads the price tables offered to the top products report. The cbTabela selection is
        /// cast to TabelaPreco when printing.
        /// </summary>
        private void fillCbTabela()
        {
            cbTabela.ItemsSource = TabelaPrecoBLL.listAll(false, false, true, true);
            cbTabela.RefreshData();
        }

        private void carregarListaMotivos(MotivoCancelamento.TIPO_CANCELAMENTO tipoMotivos = Entity.MotivoCancelamento.TIPO_CANCELAMENTO.TODOS)
        {
            List<MotivoCancelamento> motivos = new List<MotivoCancelamento>(){
                new MotivoCancelamento()
            };
            motivos.AddRange(MotivoCancelamentoBLL.listByTipo(tipoMotivos.toInt()));
            cbMotivoCancelamento.ItemsSource = motivos;
            cbMotivoCancelamento.RefreshData();
        }

        /// <summary>
        /// Builds two lists from the business layer. operacoesSaida holds full Operacao objects of
        /// the SAIDA type. cbOperacao gets its own combo items from a separate call. fillOperacao
        /// joins them by Codigo, so only operations present in both reach a report.
        /// </summary>
        private void fillOperacoes()
        {
            operacoesSaida = OperacaoBLL.list(string.Empty
                                                , new List<string>() { Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString() }
                                                , string.Empty
                                                , string.Empty
                                                , 0
                                                , 0
                                                , false
                                                , null
                                                , false);
            cbOperacao.ItemsSource = OperacaoBLL.listAllOperacaoSaidaForComboBoxItem();
        }

        #region METODOS SEARCH E FILL CAMPOS
        /// <summary>
        /// Opens the filial search as a modal dialog prefilled with the typed text. After it
        /// closes, its selection replaces selFilial and fillFilial refreshes the display. The using
        /// block disposes the dialog afterwards.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search child = new FilialUI_Search(start_filtro))
            {
                child.ShowDialog();
                selFilial = child.filialSelected;
                fillFilial();
            }
        }

        /// <summary>
        /// Down arrow opens the search with whatever is typed. The caixa, vendedor, classe,
        /// subclasse, grupo, família, operador, marca, cliente, fornecedor and produto fields
        /// follow the same pattern.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callFilialSearch(txtFilial.DisplayText);
            }
        }

        /// <summary>
        /// On leaving the field, a typed code is loaded through FilialBLL.get, and an empty field
        /// resets selFilial to an empty Filial. fillFilial then rewrites the text so it matches
        /// what was loaded.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtFilial.DisplayText.isNotEmpty()) selFilial = FilialBLL.@get(txtFilial.getIntValue(), false);
            else selFilial = new Filial();
            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.DisplayText);
        }

        /// <summary>
        /// Shows the code and name. A zero code is displayed as an empty field rather than "0".
        /// </summary>
        private void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.ToString();
            lblFilial__Nome.Label = selFilial.Nome;
            if (selFilial.Codigo.isZero()) txtFilial.EditValue = string.Empty;
        }

        /// <summary>
        /// Used by report types that offer no date-type choice. It hides the panel, sets the date
        /// type to "Data" and forces the date-only mask, so these reports read whole dates.
        /// </summary>
        private void atualizaComboBoxTipoData()
        {
            llyData.Visibility = Visibility.Collapsed;
            cbTipo_Data.EditValue = "Data";
            changeMaskData(true);
        }

        /// <summary>
        /// With setDefault true, both edits get the date-only mask whatever the date type is.
        /// Otherwise the mask follows cbTipo_Data. Data keeps date only. Data_Lancamento and
        /// Data_Cancelamento add hours and stretch the range to whole days: the start becomes that
        /// day at 00:00:00 and the end becomes the end of its day. A year of 1900 is treated as no
        /// date and not written back. Other date types leave the masks unchanged.
        /// </summary>
        private void changeMaskData(bool setDefault = false)
        {
            if (setDefault)
            {
                txtDataIN.Mask = "dd/MM/yyyy";
                txtDataFN.Mask = "dd/MM/yyyy";
            }
            else
            {
                Util.Enumerators.TipoData dataEnum = (Util.Enumerators.TipoData)cbTipo_Data.getIntValue(false);
                switch (dataEnum)
                {
                    case Util.Enumerators.TipoData.Data:
                        txtDataIN.Mask = "dd/MM/yyyy";
                        txtDataFN.Mask = "dd/MM/yyyy";
                        break;
                    case Util.Enumerators.TipoData.Data_Lancamento:
                    case Util.Enumerators.TipoData.Data_Cancelamento:
                        txtDataIN.Mask = "dd/MM/yyyy HH:mm:ss";
                        txtDataFN.Mask = "dd/MM/yyyy HH:mm:ss";

                        DateTime dtIN = txtDataIN.getStartOfDay();
                        DateTime dtFN = txtDataFN.getEndOfDay();
                        if (!dtIN.Year.Equals(1900))
                            txtDataIN.EditValue = dtIN;
                        if (!dtFN.Year.Equals(1900))
                            txtDataFN.EditValue = dtFN;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reapplies the mask, and stretches the range to whole days, whenever the date type
        /// changes.
        /// </summary>
        private void cbTipo_Data_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            changeMaskData();
        }

        /// <summary>
        /// Sets the hour range to cover the default date from its start to its end of day, so by
        /// default the top products report spans every hour.
        /// </summary>
        private void fillHora()
        {
            this.txtHoraIN.DateTime = Tool.getDefaultDateTime();
            this.txtHoraFN.DateTime = Tool.getDefaultDateTime().endOfDay();
        }

        #region CAIXA
        /// <summary>
        /// Modal cash register search. Its selected object replaces selCaixa, and fillCaixa
        /// refreshes the field.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search child = new CaixaUI_Search(start_filtro))
            {
                child.ShowDialog();
                selCaixa = child.selectedObject;
                fillCaixa();
            }
        }

        private void txtCaixa_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchCaixa(txtCaixa.DisplayText);
            }
        }

        /// <summary>
        /// Clears the status first, then loads the typed code through CaixaBLL.get or resets to an
        /// empty Caixa.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (txtCaixa.DisplayText.isNotEmpty()) selCaixa = CaixaBLL.get(txtCaixa.getIntValue());
            else selCaixa = new Caixa();
            fillCaixa();
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.DisplayText);
        }

        /// <summary>
        /// Same display rule as fillFilial: a zero code shows as an empty field.
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.EditValue = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            if (selCaixa.Codigo.isZero()) txtCaixa.EditValue = string.Empty;
        }
        #endregion

        #region VENDEDOR
        /// <summary>
        /// Shows the seller's code and name, with a zero code shown as empty.
        /// </summary>
        private void fillVendedor()
        {
            txtVendedor.EditValue = selFuncionario.Codigo.ToString();
            lblVendedor__Nome.Label = selFuncionario.Nome;
            if (selFuncionario.Codigo.isZero()) txtVendedor.EditValue = string.Empty;
        }
        /// <summary>
        /// Seller search. The chosen employee replaces selFuncionario, which the seller-filtered
        /// reports read.
        /// </summary>
        private void callSearchVendedor(string start_filtro)
        {
            using (FuncionarioUI_Search child = new FuncionarioUI_Search(start_filtro))
            {
                child.ShowDialog();
                selFuncionario = child.selectedObject;
                fillVendedor();
            }
        }
        private void txtVendedor_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchVendedor(txtVendedor.DisplayText);
        }

        /// <summary>
        /// A typed code is loaded through FuncionarioBLL.get, and an empty field resets to an empty
        /// Funcionario. Unlike the filial and caixa handlers, this one leaves the status text
        /// alone.
        /// </summary>
        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtVendedor.DisplayText.isNotEmpty()) selFuncionario = FuncionarioBLL.@get(txtVendedor.getIntValue());
            else selFuncionario = new Funcionario();
            fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            callSearchVendedor(txtVendedor.DisplayText);
        }
        #endregion

        #region CLASSE
        /// <summary>
        /// Classification lookups update their text and label directly instead of going through a
        /// fill method. The chosen code is written as text as it is.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            using (ClasseSearchUI child = new ClasseSearchUI(start_filtro))
            {
                child.ShowDialog();
                selClasse = child.selectedObject;
                txtClasse.EditValue = selClasse.Codigo.ToString();
                lblClasse__Nome.Label = selClasse.Nome;
            }
        }

        private void txtClasse_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchClasse(txtClasse.DisplayText);
            }
        }

        /// <summary>
        /// Only the name label is refreshed from the loaded class. The text keeps what the user
        /// typed.
        /// </summary>
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtClasse.DisplayText.isNotEmpty())
            {
                selClasse = ClasseBLL.get(txtClasse.getIntValue());
                lblClasse__Nome.Label = selClasse.Nome;
            }
            else
            {
                selClasse = new Classe();
                lblClasse__Nome.Label = string.Empty;
            }
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(txtClasse.DisplayText);
        }
        #endregion

        #region SUB CLASSE
        /// <summary>
        /// Same pattern as the class lookup, for subclasses.
        /// </summary>
        private void callSearchSubclasse(string start_filtro)
        {
            using (SubclasseSearchUI child = new SubclasseSearchUI(start_filtro))
            {
                child.ShowDialog();
                selSubclasse = child.selectedObject;
                txtSubclasse.EditValue = selSubclasse.Codigo.ToString();
                lblSubclasse__Nome.Label = selSubclasse.Nome;
            }
        }

        private void txtSubclasse_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchSubclasse(txtSubclasse.DisplayText);
            }
        }

        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchSubclasse(txtSubclasse.DisplayText);
        }

        /// <summary>
        /// Loads the typed subclass code or resets to an empty Subclasse, and updates only the
        /// label.
        /// </summary>
        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtSubclasse.DisplayText.isNotEmpty())
            {
                selSubclasse = SubclasseBLL.get(txtSubclasse.getIntValue());
                lblSubclasse__Nome.Label = selSubclasse.Nome;
            }
            else
            {
                selSubclasse = new Subclasse();
                lblSubclasse__Nome.Label = string.Empty;
            }
        }
        #endregion

        #region GRUPO
        /// <summary>
        /// Same pattern as the class lookup, for groups.
        /// </summary>
        private void callSearchGrupo(string start_filtro)
        {
            using (GrupoSearchUI child = new GrupoSearchUI(start_filtro))
            {
                child.ShowDialog();
                selGrupo = child.selectedObject;
                txtGrupo.EditValue = selGrupo.Codigo.ToString();
                lblGrupo__Nome.Label = selGrupo.Nome;
            }
        }

        private void txtGrupo_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchGrupo(txtGrupo.DisplayText);
            }
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(txtGrupo.DisplayText);
        }

        /// <summary>
        /// Loads the typed group code or resets to an empty Grupo, and updates only the label.
        /// </summary>
        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtGrupo.DisplayText.isNotEmpty())
            {
                selGrupo = GrupoBLL.get(txtGrupo.getIntValue());
                lblGrupo__Nome.Label = selGrupo.Nome;
            }
            else
            {
                selGrupo = new Grupo();
                lblGrupo__Nome.Label = string.Empty;
            }
        }
        #endregion

        #region FAMILIA
        /// <summary>
        /// Loads the typed family code or resets to an empty Familia, and updates only the label.
        /// </summary>
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtFamilia.DisplayText.isNotEmpty())
            {
                selFamilia = FamiliaBLL.get(txtFamilia.getIntValue());
                lblFamilia__Nome.Label = selFamilia.Nome;
            }
            else
            {
                selFamilia = new Familia();
                lblFamilia__Nome.Label = string.Empty;
            }
        }

        /// <summary>
        /// Same pattern as the class lookup, for families.
        /// </summary>
        private void callSearchFamilia(string start_filtro)
        {
            using (FamiliaSearchUI child = new FamiliaSearchUI(start_filtro))
            {
                child.ShowDialog();
                selFamilia = child.selectedObject;
                txtFamilia.EditValue = selFamilia.Codigo.ToString();
                lblFamilia__Nome.Label = selFamilia.Nome;
            }
        }

        private void txtFamilia_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchFamilia(txtFamilia.DisplayText);
            }
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchFamilia(txtFamilia.DisplayText);
        }
        #endregion

        #region OPERADOR DO CAIXA
        /// <summary>
        /// Shows the cash operator's code and name, with a zero code shown as empty.
        /// </summary>
        private void fillOperador()
        {
            txtOperadorCaixa.EditValue = selOperadorCaixa.Codigo.ToString();
            lblOperadorCaixa__Nome.Label = selOperadorCaixa.Nome;
            if (selOperadorCaixa.Codigo.isZero()) txtOperadorCaixa.EditValue = string.Empty;
        }
        /// <summary>
        /// Uses the same employee search as the seller lookup, but stores the result in
        /// selOperadorCaixa, which several reports pass as OperadorCaixa or Operador__Caixa.
        /// </summary>
        private void callSearchOperador(string start_filtro)
        {
            using (FuncionarioUI_Search child = new FuncionarioUI_Search(start_filtro))
            {
                child.ShowDialog();
                selOperadorCaixa = child.selectedObject;
                fillOperador();
            }
        }
        private void txtOperadorCaixa_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchOperador(txtOperadorCaixa.DisplayText);
        }
        /// <summary>
        /// Loads the typed operator code through FuncionarioBLL.get or resets to an empty
        /// Funcionario.
        /// </summary>
        private void txtOperadorCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtOperadorCaixa.DisplayText.isNotEmpty()) selOperadorCaixa = FuncionarioBLL.@get(txtOperadorCaixa.getIntValue());
            else selOperadorCaixa = new Funcionario();
            fillOperador();
        }

        private void searchOperadorCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperador(txtOperadorCaixa.DisplayText);
        }
        #endregion

        #region MARCA
        /// <summary>
        /// Brand search. The selection comes from marcaSelected instead of selectedObject.
        /// </summary>
        private void callSearchMarca(string start_filtro)
        {
            using (MarcaUISearch child = new MarcaUISearch(start_filtro))
            {
                child.ShowDialog();
                selMarca = child.marcaSelected;
                fillMarca();
            }
        }

        private void txtMarca_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchMarca(txtMarca.DisplayText);
            }
        }

        /// <summary>
        /// Loads the typed brand code or resets to an empty Marca.
        /// </summary>
        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtMarca.DisplayText.isNotEmpty()) selMarca = MarcaBLL.get(txtMarca.getIntValue());
            else selMarca = new Marca();
            fillMarca();
        }

        /// <summary>
        /// Does the zero-code check in one step: a zero code gives an empty field, and any other
        /// code gives its text.
        /// </summary>
        private void fillMarca()
        {
            txtMarca.EditValue = selMarca.Codigo.isZero() ? string.Empty : selMarca.Codigo.ToString();
            lblMarca__Nome.Label = selMarca.Nome;
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            callSearchMarca(txtMarca.DisplayText);
        }
        #endregion
        #region OPERAÇÃO
        /// <summary>
        /// Keeps the Operacao objects whose Codigo is among the codes checked in cbOperacao. For
        /// example, with checked codes 5 and 9 and operacoesSaida holding 5, 7 and 9, selOperacao
        /// becomes the operations 5 and 9. With nothing checked, it is an empty list.
        /// </summary>
        private void fillOperacao()
        {
            selOperacao = operacoesSaida.Where(i => cbOperacao.getSelectedFromListInt(false).Contains(i.Codigo)).ToList();
        }
        #endregion

        #region CLIENTE
        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callClienteSearch(txtCliente.DisplayText);
        }

        private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callClienteSearch(txtCliente.DisplayText);
            }
        }
        /// <summary>
        /// A typed client code is read as a long and loaded through Cli_ForBLL.get. An empty field
        /// resets selCliente to an empty Cli_For.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCliente.DisplayText.isNotEmpty()) selCliente = Cli_ForBLL.get(txtCliente.getLongValue());
            else selCliente = new Cli_For();
            fillCliente();
        }

        /// <summary>
        /// Client search covering both clients and suppliers, using the outgoing-documents search
        /// setup. Owner is set to this window so the dialog is tied to it.
        /// </summary>
        private void callClienteSearch(string start_filtro)
        {
            using (Cliente_SearchUI child = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE_FORNECEDOR, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, null, true))
            {
                child.Owner = this;
                child.ShowDialog();
                selCliente = child.selectedObject;
                fillCliente();
            }
        }

        /// <summary>
        /// Shows the client code and name, with a zero code shown as empty.
        /// </summary>
        private void fillCliente()
        {
            txtCliente.EditValue = selCliente.Codigo.ToString();
            lblCliente.Label = selCliente.Nome;
            if (selCliente.Codigo.isZero()) txtCliente.EditValue = string.Empty;
        }
        #endregion

        #region FORNECEDOR
        /// <summary>
        /// Shows the supplier code, empty when zero, and its name.
        /// </summary>
        private void fillFornecedor(bool search = false)
        {
            txtFornecedor.EditValue = selFornecedor.Codigo.isZero() ? string.Empty : selFornecedor.Codigo.ToString();
            lblFornecedor__Nome.Label = selFornecedor.Nome;
        }
        /// <summary>
        /// Supplier-only search using the OUTROS search setup. The selection replaces
        /// selFornecedor, which the totalizer, main sales and top products reports pass on.
        /// </summary>
        private void callSearchFornecedor(string start_filtro)
        {
            using (Cliente_SearchUI child = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS))
            {
                child.ShowDialog();
                selFornecedor = child.selectedObject;
                fillFornecedor(true);
            }
        }

        private void searchFornecedor_Click(object sender, RoutedEventArgs e)
        {
            callSearchFornecedor(txtFornecedor.DisplayText);
        }

        /// <summary>
        /// A typed supplier code is read as a long, loaded through Cli_ForBLL.get, or reset to an
        /// empty Cli_For.
        /// </summary>
        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtFornecedor.DisplayText.isNotEmpty()) selFornecedor = Cli_ForBLL.get(txtFornecedor.getLongValue());
            else selFornecedor = new Cli_For();
            fillFornecedor();
        }

        private void txtFornecedor_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchFornecedor(txtFornecedor.DisplayText);
            }
        }
        #endregion



        /// <summary>
        /// Product search using the shared superBuscaProdutoParameter. The code shown is the
        /// product's code for the default filial, and fillProduto then applies the same rule again.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            using (ProdutoSearchUI child = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter))
            {
                child.ShowDialog();
                selProduto = child.selectedObject;
                txtProduto.EditValue = selProduto.getCodigo_PadraoFilial.ToString();
                fillProduto();
            }
        }

        private void txtProduto_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchProduto(txtProduto.DisplayText);
            }
        }

        /// <summary>
        /// The typed text is looked up as a product code through getAllCodigoForMovimento. An empty
        /// field resets to an empty Produto.
        /// </summary>
        private void txtProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            selProduto = (txtProduto.DisplayText.isEmpty()
                ? new Produto()
                : BLL.ProdutoBLL.getAllCodigoForMovimento(txtProduto.DisplayText));
            fillProduto();
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            callSearchProduto(txtProduto.DisplayText);
        }

        /// <summary>
        /// Product codes are text here, so emptiness is tested with isEmpty rather than isZero. The
        /// label uses getNome.
        /// </summary>
        private void fillProduto()
        {
            txtProduto.EditValue = (selProduto.Codigo.isEmpty()
                ? string.Empty
                : selProduto.getCodigo_PadraoFilial);
            lblProduto__Nome.Label = selProduto.getNome;
        }

        /// <summary>
        /// On every key release in the class A field, both typed percentages are copied into their
        /// labels, so the labels show the current A and B values.
        /// </summary>
        private void txtClasseA_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            lblClasseA.Content = txtClasseA.DisplayText;
            lblClasseB.Content = txtClasseB.DisplayText;
        }

        #endregion

        #region FAVORITO

        /// <summary>
        /// A favourite with an empty Ide means none is stored, so the add button shows. Any Ide
        /// shows the remove button. Exactly one of the two buttons is visible after each call.
        /// </summary>
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            this.btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            this.btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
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
        /// Builds a favourite for the logged-in user and the selected report code and saves it. The
        /// same object is then passed to fillFavorito, so the buttons reflect whatever Ide it holds
        /// after save. Errors go to the status bar instead of propagating.
        /// </summary>
        private void salvaFavorito()
        {
            try
            {
                FuncionarioRelatorioFavorito relatorioFavorito = new FuncionarioRelatorioFavorito();
                relatorioFavorito.Funcionario__Ide = Login.get.copyUser.Ide;
                relatorioFavorito.RelatorioId = cbTipo.getIntValue(false);

                FuncionarioRelatorioFavoritoBLL.save(relatorioFavorito);
                fillFavorito(relatorioFavorito);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reloads the stored favourite for the user and report code, deletes it by Ide, and shows
        /// an empty favourite so the add button returns. Errors go to the status bar.
        /// </summary>
        private void removeFavorito()
        {
            try
            {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue(false));

                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);

                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region PERIODOS PARA COMPARAR
        /// <summary>
        /// validarPeriodo checks the new range against the ones already listed before it is added.
        /// If it throws, the list is unchanged and the caller shows the message. After adding, the
        /// grid is refreshed and the start date is selected, ready for the next range.
        /// </summary>
        private void inserirPeriodo(DateRangeVr periodo)
        {
            bStatus.Content = string.Empty;
            VendaPorPeriodoRelatorioBLL.validarPeriodo(periodo, periodos);

            periodos.Add(periodo);

            fillGridPeriodos();

            txtDataIN.focusAndSelectAll();
        }

        /// <summary>
        /// Takes the range currently in the two date edits.
        /// </summary>
        private void btnInserirData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                inserirPeriodo(new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Needs a focused row. The start and end dates are read back from the selected grid item
        /// as text and parsed. The first range in periodos with equal start and end is removed, so
        /// if two identical ranges exist, one press removes one of them. If no range matches,
        /// FirstOrDefault gives null and List.Remove leaves the list unchanged. An empty list
        /// throws a message instead.
        /// </summary>
        private void deletarPeriodo()
        {
            if (periodos.Any())
            {
                if (tablePeriodos.FocusedRowHandle.isLessThanZero()) throw new ExceptionFP("Selecione um registro.");
                gridPeriodos.validSelectedRow();

                DateTime dataInicial = this.gridPeriodos.getStringValueFromSelectedItem(colDataInicial.FieldName).toDateTime();
                DateTime dataFinal = this.gridPeriodos.getStringValueFromSelectedItem(colDataFinal.FieldName).toDateTime();

                var periodoRemover = periodos.FirstOrDefault(i => i.StartDate.Equals(dataInicial) && i.EndDate.Equals(dataFinal));
                periodos.Remove(periodoRemover);

                fillGridPeriodos();
                bStatus.Content = string.Empty;
            }
            else throw new ExceptionFP("Nenhum item encontrado para remover.");
        }

        /// <summary>
        /// Delete removes the selected period. Any message from deletarPeriodo is shown in the
        /// status bar.
        /// </summary>
        private void gridPeriodos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete)) deletarPeriodo();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The grid keeps the same list object, so RefreshData is what makes in-place additions and
        /// removals appear.
        /// </summary>
        private void fillGridPeriodos()
        {
            gridPeriodos.ItemsSource = periodos;
            gridPeriodos.RefreshData();
        }
        #endregion

        #region CBDIA
        /// <summary>
        /// Clears and reloads the weekday choices. Errors go to the status bar so construction of
        /// the window continues.
        /// </summary>
        private void fillCbDia()
        {
            try
            {
                cbDia.Items.Clear();
                cbDia.fillFromDiasSemanaSql();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Runs only when printing top products. With no weekday chosen it throws a plain
        /// Exception, which btnImprimir_Click shows. Otherwise listDias is replaced by the chosen
        /// weekday values.
        /// </summary>
        private void getCbDiaForPrint()
        {
            if (cbDia.EditValue == null)
                throw new Exception("Dia da semana não informado");

            listDias = cbDia.getIntValues(false, false);
        }
        #endregion
    }
}
