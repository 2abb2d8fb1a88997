/*
 * Shows the grade variants (size and color combinations) of one product in a DevExpress grid, and
 * lets the user add, remove, print labels for and edit the EAN of those variants. Changes go
 * straight to the database through the BLL classes as they happen; the window does not wait for a
 * final save. The grid is always rebound from a fresh BLL query, while the private listObj is kept
 * only for duplicate checks. Every add or removal is also recorded in the public
 * listProdutoGradeEdited, which the window exposes to its caller.
 */
using DevExpress.Xpf.Printing;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using BLL;
using Util.Enumerators;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Interação lógica para ProdutosUI_Grade.xam
    /// </summary>
    public partial class ProdutosUI_Grade : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// Loaded once in the constructor; its ValidarEan and BloquearEan flags are passed on
        /// whenever an EAN cell is edited.
        /// </summary>
        Entity.Configs.ProdutoConfig config;
        public Produto obj = new Produto();
        /// <summary>
        /// Screen-side copy of the variants, used by addListSeExistir to skip combinations already
        /// present. It is loaded in the constructor, appended on each add and reloaded after
        /// removals; the grid never binds to it.
        /// </summary>
        private List<ProdutoGrade> listObj = new List<ProdutoGrade>();
        /// <summary>
        /// Keeps at most one entry per Codigo: an added variant is inserted or replaces the old
        /// entry, and a removed one is marked with status Removido.
        /// </summary>
        public List<ProdutoGrade> listProdutoGradeEdited = new List<ProdutoGrade>();
        /// <summary>
        /// Filled in the constructor with the codes of the active branches.
        /// </summary>
        public List<int> filiaisCodigo = new List<int>();

        public void Dispose()
        {
        }

        /// <summary>
        /// Runs in a fixed order: grade check, configuration, variant list, branch codes, then grid
        /// fill.
        /// </summary>
        public ProdutosUI_Grade(Produto obj, bool isModoGrade = false)
        {

            InitializeComponent();

            this.obj = obj;

            // Only grade-type products are accepted; for any other product the constructor throws
            // and no data is loaded.
            if (obj.isNotGrade())
                throw new ExceptionFP("Produto não é do tipo Grade");


            this.config = BLL.Configs.ProdutoConfigBLL.get();
            this.listObj = ProdutoGradeBLL.list(obj.Ide, "", 0, 0, true, true);

            //carregar todos os filiais disponiveis
            filiaisCodigo = FilialBLL.listAllCodigosOnlyAtivas();

            fillGrid(); //coloca dados na grid
        }


        private void fillGrid()
        {
            // Binds to a new query result rather than to listObj, so the grid shows what is
            // stored, including rows saved moments earlier.
            this.gridControl.DataContext = BLL.ProdutoGradeBLL.list(obj.Ide, "", 0, 0, true, true);
            gridControl.RefreshData();
        }

        private void adicionarItem()
        {
            try
            {
                var selectGrade = new ProdutosUI_GradeAdd();

                selectGrade.ShowDialog();

                // Does nothing when the dialog returns no size and no color.
                if (selectGrade.listCorSelected.Count.isGreaterThanZero() || selectGrade.listTamSelected.Count.isGreaterThanZero())
                {
                    // Builds the cross product of the choices. For example, 2 sizes and 3 colors
                    // give 6 variants. Sizes alone give one variant per size with an empty Cor,
                    // and colors alone give one per color with an empty Tamanho.
                    if (selectGrade.listTamSelected.Count > 0)
                    {
                        foreach (var tamObj in selectGrade.listTamSelected)
                        {
                            if (selectGrade.listCorSelected.Count > 0)
                            {
                                foreach (var corObj in selectGrade.listCorSelected)
                                {
                                    var newGrade = new ProdutoGrade
                                    {
                                        Filial = Login.get.Filial.Codigo,
                                        Produto__Codigo = obj.Codigo,
                                        Produto__Ide = obj.Ide,
                                        Tamanho = tamObj,
                                        Cor = corObj,
                                    };
                                    addListSeExistir(newGrade);
                                }
                            }
                            else
                            {
                                var newGrade = new ProdutoGrade
                                {
                                    Filial = Login.get.Filial.Codigo,
                                    Produto__Codigo = obj.Codigo,
                                    Produto__Ide = obj.Ide,
                                    Tamanho = tamObj,
                                    Cor = new Cor(),
                                };
                                addListSeExistir(newGrade);
                            }
                        }
                    }
                    else
                    {
                        foreach (var corObj in selectGrade.listCorSelected)
                        {
                            var newGrade = new ProdutoGrade
                            {
                                Filial = Login.get.Filial.Codigo,
                                Produto__Codigo = obj.Codigo,
                                Produto__Ide = obj.Ide,
                                Tamanho = new Tamanho(),
                                Cor = corObj,
                            };
                            addListSeExistir(newGrade);
                        }
                    }
                    fillGrid();
                }
            }
            catch (Exception ex)
            {
                // Each combination is saved as it is built. If one fails, the earlier ones stay
                // saved, fillGrid is skipped and the error goes to the status bar.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void addListSeExistir(ProdutoGrade grade)
        {
            // Codigo has to be generated first because the duplicate test compares Codigo and
            // Filial.
            grade.genCodigo();

            //Verifica se a grade existe na minha lista da tela não necessariamente no banco
            if (!listObj.Exists(x => x.Codigo.Equals(grade.Codigo) && x.Filial.Equals(grade.Filial)))
            {
                // Keeps an existing Ide and only creates a Guid when it is empty.
                grade.Ide = grade.Ide.genGuidIfEmpty();
                // Saves the variant at once, together with its stock initialization, before it is
                // added to the in-memory lists.
                ProdutoGradeBLL.saveComInicializacaoEstoqueTransaction(obj, grade);

                listObj.Add(grade); //adicionar na lista da tela

                //ver se ja existe na lista a ser salva/atualizada
                if (listProdutoGradeEdited.Where(i => i.Codigo.Equals(grade.Codigo)).Any())
                    listProdutoGradeEdited[listProdutoGradeEdited.FindIndex(i => i.Codigo.Equals(grade.Codigo))] = grade;
                else
                    listProdutoGradeEdited.Add(grade);

            }
        }

        private void removeProdutoGrade()
        {
            try
            {
                // Runs before any row is deleted, so a failure here leaves every selected row
                // untouched.
                PermissionValidatorBLL.valPermissao(Tela.Produto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, null);
                // With no rows selected, the ExceptionFP thrown below is caught here and its
                // message is shown in the status bar.
                if ((from i in this.tableView1.Grid.GetSelectedRowHandles() select i).Count() > 0)
                {
                    foreach (int rowhandle in this.tableView1.Grid.GetSelectedRowHandles())
                    {
                        object row = this.gridControl.GetRow(rowhandle);
                        ProdutoGrade gp = (ProdutoGrade)row;

                        // Rows are deleted one at a time. If one fails partway, the earlier
                        // deletions remain and the grid is not refreshed.
                        ProdutoGradeBLL.delAndRemoveEstoque(gp); //excluir tmb do estoque_atual

                        //altera o status da grade que ja esta na produtosUI
                        var itemProdutoGradeExists = listProdutoGradeEdited.FirstOrDefault(i => i.Codigo.Equals(gp.Codigo));
                        // A variant already tracked, for example one added in this session, is
                        // only flagged as removed, so the list keeps one entry per Codigo.
                        if (itemProdutoGradeExists.isNotNull())
                            itemProdutoGradeExists.Status = (int)Util.Enumerators.Registro.Status.Removido;
                        else //adicionar na lista
                        {
                            gp.Status = (int)Util.Enumerators.Registro.Status.Removido;
                            listProdutoGradeEdited.Add(gp);
                        }

                    }
                    // Reloading listObj means removed combinations no longer count as duplicates
                    // and can be added again.
                    this.listObj = ProdutoGradeBLL.list(this.obj.Ide, "", 0, 0, true, true);
                    this.fillGrid();
                    // Returning here skips the "nothing selected" error below.
                    return;
                }
                throw new ExceptionFP("Selecione as grades que deseja remover");
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
       

        private void callEtiqueta()
        {
            try
            {
                if ((from i in this.tableView1.Grid.GetSelectedRowHandles() select i).Count() > 0)
                {
                    var listProduto = new List<Produto>();

                    foreach (int rowhandle in this.tableView1.Grid.GetSelectedRowHandles())
                    {
                        object row = this.gridControl.GetRow(rowhandle);
                        ProdutoGrade gp = (ProdutoGrade)row;

                        // Each selected row gets its own copy of the product. If obj itself were
                        // shared, every entry would end up with the last assigned SelectedGrade.
                        var proSelected = (Produto)Util.CustomClasses.Converter.Clone(obj);
                        proSelected.SelectedGrade = gp;
                        listProduto.Add(proSelected);
                    }

                    var etiqueta = new EtiquetaUI_PrintFast(listProduto, false);
                    etiqueta.ShowDialog();
                }
                else
                    throw new ExceptionFP("Selecione um registro.");
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// These toolbar handlers only delegate; each target method catches its own exceptions and
        /// reports them in the status bar.
        /// </summary>
        private void biAdicionar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.adicionarItem();
        }

        private void biRemover_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            removeProdutoGrade();
        }

        private void biEtiqueta_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEtiqueta();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TableView1_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            try
            {
                // Clears any message left by an earlier failure before the new edit is handled.
                bStatus.Content = string.Empty;
                ProdutoGrade grade = e.Row as ProdutoGrade;

                // Only edits to CodigoEan on rows that have an Ide are saved here, and a null EAN
                // is sent as an empty string. Edits to other columns are not persisted by this
                // handler.
                if (e.Column.FieldName.Equals(nameof(grade.CodigoEan)) && grade.Ide.isNotEmpty())
                    ProdutoGradeBLL.updateCodigoEan(grade.Ide, grade.CodigoEan ?? string.Empty, config.ValidarEan, config.BloquearEan);
            }
            catch (Exception ex)
            {
                // Uses the complete exception message, where the other handlers use the short
                // form.
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void TableView1_FocusedRowHandleChanged(object sender, DevExpress.Xpf.Grid.FocusedRowHandleChangedEventArgs e)
        {
            // Opens the cell editor whenever focus moves to another row, so typing goes straight
            // into the cell.
            tableView1.ShowEditor();
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2, F3 and Delete are the same as the Add, Label and Remove buttons; Delete only
            // acts when no cell editor is open.
            if (e.Key.Equals(Key.F2))
                adicionarItem();
            else if (e.Key.Equals(Key.F3))
                callEtiqueta();
            else if (e.Key.Equals(Key.Delete) && tableView1.ActiveEditor == null)
                removeProdutoGrade();

        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Opens the help article for this screen in the browser through AbrirNavegador.padrao.
            AbrirNavegador.padrao("https://ajuda.example/publico/post/selecao-de-grade/c0bf4617-7382-4cbc-8206-8a8fa2353c2c");
        }
    }
}
