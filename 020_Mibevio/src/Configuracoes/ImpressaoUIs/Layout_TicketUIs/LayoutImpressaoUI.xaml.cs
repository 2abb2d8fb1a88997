using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Util.Exceptions;
using Util.Extensions;
using System.Linq;
using DevExpress.Xpf.Editors;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Util.CustomClasses;
using System.Diagnostics;
using DevExpress.Xpf.Printing;
using MibeVio.Configuracoes.ImpressaoUIs;
using Util;
using static Entity.LayoutImpressao;

namespace MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs
{
    public partial class LayoutImpressaoUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// IDisposable is met with an empty body, so disposing the window releases nothing.
        /// </summary>
        public void Dispose()
        {
            
        }
        /// <summary>
        /// Static, so the value is shared by every instance of this window; it is handed to
        /// PreviewImpressao and read back after the dialog closes, so it carries over from one
        /// preview to the next.
        /// </summary>
        public static int sequencia = 0;

        #region atributos de formulário
        /// <summary>
        /// The layout being edited; clearForm replaces it with a new instance, and every grid
        /// collection is rebuilt from its Fields list.
        /// </summary>
        public LayoutImpressao obj = new LayoutImpressao();
        /// <summary>
        /// Scratch reference to the row last handled by initNewRow, showingEditor or validateRow;
        /// each of them reassigns it before reading it, so it carries no meaning between events.
        /// </summary>
        public LayoutImpressaoField newItem = new LayoutImpressaoField();
        /// <summary>
        /// Set as the window's DataContext in initializeWindow, so the XAML bindings resolve
        /// against this list.
        /// </summary>
        public Field fields = new Field();

        /// <summary>
        /// One collection per grid, each holding the active fields of a single Grupo. fillGrids
        /// creates new instances on every call, so no other code should keep a reference to an
        /// older one. The items are the same objects as in obj.Fields, so editing an existing row
        /// changes obj directly.
        /// </summary>
        public ObservableCollection<LayoutImpressaoField> itemsCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsProd = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsProdCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsServico = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsServicoCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsRod = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsTrocaCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsTroca = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsInsumoCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsInsumo = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsAdicionaisCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsAdicionais = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsAdicionaisInsumoCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsAdicionaisInsumo = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsRecebCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsItensRecebCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsReceb = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> itemsRecebRod = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> expedicaoCab = new ObservableCollection<LayoutImpressaoField>();
        public ObservableCollection<LayoutImpressaoField> expedicaoItens = new ObservableCollection<LayoutImpressaoField>();
        /// <summary>
        /// Filled from FieldsOnlyAtivo and passed to compSorteio.updateSource, not bound through
        /// ItemsSource as the other grids are.
        /// </summary>
        public ObservableCollection<LayoutImpressaoField> itemsSorteio = new ObservableCollection<LayoutImpressaoField>();

        /// <summary>
        /// Set to true when focus lands on the new-item row and AddNewRow is called. It is cleared
        /// by rowUpdated or by any failed validation, which stops AddNewRow being called again
        /// while the same new row is still open. Every grid shares this one flag.
        /// </summary>
        private bool isLocked = false;

        /// <summary>
        /// Static because RegisterClassHandler acts on the TextEdit class for the whole application
        /// and a class handler cannot be removed; without the flag, each new window would add
        /// another handler.
        /// </summary>
        private static bool textEditHandlerRegistered = false;

        /// <summary>
        /// Lets TextEdit.SelectAll be queued through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();
        #endregion

        #region construtores de tela
        /// <summary>
        /// construtor da tela LayoutImpressaoUI
        /// </summary>
        public LayoutImpressaoUI()
        {
            // The default constructor relies on initializeWindow's own clearForm, so it opens on
            // an empty new layout.
            initializeWindow();
        }

        /// <summary>
        /// construtor da tela LayoutImpressaoUI
        /// </summary>
        public LayoutImpressaoUI(LayoutImpressao o)
        {
            // initializeWindow has already reset the form with a blank layout; only after that is
            // the given layout put in place and shown, so the comboboxes are filled before
            // fillForm selects values in them.
            initializeWindow();
            obj = o;
            fillForm();
        }

