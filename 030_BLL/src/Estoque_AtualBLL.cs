/*
 * Keeps the current-stock rows (Estoque_Atual) for each branch and product in step with movement
 * lines. It also provides the validation, save and existence checks those rows need. Rows are
 * saved either through the shared static repository, with Find then Add or Update, or through a
 * new Estoque_AtualDAL, with an existence check then insert or update. Posting starts in
 * inventoryAdjustment, which decides whether a line moves stock. It then sends manufactured lines
 * to their composition inputs, plain lines to clearedEstoqueAtualFromEfetivaMovimento, and kit or
 * combination parts through recursion, and finally refreshes costs for purchases. The ForWeb
 * variants apply already-posted lines on the bridge side and set bridge flags so each posting or
 * reversal is applied once. While the sync bridge runs, Login.get.IsSyncBridge stops local
 * timestamping.
 */
using DAL;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;


namespace BLL
{
    public partial class Estoque_AtualBLL
    {
        /// <summary>
        /// Shared by the unit-of-work save and saveEstoqueMinimo; both call its Commit after Add or
        /// Update.
        /// </summary>
        private static Estoque_AtualRepository db = new Estoque_AtualRepository();

        /// <summary>
        /// Throws ExceptionFP for a zero branch, an empty product code or an empty product id.
        /// Every save path here calls it after assigning the Ide, except saveEstoqueMinimo.
        /// </summary>
        public static void isValid(Estoque_Atual o)
        {
            if (o.Filial.isZero()) throw new ExceptionFP("Filial incorreta, verifique com o suporte");
            if (o.Produto.isEmpty()) throw new ExceptionFP("Produto incorreto, verifique com o suporte.");
            if (o.Produto__Ide.isEmpty()) throw new ExceptionFP("Produto__Ide não informado.");
        }

        /// <summary>
        /// Finds the row by Ide in the unit of work's context to choose Add or Update, then commits
        /// the shared repository. Unlike the public save, it does not fill a missing Produto__Ide,
        /// so such a row fails validation.
        /// </summary>
        private static void save(Estoque_Atual o, UnitOfWork unitOfWork)
        {
            // The Ide is set before the lookup, so a row with an empty Ide is never found and is
            // added with its new Guid.
            o.Ide = o.Ide.genGuidIfEmpty();
            isValid(o);
            // Only local edits get a new modification time; during bridge sync the incoming value
            // is kept.
            if (!Login.get.IsSyncBridge) o.Data_Alteracao = DateTime.Now;

            if (db.Find(unitOfWork.Context, o.Ide) == null)
                db.Add(o, unitOfWork.Context);
            else db.Update(o, unitOfWork.Context);

            db.Commit();
        }

        /// <summary>
        /// Every stock change in this class ends here. It fills a missing product id, validates,
        /// then uses valExists on the Ide to choose a DAL update or insert.
        /// </summary>
        public static void save(Estoque_Atual o)
        {
            o.Ide = o.Ide.genGuidIfEmpty();
            // Must run before isValid, which would otherwise reject a row carrying only the
            // product code.
            ajusteProdutoIdeNaoInformado(o);
            isValid(o);
            if (!Login.get.IsSyncBridge) o.Data_Alteracao = DateTime.Now;

            var dbEstoqueAtual = new DAL.Estoque_AtualDAL();
            if (valExists(o)) dbEstoqueAtual.update(o);
            else dbEstoqueAtual.insert(o);
        }

        /// <summary>
        /// Acts only when the id is empty and a code is present. It prefers the Ide of the loaded
        /// objProduto and otherwise looks the code up through ProdutoBLL. With both empty nothing
        /// changes and isValid throws afterwards.
        /// </summary>
        private static void ajusteProdutoIdeNaoInformado(Estoque_Atual estoqueAtual)
        {
            if (estoqueAtual.Produto__Ide.isEmpty() && estoqueAtual.Produto.isNotEmpty())
            {
                if (estoqueAtual.objProduto.Ide.isNotEmpty()) estoqueAtual.Produto__Ide = estoqueAtual.objProduto.Ide;
                else estoqueAtual.Produto__Ide = ProdutoBLL.getIdeProduto(estoqueAtual.Produto); //Fallback
            }
        }

