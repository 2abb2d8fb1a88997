/*
 * Handles product lookup and item entry for the quick-sale screen. Scanned or typed codes go
 * through procuraProduto, or procuraListProduto for several codes at once. Each code is resolved
 * into prodSel, vetted, shown in the name and price fields and passed to addItem. Lookup dialogs
 * (product search, grade, variant, totem) fill prodSel and txtEan and then hand off to
 * procuraProduto. The _handler flag tells procuraProduto to keep the product a dialog already
 * chose instead of looking it up again. Codes starting with "-" change the salesperson instead of
 * adding a product. The conversion-factor and dimension dialogs can set the quantity first, or
 * cancel the add.
 */
namespace PDV {
    using DevExpress.XtraReports.UI;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using Entity;
    using Entity.Configs;
    using Entity.Enumerators;
    using Entity.Enumerators.PermissionValidatorEnumerators;
    using static Entity.Keys;
    using Entity.Parameter;
    using MibeVio.Comercial.SaidaUIs;
    using MibeVio.Estoque.ProdutoUIs;
    using MibeVio.Estoque.VarianteUIs;
    using Util;
    using Util.CustomClasses;
    using Util.Exceptions;
    using Util.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Threading;

    public partial class Venda_RapidaUI : UserControl, IDisposable, IComponentConnector {