        /// <summary>
        /// inicializa a tela LayoutImpressaoUI
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            // Active is a static property, so this localizer applies to every DevExpress grid in
            // the process, not only to this window.
            DevExpress.Utils.Localization.XtraResXLocalizer<DevExpress.Xpf.Grid.GridControlStringId>.Active = new CustomGridResourceText.CustomGridLocalizer();
            BLL.CommonBLL.verifBlockedByModoBridge();
            // Has to run before any named control, such as compSorteio, is used below.
            InitializeComponent();
            // The raffle tab's grid is inside TicketTabComponent, which attaches these on its Loaded,
            // as the other tabs' grids attach theirs in XAML.
            compSorteio.TableViewPreviewKeyDownCommand = previewKeyDown;
            compSorteio.FocusedRowHandleChangedCommand = focusedRowHandleChanged;
            compSorteio.InitNewRowCommand = initNewRow;
            compSorteio.RowUpdatedCommand = rowUpdated;
            compSorteio.ShowingEditorCommand = showingEditor;
            // Every raffle command uses the same shared handler as the other grids, except
            // ValidateRow, which goes through compSorteio_ValidateRow so that its rows are stamped
            // with GRUPO.Sorteio.
            compSorteio.ValidateRowCommand = compSorteio_ValidateRow;
            compSorteio.ValidateCellCommand = validateCell;
            // add custom fields in obeject
            fields = BLL.FieldBLL.createListFields(Field.TipoFields.Padrao);
            // The field list is created before it is assigned, so bindings that read DataContext
            // see it once the window is shown.
            this.DataContext = fields;
            // Filled before clearForm selects the layout's kind and pagination in them.
            cbTipo.fillByEnum<TIPO>(orderByDescription: false);
            cbTipoPaginacao.fillByEnum<TIPO_PAGINACAO>(orderByDescription: false);
            // The access permission is checked and logged before clearForm, so nothing is loaded
            // into the form until the check has run.
            BLL.PermissionValidatorBLL.valPermissao(Tela.Layout_Ticket, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Layout_Ticket.logAcessou());
            // Must come after the two enum comboboxes are filled, because fillForm selects the
            // layout's type and pagination in them.
            clearForm();
            //eventManager Handler aplicado iniciado TextEdits com o texto selecionado, evitando código em todos eles
            if (!textEditHandlerRegistered)
            {
                // The flag is set before registering, so a later window skips the block even if
                // this one fails further on.
                textEditHandlerRegistered = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, args) =>
                {
                    TextEdit txt = (TextEdit)s;
                    // SelectAll is queued on the dispatcher rather than called at once, so it runs
                    // after the focus change has finished; selecting inside GotFocus itself can be
                    // undone by the mouse click that gave the focus.
                    txt.Dispatcher.BeginInvoke(new SimpleDelegate(txt.SelectAll));
                }));
            }
            Extensions.fillFrom_CAMPO_ORDENACAO(cbOrdenacao_Itens);

            // A blank ItemCombobox is put first and selected, so leaving the printer empty is a
            // valid choice; the layout constructor's later fillForm replaces this with
            // obj.Impressora.
            List<ItemCombobox> lista = Impressoras.listImpressorasInstaladas;
            lista.Insert(0, new ItemCombobox());
            cbImpressora.ItemsSource = lista;
            cbImpressora.SelectedIndex = 0;
        }

        /// <summary>
        /// configura tela por tipo
        /// </summary>
        private void configTelaByTipo()
        {
            // Every optional tab and option is collapsed first and then only the ones for the
            // chosen type are shown, so switching types never leaves a tab from the previous type
            // visible.
            taiCabecalho.Visibility = taiRodape.Visibility = taiRecebRodape.Visibility = taiProdutosCabecalho.Visibility = taiServicos.Visibility =
            taiServicosCabecalho.Visibility = taiItensRecebiveisCabecalho.Visibility = taiRecebiveisCabecalho.Visibility = taiRecebiveis.Visibility =
            taiProdutos.Visibility = taiTrocaCabecalho.Visibility = taiTroca.Visibility = taiInsumosCabecalho.Visibility = taiInsumos.Visibility =
            taiAdicionaisInsumoCabecalho.Visibility = taiAdicionaisInsumo.Visibility = taiAdicionaisCabecalho.Visibility = taiAdicionais.Visibility =
            laiOrdenacaoItens.Visibility = laiImpressora.Visibility = taiSorteioCab.Visibility = Visibility.Collapsed;

            if (cbTipo.getIntValue().Equals(LayoutImpressao.TIPO.Expedicao.toInt()))
            {
                // Expedicao uses only the receivables sections and the printer choice, with no
                // ordinary header, footer or item grids.
                taiRecebiveisCabecalho.Visibility = taiItensRecebiveisCabecalho.Visibility = taiRecebiveis.Visibility = laiImpressora.Visibility = taiRecebRodape.Visibility = Visibility.Visible;
            }
            else if (cbTipo.getIntValue().Equals(LayoutImpressao.TIPO.Sorteio.toInt()))
            {
                // Sorteio shows only the common header and the raffle tab.
                taiCabecalho.Visibility = taiSorteioCab.Visibility = Visibility.Visible;
            }
            else
            {
                // All remaining types share the sale sections and the item ordering option.
                taiCabecalho.Visibility = taiRodape.Visibility = taiProdutosCabecalho.Visibility = taiProdutos.Visibility = taiServicosCabecalho.Visibility =
                taiServicos.Visibility = taiInsumosCabecalho.Visibility = taiInsumos.Visibility = taiAdicionaisInsumoCabecalho.Visibility = taiAdicionaisInsumo.Visibility =
                taiAdicionaisCabecalho.Visibility = taiAdicionais.Visibility = laiOrdenacaoItens.Visibility = Visibility.Visible;

                // Devolucao is the only one of these types without the exchange (Troca) tabs.
                if (!cbTipo.getIntValue().Equals(LayoutImpressao.TIPO.Devolucao.toInt()))
                {
                    taiTrocaCabecalho.Visibility = taiTroca.Visibility = Visibility.Visible;
                }
                if (cbTipo.getIntValue().Equals(LayoutImpressao.TIPO.Venda.toInt()))
                {
                    // Apart from Expedicao, only Venda lets the user pick a printer.
                    laiImpressora.Visibility = Visibility.Visible;
                }
            }
            // TicketOS applies only to Venda; for any other type the box is also unchecked, so
            // saveForm never keeps a value the user can no longer see.
            if (cbTipo.getIntValue().Equals(TIPO.Venda.toInt()))
                chkTciketOS.IsEnabled = true;
            else
            {
                chkTciketOS.IsEnabled = false;
                chkTciketOS.IsChecked = false;
            }

            // Returns to the first tab, because the one that was selected may have just been
            // collapsed.
            tabConfigurar.SelectedIndex = 0;

            // The copies box also depends on the type, so it is re-evaluated on every type change.
            setVisibilityTxtVias();
        }
        #endregion

        /// <summary>
        /// limpa formulário
        /// </summary>
        private void clearForm()
        {
            txtNome.EditValue = null;
            // Any unsaved grid rows and settings are dropped with the old instance; fillForm then
            // shows the empty defaults.
            obj = new LayoutImpressao();
            fillForm();
            // The status is cleared after fillForm so that a message left from the previous layout
            // does not stay on screen.
            bStatus.Content = string.Empty;
            txtNome.Focus();
        }

        /// <summary>
        /// salva formulário
        /// </summary>
        private void saveForm(bool close)
        {
            // ExceptionFP messages go to the status bar, while any other exception is shown in a
            // message box; either way the window stays open and obj keeps whatever was already
            // copied into it.
            try
            {
                // A grid that is already showing a validation error stops the save with "Registro
                // inválido" before anything is copied into obj.
                validTableViews();
                // Committing raises the row validation for rows still being edited, and that is
                // where new rows are appended to obj.Fields, so this must run before
                // saveTransaction.
                confirmaValoresGrids();

                obj.Nome = txtNome.DisplayText;
                obj.Tipo = cbTipo.getIntValue();
                // An indeterminate (null) checkbox is saved as false.
                obj.TicketOS = chkTciketOS.IsChecked.HasValue && chkTciketOS.IsChecked.Value;
                // The image editors hold raw bytes; an empty editor gives null, and fillForm turns
                // an empty array back into null as well.
                obj.FotoCabecalho = (byte[])imgCabecalho.EditValue;
                obj.FotoRodape = (byte[])imgRodape.EditValue;
                obj.OrdenacaoItens = cbOrdenacao_Itens.getIntValue();
                obj.Impressora = cbImpressora.getStringValue();
                // The copy count depends on the type; see getViasForTicket.
                obj.Vias = getViasForTicket();

                // Page settings have no columns of their own. Each one is stored as a
                // LayoutImpressaoField whose Grupo marks the setting and whose Tamanho holds the
                // value. For example, 48 characters per line becomes a CHARACTERES_LINHA field with
                // Tamanho = 48.
                setCharacteresLinha();
                // Each setter looks up its field by Grupo and changes it in place, or creates it
                // if the layout has none yet, so saving twice does not duplicate the settings.
                setLinhas();
                setMargem();
                setMargemDireita();
                setAlturaPagina();
                setLarguraPagina();

                // The Gravar permission is checked only after obj has been filled from the form,
                // so obj already holds the edits if the check stops the save.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Layout_Ticket, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                BLL.LayoutImpressaoBLL.saveTransaction(obj);
                BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Layout_Ticket.logGravou("Ide: " + obj.Ide + " Nome: " + obj.Nome));
                // biExportar_ItemClick compares the status text with this exact string to tell
                // whether the save worked, so the two must stay the same.
                bStatus.Content = "Gravado";
                // Only F2 and the Salvar button close the window; F3, Salvar e Continuar and
                // Exportar pass false.
                if (close)
                    this.Close();
            }
            catch (ExceptionFP fp)
            {
                bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.getExceptionMessage());
            }
        }


        /// <summary>
        /// Valida se tem algum erro na table view para salvar o regisitro
        /// </summary>
        private void validTableViews()
        {
            // Every grid view and the raffle component must be free of validation errors; a single
            // error anywhere fails the whole save.
            if (tableCabView.HasValidationError == false && tableRecebCabView.HasValidationError == false && 
                tableProdCabView.HasValidationError == false && tableView1.HasValidationError == false &&
                tableServicoCabView1.HasValidationError == false && tableViewServico.HasValidationError == false &&
                tableItensRecebCabView.HasValidationError == false && tableRecebView.HasValidationError == false &&
                tableRodView1.HasValidationError == false && tableRecebRodView.HasValidationError == false &&
                tableTrocaCabView1.HasValidationError == false && tableTrocaView1.HasValidationError == false && 
                tableInsumoCabView1.HasValidationError == false && tableInsumoView1.HasValidationError == false && 
                tableAdicionaisInsumoCabView1.HasValidationError == false && tableAdicionaisInsumoView1.HasValidationError == false && 
                tableAdicionaisCabView1.HasValidationError == false && tableAdicionaisView1.HasValidationError == false &&
                compSorteio.hasValidationError() == false) return;

            throw new ExceptionFP("Registro inválido");
        }

        /// <summary>
        /// retorna o numero de vias do ticket
        /// </summary>        
        private int getViasForTicket()
        {
            // Expedicao always saves 1 copy, matching the hidden copies box; Sorteio also hides
            // the box but still saves whatever txtVias holds.
            if (cbTipo.getIntValue().Equals(LayoutImpressao.TIPO.Expedicao.toInt()))
                return 1;
            else
                return txtVias.getIntValue();
        }

        /// <summary>
        /// confirmar os valores das grids
        /// </summary>
        private void confirmaValoresGrids()
        {
            // This list of views must match the one in validTableViews; a new grid has to be added
            // to both, or its pending edit is lost or its errors are ignored.
            tableCabView.CommitEditing();
            tableRecebCabView.CommitEditing();
            tableProdCabView.CommitEditing();
            tableView1.CommitEditing();
            tableServicoCabView1.CommitEditing();
            tableViewServico.CommitEditing();
            tableItensRecebCabView.CommitEditing();
            tableRecebView.CommitEditing();
            tableRodView1.CommitEditing();
            tableRecebRodView.CommitEditing();
            tableTrocaCabView1.CommitEditing();
            tableTrocaView1.CommitEditing();
            tableInsumoCabView1.CommitEditing();
            tableInsumoView1.CommitEditing();
            tableAdicionaisInsumoCabView1.CommitEditing();
            tableAdicionaisInsumoView1.CommitEditing();
            tableAdicionaisCabView1.CommitEditing();
            tableAdicionaisView1.CommitEditing();
            compSorteio.commitEdit();
        }

        /// <summary>
        /// seta valoe dos caracteres de linha
        /// </summary>
        private void setCharacteresLinha()
        {
            // The lookup does not check Status, so it finds the setting field even if it has been
            // marked deleted. Line and position are always fixed at 1, because only Grupo and
            // Tamanho carry meaning for a setting.
            LayoutImpressaoField char_linha = obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.CHARACTERES_LINHA)) ?? new LayoutImpressaoField();
            char_linha.Linha = 1;
            char_linha.Posicao = 1;
            char_linha.Nome = LayoutImpressao.GRUPO.CHARACTERES_LINHA.ToString();
            char_linha.Tamanho = txtCharacterLinha.getIntValue();
            char_linha.Alinhamento = (int)LayoutImpressaoField.ALINHAMENTO.Esquerda;
            char_linha.Grupo = (int)LayoutImpressao.GRUPO.CHARACTERES_LINHA;
            // Whether to append is decided by Ide: a field whose Ide is Guid.Empty is added to
            // obj.Fields, and any other is taken to be there already and is only changed.
            if (char_linha.Ide.Equals(Guid.Empty))
            {
                obj.Fields.Add(char_linha);
            }
        }

        /// <summary>
        /// seta valoe das linhas
        /// </summary>
        private void setLinhas()
        {
            // The GRUPO.TIPO field keeps the pagination type chosen in cbTipoPaginacao, stored as
            // its integer in Tamanho; fillForm reads it back as text, so a stored 2 selects the
            // entry whose value is "2".
            LayoutImpressaoField linhas = obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.TIPO)) ?? new LayoutImpressaoField();
            linhas.Linha = 1;
            linhas.Posicao = 1;
            linhas.Nome = LayoutImpressao.GRUPO.TIPO.ToString();
            linhas.Tamanho = cbTipoPaginacao.getIntValue();
            linhas.Alinhamento = (int)LayoutImpressaoField.ALINHAMENTO.Esquerda;
            linhas.Grupo = (int)LayoutImpressao.GRUPO.TIPO;
            if (linhas.Ide.Equals(Guid.Empty))
            {
                obj.Fields.Add(linhas);

            }
        }

        /// <summary>
        /// seta valor da margem esquerda
        /// </summary>
        private void setMargem()
        {
            // Left margin, stored as a GRUPO.MARGEM_ESQUERDA field with Tamanho set to the number
            // typed in txtMargemEsquerda.
            LayoutImpressaoField margem = obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.MARGEM_ESQUERDA)) ?? new LayoutImpressaoField();
            margem.Linha = 1;
            margem.Posicao = 1;
            margem.Nome = LayoutImpressao.GRUPO.MARGEM_ESQUERDA.ToString();
            margem.Tamanho = txtMargemEsquerda.getIntValue();
            margem.Alinhamento = (int)LayoutImpressaoField.ALINHAMENTO.Esquerda;
            margem.Grupo = (int)LayoutImpressao.GRUPO.MARGEM_ESQUERDA;
            if (margem.Ide.Equals(Guid.Empty))
            {
                obj.Fields.Add(margem);

            }
        }

        /// <summary>
        /// seta valor da margem direira
        /// </summary>
        private void setMargemDireita()
        {
            // Right margin, the same pattern as setMargem but with GRUPO.MARGEM_DIREITA.
            LayoutImpressaoField margem = obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.MARGEM_DIREITA)) ?? new LayoutImpressaoField();
            margem.Linha = 1;
            margem.Posicao = 1;
            margem.Nome = LayoutImpressao.GRUPO.MARGEM_DIREITA.ToString();
            margem.Tamanho = txtMargemDireita.getIntValue();
            margem.Alinhamento = (int)LayoutImpressaoField.ALINHAMENTO.Esquerda;
            margem.Grupo = (int)LayoutImpressao.GRUPO.MARGEM_DIREITA;
            if (margem.Ide.Equals(Guid.Empty))
            {
                obj.Fields.Add(margem);

            }
        }

        /// <summary>
        /// seta valoe da Altura da página
        /// </summary>
        private void setAlturaPagina()
        {
            // Page height, taken from txtAlturaPagina and stored in Tamanho under
            // GRUPO.ALTURA_PAGINA.
            LayoutImpressaoField altura_pagina = obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.ALTURA_PAGINA)) ?? new LayoutImpressaoField();
            altura_pagina.Linha = 1;
            altura_pagina.Posicao = 1;
            altura_pagina.Nome = LayoutImpressao.GRUPO.ALTURA_PAGINA.ToString();
            altura_pagina.Tamanho = txtAlturaPagina.getIntValue();
            altura_pagina.Alinhamento = (int)LayoutImpressaoField.ALINHAMENTO.Esquerda;
            altura_pagina.Grupo = (int)LayoutImpressao.GRUPO.ALTURA_PAGINA;
            if (altura_pagina.Ide.Equals(Guid.Empty))
            {
                obj.Fields.Add(altura_pagina);
            }
        }

        /// <summary>
        /// seta valor da largura da página
        /// </summary>
        private void setLarguraPagina()
        {
            // Page width, taken from txtLarguraPagina and stored in Tamanho under
            // GRUPO.LARGURA_PAGINA.
            LayoutImpressaoField largura_pagina = obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.LARGURA_PAGINA)) ?? new LayoutImpressaoField();
            largura_pagina.Linha = 1;
            largura_pagina.Posicao = 1;
            largura_pagina.Nome = LayoutImpressao.GRUPO.LARGURA_PAGINA.ToString();
            largura_pagina.Tamanho = txtLarguraPagina.getIntValue();
            largura_pagina.Alinhamento = (int)LayoutImpressaoField.ALINHAMENTO.Esquerda;
            largura_pagina.Grupo = (int)LayoutImpressao.GRUPO.LARGURA_PAGINA;
            if (largura_pagina.Ide.Equals(Guid.Empty))
            {
                obj.Fields.Add(largura_pagina);
            }
        }

        /// <summary>
        /// preenche grids
        /// </summary>
        private void fillGrids()
        {
            // Each grid is given a new collection holding only the fields of its own Grupo whose
            // Status is Ativo, so rows that delRow marks as Deletado drop out on the next call.
            // For example, a header field with Status Deletado stays in obj.Fields but no longer
            // appears in gcCabecalho.
            itemsCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.CABECALHO) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcCabecalho.ItemsSource = itemsCab;
            gcCabecalho.RefreshData();

            itemsProdCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.ITEMS_CAB) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcProdCab.ItemsSource = itemsProdCab;
            gcProdCab.RefreshData();

            itemsProd = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.ITENS) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcProduto.ItemsSource = itemsProd;
            gcProduto.RefreshData();

            itemsServicoCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.ServicosCabecalho) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcServicoCab.ItemsSource = itemsServicoCab;
            gcServicoCab.RefreshData();

            itemsServico = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.Servicos) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcServico.ItemsSource = itemsServico;
            gcServico.RefreshData();

            itemsRod = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.RODAPE) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcRod.ItemsSource = itemsRod;
            gcRod.RefreshData();

            itemsTrocaCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.TROCA_CAB) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcTrocaCab.ItemsSource = itemsTrocaCab;
            gcTrocaCab.RefreshData();

            itemsTroca = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.TROCA) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcTroca.ItemsSource = itemsTroca;
            gcTroca.RefreshData();

            itemsInsumoCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.INSUMOS_CAB) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcInsumoCab.ItemsSource = itemsInsumoCab;
            gcInsumoCab.RefreshData();

            itemsInsumo = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.INSUMOS) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcInsumo.ItemsSource = itemsInsumo;
            gcInsumo.RefreshData();

            itemsAdicionaisCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.AdicionaisCabecalho) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcAdicionaisCab.ItemsSource = itemsAdicionaisCab;
            gcAdicionaisCab.RefreshData();

            itemsAdicionais = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.Adicionais) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcAdicionais.ItemsSource = itemsAdicionais;
            gcAdicionais.RefreshData();

            itemsAdicionaisInsumoCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.ADICIONAIS_INSUMOS_CAB) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcAdicionaisInsumoCab.ItemsSource = itemsAdicionaisInsumoCab;
            gcAdicionaisInsumoCab.RefreshData();

            itemsAdicionaisInsumo = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.ADICIONAIS_INSUMOS) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcAdicionaisInsumo.ItemsSource = itemsAdicionaisInsumo;
            gcAdicionaisInsumo.RefreshData();

            itemsRecebCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.RECEBIVEIS_CABECALHO) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcRecebCab.ItemsSource = itemsRecebCab;
            gcRecebCab.RefreshData();

            itemsItensRecebCab = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.ITENS_RECEBIVEIS_CABECALHO) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcItensRecebCab.ItemsSource = itemsItensRecebCab;
            gcItensRecebCab.RefreshData();

            itemsReceb = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.RECEBIVEIS) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcReceb.ItemsSource = itemsReceb;
            gcReceb.RefreshData();

            itemsRecebRod = new ObservableCollection<LayoutImpressaoField>(obj.Fields.FindAll(i => i.Grupo.Equals((int)GRUPO.RECEBIVEIS_RODAPE) && i.Status.Equals((int)Util.Enumerators.Registro.Status.Ativo)));
            gcRecebRod.ItemsSource = itemsRecebRod;
            gcRecebRod.RefreshData();

            // The raffle grid filters through FieldsOnlyAtivo and then by group, and its data goes
            // in through the component's updateSource.
            itemsSorteio = new ObservableCollection<LayoutImpressaoField>(obj.FieldsOnlyAtivo().FindAll(i => i.Grupo.Equals((int)GRUPO.Sorteio)));
            compSorteio.updateSource(itemsSorteio);
        }

        /// <summary>
        /// preenche formulário
        /// </summary>
        private void fillForm()
        {
            // Each page setting is read from the Tamanho of its special field; when the layout has
            // no such field, the Tamanho of a newly constructed LayoutImpressaoField is shown
            // instead.
            txtNome.Text = obj.Nome;
            cbTipo.selectIndexFromIntValue(obj.Tipo);
            txtCharacterLinha.EditValue = (obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.CHARACTERES_LINHA)) ?? new LayoutImpressaoField()).Tamanho;
            // Pagination is selected by its string value, because it was stored as an integer in
            // Tamanho by setLinhas.
            cbTipoPaginacao.selectIndexFromStringValue((obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.TIPO)) ?? new LayoutImpressaoField()).Tamanho.ToString());
            txtMargemEsquerda.EditValue = (obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.MARGEM_ESQUERDA)) ?? new LayoutImpressaoField()).Tamanho;
            txtMargemDireita.EditValue = (obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.MARGEM_DIREITA)) ?? new LayoutImpressaoField()).Tamanho;
            txtAlturaPagina.EditValue = (obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.ALTURA_PAGINA)) ?? new LayoutImpressaoField()).Tamanho;
            txtLarguraPagina.EditValue = (obj.Fields.FirstOrDefault(i => i.Grupo.Equals((int)LayoutImpressao.GRUPO.LARGURA_PAGINA)) ?? new LayoutImpressaoField()).Tamanho;
            cbOrdenacao_Itens.selectIndexFromIntValue(obj.OrdenacaoItens);
            chkTciketOS.IsChecked = obj.TicketOS;

            // The grids are rebuilt from the new obj, so rows from a previous layout are not kept.
            fillGrids();

            // An empty byte array is treated like no image, so the editor shows nothing rather
            // than trying to decode zero bytes.
            imgCabecalho.EditValue = (obj.FotoCabecalho != null && obj.FotoCabecalho.Length > 0) ? obj.FotoCabecalho : null;
            imgRodape.EditValue = (obj.FotoRodape != null && obj.FotoRodape.Length > 0) ? obj.FotoRodape : null;

            cbImpressora.EditValue = obj.Impressora;
            txtVias.EditValue = obj.Vias;
            // Re-evaluated here because fillForm can change the type without going through
            // configTelaByTipo.
            setVisibilityTxtVias();
        }

        /// <summary>
        /// seta propriedade visibility do txtVias
        /// </summary>
        private void setVisibilityTxtVias()
        {
            // The types whose copy count is not chosen by the user; Expedicao is fixed at 1 copy
            // in getViasForTicket.
            int[] tiposInvisibilityViasTicket = new int[]
            {
                TIPO.Expedicao.toInt(),
                TIPO.Sorteio.toInt(),
            };

            // For example, Venda is not in the array, so the box is Visible; Sorteio is in it, so
            // the box is hidden.
            llyVias.Visibility = (!tiposInvisibilityViasTicket.Contains(cbTipo.getIntValue())).toVisibility();
        }

        #region eventos de tecla
        /// <summary>
        /// eventos de tecla up
        /// </summary>
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and stays open, and F5 discards the form for a new
            // layout, the same as the ribbon buttons.
            if (e.Key.Equals(Key.F2))
                saveForm(true);
            else if (e.Key.Equals(Key.F3))
                saveForm(false);
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }
        #endregion

        #region eventos de form
        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableCabView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            // Header rows get an extra check for exclusive lines before the generic validation.
            bStatus.Content = string.Empty;
            try
            {
                var row = gcCabecalho.GetRow(e.RowHandle);
                if (row == null)
                    return;

                // validateRow catches its own errors, so the catch below only handles failures
                // from GetRow and from this exclusive-line check.
                obj.validaLinhasExclusivasCabecalho(row as LayoutImpressaoField);
                validateRow(LayoutImpressao.GRUPO.CABECALHO, sender, e);
            }
            catch (Exception exc)
            {
                // A rejected row is rolled back and isLocked is released, so the next new-item row
                // can start again.
                tableCabView.CancelRowEdit();
                isLocked = false;
                bStatus.Content = exc.getExceptionMessage();
                gcCabecalho.RefreshData();
            }
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableRodView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            // Each of these one-line handlers only decides which GRUPO the generic validateRow
            // writes into the row; attaching a grid to the wrong handler moves its rows into
            // another section when the layout is saved.
            validateRow(LayoutImpressao.GRUPO.RODAPE, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.ITENS, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableProdCabView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.ITEMS_CAB, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableServicoCabView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.ServicosCabecalho, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableViewServico_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.Servicos, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableTrocaCabView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.TROCA_CAB, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableTrocaView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.TROCA, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableInsumoCabView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.INSUMOS_CAB, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableInsumoView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.INSUMOS, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableAdicionaisCabView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.AdicionaisCabecalho, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableAdicionaisView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.Adicionais, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableAdicionaisInsumoCabView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.ADICIONAIS_INSUMOS_CAB, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void tableAdicionaisInsumoView1_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.ADICIONAIS_INSUMOS, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void TableRecebCabView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            // Receivables header rows are checked against the exclusive-line rule for the page
            // header (CabecalhoPage) before the generic validation.
            bStatus.Content = string.Empty;
            try
            {
                var row = gcRecebCab.GetRow(e.RowHandle);
                if (row == null)
                    return;

                obj.validaLinhasExclusivasRecebivel((row as LayoutImpressaoField), Field.TypeObjetos.CabecalhoPage);
                validateRow(LayoutImpressao.GRUPO.RECEBIVEIS_CABECALHO, sender, e);
            }
            catch (Exception exc)
            {
                tableRecebCabView.CancelRowEdit();
                isLocked = false;
                bStatus.Content = exc.getExceptionMessage();
                gcRecebCab.RefreshData();
            }
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void TableItensRecebCabView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.ITENS_RECEBIVEIS_CABECALHO, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void TableRecebView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            validateRow(LayoutImpressao.GRUPO.RECEBIVEIS, sender, e);
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void TableRecebRodView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            // Receivables footer rows get the same check against the page footer (RodapePage);
            // validateCell repeats it whenever Linha is edited in this grid.
            bStatus.Content = string.Empty;
            try
            {
                var row = gcRecebRod.GetRow(e.RowHandle);
                if (row == null)
                    return;

                obj.validaLinhasExclusivasRecebivel((row as LayoutImpressaoField), Field.TypeObjetos.RodapePage);
                validateRow(LayoutImpressao.GRUPO.RECEBIVEIS_RODAPE, sender, e);
            }
            catch (Exception exc)
            {
                tableRecebRodView.CancelRowEdit();
                isLocked = false;
                bStatus.Content = exc.getExceptionMessage();
                gcRecebRod.RefreshData();
            }
        }

        /// <summary>
        /// table view valida a linha selecionada
        /// </summary>
        private void compSorteio_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            // Raffle rows are tagged with GRUPO.Sorteio; the component forwards its grid's
            // ValidateRow here through ValidateRowCommand.
            validateRow(LayoutImpressao.GRUPO.Sorteio, sender, e);
        }
        #endregion

        #region métodos de table view
        /// <summary>
        /// deleta as linhas selecionadas da table view
        /// </summary>
        private void delRow(TableView table)
        {
            // Pressing Delete with nothing selected shows this message instead of doing nothing.
            if (table.Grid.GetSelectedRowHandles().Length == 0)
                throw new ExceptionFP("Selecione ao menos um registro antes de deletar");

            foreach (int handle in table.Grid.GetSelectedRowHandles())
            {
                // Each selected row is matched to its field through the text of the Ide column,
                // parsed as a Guid. The field is kept in obj.Fields with Status Deletado rather
                // than removed; if no field matches, the status is written to a throwaway instance
                // and nothing changes.
                string ide = table.Grid.GetCellDisplayText(handle, table.Grid.Columns["Ide"]).ToString();
                (obj.Fields.FirstOrDefault(i => i.Ide.Equals(Guid.Parse(ide))) ?? new LayoutImpressaoField()).Status = (int)Util.Enumerators.Registro.Status.Deletado;
            }

            // The grids are rebuilt so that the fields just marked Deletado disappear from view.
            fillGrids();
        }

        /// <summary>
        /// preview key down
        /// </summary>
        private void previewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            TableView table = sender as TableView;
            // Delete removes rows only when no cell editor is open, so inside an editor it still
            // deletes text, and never on the new-item row, whose Ide cell holds no saved field.
            if (e.Key.Equals(Key.Delete) && table.IsEditing == false && !table.FocusedRowHandle.Equals(DataControlBase.NewItemRowHandle))
            {
                try
                {
                    delRow(table);
                }
                catch (Exception exc)
                {
                    bStatus.Content = exc.getExceptionMessage();
                }
            }
        }
        /// <summary>
        /// evento de focused row handle changed
        /// </summary>
        private void focusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            TableView table = sender as TableView;
            // Moving onto the new-item row starts a new row straight away; isLocked stops this
            // from happening again until rowUpdated or a failed validation clears it.
            if (isLocked == false && table.FocusedRowHandle.Equals(DataControlBase.NewItemRowHandle))
            {
                isLocked = true;
                table.AddNewRow();
            }
        }

        /// <summary>
        /// evento init new row
        /// </summary>
        private void initNewRow(object sender, InitNewRowEventArgs e)
        {
            try
            {
                // Defaults are written by column position, not by name, so the column order in
                // each grid's XAML must match these indexes: column 0 gets a new Guid, columns 1
                // and 2 get 1, column 4 an empty string and column 5 left alignment, while column
                // 3 keeps the grid's default.
                TableView table = sender as TableView;
                var row = table.Grid.GetRow(e.RowHandle);
                newItem = row as LayoutImpressaoField;
                // The new Guid is what lets delRow find the row again, and it makes the Ide
                // non-empty.
                table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns[0], Guid.NewGuid());
                table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns[1], 1);
                table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns[2], 1);
                table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns[4], string.Empty);
                table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns[5], (int)LayoutImpressaoField.ALINHAMENTO.Esquerda);
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        /// <summary>
        /// evento row updated
        /// </summary>
        private void rowUpdated(object sender, RowEventArgs e)
        {
            // The grid is refreshed once a row is committed, and the lock is released so another
            // new row can be started.
            TableView table = sender as TableView;
            table.Grid.RefreshData();
            isLocked = false;
        }

        /// <summary>
        /// evento showing editor
        /// </summary>
        private void showingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Any exception here is reported in the status bar, and the editor then opens or stays
            // closed according to e.Cancel as set so far.
            try
            {
                TableView table = sender as TableView;
                // Texto can only be edited on a TEXTO_PERSONALIZADO field. For other fields, and for a row that
                // has no object yet, it is blanked and the editor is refused.
                if (e.Column.Equals(table.Grid.Columns["Texto"]))
                {
                    var row = table.Grid.GetRow(e.RowHandle);
                    newItem = row as LayoutImpressaoField;
                    if (newItem == null || !newItem.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString()))
                    {
                        table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns["Texto"], string.Empty);
                        e.Cancel = true;
                    }
                }
                else if (e.Column.Equals(table.Grid.Columns["Tamanho"]))
                {
                    var row = table.Grid.GetRow(e.RowHandle);
                    newItem = row as LayoutImpressaoField;
                    // Tamanho follows the opposite rule: it is locked to 0 on TEXTO_PERSONALIZADO fields and on
                    // rows that have no object yet, and is editable otherwise.
                    if (newItem == null || newItem.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString()))
                    {
                        table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns["Tamanho"], 0);
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        /// <summary>
        ///valida row
        ///</summary>
        private void validateRow(LayoutImpressao.GRUPO grupoLayoutImpressao, object sender, GridRowValidationEventArgs e)
        {
            // Shared by every grid. It tags the committed row with the section's Grupo, keeps its
            // text and size mutually exclusive, validates it and appends it to obj.Fields if it is
            // new.
            TableView table = sender as TableView;
            try
            {
                bStatus.Content = string.Empty;
                var row = table.Grid.GetRow(e.RowHandle);
                if (row == null)
                    return;

                newItem = row as LayoutImpressaoField;
                // The section comes from the grid that raised the event, not from the user, so a
                // row always belongs to the grid it was typed in.
                newItem.Grupo = grupoLayoutImpressao.toInt();
                // Links the row to the layout through obj.Ide as it is at the moment the row is
                // validated.
                newItem.LayoutImpressao__Ide = obj.Ide;

                // Texto and Tamanho are kept mutually exclusive. A named field loses its text, and
                // a TEXTO_PERSONALIZADO field loses its size, in both the object and the grid cell.
                if (!newItem.Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString()))
                {
                    newItem.Texto = string.Empty;
                    table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns.FirstOrDefault(i => i is GridColumn && ((GridColumn)i).FieldName.Equals("Texto")), string.Empty);
                }
                else
                {
                    newItem.Tamanho = 0;
                    table.Grid.SetCellValue(e.RowHandle, table.Grid.Columns.FirstOrDefault(i => i is GridColumn && ((GridColumn)i).FieldName.Equals("Tamanho")), string.Empty);
                }

                // Any failure in LayoutImpressaoFieldBLL.isValid is handled by the catch below,
                // which rolls back the row.
                BLL.LayoutImpressaoFieldBLL.isValid(newItem);
                // Only rows coming from the new-item row are added; existing rows are already the
                // same objects as in obj.Fields, so their edits need no copying.
                if (e.RowHandle.Equals(DataControlBase.NewItemRowHandle))
                    obj.addFieldItem(newItem);
            }
            catch (Exception exc)
            {
                // On any failure the edit is cancelled, the lock is released and the grid is
                // redrawn from its collection.
                table.CancelRowEdit();
                isLocked = false;
                bStatus.Content = exc.getExceptionMessage();
                table.Grid.RefreshData();
            }
        }

        /// <summary>
        /// valida célula
        /// </summary>
        private void validateCell(object sender, GridCellValidationEventArgs e)
        {
            TableView table = sender as TableView;
            try
            {
                bStatus.Content = string.Empty;
                // Linha and Posicao must not be zero; typing 0 in either shows "Valor não pode ser
                // zero" and cancels the edit.
                if ((e.Column.Equals(table.Grid.Columns["Linha"]) || e.Column.Equals(table.Grid.Columns["Posicao"])) && e.Value.toInt().isZero())
                    throw new ExceptionFP("Valor não pode ser zero");
                else if (e.Column.Equals(table.Grid.Columns["Linha"]))
                {
                    // Only the receivables footer grid checks Linha here. A deep copy of the row
                    // gets the new value, so the exclusive-line rule can be tested without
                    // changing the live row before the edit is accepted; in every other grid row
                    // stays null and no check runs.
                    var row = table.Equals(tableRecebRodView) ? table.Grid.GetRow(e.RowHandle).deepCloneByExpressionTree<object>() : null;
                    if (row != null)
                    {
                        (row as LayoutImpressaoField).Linha = e.Value.toInt();
                        obj.validaLinhasExclusivasRecebivel(row as LayoutImpressaoField, Field.TypeObjetos.RodapePage);
                    }
                }
                else if (e.Column.Equals(table.Grid.Columns["Nome"]))
                {
                    // A null or empty Nome is rejected at cell level, before the row validation
                    // runs.
                    if (e.Value == null || e.Value.ToString().isEmpty())
                        throw new ExceptionFP("Informe o campo");
                }
                else if (!e.RowHandle.Equals(DataControlBase.NewItemRowHandle))
                    table.CommitEditing();
            }
            catch (Exception exc)
            {
                // A rejected cell cancels the whole row edit and releases isLocked, as a rejected
                // row does.
                table.CancelRowEdit();
                isLocked = false;
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        /// <summary>
        /// evento do combobox tipo
        /// </summary>
        private void cbTipo_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Each change of type collapses and shows the tabs again and sends the user back to
            // the first tab.
            configTelaByTipo();
        }
        #endregion

        #region eventos de ribbon
        /// <summary>
        /// evento loaded da tela
        /// </summary>
        private void DXRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// evento do re-configurar
        /// </summary>
        private void tabConfigurar_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// evento do novo
        /// </summary>
        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Discards the current layout and any edits not yet saved, the same as F5.
            clearForm();
        }

        /// <summary>
        /// evento do biSalvarContinue
        /// </summary>
        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Saves and leaves the window open, the same as F3.
            saveForm(false);
        }

        /// <summary>
        /// evento do biSalvar
        /// </summary>
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Saves and closes the window, the same as F2.
            saveForm(true);
        }

        /// <summary>
        /// evento do ajuda
        /// </summary>
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Opens the layout help page in the default browser through AbrirNavegador.padrao.
            AbrirNavegador.padrao("https://docs.example/publico/post/layout-de-ticket/024dc804-5d8f-43fd-a5f1-0af747a1cc57");
        }

        /// <summary>
        /// evento do imprimir
        /// </summary>
        private void biVisualizarImpressao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The preview is refused while obj.Ide is empty.
                if (obj.Ide.isEmpty())
                    throw new ExceptionFP("Layout não possui campos adicionados");

                // Grid edits are committed so the preview shows the rows as typed, but unlike
                // saveForm it does not copy the name, type or page settings from the controls, so
                // those appear as they were when the layout was last loaded or saved.
                confirmaValoresGrids();
                PreviewImpressao preview = new PreviewImpressao(obj, sequencia);
                preview.ShowDialog();
                // The sequence number may change in the preview dialog, so it is read back into
                // the static field for the next preview.
                sequencia = preview.sequencia;
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        /// <summary>
        /// evento do exportar
        /// </summary>
        private void biExportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                // Exporting always saves first. saveForm handles its own errors, so the only sign
                // of failure is that the status text is not "Gravado", and in that case nothing is
                // exported.
                saveForm(false);
                if (!"Gravado".Equals(bStatus.Content))
                    return;
                // fileName is built here only for the message shown to the user; export is given
                // only obj.
                string startupPath = AppDomain.CurrentDomain.BaseDirectory + "\\";
                string fileName = startupPath + obj.Nome + ".etx";

                BLL.LayoutImpressaoBLL.export(obj);
                BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Layout_Ticket.logGravou(string.Format("Exportou o Ticket Ide: {0} Nome: {1}", obj.Ide, obj.Nome)));
                MessageBox.Show("Arquivo exportado para: " + fileName);
                // Starting a folder path opens it in the Windows shell, so the user sees the
                // application directory.
                Process.Start(startupPath);
            }
            catch (ExceptionFP fp)
            {
                bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.getExceptionMessage());
            }
        }

        /// <summary>
        /// evento do importar
        /// </summary>
        private void biImportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // An empty or null file name means the user cancelled the dialog, and nothing
                // changes.
                string fileName = BLL.CommonBLL.searchFile("etx");
                if (!string.IsNullOrEmpty(fileName))
                {
                    // The file is loaded into the current obj and the controls and grids are
                    // refreshed from it; nothing is saved until the user saves.
                    BLL.LayoutImpressaoBLL.import(obj, fileName);
                    fillForm();
                }
            }
            catch (ExceptionFP fp)
            {
                bStatus.Content = fp.getExceptionMessage();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.getExceptionMessage());
            }
        }

        /// <summary>
        /// evento do modelos de layout
        /// </summary>
        private void biDownloadModelos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Opens the page of layout templates in the default browser.
            AbrirNavegador.padrao("https://docs.example/publico/post/layout-de-ticket-modelos/3f415123-491c-4975-a396-29c95768c41c");
        }
        #endregion
    }
}