        /// <summary>
        /// Repoints every stock row from ideAntigo to ideNovo in one field update. The SET part
        /// uses the plain Produto__Ide parameter holding the new id, and the WHERE part uses the
        /// parameter built with the "old" qualifier holding the old id, so both can name the same
        /// column.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            Estoque_AtualDAL db = new Estoque_AtualDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";

            db.param = new List<SqlParameter>(){
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo)
            };

            db.updateField();
        }

        /// <summary>
        /// Same single-field update as updateProdutoIde, applied to ProdutoGrade__Ide.
        /// </summary>
        public static void updateProdutoGradeIde(Guid ideAntigo, Guid ideNovo)
        {
            Estoque_AtualDAL db = new Estoque_AtualDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide, "old") ?? "";

            db.param = new List<SqlParameter>(){
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo)
            };

            db.updateField();
        }

        /// <summary>
        /// True when a row with obj.Ide exists, whatever its status; the public save uses it to
        /// choose update over insert.
        /// </summary>
        public static bool valExists(Estoque_Atual obj)
        {
            Estoque_AtualDAL db = new Estoque_AtualDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.exists();
        }

        /// <summary>
        /// True when no row with a status other than Inativo matches the branch, the product id and
        /// the size and colour codes of produto.SelectedGrade. An inactive row with the same keys
        /// does not count. SelectedGrade with Tamanho and Cor must be loaded. Parameters are
        /// matched to the WHERE clause by name, so their list order does not matter.
        /// </summary>
        public static bool valNotExists(int filial, Produto produto)
        {
            Estoque_AtualDAL db = new Estoque_AtualDAL();
            db.where = SqlFilter.equal(() => db.tbl.Filial) + " AND \r\n                          " + SqlFilter.equal(() => db.tbl.Produto__Ide) + " AND \r\n                          " + SqlFilter.equal(() => db.tbl.Tamanho) + " AND \r\n                          " + SqlFilter.equal(() => db.tbl.Cor) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Inativo.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tamanho), System.Data.SqlDbType.Int, produto.SelectedGrade.Tamanho.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cor), System.Data.SqlDbType.Int, produto.SelectedGrade.Cor.Codigo)
            };
            return db.notExists();
        }

        /// <summary>
        /// Checks by Ide alone with no status filter; saveToBridge uses it to choose insert or
        /// update.
        /// </summary>
        public static bool valNotExists(Guid ideEstoqueAtual)
        {
            Estoque_AtualDAL db = new Estoque_AtualDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideEstoqueAtual),
            };
            return db.notExists();
        }

        /// <summary>
        /// Local edits get a timestamp and SaveWeb false; bridge-sync saves keep both fields as
        /// received. The row returned by get for the login branch, this Ide and grade is compared
        /// by Ide. When the Ides differ, delEstoqueAtual runs on the incoming row before it is
        /// written.
        /// </summary>
        public static void saveToBridge(Estoque_Atual estoqueAtual)
        {
            estoqueAtual.Ide = estoqueAtual.Ide.genGuidIfEmpty();
            isValid(estoqueAtual);
            if (!Login.get.IsSyncBridge)
            {
                estoqueAtual.Data_Alteracao = DateTime.Now;
                estoqueAtual.SaveWeb = false;
            }

            var estoqueAtualBancoLocal = get(Login.get.Filial.Codigo, estoqueAtual.Ide, estoqueAtual.ProdutoGrade__Ide);
            if (!estoqueAtual.Ide.Equals(estoqueAtualBancoLocal.Ide))
                delEstoqueAtual(estoqueAtual);

            var dbEstoqueAtual = new DAL.Estoque_AtualDAL();
            if (valNotExists(estoqueAtual.Ide))
                dbEstoqueAtual.insert(estoqueAtual);
            else dbEstoqueAtual.update(estoqueAtual);
        }

        /// <summary>
        /// Unlike the other saves, this skips isValid and the product-id fill, and writes through
        /// the shared repository outside any unit of work.
        /// </summary>
        public static void saveEstoqueMinimo(Estoque_Atual obj)
        {
            if (obj.Ide.Equals(System.Guid.Empty)) obj.Ide = System.Guid.NewGuid();
            if (!Login.get.IsSyncBridge) obj.Data_Alteracao = DateTime.Now;

            if (db.Find(obj.Ide) == null)
                db.Add(obj);
            else db.Update(obj);

            db.Commit();
        }

        /// <summary>
        /// Records a manual adjustment as a new movement line, then adds qtde to the current stock
        /// with no stock check. Example: stock 10 and qtde -3 give a line with Qtde -3 and
        /// Qtde_Estoque_Atual 10, and stock becomes 7.
        /// </summary>
        public static void ajustarEstoque(Movimento obj, Produto selProd, decimal qtde)
        {
            var pss = get(obj.Filial.Codigo, selProd);
            var newMov = new Movimento_Produto();
            newMov.Vendedor = Login.get.copyUser;
            newMov.Ide = Guid.NewGuid();
            newMov.Tipo = obj.Tipo;
            newMov.Filial = obj.Filial;
            newMov.Movimento__Ide = obj.Ide;
            newMov.Linha = Movimento_ProdutoBLL.getTotalLinhas(obj, false) + 1;
            newMov.Produto = selProd;
            newMov.Qtde = qtde;
            // Read before pss.Qtde changes below, so the line keeps the balance from before the
            // adjustment.
            newMov.Qtde_Estoque_Atual = pss.Qtde;
            Movimento_ProdutoBLL.setaDadosDeEfetivacao(newMov, true, false);
            Movimento_ProdutoBLL.save(newMov, false, false, false, false, true, false);
            pss.Qtde += qtde;
            save(pss);
        }

        /// <summary>
        /// Runs ajustarEstoque between BeginTransaction and Commit on DbHelper.instance; any
        /// exception triggers Rollback and is rethrown to the caller.
        /// </summary>
        public static void ajustarEstoqueTransaction(Movimento obj, Produto selProd, decimal qtde)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                ajustarEstoque(obj, selProd, qtde);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Same transaction wrapper around inventoryAdjustment. ignorarDescontoCusto is passed as
        /// skipDescontoCusto, and the later optional parameters keep their defaults.
        /// </summary>
        public static void ajustarEstoqueTransaction(Movimento obj, Movimento_Produto mp, bool verificarEstoque, bool saida, bool efetivar, bool estorno = false, bool skipValidation = false, bool updateItemDB = true, bool ignorarDescontoCusto = false)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                inventoryAdjustment(obj, mp, verificarEstoque, saida, efetivar, estorno, skipValidation, updateItemDB, ignorarDescontoCusto);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception ex)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Decides whether the line moves stock, sends it to the manufactured, plain or kit path,
        /// then updates costs for purchase-type operations.
        /// </summary>
        public static void inventoryAdjustment(Movimento obj, Movimento_Produto mp, bool verificarEstoque, bool saida, bool efetivar, bool estorno = false, bool skipValidation = false, bool updateItemDB = true, bool skipDescontoCusto = false, bool adicionarDifalAntecipacaoIcmsCusto = false, Entity.Configs.Entrada_Config configTelaEntrada = null, bool hasTabelaBaseCalculada = false, bool atualizaCustosOutrasOperacoes = false)
        {
            // Callees subtract quantity × fator. A sale of 2 subtracts 2, and a purchase of 2
            // subtracts -2, raising stock by 2.
            int fator = saida ? 1 : -1;
            var isServicoElaborado = mp.Produto.isServico() && mp.Produto.Fabricado;

            // Stock moves for a stock-controlled product when reversing, posting a line not yet
            // posted, or unposting a line not yet unposted, so repeated calls do not move it
            // twice. skipValidation drops the posting-state test. A manufactured service always
            // qualifies, even without stock control.
            if ((mp.Produto.Controlar_Estoque && (estorno || efetivar && !mp.Efetivado_Estoque || !efetivar && !mp.Desefetivado_Estoque) || (mp.Produto.Controlar_Estoque && skipValidation)) || isServicoElaborado)
            {
                // A kit or combination product that is not manufactured changes no stock row of
                // its own; only its parts below do.
                if (mp.Produto.Fabricado)
                    inventoryAdjustmentFabricado(obj, mp, verificarEstoque, saida, efetivar, estorno, updateItemDB);
                else if (!mp.Produto.UtilizaKit && !mp.Produto.Combinado)
                    clearedEstoqueAtualFromEfetivaMovimento(mp, obj, fator, verificarEstoque, saida, efetivar, estorno, updateItemDB);

                // Each listed part is posted recursively with mp as its parent, so a part's
                // quantity is multiplied by mp.Qtde.
                foreach (var item in mp.AdicionaisKitCombinadosNaoCanceladosTipoCom)
                {
                    setBaixaItemAndRelacionados(obj, item, mp, fator, verificarEstoque, saida, efetivar, estorno, updateItemDB);
                    // The kit parent line is marked as posted (or reversed) with its parts here
                    // because no stock row of its own was changed for it.
                    if (mp.Efetivado_Estoque != (efetivar && !estorno))//Vai setar o item pai do mp do produto kit, caso ele ainda não esteja marcado no sentido desta efetivação
                        Movimento_ProdutoBLL.efetivarMovimento_Produto(mp, saida, efetivar, estorno, updateItemDB);
                }

                //atualiza os custos! Para manter informações das últimas compras.
                if (Login.get.isNotSyncBridge() && (obj.Operacao.isCompra() || obj.Operacao.isOutrasEntradas() && atualizaCustosOutrasOperacoes))
                {
                    // Only incoming purchases refresh last-purchase data and the supplier link.
                    // Other entries reach only the cost update below, and only when
                    // atualizaCustosOutrasOperacoes is set. The whole block is skipped during
                    // bridge sync.
                    if (obj.Operacao.isCompra() && !saida)
                    {
                        ProdutoUltimaCompraBLL.setDadosAndUpdateUltimaCompra(mp, obj, configTelaEntrada);

                        Produto_FornecedoresBLL.setFornecedorByEntrada(mp, obj.Cli_For);
                    }

                    // Runs in both directions for purchases, with saida passed through.
                    ProdutoPrecoBLL.atualizaCustoAndCustoMedioEntradas(mp, skipDescontoCusto, adicionarDifalAntecipacaoIcmsCusto, configTelaEntrada, hasTabelaBaseCalculada, saida);
                }
            }
        }
       
        /// <summary>
        /// Applies on the bridge side a line already posted or unposted elsewhere. It acts for a
        /// stock-controlled line posted but not yet bridged, a bridged posting whose unposting is
        /// not yet bridged, or a stock-controlled manufactured service. Kit and combination parts
        /// are not walked here.
        /// </summary>
        public static void inventoryAdjustmentForWeb(Movimento_Produto movimentoProduto)
        {
            var isServicoElaborado = movimentoProduto.Produto.isServico() && movimentoProduto.Produto.Fabricado;

            //CASO O ITEM TENHA SIDO DESEFETIVADO E EFETIVADO NOVAMENTE NÃO PODE DAR BAIXA NO PRODUTO.
            if ((movimentoProduto.Produto.Controlar_Estoque && movimentoProduto.Efetivado_Estoque && !movimentoProduto.Desefetivado_Estoque && !movimentoProduto.Efetivado_Estoque_Bridge) || (movimentoProduto.Efetivado_Estoque_Bridge && movimentoProduto.Desefetivado_Estoque && !movimentoProduto.Desefetivado_Estoque_Bridge) || (movimentoProduto.Produto.Controlar_Estoque && isServicoElaborado))
            {
                if (movimentoProduto.Produto.Fabricado)
                    inventoryAdjustmentFabricadoForWeb(movimentoProduto);
                else if (!movimentoProduto.Produto.UtilizaKit && !movimentoProduto.Produto.Combinado)
                    ajustaEstoqueAtualFromProdutoForWeb(movimentoProduto);

                // Sets the bridge flag for the state just applied, so a later call for the same
                // state skips the stock change.
                if (movimentoProduto.Efetivado_Estoque && !movimentoProduto.Efetivado_Estoque_Bridge && !movimentoProduto.Desefetivado_Estoque)
                {
                    movimentoProduto.Efetivado_Estoque_Bridge = true;
                    movimentoProduto.DataAlteracao = DateTime.Now;
                    movimentoProduto.SaveWeb = false;
                }
                else if (movimentoProduto.Desefetivado_Estoque && !movimentoProduto.Desefetivado_Estoque_Bridge)
                {
                    movimentoProduto.Desefetivado_Estoque_Bridge = true;
                    movimentoProduto.DataAlteracao = DateTime.Now;
                    movimentoProduto.SaveWeb = false;
                }
            }
        }

        /// <summary>
        /// Posts one part with mpPai as its parent, then its own parts with itself as their parent.
        /// Each level multiplies only by its direct parent's quantity.
        /// </summary>
        private static void setBaixaItemAndRelacionados(Movimento obj, Movimento_Produto item, Movimento_Produto mpPai, int fator, bool verificarEstoque, bool saida, bool efetivar, bool estorno = false, bool updateItemDB = true)
        {
            if (item.Produto.Fabricado) inventoryAdjustmentFabricado(obj, item, verificarEstoque, saida, efetivar, estorno, updateItemDB, mpPai);
            else if (!item.Produto.UtilizaKit && !item.Produto.Combinado) clearedEstoqueAtualFromEfetivaMovimento(item, obj, fator, verificarEstoque, saida, efetivar, estorno, updateItemDB, mpPai);
            foreach (var i in item.AdicionaisKitCombinadosNaoCanceladosTipoCom) setBaixaItemAndRelacionados(obj, i, item, fator, verificarEstoque, saida, efetivar, estorno, updateItemDB);
        }

        /// <summary>
        /// A missing composition throws unless the movement has an iFood reference or the product
        /// is consumed through production orders. Production-order products change their own stock
        /// row like plain products. All others consume their composition inputs, then mark the line
        /// and its Elaborado lines as posted.
        /// </summary>
        private static void inventoryAdjustmentFabricado(Movimento obj, Movimento_Produto mp, bool verificarEstoque, bool saida, bool efetivar, bool estorno = false, bool updateItemDB = true, Movimento_Produto mpPai = null)
        {
            int fator = saida ? 1 : -1;
            var isFabricadoComBaixaEstoqueViaOrdemProducao = ProdutoComposicaoBLL.isFabricadoComBaixaEstoqueViaOrdemProducao(mp.Produto);
            if (obj.ReferenceIfood.isEmpty() && (mp.Composicao == null || mp.Composicao.Ide.Equals(Guid.Empty)) && !isFabricadoComBaixaEstoqueViaOrdemProducao)
                throw new ExceptionFP($"Não foi possível carregar a composição da linha {mp.Linha} para o item {mp.Produto.getCodigo_PadraoFilial}.");
            else if (isFabricadoComBaixaEstoqueViaOrdemProducao) clearedEstoqueAtualFromEfetivaMovimento(mp, obj, fator, verificarEstoque, saida, efetivar, estorno, updateItemDB, mpPai);
            else
            {
                if (obj.ReferenceIfood.isEmpty() && !mp.Composicao.Insumos.Any())
                    throw new ExceptionFP($"Linha {mp.Linha} do item {mp.Produto.getCodigo_PadraoFilial} não possui insumos configurados.");

                // Per-unit compositions scale inputs by the line quantity (times its parent's for a
                // kit or combination part); otherwise the inputs are applied once per line.
                if (mp.Composicao.TipoBaixaComposicao.Equals(ProdutoComposicao.TIPO_BAIXA.POR_UNIDADE.toInt()))
                    ajustarEstoqueInsumosByComposicao(obj, mp.Composicao.Insumos, mp.Qtde * (mpPai?.Qtde ?? 1) * fator, verificarEstoque, mp.FilialEfetivaEstoque);
                else ajustarEstoqueInsumosByComposicao(obj, mp.Composicao.Insumos, fator, verificarEstoque, mp.FilialEfetivaEstoque);

                // The manufactured line is marked here because its inputs, not its own row, were
                // changed.
                Movimento_ProdutoBLL.efetivarMovimento_Produto(mp, saida, efetivar, estorno, updateItemDB);

                // Lines of type Elaborado linked through Relacionado__Ide follow the parent's
                // posting state with no stock change of their own.
                var produtosElaborados = obj.Produtos.Where(i => i.Relacionado__Ide.Equals(mp.Ide) && i.Tipo.Equals(Movimento_Produto.TIPO.Elaborado.toStringDescription())).ToList();
                produtosElaborados.ForEach(i => Movimento_ProdutoBLL.efetivarMovimento_Produto(i, saida, efetivar, estorno, updateItemDB));
            }
        }

        /// <summary>
        /// Sets no bridge flags; inventoryAdjustmentForWeb sets them after this returns.
        /// </summary>
        public static void inventoryAdjustmentFabricadoForWeb(Movimento_Produto movimentoProduto)
        {
            var isFabricadoComBaixaEstoqueViaOrdemProducao = ProdutoComposicaoBLL.isFabricadoComBaixaEstoqueViaOrdemProducao(movimentoProduto.Produto);
            if (isFabricadoComBaixaEstoqueViaOrdemProducao)
                ajustaEstoqueAtualFromProdutoForWeb(movimentoProduto);
            else ajustarEstoqueInsumosByComposicaoForWeb(movimentoProduto);
        }

        /// <summary>
        /// The stock row is taken from FilialEfetivaEstoque when it is non-zero, otherwise from the
        /// movement's branch. The change is quantity × parent quantity × fator. When the line has a
        /// delivery record, any part that stock cannot cover becomes pending delivery quantity
        /// instead of negative stock.
        /// </summary>
        public static void clearedEstoqueAtualFromEfetivaMovimento(Movimento_Produto movimentoProdutoBaixar, Movimento movimento, int fator, bool verificarEstoque, bool saida, bool efetivar, bool estorno, bool updateItemDB, Movimento_Produto movimentoProdutoPai = null)
        {
            int filial = movimentoProdutoBaixar.FilialEfetivaEstoque.isNotZero() ? movimentoProdutoBaixar.FilialEfetivaEstoque : movimento.Filial.Codigo;
            var filtraEstoque = get(filial, movimentoProdutoBaixar.Produto);

            decimal qtdPendenteAjuste = 0;
            // Example: a part of Qtde 2 under a parent line of Qtde 3, outgoing, gives 6; without
            // a parent it gives 2.
            var qtdAjuste = movimentoProdutoBaixar.Qtde * (movimentoProdutoPai?.Qtde ?? 1) * fator;

            //Regras para ajuste estoque com a quantidade de estoque pendente.
            // A reversal gives back what the posting took and clears what it left pending.
            if (qtdAjuste.isLessThanZero() && movimentoProdutoBaixar.MovimentoProdutoEntrega != null)
            {
                // Example: reversing 5 with 2 pending gives qtdAjuste -5 and qtdPendenteAjuste -2.
                // Stock rises by 3, and pending drops by 2 to 0.
                qtdPendenteAjuste = -movimentoProdutoBaixar.MovimentoProdutoEntrega.QtdePendenteReservar;
                filtraEstoque.Qtde -= qtdAjuste - qtdPendenteAjuste;
            }
            else if (filtraEstoque.Qtde > qtdAjuste || movimentoProdutoBaixar.MovimentoProdutoEntrega == null)
                filtraEstoque.Qtde -= qtdAjuste; else if (filtraEstoque.Qtde.isGreaterThanZero())
            {
                // Reached when stock is positive but not above qtdAjuste. It uses the delivery
                // quantity, not qtdAjuste: stock 3 with a delivery of 5 leaves stock 0 and 2
                // pending. When stock is zero or below, stock is untouched and the whole delivery
                // quantity becomes pending.
                qtdPendenteAjuste = movimentoProdutoBaixar.MovimentoProdutoEntrega.Qtde - filtraEstoque.Qtde;
                filtraEstoque.Qtde -= filtraEstoque.Qtde;
            }
            else qtdPendenteAjuste = movimentoProdutoBaixar.MovimentoProdutoEntrega.Qtde;


            filtraEstoque.Data_Alteracao = DateTime.Now;
            filtraEstoque.SaveWeb = false;
            // The delivery branches leave stock at zero or untouched, so with a delivery this
            // throws only if the balance was already negative.
            if (saida && verificarEstoque && movimentoProdutoBaixar.Produto.Controlar_Estoque && filtraEstoque.Qtde.isLessThanZero())
            {
                // Without a parent, or with a parent whose Ide is empty, the message names the
                // part's own line; otherwise it names the parent's line and the part's product.
                if (movimentoProdutoPai?.Ide.isEmpty() ?? true)
                    throw new ExceptionFP($"Item {movimentoProdutoBaixar.Linha} não possui estoque suficiente");
                else throw new ExceptionFP($"Item  {movimentoProdutoPai.Linha} não possui estoque suficiente par o adicional {movimentoProdutoBaixar.Produto.getNome}");
            }

            // Runs only after the stock check passes, so a shortfall leaves the row, the line
            // flags and the pending quantity unchanged.
            save(filtraEstoque);
            Movimento_ProdutoBLL.efetivarMovimento_Produto(movimentoProdutoBaixar, saida, efetivar, estorno, updateItemDB);
            // The pending change is written through MovimentoProdutoEntregaBLL and added to the
            // in-memory record, so both hold the same value.
            if (qtdPendenteAjuste.isNotZero())
            {
                MovimentoProdutoEntregaBLL.updatePendenteIncrementar(movimentoProdutoBaixar.MovimentoProdutoEntrega.Ide, qtdPendenteAjuste);
                movimentoProdutoBaixar.MovimentoProdutoEntrega.QtdePendenteReservar += qtdPendenteAjuste;
            }
        }

        /// <summary>
        /// Loads the row by branch, product id and grade id and copies those keys and the product
        /// code onto it before saving. Example: an outgoing line of 4 takes stock from 10 to 6, and
        /// an incoming one takes it from 10 to 14.
        /// </summary>
        public static void ajustaEstoqueAtualFromProdutoForWeb(Movimento_Produto movimentoProduto)
        {
            int filial = movimentoProduto.FilialEfetivaEstoque.isNotZero() ? movimentoProduto.FilialEfetivaEstoque : movimentoProduto.Filial__Codigo;

            var filtraEstoque = get(filial, movimentoProduto.Produto__Ide, movimentoProduto.ProdutoGrade__Ide);
            filtraEstoque.Filial = filial;
            filtraEstoque.Produto = movimentoProduto.Produto__Codigo;
            filtraEstoque.Produto__Ide = movimentoProduto.Produto__Ide;
            filtraEstoque.ProdutoGrade__Ide = movimentoProduto.ProdutoGrade__Ide;
            // For a line that takes stock out the quantity is subtracted; otherwise its sign is
            // inverted, so the subtraction adds it.
            filtraEstoque.Qtde -= isSaidaEstoqueWeb(movimentoProduto) ? movimentoProduto.Qtde : movimentoProduto.Qtde.inverterPositivoNegativo();
            filtraEstoque.Data_Alteracao = DateTime.Now;
            filtraEstoque.SaveWeb = false;
            save(filtraEstoque);
        }

        /// <summary>
        /// A line takes stock out when it is outgoing, or when it is incoming and its reversal has
        /// not been bridged yet (the reversal undoes what the posting did).
        /// </summary>
        public static bool isSaidaEstoqueWeb(Movimento_Produto movimentoProduto) => movimentoProduto.isSaida() == (!movimentoProduto.Desefetivado_Estoque || movimentoProduto.Desefetivado_Estoque_Bridge);

        /// <summary>
        /// Tests without saving: it subtracts the raw line quantity, with no fator, from the loaded
        /// row in memory. For a stock-controlled product, stock 4 against a line of 5 gives -1 and
        /// throws.
        /// </summary>
        public static void checkEstoque(Movimento_Produto movimentoProduto, int filial)
        {
            var estoqueAtual = get(filial, movimentoProduto.Produto);
            estoqueAtual.Qtde -= movimentoProduto.Qtde;
            if (movimentoProduto.Produto.Controlar_Estoque && estoqueAtual.Qtde.isLessThanZero()) throw new ExceptionFP("(" + movimentoProduto.Produto.getCodigo_PadraoFilial + ") " + movimentoProduto.Produto.Nome + " não possui estoque suficiente");
        }

        /// <summary>
        /// Consumes production-order inputs one by one. Each product's stock is checked and saved
        /// before its movement line is saved, so stock saved for earlier inputs is not undone here
        /// when a later one throws.
        /// </summary>
        public static void ajustarEstoqueInsumosByFabricacao(Movimento movimento, List<ProducaoProduto> produtos)
        {
            try
            {
                // Computed once for the whole loop; when true the stock test below is skipped.
                bool permiteEfetivarComEstoqueNegativoOuZerado = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteEfetivarOrdemProducaoComEstoqueZeradoNegativo, TipoPermissionEnumerator.Permitir);

                foreach (var produto in produtos)
                {
                    var mtp = new Movimento_Produto();
                    mtp.Tipo = movimento.Tipo;
                    mtp.Filial = movimento.Filial;
                    mtp.Movimento__Ide = movimento.Ide;
                    mtp.Linha = produto.Linha;
                    mtp.Produto = produto.Produto;
                    // The line keeps the negated quantity (3 consumed is stored as -3), while
                    // stock below is reduced by the positive 3.
                    mtp.Qtde = produto.Qtde * decimal.MinusOne;
                    mtp.Vendedor = movimento.Vendedor;
                    mtp.Relacionado__Ide = produto.Producao__Ide;

                    var filtraEstoque = get(movimento.Filial.Codigo, produto.Produto);
                    // Using exactly all stock passes: 2 of 2 leaves 0, but 3 against 2 throws
                    // unless the permission allows it.
                    if (produto.Qtde <= filtraEstoque.Qtde || permiteEfetivarComEstoqueNegativoOuZerado)
                        filtraEstoque.Qtde -= produto.Qtde;
                    else throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao($"Produto {produto.Produto.getCodigoENome} sem estoque suficiente para dar baixa", Tela.NaoPermiteEfetivarOrdemProducaoComEstoqueZeradoNegativo.Codigo));
                    save(filtraEstoque);

                    Movimento_ProdutoBLL.setaDadosDeEfetivacao(mtp, true, false);
                    Movimento_ProdutoBLL.save(mtp, false, false, false, false, true, false);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