        #region Methods
        /// <summary>
        /// Opens the product search dialog, if the user has the permission or a supervisor password
        /// grants it, and feeds the chosen product into procuraProduto. On cancel, denial or any
        /// exception, it resets mudaQtd, reselects the code field and shows a message.
        /// </summary>
        public void callSearchProduto() {
            try {
                // Lookups are refused while the movement is in receiving mode and not yet
                // finalized.
                if (selObject.ModoRecebimento && selObject.isNotEfetivado()) {
                    throw new ExceptionFP("Movimento em modo recebimento.");
                }

                // Access is granted when the negative permission check passes, or else when
                // callLiberarPassword returns true.
                if (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteConsultaProdutos,
                                                                                TipoPermissionEnumerator.Permitir, null) ||
                    callLiberarPassword(Tela.NaoPermiteConsultaProdutos, TipoPermissionEnumerator.Permitir, true)) {

                    string strEan = txtEan.DisplayText;
                    // A leading "**" loses one star before the text goes to the dialog as the
                    // search term, so "**abc" is sent as "*abc". strEan keeps the raw text so the
                    // "**" prefix can still be seen below.
                    string strSuperBusca = txtEan.DisplayText.StartsWith("**")
                                            ? txtEan.DisplayText.Substring(1)
                                            : txtEan.DisplayText;

                    var window = new Procura_ProdutosUI(strSuperBusca,
                                                               Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.PDV,
                                                               superBuscaProdutoParameter,
                                                               this, selTabela.Ide) { Owner = principal };

                    // ShowDialog returns a nullable bool; only a true result counts as a
                    // selection.
                    var flag = window.ShowDialog().Value;
                    if (flag) {

                        prodSel = window.selectedObject;
                        // The code field is set to the product's branch default code, and its
                        // display text is then read back as grade.
                        txtEan.EditValue = prodSel.getCodigo_PadraoFilial.ToString();

                        string grade = txtEan.DisplayText;

                        // On a finalized movement the form is cleared so a new sale starts.
                        // Whether it clears depends on the AposEfetivar setting and on whether
                        // grade is empty. No clearing happens only when grade is non-empty and
                        // AposEfetivar is negative.
                        if (selObject.isEfetivado()) {
                            if (!grade.Equals(string.Empty) && ((Entity.Configs.Saida_Config) Entity.Login.get.PDV).AposEfetivar == 0) {
                                this.clearForm(false, false);
                            } else if (((Entity.Configs.Saida_Config) Entity.Login.get.PDV).AposEfetivar > 0 ||
                                       string.IsNullOrEmpty(grade)) {
                                this.clearForm(false, false);
                            }
                        }

                        // clearForm may empty txtEan, so the chosen code is written back before
                        // validation.
                        txtEan.EditValue = grade;
                        validSearchProduto();

                        // Quantity entry stays on if manual quantity mode is set, the typed text
                        // began with "**", or mudaQtd was already true. Otherwise it is turned
                        // off.
                        if (!Entity.Login.get.PDV.Qtde_Modo_Manual && !strEan.StartsWith("**") && !mudaQtd) {
                            mudaQtd = false;
                        } else {
                            mudaQtd = true;
                        }

                        // With _handler set, procuraProduto skips its own code parsing and lookup
                        // and uses the prodSel set from the dialog. It is cleared right after, so
                        // later scans look up again.
                        this._handler = true;
                        procuraProduto();
                        this._handler = false;
                    } else {
                        mudaQtd = false;
                        txtEan.focusAndSelectAll();
                    }
                } else {
                    mudaQtd = false;
                    txtEan.focusAndSelectAll();
                    mensagemPdv("Este usuário não pode executar essa função.");
                }
            } catch (Exception ex) {
                mudaQtd = false;
                txtEan.focusAndSelectAll();
                mensagemPdv(ex.getExceptionMessage(), "", System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Opens the totem product lookup behind its own permission. Denial and errors are handled
        /// as in callSearchProduto. The dialog result is not used here.
        /// </summary>
        public void callTotem() {
            try {
                if (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteConsultaProdutosTotem,
                                                                                TipoPermissionEnumerator.Permitir, null) ||
                    callLiberarPassword(Tela.NaoPermiteConsultaProdutosTotem, TipoPermissionEnumerator.Permitir, true)) {

                    TotemUI window = new TotemUI(principal, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.PDV, null) { Owner = principal };
                    window.ShowDialog();
                } else {
                    mudaQtd = false;
                    txtEan.focusAndSelectAll();
                    mensagemPdv("Este usuário não pode executar essa função.");
                }
            } catch (Exception ex) {
                mudaQtd = false;
                txtEan.focusAndSelectAll();
                mensagemPdv(ex.getExceptionMessage(), "", System.Windows.MessageBoxImage.Hand);
            }
        }


        private void callGradeProduto() {
            // The grade dialog starts from the current prodSel.
            using (var window = new ProdutosUI_SearchGrade(prodSel) { Owner = principal }) {
                var flag = window.ShowDialog().Value;
                if (flag) {
                    prodSel = window.selProduto;
                    // The chosen grade's code becomes the code text, and procuraProduto then looks
                    // it up again from that text, provided _handler is false.
                    txtEan.EditValue = prodSel.SelectedGrade.Codigo.ToString();
                    procuraProduto();
                } else {
                    txtEan.focusAndSelectAll();
                }
            }
        }

        /// <summary>
        /// Shows the variant dialog for the current prodSel and price table. Whatever the dialog
        /// returns, prodSel, the code and the table price are taken from it. Only the returned flag
        /// tells whether the user confirmed.
        /// </summary>
        private bool callVariacaoProduto(Produto produto) {
            using (var window = new VariacoesUISearch(prodSel, selTabela.Ide)) {
                bool flag = window.ShowDialog().Value;
                prodSel = window.selProduto;
                txtEan.EditValue = prodSel.Codigo;
                txtPrecoUnit.EditValue = prodSel.getPrecoTabela(selTabela, true);
                return flag;
            }
        }

        public void callAlteraComposicao() {
            try {

                // Does nothing when the movement has no entry/exit items.
                if (selObject.ProdutosOnlyEntradaSaida.Any()) {


                    // Runs the exchange-mode validation before any item can be picked.
                    selObject.isValidModoTroca();

                    int id;

                    using (var window = new Cancela_ItemUI(selObject.ProdutosOnlyEntradaSaida.Count, selVendedor, true, MotivoCancelamento.TIPO_CANCELAMENTO.CARDAPIO_INSUMO, false) { Owner = principal }) {

                        bool flag = window.ShowDialog().Value;
                        id = window.Linha;

                        // A cancelled dialog or a line below 1 stops here with a prompt, and the
                        // composition is left unchanged.
                        if (!flag || id - 1 < 0 ) {
                            MessageBox.Show("Selecione um item.");
                            return;
                        } else {
                            selComposicao = selObject.ProdutosOnlyEntradaSaida[id - 1].Composicao;
                        }

                    }

                    // The dialog gets a deep copy, so edits touch the item's composition only when
                    // confirmed below and its inputs accepted for stock (genMovimentoProdutosByInsumos).
                    var alteraWindow = new Venda_RapidaUI_AlteraComposicao(DeepCopyByExpressionTrees.deepCloneByExpressionTree(selComposicao, null), true,
                                                                                    TIPO.ALTERAR,
                                                                                    selObject, 
                                                                                    selObject.ProdutosOnlyEntradaSaida[id - 1].Valor_Total) { Owner = principal };
                    // The edit dialog also receives the movement and the line's total value.
                    bool flagAltera = alteraWindow.ShowDialog().Value;

                    if (flagAltera) {
                        var x = selObject.ProdutosOnlyEntradaSaida[id - 1];
                        selComposicao = alteraWindow.selProdutoComposicao;

                        // Stock movements for the new inputs are generated on the chosen line,
                        // using the PDV's ProdSemEstoque setting.
                        BLL.Movimento_ProdutoBLL.genMovimentoProdutosByInsumos(selObject, x, ((Entity.Configs.Saida_Config) Entity.Login.get.PDV).ProdSemEstoque, selComposicao);
                        // Unless saving is manual, the line is stored with its inputs, as the add stores its line.
                        if (!Entity.Login.get.PDV.GravarManual)
                            BLL.MovimentoBLL.saveLightTransaction(selObject, x, true, Entity.Movimento.LIBERAR_MOVIMENTO.MANUTENCAO);

                        // When KDS mode is on, the kitchen record's input list is refreshed for
                        // the same line.
                        if (BLL.MovimentoProdutoKdsBLL.modoKdsIsAtivo()) {
                            BLL.MovimentoProdutoKdsBLL.updateFieldInsumos(selObject, x);
                        }
                    } else {
                        // On cancel, selComposicao is reset to an empty composition rather than
                        // keeping the copy.
                        selComposicao = new ProdutoComposicao();
                    }
                }
            } catch (Exception ex) {
                txtEan.focusAndSelectAll();
                mensagemPdv(ex.getExceptionMessage(), "", System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Handles text holding several codes separated by line breaks. The length of the first
        /// line is used to cut the joined text back into codes, and each code is added in turn. The
        /// first code that fails stops the remaining ones.
        /// </summary>
        private void procuraListProduto() {
            try {
                string eanRead = txtEan.DisplayText;
                string ean = string.Empty;

                var intEnd = 0;

                List<string> eanSplit = new List<string>();
                // intEnd is the length of the first line, or of the whole text when there is a
                // single line. For example, "123\r\n456" gives intEnd 3 and joined text "123456",
                // which splitString then divides by that length.
                if (eanRead.Contains("\r\n")) {
                    intEnd = eanRead.Substring(0, eanRead.IndexOf("\r\n")).Length;
                } else {
                    intEnd = eanRead.Length;
                }


                eanSplit = eanRead
                                .Replace("\r\n", string.Empty)
                                .splitString(intEnd);

                foreach (string eanItem in eanSplit) {
                    ean = string.Empty;
                    // Without a price table, a notice is written in the name field and no code is
                    // processed.
                    if (selTabela.Ide.isEmpty()) {
                        txtNomeProd.Text = "SELECIONAR TABELA DE PREÇOS.";
                        return;
                    }

                    // Scale labels are 13-digit codes starting with "2" and are read only when the
                    // PDV uses a scale. Everything else is looked up as typed.
                    if (((Entity.Configs.Saida_Config) Entity.Login.get.PDV).BalancaUtiliza && eanItem.Substring(0, 1).Equals("2") && eanItem.Length == 13) {
                        // The BalancaDigitos digits after the leading "2" are the product code;
                        // int.Parse removes leading zeros. With 4 digits, "2012300015007" gives
                        // product "123".
                        ean = int.Parse(eanItem.Substring(1, ((Entity.Configs.Saida_Config) Entity.Login.get.PDV).BalancaDigitos)).ToString();
                        var int1 = ((Entity.Configs.Saida_Config) Entity.Login.get.PDV).BalancaDigitos + 1;
                        var int2 = (eanItem.Length - int1 - 1);

                        // The value runs from after the product code up to, but not including, the
                        // final check digit, and a comma is put before its last two digits. In the
                        // example, int1 = 5 and int2 = 7, so "0001500" becomes "00015,00". With a
                        // comma decimal separator this parses to 15.00 in valorEtiqueta.
                        string valor = eanItem.Substring(int1, int2).Insert(int2 - 2, ",");
                        valorEtiqueta = decimal.Round(decimal.Parse(valor), 2, MidpointRounding.AwayFromZero);

                        prodSel = BLL.ProdutoBLL.getAllCodigoForMovimento(ean);
                    } else {
                        ean = eanItem;
                        prodSel = BLL.ProdutoBLL.getAllCodigoForMovimento(ean);
                    }

                    // An unknown code, an input item (Insumo) or a couvert product ends the whole
                    // loop with the code left selected.
                    if (string.IsNullOrEmpty(prodSel.Codigo)) {
                        mensagemPdv("PRODUTO " + ean + " NÃO ENCONTRADO.", "", System.Windows.MessageBoxImage.Asterisk);
                        this.setTxtEan(false);
                        return;
                    }

                    if (prodSel.Insumo) {
                        mensagemPdv("Não é permitido a venda de insumos!", "", MessageBoxImage.Exclamation);
                        this.setTxtEan(false);
                        return;
                    }

                    if (prodSel.Produto_Couvert) {
                        mensagemPdv("Não é permitido a venda de produtos marcados como couvert!", "", MessageBoxImage.Exclamation);
                        this.setTxtEan(false);
                        return;
                    }

                    this.setaFotoProduto();

                    txtNomeProd.Text = prodSel.getNome;
                    txtPrecoUnit.EditValue = prodSel.getPrecoTabela(selTabela, true);

                    txtPrecoUnit.Mask = prodSel.getMaskValor;
                    txtPrecoUnit.DisplayFormatString = prodSel.getMaskValor;

                   // If the conversion or dimension dialog is cancelled, this code and all codes
                   // after it are dropped.
                   if(!callFatorConversaoOrVendaPorDimensaoUI()){ return; }

                    fillEstoque();
                    addItem();
                }

            } catch (Exception ex) {
                setTxtEan(false);
                principal.setResult(ex.getExceptionMessage());
            } finally {
                // QR code reading is turned back on whether the loop finished, stopped early or
                // failed.
                this.callHabilitaLeituraQRCode(true);
            }
            
        }

        /// <summary>
        /// Resolves the code field into prodSel and adds it as an item. The text decides the path:
        /// "-n" sets the salesperson, "*code" is an exact lookup, a scale label carries price or
        /// weight, and anything else is looked up with its stars removed. When _handler is set, the
        /// existing prodSel is used as it is.
        /// </summary>
        private void procuraProduto() {
            bool obtageQtdeBalanca = false;
            bool isVendedorExec = false;
            // valorEtiqueta is zeroed here and in finally, so a label value can never carry over
            // to the next scan.
            valorEtiqueta = 0;
            try {
                if (txtEan.DisplayText.isNotEmpty()) {
                    if (this.selTabela.Ide.isEmpty()) {
                        this.txtNomeProd.Text = "SELECIONAR TABELA DE PREÇOS.";
                        return;
                    }

                    // Parsing and lookup run only when the text has something besides stars and no
                    // dialog has already set prodSel.
                    if (!string.IsNullOrEmpty(txtEan.DisplayText.Replace("*", "")) && !this._handler) {
                        string ean;
                        string eanRead = txtEan.DisplayText;
                        string superBusca = txtEan.DisplayText.Replace("*", "");
                        ean = this.txtEan.DisplayText.Replace("*", string.Empty);

                        // With reading of salesperson codes at search turned on, "-12" makes
                        // salesperson 12 the current one. A lone "-" is not treated as a
                        // salesperson code.
                        if (Entity.Login.get.PDV.Leitura_Comanda_Vendedor_Na_Busca && ean.StartsWith("-") && !txtEan.DisplayText.Equals("-")) {

                            // A client with a mandatory salesperson blocks the change unless the
                            // user holds the permission to override it. The
                            // ManterVendedorDoMovimento setting blocks it outright.
                            if(!BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Altera_Vendedor_Obrigatorio_Cliente,TipoPermissionEnumerator.Permitir, Entity.Login.get.User) && !selObject.Cli_For.Vendedor_Obrigatorio.Codigo.Equals(0)) {
                                throw new ExceptionFP(TROCA_VENDEDOR_CLI_OBRIGATORIO);
                            }

                            if (((Entity.Configs.Saida_Config) Entity.Login.get.PDV).ManterVendedorDoMovimento) {
                                throw new ExceptionFP(TROCA_VENDEDOR_MOV_ORIGINAL);
                            }

                            validAlterarVendedor(true);
                            txtEan.EditValue = ean;
                            isVendedorExec = true;
                            int codVendedor;
                            // Text after the "-" that is not an integer, or a salesperson that is
                            // not found, raises "Vendedor informado não encontrado".
                            if (int.TryParse(ean.Substring(1), out codVendedor)) {
                                var vendedor = BLL.FuncionarioBLL.getComPermissao(codVendedor);

                                if (vendedor.Ide.isNotEmpty()) {
                                    BLL.FuncionarioBLL.isValidAccessFilial(vendedor);
                                    selObject.Vendedor = vendedor;
                                    fillVendedor(false, true);
                                    this.habilitaLabelVendedor(((Entity.Configs.Saida_Config) Entity.Login.get.PDV).HabilitaLabelVendedor);
                                    principal.setResult("Vendedor alterado para " + this.selVendedor.Apelido.ToUpper());
                                    this.recalculaComissaoProdutos(false);
                                } else {
                                    throw new ExceptionFP("Vendedor informado não encontrado");
                                }

                                fillForm(true, true, false, true);
                            } else {
                                throw new ExceptionFP("Vendedor informado não encontrado");
                            }
                        } else if (txtEan.DisplayText.StartsWith("*")) {
                            superBusca = txtEan.DisplayText.Substring(1);
                            if (!string.IsNullOrEmpty(superBusca)) {
                                this.prodSel = BLL.ProdutoBLL.getAllCodigoForMovimento(superBusca);
                                if (string.IsNullOrEmpty(this.prodSel.Codigo)) {
                                    throw new ExceptionFP("Produto " + this.txtEan.DisplayText.Replace("*", "") + " não encontrado.");
                                }

                                txtEan.EditValue = superBusca;
                            }
                        } else if (((Entity.Configs.Saida_Config) Entity.Login.get.PDV).BalancaUtiliza && eanRead.Substring(0, 1).Equals("2") && eanRead.Length == 13) {
                            obtageQtdeBalanca = true;
                            superBusca = int.Parse(eanRead.Substring(1, ((Entity.Configs.Saida_Config) Entity.Login.get.PDV).BalancaDigitos)).ToString();

                            // A product code made only of zeros, such as "0000", is rejected
                            // before the lookup.
                            if (!string.IsNullOrEmpty(superBusca) && superBusca.All(i => i == '0' )) {
                                throw new ExceptionFP("Código do produto da balança não pode ser 0");
                            }

                            prodSel = BLL.ProdutoBLL.getAllCodigoForMovimento(superBusca);

                            // Only products set for export to the scale accept a label.
                            if (!prodSel.Exportar_Balanca) {
                                throw new ExceptionFP("Produto não está configurado como exportar para balança");
                            }

                            var int1 = ((Entity.Configs.Saida_Config) Entity.Login.get.PDV).BalancaDigitos + 1;
                            var int2 = (eanRead.Length - int1 - 1);

                            // With BalancaEtiquetaTipoRetorno 0, the label holds a price with two
                            // decimals. Otherwise it holds a weight with the product's
                            // Qtde_Decimal decimals. For example, "0001500" with 3 decimals gets
                            // its comma at index 4 and becomes "0001,500", a weight of 1.5.
                            if (((Entity.Configs.Saida_Config) Entity.Login.get.PDV).BalancaEtiquetaTipoRetorno == 0) {
                                string valor = eanRead.Substring(int1, int2).Insert(int2 - 2, ",");
                                valorEtiqueta = decimal.Round(decimal.Parse(valor), 2, MidpointRounding.AwayFromZero);
                            } else {
                                string weight = eanRead.Substring(int1, int2).Insert(int2 - prodSel.Qtde_Decimal, ",");
                                valorEtiqueta = weight.toDecimal().getRound(prodSel.Qtde_Decimal);
                            }

                            // Products marked ConfirmarPeso need the weight dialog confirmed; a
                            // cancel aborts the add with an error.
                            if (prodSel.ConfirmarPeso) {
                                var confirmacaoPeso = new ConfirmacaoPesoUI(this, prodSel, selTabela, valorEtiqueta);
                                var ret = confirmacaoPeso.ShowDialog();

                                if (!ret.Value) {
                                    throw new ExceptionFP("A confirmação de peso é obrigatória.");
                                }
                            }

                        } else {
                            // Plain codes are looked up with every star removed.
                            prodSel = BLL.ProdutoBLL.getAllCodigoForMovimento(superBusca);
                        }
                    }

                    // Runs whenever the field is non-empty, including when _handler skipped the
                    // lookup.
                    this.fillObsItem();
                }

                // After a salesperson change nothing is added. Every other path checks prodSel,
                // including an empty field, which reuses the current prodSel.
                if (!isVendedorExec) {
                    if (string.IsNullOrEmpty(prodSel.Codigo)) {
                        showExceptionGrid("Produto " + txtEan.getStringValue() + " não encontrado.");
                        txtEan.SelectAll();
                        return;
                    }

                    if (prodSel.Insumo) {
                        mensagemPdv("Não é permitido a venda de insumos!", "", MessageBoxImage.Exclamation);
                        txtEan.SelectAll();
                        return;
                    }

                    if (prodSel.Produto_Couvert) {
                        mensagemPdv("Não é permitido a venda de produtos marcados como couvert!", "", MessageBoxImage.Exclamation);
                        txtEan.SelectAll();
                        return;
                    }

                    // Manual quantity mode forces quantity entry except for scale labels.
                    // Otherwise, products sold by price turn it on and an earlier true value is
                    // kept.
                    if (Entity.Login.get.PDV.Qtde_Modo_Manual && !obtageQtdeBalanca) {
                        mudaQtd = true;
                    } else {
                        mudaQtd = prodSel.Venda_Por_Preco || mudaQtd;
                    }

                    this.setaFotoProduto();

                    txtNomeProd.Text = prodSel.getNome;
                    txtPrecoUnit.EditValue = prodSel.getPrecoTabela(selTabela, true);

                    txtPrecoUnit.Mask = prodSel.getMaskValor;
                    txtPrecoUnit.DisplayFormatString = prodSel.getMaskValor;
                    // Stock is filled in before the conversion or dimension dialog, and a cancel
                    // there leaves the item unadded.
                    fillEstoque();

                    if (!callFatorConversaoOrVendaPorDimensaoUI()) { return; }

                    addItem();
                    return;
                }
            } catch (Exception ex) {
                // Any failure leaves the code selected for retyping and shows the message with an
                // exclamation icon.
                this.setTxtEan(false);
                this.mensagemPdv(ex.getExceptionMessage(), "", System.Windows.MessageBoxImage.Exclamation);
            } finally {
                this.valorEtiqueta = 0;
            }
        }


        /// <summary>
        /// Loads a table or ticket from scanned text. This happens only when reading of salesperson
        /// codes at search is on and the text starts with "+". Otherwise it just validates the
        /// movement's table association.
        /// </summary>
        private void callSearchComanda(string comanda) {
            selObject.isValidModoTroca();
            if (Entity.Login.get.PDV.Leitura_Comanda_Vendedor_Na_Busca &&
                comanda.StartsWith("+")) {
                int id;
                // A 14-character code uses the nine characters after its first four and before its
                // last one as the id. For example, "+0000001234560" gives "000123456", which is id
                // 123456.
                if (comanda != null && comanda.Length == 14 && int.TryParse(comanda.Substring(4, comanda.Length - 5).ToString(), out id)) {
                    this.loadMesaByCodigo(id);
                } else {
                    int cod;
                    // Other lengths are parsed whole; int.TryParse accepts the leading "+", so
                    // "+25" loads 25.
                    if (int.TryParse(comanda, out cod)) {
                        this.loadMesaByCodigo(cod);
                    } else {
                        throw new ExceptionFP("Não foi possível identificar a mesa/comanda selecionada.");
                    }
                }

                // When the PDV asks for a ticket scan on each beep and the table has no associated
                // tickets yet, the join dialog opens.
                if (Entity.Login.get.PDV.Solicita_Leitura_Comanda_Ao_Bipar && !selObject.Movimento_Mesa.HasComandasAssociadas) {
                    this.callJuntarMesa(Entity.Login.get.PDV.Solicita_Leitura_Comanda_Ao_Bipar);
                }
            } else {
                BLL.MovimentoBLL.isValidOperacaoMesaComAssociacao(selObject);
            }
        }

        /// <summary>
        /// Refocuses the code field. With clear = false the text stays selected for correction.
        /// With clear = true the field is emptied and the price is reset to 0 with its default
        /// masks.
        /// </summary>
        private void setTxtEan(bool clear = true, bool clearQtde = false) {
            txtEan.Focus();

            if (!clear) {
                txtEan.SelectAll();
            } else {
                txtEan.Clear();

                txtPrecoUnit.EditValue = (decimal)0.00;
                txtPrecoUnit.Mask = "n2";
                txtPrecoUnit.DisplayFormatString = "n0";
            }

            // Resetting quantity makes it editable again, drops the stored scale weight and sets
            // it to 1.
            if (clearQtde) {
                if (txtQtd.IsReadOnly) {
                    txtQtd.IsReadOnly = false;
                }

                this.pesoBalanca = string.Empty;
                configQtde();
                txtQtd.EditValue = 1.0;
            }
        }

        /// <summary>
        /// Runs a product's quantity dialog before it is added. It returns false only when a
        /// conversion-factor or dimension dialog is cancelled, and callers then skip addItem.
        /// Products needing neither return true at once.
        /// </summary>
        private bool callFatorConversaoOrVendaPorDimensaoUI()
        {
            // A positive conversion factor takes precedence over sale by dimension. The dialog
            // starts from the current quantity, and its converted quantity replaces it after
            // configQtde.
            if (prodSel.Fator > 0) {
                var frmFator = new FatorConversaoUI(prodSel, ((DevExpress.Xpf.Editors.TextEdit) txtQtd).getDecimalValue()) {
                    Owner = principal,
                    WindowStyle = WindowStyle.None
                };


                var flag = frmFator.ShowDialog().Value;
                if (flag) {
                    configQtde();
                    txtQtd.EditValue = frmFator.qtdeConvertida;
                    return true;
                } else {
                    return false;
                }
            } else if (prodSel.isVendaPorDimensao()) {
                var frmDimensao = new SaidaUIInformarDimensoes(prodSel, ((DevExpress.Xpf.Editors.TextEdit)txtQtd).getDecimalValue()) {
                    Owner = principal
                };

                // On confirm, the calculated quantity is set before configQtde runs. The width,
                // height and depth are kept in fields for the item being added.
                if (frmDimensao.ShowDialog().Value) {
                    txtQtd.EditValue = frmDimensao.QtdeCalculada;
                    configQtde();


                    this.dimensaoLargura = frmDimensao.dimensaoLargura;
                    this.dimensaoAltura = frmDimensao.dimensaoAltura;
                    this.dimensaoProfundidade = frmDimensao.dimensaoProfundidade;
                    return true;
                } else {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
