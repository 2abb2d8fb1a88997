/*
 * Product edit window logic: saving copies every form control into the shared product `obj`,
 * checks for promotion conflicts, persists the product with a single ProdutoBLL call, then updates
 * the form to show the saved state. A helper stores the fuel origin as JSON in the same `obj` just
 * before the unit and weight fields are read. The quick-create handlers open modal subclass, group
 * and family forms and adopt what they saved into the matching `sel*` field and its display
 * controls. The key handler maps function keys and Alt combinations to actions, including saving
 * with or without closing. State shared across these methods includes `obj`, the `sel*`
 * selections, `config`, `closeOnDialog` and the status bar `bStatus`.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using Entity;
using MibeVio.Estoque.FamiliaUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.SubclasseUIs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque
{
    public partial class ProdutoUI : DXRibbonWindow
    {
        /// <summary>
        /// Steps run in a fixed order: move focus, validate, check promotion conflicts, copy the
        /// controls into obj, check variants, save, then refresh the form. With closeWindow true
        /// (F2) the window closes after saving; with false (F3) it stays open for more edits. Any
        /// exception, from validation or from the save, ends up as text in the status bar and is
        /// not rethrown.
        /// </summary>
        private void saveFormTransaction(bool closeWindow = true)
        {
            try
            {
                // UIElement.Focus returns false when focus cannot move to the save button; that
                // case throws, and the catch shows the invalid-record message before any control
                // value is read.
                if (!biSalvar.Focus())
                    throw new ExceptionFP("Registro inválido");

                // Validation runs before any assignment, so if it throws, obj keeps the values it
                // had before this save attempt.
                validForm();

                // The conflict check looks at obj's promotions, campanhaProduto and the selected
                // class id. The question dialog appears only when a conflict is found, because &&
                // short-circuits. Answering No abandons the save and shows a warning; answering
                // Yes continues with the normal save.
                if (CampanhaPromocionalBLL.verificaConflitoDePromocaoProdutoComCampanhaClasse(obj, campanhaProduto, selClasse.Ide) && DXMessageBox.Show("A classe desse produto possui promoções que não batem com as promoções ativas. Deseja prosseguir e excluir as promoções atuais?", string.Empty, MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                {
                    bStatus.Content = "ATENÇÃO: Produto NÃO foi salvo!!!";
                    return;
                }

                bStatus.Content = "Aguarde salvando...";
                // Invoking an empty delegate at Background priority blocks until the
                // higher-priority queued work, including rendering, has run. This lets "Aguarde
                // salvando..." appear on screen before the synchronous save starts.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
                obj.Ide = txtIde.getGuidValue();
                // When config blocks manual codes and the field is empty, the next code comes from
                // ProdutoBLL.nextCodigo. In every other case the typed text is kept as it is.
                obj.Codigo = (config.BloquearCodProduto && txtCodigo.Text.isEmpty()) ? ProdutoBLL.nextCodigo().ToString() : txtCodigo.Text;
                obj.Nome = txtNome.Text;
                obj.NomeApelido = txtNomeApelido.Text;
                obj.NomeNF = txtNomeNF.Text;
                obj.Tipo = cbTipo.getStringValue();
                obj.objClasse = selClasse;
                obj.objSubclasse = selSubclasse;
                obj.objGrupo = selGrupo;
                obj.objFamilia = selFamilia;
                obj.ClasseImposto = selClasseImposto;
                obj.CESTobj = selCEST;
                obj.objMarca = marca;
                obj.Area_Impressao = selArea_Impressao;
                obj.NCM = txtNCM.Text;
                obj.ExibirObsVenda = chkAlertaNoItem.IsChecked.Value;
                obj.Obs = txtObs.Text;
                obj.Codigo_Fabricante1 = txtCodigo_Fabricante1.Text;
                obj.Codigo_Fabricante2 = txtCodigo_Fabricante2.Text;
                obj.Codigo_EAN = txtCodigo_EAN.Text;
                obj.Controlar_Estoque = chkControla_Estoque.IsChecked.Value;
                obj.Fracionado = chkFracionado.IsChecked.Value;
                // The quantity decimal places apply only to fractional products; non-fractional
                // ones always store 0, whatever the text box holds.
                obj.Qtde_Decimal = obj.Fracionado ? txtQtdDecimais.getIntValue() : 0;
                obj.Inativo = chkInativo.IsChecked.Value;
                obj.Bloqueado = chkBloqueado.IsChecked.Value;
                obj.BloqueadoParaVenda = chkBloqueadoParaVenda.IsChecked.Value;
                obj.Complemento = chkComplemento.IsChecked.Value;
                obj.Insumo = chkInsumo.IsChecked.Value;
                obj.Desagregado = chkDesagregado.IsChecked.Value;
                obj.ExigeSenha = chkExigeSenha.IsChecked.Value;
                obj.Fabricado = chkFabricado.IsChecked.Value;
                obj.Desagregado = chkDesagregado.IsChecked.Value;
                obj.Adicional = chkAdicional.IsChecked.Value;
                obj.Adicional_Max = txtMaxAdicionais.getIntValue();
                obj.Combinado = chkCombinado.IsChecked.Value;
                obj.Combinado_Qtde_Maxima = txtMaxCombinacoes.getIntValue();
                obj.Combinado_Classificacao = selCombinado_Classificacao;
                obj.SincronizaWeb = chkSincronizaWeb.IsChecked.Value;
                obj.SincronizarNuvemShop = chkSincronizarNuvemShop.IsChecked.Value;
                obj.Variavel = chkVariavel.IsChecked.Value;
                // IdMercos is parsed from the editor's display text with toInt, unlike the
                // neighbouring integer fields, which use getIntValue.
                obj.IdMercos = txtIdMercos.DisplayText.toInt();
                obj.TempoPreparo = txtTempoPreparo.getIntValue();
                obj.Venda_Por_Preco = chkVendaPreco.IsChecked.Value;
                obj.Compra_Por_Preco = chkCompraPreco.IsChecked.Value;
                obj.Produto_Couvert = chkProdutoCouvert.IsChecked.Value;
                obj.SincronizarIfood = cbSincronizarIfood.getIntValue(false);
                obj.Comissao_Perc = txtComissao_Perc.getDecimalValue();
                obj.Comissao_Valor = txtComissao_Valor.getDecimalValue();
                obj.ComissaoPercVendedor2 = txtComissaoPercVendedor2.getDecimalValue();
                obj.ComissaoValorVendedor2 = txtComissaoValorVendedor2.getDecimalValue();
                obj.Exportar_Balanca = chkExportarBalanca.IsChecked.Value;
                obj.ImprimeDataEmbalagem = chkImprimirDataEmbalagem.IsChecked.Value;
                obj.ConfirmarPeso = chkConfirmarPeso.IsChecked.Value;
                obj.PermiteAlterarImposto = chkAlterarImpostos.IsChecked.Value;
                // Balança 
                obj.Departamento = txtDepartamento.getIntValue();
                obj.Localizacao = txtLocalizacao.Text;
                // GLP
                obj.Produto_Especifico = cbProdEspecifico.getIntValue(false);
                obj.CProdANP = txtCodAnp.Text;
                obj.Desc_ANP = txtDesc_ANP.getStringValue();
                obj.pGLP = txtGLP.getDecimalValue();
                obj.pGNn = txtGNn.getDecimalValue();
                obj.pGNi = txtGNi.getDecimalValue();
                obj.vPart = txtValor_Partida.getDecimalValue();
                obj.UFCons = cbUF.getStringValue();
                obj.Indicador_Escala = cbIndicador_Escala.getStringValue();
                obj.CNPJ_Fabricante = txtCNPJ_Fabricante.DisplayText;
                obj.Beneficio_UF = txtCodigo_Beneficio_UF.DisplayText;
                obj.ExTipi = txtExTipi.getStringValue();
                obj.PercentualBiodiesel = txtPercentualBiodiesel.getDecimalValue();

                // The helper reads only its two combo boxes and writes only obj.OrigemCombustivel,
                // so its position among these assignments does not affect the result.
                setOrigemCombustivel();

                obj.Unidade = selUnidade;
                // Both weights are parsed from display text through App.getDecimalTextBox, not
                // through getDecimalValue like the other decimal editors.
                obj.Peso_Liquido = App.getDecimalTextBox(txtPeso_Liquido.DisplayText);
                obj.Peso_Bruto = App.getDecimalTextBox(txtPeso_Bruto.DisplayText);

                obj.Comprimento = txtComprimento.getDecimalValue();
                obj.Largura = txtLargura.getDecimalValue();
                obj.Altura = txtAltura.getDecimalValue();

                obj.PreCadastro = chkPreCadastro.IsChecked.Value;
                obj.NaoGeraCashback = chkNaoGeraCashback.IsChecked.Value;
                obj.Origem_Mercadoria = cbOrigem.getIntValue(false);
                obj.TipoMercadoria = cbTipoMercadoria.getIntValue(false);

                obj.Desconto_Maximo_Perc = txtDesconto_Maximo_Perc.getDecimalValue();
                // Medicamentos
                obj.MedAbc = txtMedAbc.Text;
                obj.MedNegPos = txtMedReg.Text;
                obj.MedPrincipioAtivo = txtMedPrincipioAtivo.Text;
                obj.MedCodigoAnvisa = txtMedCodigoAnvisa.Text;
                obj.MedPrecoMaximoConsumidor = txtMedPMC.getDecimalValue();
                obj.MotivoIsencaoAnvisa = txtMotivoIsencaoAnvisa.getStringEditValue();
                obj.xPed = txtxPed.Text;
                obj.nItemPed = txtnItemPed.Text;
                obj.NatRecPisCofins = txtNatRecPisCofins.DisplayText;

                //Serviço
                obj.CodigoServico = txtCodigoServico.DisplayText;
                obj.IssCodTributacao = txtCodTributacaoServico.DisplayText;
                obj.IssCnae = txtCnaeServico.DisplayText;
                obj.NomeServico = txtNomeServico.DisplayText;
                obj.AnexoSimplesNacional = cbAnexoSimplesNacional.getIntValue(false);
                obj.CodigoNbs = txtCodNbsServico.getStringValue();

                obj.UtilizaKit = chkKit.IsChecked.Value;
                obj.PermiteAlterarKit = chkAlterarKit.IsChecked.Value;
                obj.DesagruparKitVenda = chkDesagruparKitVenda.IsChecked.Value;

                // When the conversion-factor group is disabled, an empty UnidadeMedida and a
                // factor of 0 are stored, so a unit or factor selected earlier is not saved. The
                // taxable unit and its factor just below follow the same rule with
                // grbUnidadeTributavel.
                obj.Fator_Unidade = grbFatorConversao.IsEnabled ? selUnidadeFator : new UnidadeMedida();
                obj.Fator = grbFatorConversao.IsEnabled ? txtFator.getDecimalValue() : 0;
                obj.EditarFator = chkEditarFator.IsChecked.Value;

                // NFe 3.10
                obj.UnidadeTributavel = grbUnidadeTributavel.IsEnabled ? selUnidadeTributavel : new UnidadeMedida();
                obj.UnidadeTributavelFator = grbUnidadeTributavel.IsEnabled ? txtFatorTributavel.getDecimalValue() : 0;

                //Classificacao Mercadologica
                obj.Classificacao_Mercadologica = selClassificacao_Mercadologica;
                // A null commission selection is saved as an empty list, so obj.Comissoes is never
                // null after this line.
                obj.Comissoes = selComissao ?? new List<Produto_Comissao>();
                obj.Tipo_Comissao = cbTipoComissao.getIntValue(false);

                obj.Utiliza_Mais_De_2_Casas_Decimais = chkCasasDecimais.IsChecked.Value;

                obj.Fornecedores = listFornecedores;

                obj.Validade_Dias = txtValidade_Dias.getIntValue();
                // IsChecked is a nullable bool; toBool converts it here instead of the .Value used
                // for the other check boxes.
                obj.ProdutoImendes.TipoRefeicao = chkTipoRefeicaoImendes.IsChecked.toBool();

                // Price decimals come from the text box only when the more-than-two-decimals box
                // is checked. Example: unchecked gives 2; checked with 3 typed gives 3.
                obj.Preco_Decimal = obj.Utiliza_Mais_De_2_Casas_Decimais ? txtPrecoDecimais.getIntValue() : 2;
                obj.Tipo_Promocao = cbTipoPromocao.getIntValue(false);

                // Active promotions whose Tipo differs from the promotion type just chosen are
                // given Status -1 before the save. Example: switching the type from 1 to 2 marks
                // every active type-1 promotion with -1. ToList takes a snapshot first, so the
                // statuses are changed on a separate list, not while Promocao_OnlyActive is being
                // enumerated.
                obj.Promocao_OnlyActive.Where(i => !i.Tipo.Equals(obj.Tipo_Promocao)).ToList().ForEach(i => i.Status = -1);

                // Prices are taken as a list copied from the observable collection that backs the
                // prices grid, so later edits to the grid do not change this list.
                obj.Precos = precosProdutoObservableCollection.ToList();
                // Additional codes from the grid are merged into obj by the BLL, so they are in
                // place before the save call.
                ProdutoCodigoAdicionalBLL.setCodigoAdicionalForSaveProduto(obj, itemsCodigoAdicional);

                obj.InformacaoNutricional.Porcao = txtPorcao.getIntValue();
                obj.InformacaoNutricional.UnidadePorcao = cbUnidadePorcao.getStringValue();
                obj.InformacaoNutricional.MedidaCaseiraInteira = txtMedidaCaseira.getIntValue();
                obj.InformacaoNutricional.MedidaCaseiraDecimal = cbMedidaCaseiraDecimal.getStringValue();
                obj.InformacaoNutricional.MedidaCaseira = cbMedidaCaseira.getStringValue();
                obj.InformacaoNutricional.ValorCalorico = txtValorCalorico.getIntValue();
                obj.InformacaoNutricional.ValorCaloricoVd = txtValorCaloricoVd.getDecimalValue();
                obj.InformacaoNutricional.Carboidrato = txtCarboidratos.getDecimalValue();
                obj.InformacaoNutricional.CarboidratoVd = txtCarboidratosVd.getDecimalValue();
                obj.InformacaoNutricional.Proteina = txtProteinas.getDecimalValue();
                obj.InformacaoNutricional.ProteinaVd = txtProteinasVd.getDecimalValue();
                obj.InformacaoNutricional.GorduraTotal = txtGordurasTotais.getDecimalValue();
                obj.InformacaoNutricional.GorduraTotalVd = txtGordurasTotaisVd.getDecimalValue();
                obj.InformacaoNutricional.GorduraSaturada = txtGordurasSaturadas.getDecimalValue();
                obj.InformacaoNutricional.GorduraSaturadaVd = txtGordurasSaturadasVd.getDecimalValue();
                obj.InformacaoNutricional.GorduraTrans = txtGordurasTrans.getDecimalValue();
                obj.InformacaoNutricional.GorduraTransVd = txtGordurasTransVd.getDecimalValue();
                obj.InformacaoNutricional.Colesterol = txtColesterol.getIntValue();
                obj.InformacaoNutricional.ColesterolVd = txtColesterolVd.getDecimalValue();
                obj.InformacaoNutricional.Fibra = txtFibra.getDecimalValue();
                obj.InformacaoNutricional.FibraVd = txtFibraVd.getDecimalValue();
                obj.InformacaoNutricional.Calcio = txtCalcio.getDecimalValue();
                obj.InformacaoNutricional.CalcioVd = txtCalcioVd.getDecimalValue();
                obj.InformacaoNutricional.Ferro = txtFerro.getDecimalValue();
                obj.InformacaoNutricional.FerroVd = txtFerroVd.getDecimalValue();
                obj.InformacaoNutricional.Sodio = txtSodio.getDecimalValue();
                obj.InformacaoNutricional.SodioVd = txtSodioVd.getDecimalValue();
                obj.InformacaoNutricional.PorcaoPorEmbalagem = txtPorcaoPorEmbalagem.getIntValue();
                obj.InformacaoNutricional.AcucarTotal = txtAcucarTotal.getDecimalValue();
                obj.InformacaoNutricional.AcucarAdicionado = txtAcucarAdicionado.getDecimalValue();
                obj.InformacaoNutricional.Lactose = txtLactose.getDecimalValue();
                obj.InformacaoNutricional.Galactose = txtGalactose.getDecimalValue();
                obj.InformacaoNutricional.ObservacaoInformacaoExtra = txtObservacaoInformacaoExtra.getStringValue();
                obj.InformacaoNutricional.LinhaInformacaoExtra = txtLinhaInformacaoExtra.getStringValue();
                obj.ImpressaoIndividual = chkImpressaoIndividual.IsChecked.Value;

                obj.VendaPorDimensao = cbVendaPorDimensao.getIntValue(false);
                obj.ProdutoForSyncIntVirgula = cbListFilialCydaro.getSelectedFromListInt(true);

                #region Variante
                // Variation types are read only for variant products; an empty combo becomes a new
                // TipoVariacao instead of null. If validTipoVariacao throws, the catch shows the
                // message and the save call is never reached.
                if (obj.isVariante())
                {
                    obj.TipoVariacao1 = cbTipoVariacao1.toObj<TipoVariacao>() ?? new TipoVariacao();
                    obj.TipoVariacao2 = cbTipoVariacao2.toObj<TipoVariacao>() ?? new TipoVariacao();
                    obj.TipoVariacao3 = cbTipoVariacao3.toObj<TipoVariacao>() ?? new TipoVariacao();

                    ProdutoBLL.validTipoVariacao(obj);
                    loadCbTipoVariacao();
                }
                #endregion

                // Everything after this call assumes the save succeeded; an exception jumps
                // straight to the catch and leaves the form as it was.
                ProdutoBLL.saveForProdutoUITransaction(obj, config);

                // The Ide and Codigo written back may have been generated during this save, for
                // example by nextCodigo. Code and type are then locked, so neither can change
                // after the first save.
                txtIde.EditValue = obj.Ide;
                txtCodigo.Text = obj.Codigo;
                txtCodigo.IsEnabled = false;
                cbTipo.IsEnabled = false;
                // A registration date in year 1900 is shown as blank; any other year is shown as a
                // short date.
                txtDataCadastro.Text = obj.Data_Cadastro.Year.Equals(1900) ? string.Empty : obj.Data_Cadastro.Date.ToShortDateString();
                bStatus.Content = "Gravado.";
                // These visibility flags gate the F6 and F7 shortcuts in DXWindow_KeyUp, so label
                // printing and the grid only become reachable by key once the product has been
                // saved.
                rpgOutrasOpcoes.IsVisible = true;
                bbilGrade.IsVisible = obj.isGrade();
                bbilVariavel.IsVisible = obj.isVariante();
                if (obj.isVariante())
                {
                    bbilVariavel.IsVisible = true;
                    tabVariante.Visibility = Visibility.Visible;
                }
                // closeOnDialog sets DialogResult to true for a caller that opened this window
                // modally. Close does not leave the method, so the refresh steps below still run.
                if (closeWindow)
                {
                    if (closeOnDialog)
                        DialogResult = true;
                    Close();
                }

                // After saving, the related products are reloaded with their prices and the edit
                // date is set to today. The promotions group stays visible only while active
                // promotions remain.
                obj.Relacionados = ProdutoBLL.listRelacionadosComPrecos(obj);
                txtDataEdit.EditValue = DateTime.Now.Date.ToShortDateString();
                listProdRelacionados();
                rpgPromocoes.IsVisible = obj.Promocao_OnlyActive.Any();
                refreshTabPromocao();

            }
            catch (Exception e)
            {
                // The duplicate-code error is recognised only by its exact message text. The code
                // is cleared and re-enabled unless codes are blocked; in that case the field stays
                // empty, so the next save takes a code from nextCodigo.
                if (e.Message.Equals("Código principal já cadastrado para outro produto."))
                {
                    txtCodigo.EditValue = string.Empty;
                    txtCodigo.IsEnabled = !config.BloquearCodProduto;
                }
                // Every other error is only shown in the status bar; the form keeps its current
                // values.
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// The origin is stored only when the import indicator is zero or more and the state code
        /// is greater than zero. Example: indicator 0 with state 35 serializes
        /// IndicadorOrigemCombustivel(0, 35) to JSON; indicator 0 with state 0 stores an empty
        /// string.
        /// </summary>
        private void setOrigemCombustivel()
        {
            if (cbIndicadorImportacaoCombustivel.getIntValue(false).isGreaterThanEqualToZero() && cbUfCombustivel.getIntValue(false).isGreaterThanZero())
            {
                var item = new IndicadorOrigemCombustivel(cbIndicadorImportacaoCombustivel.getIntValue(false), cbUfCombustivel.getIntValue(false));
                obj.OrigemCombustivel = JsonConvert.SerializeObject(item);
            }
            else
                obj.OrigemCombustivel = string.Empty;
        }

        #region Novos
        /// <summary>
        /// Opens a modal subclass form and uses ui.obj once the dialog saved a record (it has a
        /// code), so cancelling keeps the current selection. Any error goes to the status bar.
        /// </summary>
        private void newSubClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The using block disposes the dialog only after its obj has been read. A record
                // the dialog saved is still adopted even when an exception occurs later in the
                // handler.
                using (SubclasseUI ui = new SubclasseUI())
                {
                    bool? res = ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selSubclasse = ui.obj;
                        txtSubclasse.Text = selSubclasse.Codigo.ToString();
                        lblSubclasse__Nome.Label = selSubclasse.Nome;
                    }
                }
            }
            catch (Exception et)
            {
                bStatus.Content = et.getExceptionMessage();
            }
        }
        /// <summary>
        /// Same pattern as subclass: ui.obj is taken only when the dialog saved a record.
        /// </summary>
        private void newGrupo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (GrupoUI ui = new GrupoUI())
                {
                    bool? res = ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selGrupo = ui.obj;
                        txtGrupo.Text = selGrupo.Codigo.ToString();
                        lblGrupo__Nome.Label = selGrupo.Nome;
                    }
                }
            }
            catch (Exception et)
            {
                bStatus.Content = et.getExceptionMessage();
            }
        }
        /// <summary>
        /// Same pattern as subclass: ui.obj is taken only when the dialog saved a record.
        /// </summary>
        private void newFamilia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (FamiliaUI ui = new FamiliaUI())
                {
                    bool? res = ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selFamilia = ui.obj;
                        txtFamilia.Text = selFamilia.Codigo.ToString();
                        lblFamilia__Nome.Label = selFamilia.Nome;
                    }
                }
            }
            catch (Exception et)
            {
                bStatus.Content = et.getExceptionMessage();
            }
        }
        #endregion

        private void biCloneNew_ItemClick(object sender, ItemClickEventArgs e)
            => callClonar();

        /// <summary>
        /// The clone window opens non-modally with the current product's Ide and a null second
        /// argument, so this form stays usable alongside it. Only errors raised while creating or
        /// showing the window reach the status bar.
        /// </summary>
        private void callClonar()
        {
            try
            {
                ProdutoUI_Clonar ui = new ProdutoUI_Clonar(obj.Ide, null);
                ui.Show();
            }
            catch (Exception er)
            {
                bStatus.Content = er.getExceptionMessage();
            }
        }
        /// <summary>
        /// Only the first matching branch runs. F2 saves and closes, F3 saves and keeps the window
        /// open, and F6 and F7 work only while their ribbon items are visible. The Alt combinations
        /// are tested on SystemKey because WPF reports Key.System in Key while Alt is held and puts
        /// the real key in SystemKey.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
                saveFormTransaction(true);
            else if (e.Key == Key.F3)
                saveFormTransaction(false);
            else if (e.Key == Key.F5)
                clearForm();
            else if (e.Key.Equals(Key.F6) && rpgOutrasOpcoes.IsVisible)
                callPrintEtiquetas();
            else if (e.Key.Equals(Key.F7) && bbilGrade.IsVisible)
                callGrade();
            else if (e.Key.Equals(Key.F8))
                repricePrecoByCustoPadrao();
            else if (e.Key.Equals(Key.F9))
                openComposicaoPreco();
            else if (e.Key.Equals(Key.F10))
                ajustaMargemPeloPreco();
            else if (e.Key.Equals(Key.F11))
                ajustaPrecoPelaMargem();
            else if (e.Key.Equals(Key.F12))
                callClose();
            else if (e.SystemKey == Key.G && Keyboard.Modifiers == ModifierKeys.Alt)
                callConfiguracao();
            else if (e.SystemKey == Key.H && Keyboard.Modifiers == ModifierKeys.Alt)
                openHistoricoPreco();
            else if (e.SystemKey == Key.N && Keyboard.Modifiers == ModifierKeys.Alt)
                callClonar();
            else if (e.SystemKey.Equals(Key.V) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callVariavel();
            else if (e.SystemKey.Equals(Key.X) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callClonarPromocaoSelecionadosTransaction();
            else if (e.SystemKey.Equals(Key.R) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callClonarPromocaoRelacionadosTransaction();
            else if (e.SystemKey.Equals(Key.C) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callAbrirCampanha();
        }
    }
}
