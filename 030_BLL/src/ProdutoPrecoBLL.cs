/*
 * Manages product prices per price table, from validating and saving a single price to spreading
 * changes to related products and to "calculated" tables that derive their price from a base
 * table. Almost every method builds a fresh ProdutoPrecoDAL, fills its select, join, where, field
 * and param strings through the SqlFilter, SqlJoin and SqlDbParameter helpers, and then runs one
 * call such as list, getJoin, exists or updateField. Full writes go through saveSemRelacionado,
 * which stamps audit fields, zeroes the margin on calculated tables, assigns an Ide and validates
 * before saving. Derived prices come from calcularPrecoTabelaCalculada and the cents rounding in
 * calculoArredondamentoCentavos, which save, atualizaPreco, updateCustoPadrao and
 * updateCamposEmLote call after the base price is written. Shared state comes from Login.get
 * (current user, default cost, average cost and sales tables), and updateCamposEmLote also uses
 * the DbHelper.instance transaction.
 */
using DAL;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Exceptions;
using System.Threading;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Models.View.ProdutoViewModel;
using System.Data;
using System.Data.SqlClient;
using Entity.Models.View.ProdutoPrecoViewModels;
using Util.Enumerators;
using System.Data.SqlTypes;
using static Entity.ProdutoPreco;
using Entity.Configs;
using Entity.Enumerators.EstoqueEnumerators;
using BLL.Configs;
using DevExpress.Xpf.Editors;
using Entity.Enumerators;
using DevExpress.Xpf.Grid;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public partial class ProdutoPrecoBLL
    {
        /// <summary>
        /// Checks the rules in a fixed order and throws on the first one that fails. The product
        /// Ide and code must be set, and obj.TabelaPreco must be non-null because its Ide is read.
        /// The first three checks throw a plain Exception and the rest throw ExceptionFP. Callers
        /// that assign missing values, such as saveSemRelacionado, do so before calling this.
        /// </summary>
        public static void isValid(ProdutoPreco obj)
        {
            if (GuidExtension.isEmpty(obj.Ide)) throw new Exception("Ide é obrigatório.");
            if (GuidExtension.isEmpty(obj.Produto__Ide)) throw new Exception("Não foi possível localizar o produto para essa inserção de preço");
            if (StringExtension.isEmpty(obj.Produto__Codigo)) throw new Exception("Não foi possível localizar o produto para essa inserção de preço");
            if (GuidExtension.isEmpty(obj.TabelaPreco.Ide)) throw new ExceptionFP("Não foi possível localizar a tabela para a inserção de preço");
            // Price must lie in the closed range from zero to CommonVr.maximoAceitarDecimal(). A
            // price of 0 passes and -0.01 fails. The table name goes into the message so the user
            // can see which table was rejected.
            if (obj.Preco > CommonVr.maximoAceitarDecimal() || obj.Preco.isLessThanZero()) throw new ExceptionFP("Preço inválido tabela: " + obj.TabelaPreco.Nome);
            // Margin only has an upper bound, so a negative margin passes this method.
            if (obj.Margem > CommonVr.maximoAceitarDecimal()) throw new ExceptionFP("Markup inválido");
        }

        /// <summary>
        /// Returns true when no row with this Ide exists. There is no Status filter, so a
        /// soft-deleted row with the same Ide still counts as existing.
        /// </summary>
        public static Boolean valNotExists(ProdutoPreco obj)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            // The parameter below is named through SqlFilter.get on the same column expression as
            // the filter. Every query in this class pairs each placeholder in where or field with
            // its parameter this way.
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };
            return db.notExists();
        }

        /// <summary>
        /// Salva apenas o objeto, não salva relacionado (caso terceiro)
        /// </summary>
        /// <param name="obj"></param>
        public static void saveSemRelacionado(ProdutoPreco obj)
        {
            // Audit stamping only happens outside the sync bridge and only when the caller set
            // PrecoAlterado. Otherwise DataAlteracao, AlteradoPor__Ide and SaveWeb are saved
            // exactly as the caller left them. That is why save and others set the date and user
            // themselves when they do not set PrecoAlterado.
            if (Login.get.isNotSyncBridge() && obj.PrecoAlterado)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.AlteradoPor__Ide = Login.get.User.Ide;
                obj.SaveWeb = false;
            }

            // A calculated table's price is derived from its base table, so its own margin is
            // forced to 0. This also means the margin limit in isValid never rejects a
            // calculated-table row.
            if (obj.TabelaPreco.isTabelaCalculada())
                obj.Margem = 0;

            // Generates a key only when the Ide is empty, so updating an existing row keeps its
            // key. Because this runs before isValid, the "Ide é obrigatório" check cannot fail on
            // this path.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // Validation comes after all adjustments and before the DAL call, so a failed rule
            // leaves nothing written.
            isValid(obj);
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.save(obj);
        }

        /// <summary>
        /// Saves one price and then, for a non-calculated sales table outside the sync bridge,
        /// copies that same price to every related product in the same table. After each copy it
        /// recalculates that related product's calculated tables. The price is saved first, so the
        /// related products follow a value that has already passed validation.
        /// </summary>
        public static void save(ProdutoPreco produtoPreco, Produto produto)
        {
            saveSemRelacionado(produtoPreco);

            // Propagation only runs for a sales table that is not calculated. A calculated table
            // gets its price from its base table, so copying its value to related products would
            // bypass that derivation.
            if (Login.get.isNotSyncBridge() && produtoPreco.TabelaPreco.isTabelaVenda() && produtoPreco.TabelaPreco.isNotTabelaCalculada())
            {
                //Obtendo os relacionados
                List<ProdutoRelacionadoViewModel> listRelacionem = produto.Relacionados.isNotEmpty() ? produto.relacionadoToViewModel() : ProdutoBLL.listRelacionados(produto);
                // Calculated tables whose base is the edited table. Their rows for each related
                // product are rewritten below.
                List<TabelaPreco> tabelasCalculadas = TabelaPrecoBLL.listTabelaCalculadaByTabelaBase(produtoPreco.TabelaPreco.Ide);
                // Holds the edited table plus every table calculated from it, so one query can
                // fetch the related products' prices in all of them.
                List<Guid> tabelasIdes = new List<Guid> { produtoPreco.TabelaPreco.Ide };
                tabelasIdes.AddRange(tabelasCalculadas.Select(i => i.Ide));

                // One query for all related products instead of one query per product. An empty
                // related list or table list returns an empty result without touching the
                // database.
                var listPrecoDb = listPrecosByTabela(listRelacionem.Select(i => i.Ide).ToList(), tabelasIdes);

                foreach (var produtoRelacionado in listRelacionem)
                {
                    // Looks for the related product's existing row in the edited table. When none
                    // is found, a fresh ProdutoPreco is used and filled in below.
                    ProdutoPreco produtoPrecoRelacionado = listPrecoDb.FirstOrDefault(i => i.Produto__Ide.Equals(produtoRelacionado.Ide)
                                                                        && i.TabelaPreco__Ide.Equals(produtoPreco.TabelaPreco__Ide)) ?? new ProdutoPreco();

                    // An empty Ide marks a row that does not exist yet. It gets a new key, the
                    // related product's code and Ide, and the source price's table, so isValid
                    // finds the product and the table.
                    if (GuidExtension.isEmpty(produtoPrecoRelacionado.Ide))
                    {
                        produtoPrecoRelacionado.Ide = Guid.NewGuid();
                        produtoPrecoRelacionado.Produto__Codigo = produtoRelacionado.Codigo;
                        produtoPrecoRelacionado.Produto__Ide = produtoRelacionado.Ide;
                        produtoPrecoRelacionado.TabelaPreco = produtoPreco.TabelaPreco;
                    }

                    // The related product receives exactly the source price. The date and user are
                    // set here because this copy does not set PrecoAlterado, so saveSemRelacionado
                    // would not stamp them.
                    produtoPrecoRelacionado.Preco = produtoPreco.Preco;
                    produtoPrecoRelacionado.DataAlteracao = DateTime.Now;
                    produtoPrecoRelacionado.AlteradoPor__Ide = Login.get.User.Ide;
                    saveSemRelacionado(produtoPrecoRelacionado);

                    // Starts empty so that, when the base table has no calculated tables, the
                    // reajustar call below finds nothing to iterate and writes nothing.
                    List<RecalcularTabelaCalculadaViewModel> listProdutoPrecoBase = new List<RecalcularTabelaCalculadaViewModel>();
                    if (tabelasCalculadas.Any())
                        listProdutoPrecoBase = listProdutoPrecoBaseForRecalcularTabelaCalculada(tabelasCalculadas.Select(i => i.Ide).ToList(), produtoRelacionado.Ide);
                    // Rounds with the related product's own decimal places (PrecoDecimal), not the
                    // edited product's. Only rows whose price actually changes are written.
                    reajustarPrecosTabelasCalculadasByProdutoPrecoBase(tabelasCalculadas, listProdutoPrecoBase, produtoPrecoRelacionado, produtoRelacionado.PrecoDecimal);
                }
            }
        }
        /// <summary>
        /// Moves every price row from one product Ide to another in a single UPDATE. No Status
        /// filter is applied, so soft-deleted rows move too. The new value and the old value use
        /// the same column, so the old one gets the "old" suffix to keep the two parameter names
        /// apart.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide,"old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }
        /// <summary>
        /// Runs the same preparation as an order save and validates the result without saving it.
        /// createProdutoPrecoForSavePedido still changes the in-memory product, either updating the
        /// price in produto.Precos or adding a new row to it, so the caller's product is modified
        /// even though nothing is written.
        /// </summary>
        public static void createAndValidForSaveProdutoPrecoForPedido(Guid tabelaIde, Produto produto, Decimal novoPreco)
        {
            var produtoPreco = createProdutoPrecoForSavePedido(tabelaIde, produto, novoPreco);
            isValid(produtoPreco);
        }

        /// <summary>
        /// Builds the price row an order edit would save. It loads the existing row for the product
        /// and table, or creates a new one, sets novoPreco on it, and keeps produto.Precos in line
        /// with it. A negative price throws, while zero passes this check.
        /// </summary>
        public static ProdutoPreco createProdutoPrecoForSavePedido(Guid tabelaIde, Produto produto, Decimal novoPreco)
        {
            if (novoPreco.isLessThanZero()) throw new ExceptionFP("Valor deve ser maior que 0 (zero)");

            // get returns an object in every case, and an empty Ide on that object means no
            // non-deleted row exists for this product and table.
            var produtoPreco = get(produto.Ide, tabelaIde);

            if (GuidExtension.isNotEmpty(produtoPreco.Ide))
            {
                // On an existing row only the price changes here. The matching entry in
                // produto.Precos is also updated when the product has an active price for that
                // table, so screens built from the product show the new value.
                produtoPreco.Preco = novoPreco;
                //Muda no produto também
                if (produto.PrecosOnlyAtivo.Any(i => i.TabelaPreco.Ide.Equals(tabelaIde)))
                    produto.Precos.Where(i => i.TabelaPreco__Ide.Equals(tabelaIde)).FirstOrDefault().Preco = novoPreco;
            }
            else
            {
                // A new row is marked PrecoAlterado, so saveSemRelacionado stamps the date, the
                // user and SaveWeb when it is saved. Only TabelaPreco__Ide is filled, not the
                // TabelaPreco object.
                produtoPreco = new ProdutoPreco
                {
                    Ide = Guid.NewGuid(),
                    AlteradoPor__Ide = Login.get.User.Ide,
                    PrecoAlterado = true,
                    DataAlteracao = DateTime.Now,
                    Produto__Codigo = produto.Codigo,
                    Produto__Ide = produto.Ide,
                    TabelaPreco__Ide = tabelaIde,
                    Preco = novoPreco
                };

                // The new row is added to the product so later in-memory steps, such as
                // recalculeTabelaCalculadaForProduto in atualizaPreco, see it.
                produto.Precos.Add(produtoPreco);
            }

            return produtoPreco;
        }

        /// <summary>
        /// Applies a price edited from an order screen in this order: build or adjust the row, save
        /// it together with related products, mirror it into Custo1 for cost tables, update the
        /// orders' costs for the default cost table, then recalculate the calculated tables based
        /// on this table. Later steps read the saved price, so the order matters.
        /// </summary>
        public static void atualizaPreco(Guid tabelaIde, Produto produto, Decimal novoPreco, List<Movimento> pedidos, List<TabelaPreco> tabelasCalculadas)
        {
            var produtoPreco = createProdutoPrecoForSavePedido(tabelaIde, produto, novoPreco);
            // Saving first means the later recalculation and order updates use a price that has
            // passed validation and is already written.
            save(produtoPreco, produto);

            // For a table flagged Custo, the product's Custo1 mirrors the new value in memory.
            if (produtoPreco.TabelaPreco.Custo) produto.Custo1 = novoPreco;

            #region Calcula pedidos e pedido tabelas custo padrão
            // Order costs are only refreshed when the edited table is the login's default cost
            // table and orders were passed in. Costs are updated first and totals second, because
            // the totals are computed from the updated costs.
            if (produtoPreco.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide) && pedidos.isNotEmpty())
            {
                MovimentoPedidoWrapperBLL.updateCustoPedidosQuandoAlteraCustoGrid(pedidos, produto);
                MovimentoPedidoWrapperBLL.ajustaTotalMovimentoPosAlteracaoCusto(pedidos);
            }

            //Verifica se possui tabelas calculadas
            if (tabelasCalculadas.Any(i => i.TabelaBase__Ide.Equals(tabelaIde)))
            {
                //Executando o calc nas tabelas calculadas
                var tabelaCalculada = tabelasCalculadas.Where(i => i.TabelaBase__Ide.Equals(tabelaIde)).ToList();
                // Loads, for this product only, the rows of the calculated tables whose base is
                // the edited table.
                var listProdutoPrecoBase = listProdutoPrecoBaseForRecalcularTabelaCalculada(tabelaCalculada.Select(i => i.Ide).ToList(), produto.Ide);

                // Writes the recalculated prices to the database, updating only the rows whose
                // value changed. The next step repeats the calculation on the product's in-memory
                // active prices, so the caller's object matches what was written.
                reajustarPrecosTabelasCalculadasByProdutoPrecoBase(tabelaCalculada, listProdutoPrecoBase, produtoPreco, produto.Preco_Decimal);

                //Executando o calc nas tabelas calculadas do produto
                recalculeTabelaCalculadaForProduto(produto.PrecosOnlyAtivo, produto);
            }
            #endregion
        }

        /// <summary>
        /// For each entry or exit item of the stock movement, shows progress on the splash screen
        /// and updates the item's costs with the screen's discount and DIFAL/ICMS flags. The screen
        /// config is passed along so it is not reloaded for each item.
        /// </summary>
        public static void atualizaCustoSemEfetivarEntrada(Movimento movimento, Entrada_Config configTelaEntrada)
        {
            foreach (var item in movimento.ProdutosOnlyEntradaSaida)
            {
                Entity.CommonVr.setSplashScreenState("Atualizando preço de custo do item: " + item.Produto.getCodigo);

                // The desefetivar and hasTabelaBaseCalculada defaults apply here, so the last cost
                // is always updated on this path and calculated tables are not recalculated.
                atualizaCustoAndCustoMedioEntradas(item, configTelaEntrada.IgnorarDescontoCusto, configTelaEntrada.AdicionarDifalAntecipacaoIcmsCusto, configTelaEntrada);
            }
        }

        /// <summary>
        /// Updates the last-cost table and, when the branch has one configured, the average-cost
        /// table for one movement item. The config is loaded only when none is passed. With
        /// desefetivar the last cost is left alone, but the average cost is still recalculated.
        /// </summary>
        public static void atualizaCustoAndCustoMedioEntradas(Movimento_Produto movimentoProduto, bool ignorarDescontoCusto, bool adicionarDifalAntecipacaoIcmsCusto, Entrada_Config configTelaEntrada = null, bool hasTabelaBaseCalculada = false, bool desefetivar = false)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            Entrada_Config config = configTelaEntrada == null ? BLL.Configs.Entrada_ConfigBLL.get() : configTelaEntrada;

            if (!desefetivar)
                updateCustoPadrao(movimentoProduto, config, Login.get.TabelaPrecoCustoPadrao__Ide, ProdutoPreco.TIPO_CUSTO.ULTIMO, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto, hasTabelaBaseCalculada);

            // The average-cost pass always passes false for hasTabelaBaseCalculada, so only the
            // last-cost table can trigger a recalculation of calculated tables.
            if (GuidExtension.isNotEmpty(Login.get.TabelaPrecoCustoMedioPadrao__Ide))
                updateCustoPadrao(movimentoProduto, config, Login.get.TabelaPrecoCustoMedioPadrao__Ide, ProdutoPreco.TIPO_CUSTO.MEDIO, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto, false);
        }

        /// <summary>
        /// Finds the price row to receive a new cost. It tries the product's in-memory prices for
        /// the table first, then the database, and creates a new row when neither has one. It
        /// returns the row filled but unsaved. A null or empty-Ide in-memory row falls through to
        /// the database lookup.
        /// </summary>
        public static ProdutoPreco calcNovoCustoPadrao(Movimento_Produto movimentoProduto, Entrada_Config entradaConfig, Guid ideTabelaPreco, ProdutoPreco.TIPO_CUSTO tipoCusto, bool ignorarDescontoCusto, bool adicionarDifalAntecipacaoIcmsCusto)
        {
            //Seleciona caso exista
            ProdutoPreco produtoPreco = movimentoProduto.Produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.isNotEmpty() && i.TabelaPreco__Ide.Equals(ideTabelaPreco));

            //Caso não exista obtem por bd ou cria um novo
            if (produtoPreco?.Ide.isEmpty() ?? true)
                produtoPreco = get(movimentoProduto.Produto__Ide, ideTabelaPreco);

            //Caso não exista cria um novo
            if (produtoPreco.Ide.isEmpty())
            {
                // Reached only when neither memory nor the database had a row, so a new key and
                // the target table are assigned here.
                produtoPreco.Ide = Guid.NewGuid();
                produtoPreco.TabelaPreco__Ide = ideTabelaPreco;
            }

            // The product reference and the change date are overwritten in every case, whether the
            // row was found or created.
            produtoPreco.Produto__Codigo = movimentoProduto.Produto__Codigo;
            produtoPreco.Produto__Ide = movimentoProduto.Produto__Ide;
            produtoPreco.DataAlteracao = DateTime.Now;

            //Caso seja ultimo
            if (tipoCusto.Equals(ProdutoPreco.TIPO_CUSTO.ULTIMO))
            {
                // CustoBase is the entry's unit value rounded arithmetically to the product's
                // price decimals. For example, 10.456 with 2 decimals becomes 10.46.
                produtoPreco.CustoBase = movimentoProduto.Valor_Unit.getRound(movimentoProduto.Produto.Preco_Decimal, TipoArredondamento.Aritmetico); //Custo antes do ipi e encargos
                // With AtualizarComposicaoCusto the price is the entry's final unit value, with
                // the discount and DIFAL/ICMS options applied. Without it, the price is the row's
                // own CustoCalculado.
                produtoPreco.Preco = entradaConfig.AtualizarComposicaoCusto ? movimentoProduto.getValor_Unit_Final(ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto) : produtoPreco.CustoCalculado; //Custo da entrada ou composição
            }
            else if (tipoCusto.Equals(ProdutoPreco.TIPO_CUSTO.MEDIO)) //Caso seja médio
            {
                // The average cost is computed from the product with both numeric arguments at 0.
                // The same value goes into CustoBase and Preco.
                produtoPreco.CustoBase = produtoPreco.Preco = ProdutoBLL.calcCustoMedio(movimentoProduto.Produto, 0, 0, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto);
            }

            // Composition percentages (ICMS, ST, IPI, freight, other, insurance, discount, FCP-ST)
            // are copied from the entry item only for the last cost and only when
            // AtualizarComposicaoCusto is on. The average-cost row never receives them.
            if (tipoCusto.Equals(ProdutoPreco.TIPO_CUSTO.ULTIMO) && entradaConfig.AtualizarComposicaoCusto)
            {
                produtoPreco.Icms = movimentoProduto.getICMS_Perc;
                produtoPreco.IcmsSt = movimentoProduto.getICMS_ST_Perc;
                produtoPreco.Ipi = movimentoProduto.getIPI_Perc;
                produtoPreco.Frete = movimentoProduto.getFrete_Perc;
                produtoPreco.Outros = movimentoProduto.getOutro_Perc;
                produtoPreco.Seguro = movimentoProduto.getSeguro_Perc;
                produtoPreco.Desconto = movimentoProduto.Desc_Perc;
                produtoPreco.FcpSt = movimentoProduto.pFCPST;
            }

            return produtoPreco;
        }

        /// <summary>
        /// Computes the new cost row, saves it, and optionally recalculates the calculated tables
        /// that depend on the branch's default cost table.
        /// </summary>
        private static void updateCustoPadrao(Movimento_Produto movimentoProduto, Entrada_Config entradaConfig, Guid ideTabelaPreco, ProdutoPreco.TIPO_CUSTO tipoCusto, bool ignorarDescontoCusto, bool adicionarDifalAntecipacaoIcmsCusto, bool hasTabelaBaseCalculada)
        {
            var produtoPreco = calcNovoCustoPadrao(movimentoProduto, entradaConfig, ideTabelaPreco, tipoCusto, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto);

            saveSemRelacionado(produtoPreco);

            #region Se possuir tabela base e a tabela base for a tabela custo, altera os relacionados da tabela base
            // When this is set, the calculated tables are looked up by
            // Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo, not by ideTabelaPreco.
            if (hasTabelaBaseCalculada)
            {
                //Calc recalc das tabelas que dependem dela
                var tabelasCalculadas = TabelaPrecoBLL.listTabelaCalculadaByTabelaBase(Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo);
                // Loads this product's current rows in those calculated tables.
                var listProdutoPrecoBase = listProdutoPrecoBaseForRecalcularTabelaCalculada(tabelasCalculadas.Select(i => i.Ide).ToList(), produtoPreco.Produto__Ide);
                foreach (var produtoPrecoTabelaCalculada in listProdutoPrecoBase)
                {
                    //Calcula o preco na tabela calculada de acordo com o novo preco da tabela padrao de custo
                    var precoBaseAnterior = produtoPrecoTabelaCalculada.Preco;
                    // Recalculates each row from the freshly saved cost, using the movement
                    // product's price decimals. The price is written only when it differs from the
                    // previous value, through a partial update rather than a full save.
                    var produtoPrecoCalculado = calcularProdutoPrecoTabelaCalculada(produtoPrecoTabelaCalculada.toProdutoPreco(tabelasCalculadas.FirstOrDefault(i => i.Ide.Equals(produtoPrecoTabelaCalculada.TabelaPreco__Ide))), produtoPreco, movimentoProduto.Produto.Preco_Decimal);

                    //Verifica se eh preco diferente, caso seja atualiza
                    if (precoBaseAnterior.isNotEquals(produtoPrecoCalculado.Preco))
                        updatePrecoAndDataAlteracao(produtoPrecoCalculado);
                }
            }
            #endregion
        }

        /// <summary>
        /// Partial UPDATE by Ide that sets only Preco, SaveWeb (always false), AlteradoPor__Ide
        /// (always the logged-in user) and DataAlteracao (taken from the object). Margins and other
        /// fields are left unchanged, no validation runs, and no Status filter is applied.
        /// </summary>
        public static void updatePrecoAndDataAlteracao(ProdutoPreco produtoPreco)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Preco) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.AlteradoPor__Ide) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao);
            db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Preco), SqlDbType.Decimal, produtoPreco.Preco),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SaveWeb), SqlDbType.Bit,false),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.AlteradoPor__Ide), SqlDbType.UniqueIdentifier,Login.get.User.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao), SqlDbType.DateTime,produtoPreco.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Ide), SqlDbType.UniqueIdentifier,produtoPreco.Ide)
                };
            db.updateField();
        }

        /// <summary>
        /// Sets the default-cost price of a product to novoValor, creating the row when missing.
        /// The cost table is read from a freshly loaded Tabela_Preco_ConfigBLL config rather than
        /// from Login.get.
        /// </summary>
        public static void atualizaCustoPadrao(Produto produto, Decimal novoValor)
        {
            var config = Tabela_Preco_ConfigBLL.get();
            var produtoPreco = get(produto.Ide, config.Tabela_Padrao_Custo);

            if (GuidExtension.isEmpty(produtoPreco.Ide))
            {
                produtoPreco.Ide = Guid.NewGuid();
                produtoPreco.TabelaPreco__Ide = config.Tabela_Padrao_Custo;
                produtoPreco.Produto__Codigo = produto.Codigo;
                produtoPreco.Produto__Ide = produto.Ide;
            }

            produtoPreco.DataAlteracao = DateTime.Now;
            produtoPreco.Preco = novoValor;
            // Preco keeps the raw value while CustoBase is rounded to the product's price
            // decimals. For example, 5.127 with 2 decimals stores Preco 5.127 and CustoBase 5.13.
            produtoPreco.CustoBase = novoValor.getRound(produto.Preco_Decimal, TipoArredondamento.Aritmetico);
            saveSemRelacionado(produtoPreco);
        }

        /// <summary>
        /// Works in memory only. It reuses the product's active default-cost row or builds one with
        /// its TabelaPreco loaded, sets its price to Custo1, and adds it to produto.Precos only
        /// when it was missing. A new row has no Ide until saveSemRelacionado assigns one.
        /// </summary>
        public static void addCustoPadraoByCusto1Produto(Produto produto)
        {
            var produtoPreco = produto.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide))
                            ?? new ProdutoPreco() { TabelaPreco = TabelaPrecoBLL.get(Login.get.TabelaPrecoCustoPadrao__Ide) };

            produtoPreco.Preco = produto.Custo1;

            if (!produto.PrecosOnlyAtivo.Any(i => i.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide)))
                produto.Precos.Add(produtoPreco);
        }

        /// <summary>
        /// Sets CustoReposicao on every row of a non-cost table to the price of the default-cost
        /// row in the same list. When that row is missing, the Preco of a fresh ProdutoPreco is
        /// used. Every row must have TabelaPreco set.
        /// </summary>
        public static void fillCustoPadrao(List<ProdutoPreco> lo)
        {
            var custoPadraoPreco = lo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide)) ?? new ProdutoPreco();

            foreach (var item in lo.Where(i => !i.TabelaPreco.Custo))
                item.CustoReposicao = custoPadraoPreco.Preco;
        }

        #region List
        /// <summary>
        /// Non-deleted prices of the given products in one table. Unlike the list overload below,
        /// an empty idesProdutos goes straight into inForGuid.
        /// </summary>
        public static List<ProdutoPreco> listPrecosByTabela(List<Guid> idesProdutos, Guid tabelaIde)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.where = "(" + SqlFilter.inForGuid<int>(() => db.tbl.Produto__Ide, idesProdutos) + @") AND 
                          (" + SqlFilter.equal<int>(() => db.tbl.TabelaPreco__Ide) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaIde),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                };
            return db.list();
        }
        /// <summary>
        /// Same filter across several tables. If either list is empty, it returns an empty list
        /// without querying the database.
        /// </summary>
        public static List<ProdutoPreco> listPrecosByTabela(List<Guid> idesProdutos, List<Guid> tabelasIde)
        {
            if (idesProdutos.isEmpty() || tabelasIde.isEmpty())
                return new List<ProdutoPreco>();

            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.where = "(" + SqlFilter.inForGuid<int>(() => db.tbl.Produto__Ide, idesProdutos) + @") AND 
                          (" + SqlFilter.inForGuid<int>(() => db.tbl.TabelaPreco__Ide, tabelasIde) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list();
        }

        /// <summary>
        /// Loads one non-deleted price for a product and table, joined with its table so
        /// TabelaPreco is filled. The INNER join drops a price whose table row is missing. Callers
        /// treat an empty Ide on the result as "not found" and fill in a new row themselves.
        /// </summary>
        public static ProdutoPreco get(Guid produtoIde, Guid tabelaIde)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TabelaPrecoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide,
                                    db.tbl.TABLE_ALIAS) ?? "";
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Produto__Ide) + @") AND 
                          (" + SqlFilter.equal<int>(() => db.tbl.TabelaPreco__Ide) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaIde),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.getJoin();
        }
        /// <summary>
        /// Loads the price row for a product and table together with a label-promotion
        /// (Promocao_Etiqueta) that is active right now. The promotion must not be deleted, today
        /// must fall within DataIn and DataFn, the current time must fall within HoraIn and HoraFn,
        /// and today's weekday flag must be set in DiaSemana.
        /// </summary>
        public static ProdutoPreco getPrecoPromocaoPorTempoJoinTabelaByProdutoIde(Guid produtoIde, Guid tabelaIde)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.TabelaPrecoDR.allFields() + @",
                           " + db.tbl.ProdutoPromocaoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide,
                                    db.tbl.TABLE_ALIAS) + @" 
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.RIGHT, db.tbl.ProdutoPromocaoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoPromocaoDR.Produto__Ide,
                                    "");
            // The hour test has two branches. Either the current time lies between HoraIn and
            // HoraFn, or both hours equal the default time from Tool.getDefaultDateTime, in which
            // case the promotion matches at any hour.
            db.where = SqlFilter.equal<int>(() => db.tbl.Produto__Ide) + @" AND 
                          " + SqlFilter.equal<int>(() => db.tbl.TabelaPreco__Ide) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.ProdutoPromocaoDR.Status) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.ProdutoPromocaoDR.Tipo) + @" AND
                          " + SqlFilter.lessEqualOnlyDate<int>(() => db.tbl.ProdutoPromocaoDR.DataIn) + @" AND
                          " + SqlFilter.greaterEqualOnlyDate<int>(() => db.tbl.ProdutoPromocaoDR.DataFn) + @" AND
                          (((" + SqlFilter.lessEqualOnlyTime<int>(() => db.tbl.ProdutoPromocaoDR.HoraIn) + @") AND
                          (" + SqlFilter.greaterEqualOnlyTime<int>(() => db.tbl.ProdutoPromocaoDR.HoraFn) + @")) OR
                          ((" + SqlFilter.equalOnlyTime<int>(() => db.tbl.ProdutoPromocaoDR.HoraIn, null, "default") + @") AND
                          (" + SqlFilter.equalOnlyTime<int>(() => db.tbl.ProdutoPromocaoDR.HoraFn, null, "default") + @"))) AND
                          " + SqlFilter.checkBitwise<int>(() => db.tbl.ProdutoPromocaoDR.DiaSemana);

            // The "default" suffix gives the second comparison on HoraIn and HoraFn its own
            // parameter names. All time values are read from DateTime.Now when the list is built.
            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaIde),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.Tipo), SqlDbType.Int, ProdutoPromocao.TIPO.Promocao_Etiqueta.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.DataIn), SqlDbType.DateTime, DateTime.Now.Date),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.DataFn), SqlDbType.DateTime, DateTime.Now.Date),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.HoraIn), SqlDbType.Time, DateTime.Now.toDateDefault_Hours().TimeOfDay),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.HoraFn), SqlDbType.Time, DateTime.Now.toDateDefault_Hours().TimeOfDay),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.HoraIn, null, "default"), SqlDbType.Time, Tool.getDefaultDateTime().TimeOfDay),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.HoraFn, null, "default"), SqlDbType.Time, Tool.getDefaultDateTime().TimeOfDay),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.ProdutoPromocaoDR.DiaSemana), SqlDbType.Int, Tool.getFlagNow_WeekDay())
                };
            return db.getJoinProdutoPromocao();
        }
        /// <summary>
        /// True when the table holds at least one non-deleted price.
        /// </summary>
        public static Boolean valExistsByTabela(Guid tabelaIde)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.TabelaPreco__Ide) + @") AND
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaIde),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.exists();
        }

        /// <summary>
        /// Price of the default-cost row in the list. When no row matches, it falls back to the
        /// Preco of a fresh ProdutoPreco. Every row must have TabelaPreco set.
        /// </summary>
        public static Decimal getCustoPadrao(List<ProdutoPreco> precosOnlyAtivo)
        {
            return (precosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide)) ?? new ProdutoPreco()).Preco;
        }

        /// <summary>
        /// Same as getCustoPadrao but for the average-cost table configured on the login.
        /// </summary>
        public static Decimal getCustoMedioPadrao(List<ProdutoPreco> precosOnlyAtivo)
        {
            return (precosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoMedioPadrao__Ide)) ?? new ProdutoPreco()).Preco;
        }

        /// <summary>
        /// A product's prices with their tables. It excludes deleted prices, inactive tables and
        /// deleted tables, unlike get and list(List&lt;Guid&gt;), which do not filter on the table.
        /// </summary>
        public static List<ProdutoPreco> list(Guid ideProduto)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TabelaPrecoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide,
                                    db.tbl.TABLE_ALIAS) ?? "";
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Produto__Ide) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + @") AND
                          (" + SqlFilter.equal<int>(() => db.tbl.TabelaPrecoDR.Inativo) + @") AND
                          (" + SqlFilter.notEqual<int>(() => db.tbl.TabelaPrecoDR.Status) + ")";
            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPrecoDR.Inativo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPrecoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                };
            return db.listJoin();
        }

        /// <summary>
        /// Builds the query without running it, so listTabelaPrecoExceptCusto can append a filter
        /// and a parameter before executing. The single Produto__Ide parameter serves both the join
        /// condition and the where clause.
        /// </summary>
        private static DAL.ProdutoPrecoDAL createDalForListTabelaPreco(Guid ideProduto)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TabelaPrecoDR.allFields();
            // The product filter sits in the LEFT JOIN condition and is repeated in WHERE with an
            // IS NULL branch; the join starts from the product's prices, so a table the product has
            // no price in is not listed.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide,
                                    db.tbl.TABLE_ALIAS) + " AND " + SqlFilter.equal<int>(() => db.tbl.Produto__Ide);
            // Inactive and deleted tables are dropped. Price Status may be null as well as not
            // deleted, so rows whose joined side is empty are not removed by the Status test.
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.TabelaPrecoDR.Inativo) + @") AND
                          (" + SqlFilter.notEqual<int>(() => db.tbl.TabelaPrecoDR.Status) + @") AND
                          ((" + SqlFilter.equal<int>(() => db.tbl.Produto__Ide) + ") OR (" + SqlFilter.isNull<int>(() => db.tbl.Produto__Ide) + ")) AND\r\n" +
                          "((" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ") OR (" + SqlFilter.isNull<int>(() => db.tbl.Status) + "))";

            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPrecoDR.Inativo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPrecoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                };
            return db;
        }

        public static List<ProdutoPreco> listAllTabelaPreco(Guid ideProduto)
        {
            DAL.ProdutoPrecoDAL db = createDalForListTabelaPreco(ideProduto);
            return db.listJoin();
        }
        public static List<ProdutoPreco> listTabelaPrecoExceptCusto(Guid ideProduto)
        {
            DAL.ProdutoPrecoDAL db = createDalForListTabelaPreco(ideProduto);
            // Appends "Custo = false" to the shared where. The parameter list already exists
            // because the helper created it.
            db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.TabelaPrecoDR.Custo);
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.TabelaPrecoDR.Custo), SqlDbType.Bit, false));
            return db.listJoin();
        }
        public static List<ProdutoPreco> listTabelaPrecoByPermissao(Guid ideProduto)
        {
            // When the permission check for NaoPermiteVerPrecoDeCustoProduto with Permitir returns
            // false, cost tables are left out. Otherwise every active table the product has a
            // price in is listed.
            if (!PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, TipoPermissionEnumerator.Permitir))
                return listTabelaPrecoExceptCusto(ideProduto);
            return listAllTabelaPreco(ideProduto);
        }
        #endregion

        #region Delete
        /// <summary>
        /// Soft delete. It sets Status to Apagado and refreshes DataAlteracao on every row of the
        /// product, without removing them, so status-filtered queries stop returning those rows.
        /// </summary>
        public static void delByProdutoIde(Guid ideProduto)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.where = "(" + SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide) + ")";
            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto)
                };
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao);
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now));
            db.updateField();
        }
        #endregion

        /// <summary>
        /// Calcula o arredondamento do preco de tabela de acordo com os fatores da tela de configuração e na tabela do produto
        /// </summary>
        /// <param name="precoCustoPadrao">Preco de custo padrao do item</param>
        /// <param name="padraoTabelaByFornecedor">Tabela do fornecedor posicionada do item</param>
        /// <param name="fornecedor">Fornecedor posicionado</param>
        /// <returns>Retorna o preco com arredondamento</returns>
        public static Decimal calculaArredondamentoProdutoPreco(ProdutoPreco precoCustoPadrao, CliForTabelaPrecoPadrao padraoTabelaByFornecedor, Cli_For fornecedor)
        {
            // Supplier-based price: cost plus the table's margin percentage, then cents rounding
            // as set on the supplier. For example, cost 10 with margin 35 gives 10 + 10 × 0.35 =
            // 13.50.
            TipoArredondamento tipoArredondamento = (TipoArredondamento)fornecedor.TipoArredondamento;
            Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator valorParaArredondamento = (Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator)fornecedor.ValorArredondamento;

            Decimal inteiro, centavos, valorArredondamentoCentavos, precoCalculado;

            precoCalculado = precoCustoPadrao.Preco + (precoCustoPadrao.Preco * (padraoTabelaByFornecedor.Margem / 100));

            // No cents rounding when the rounding value is _Nenhum or the type is Aritmetico or
            // SemArredondamento. The unrounded margin price is returned as is.
            if (valorParaArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._Nenhum) ||
                tipoArredondamento.Equals(TipoArredondamento.Aritmetico) || tipoArredondamento.Equals(TipoArredondamento.SemArredondamento))
                return precoCalculado;

            valorArredondamentoCentavos = Decimal.Parse(valorParaArredondamento.toStringDescription());


            // Splits the price into its whole part and its cents. For example, 13.47 gives 13 and
            // Round(0.47, 2) × 100 = 47. With Inteligente and _10cents this becomes Ceiling(4.7) ×
            // 10 × 0.01 = 0.50, so the result is 13.50.
            inteiro = Math.Truncate(precoCalculado);
            centavos = Math.Round(precoCalculado - inteiro, 2) * 100;
            centavos = calculoArredondamentoCentavos(tipoArredondamento, valorParaArredondamento, centavos);
            return inteiro + centavos;
        }

        /// <summary>
        /// Recalcula o preco do item de acordo com o arredondamento, se necessario
        /// </summary>
        /// <param name="configReajuste">Configuração da entrada</param>
        /// <param name="produtoPreco">Item para recalcular o preco</param>
        public static void recalculaPrecoComArredondamento(ReajustePrecoEntradaConfig configReajuste, ProdutoPreco produtoPreco)
        {
            if (configReajuste.ValorArredondamento.isNotEquals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._Nenhum.toInt()))
                produtoPreco.PrecoNovoCalcArredondado = calculaReajusteArredondamentoProdutoPreco(produtoPreco,
                                                                                                    produtoPreco.DifValor,
                                                                                                    Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.Aumento,
                                                                                                    TIPOVALOR.Real,
                                                                                                    configReajuste.TipoArredondamento.toEnum<TipoArredondamento>(),
                                                                                                    produtoPreco.TabelaPreco.isTabelaCalculada() ? produtoPreco.TabelaPreco.Arredondamento.toEnum<Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator>() : configReajuste.ValorArredondamento.toEnum<Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator>());
        }

        /// <summary>
        /// Calcula o reajuste do preço num item de um produto de acordo da variação selecionada e arredondamentos
        /// </summary>
        /// <param name="precoOrigem">Produto para reajustar</param>
        /// <param name="reajuste">Percentual de ajuste do reajuste ou valor a ser acrescido/decrescido do preço</param>
        /// <param name="variacao">Variação do reajuste</param>
        /// <param name="tipoValor">Indica se percentual ou valor direto</param>
        /// <param name="tipoArredondamento">Tipo de arredondamento do preço</param>
        /// <param name="valorParaArredondamento">Valor para arredondamento do preço</param>
        /// <returns></returns>
        public static Decimal calculaReajusteArredondamentoProdutoPreco(ProdutoPreco precoOrigem, Decimal reajuste, Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator variacao, TIPOVALOR tipoValor, TipoArredondamento tipoArredondamento, Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator valorParaArredondamento)
        {
            // Applies an increase, a discount or no change, either as an absolute amount or as a
            // percentage, and then optional cents rounding. For example, Aumento of 10 percent on
            // 20 gives 22, and Desconto of 3 in Real on 20 gives 17. A variation value outside the
            // three cases leaves uf at 0.
            Decimal inteiro, centavos;
            Decimal uf = 0;
            switch (variacao)
            {
                case Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.Aumento:
                    if (tipoValor.Equals(TIPOVALOR.Real))
                        uf = precoOrigem.Preco + reajuste; //Se for valor real soma direto
                    else uf = precoOrigem.Preco * (1 + (reajuste / 100)); //Se for % calcula
                    break;
                case Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.Desconto:
                    if (tipoValor.Equals(TIPOVALOR.Real))
                        uf = precoOrigem.Preco - reajuste;  //Se for valor real subtrai direto
                    else uf = precoOrigem.Preco * (1 - (reajuste / 100));  //Se for % calcula
                    break;
                case Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.Manter:
                    uf = precoOrigem.Preco;
                    break;
            }

            // Same skip rule as the supplier rounding. Aritmetico is the option that
            // fillComboBoxFormaArredondamentoForReajuste labels "Não arredondar".
            if (valorParaArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._Nenhum) ||
                tipoArredondamento.Equals(TipoArredondamento.Aritmetico) || tipoArredondamento.Equals(TipoArredondamento.SemArredondamento))
                return uf;

            // For example, 22.31 with Truncar and _10cents gives cents 31, then Floor(3.1) × 10 ×
            // 0.01 = 0.30, so the result is 22.30.
            inteiro = Math.Truncate(uf);
            centavos = Math.Round(uf - inteiro, 2) * 100;
            centavos = calculoArredondamentoCentavos(tipoArredondamento, valorParaArredondamento, centavos);

            return inteiro + centavos;
        }

        #region Gets produtos preco

        /// <summary>
        /// Every non-deleted price of the given products with its table. An empty list returns
        /// immediately without querying the database.
        /// </summary>
        public static List<ProdutoPreco> listByIdeProdutoForPedido(List<Guid> ideProdutos)
        {
            if (!ideProdutos.Any())
                return new List<ProdutoPreco>();

            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.select = db.tbl.allFields() + @",
                           " + db.tbl.TabelaPrecoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide,
                                    db.tbl.TABLE_ALIAS) ?? "";
            db.where = "(" + SqlFilter.inForGuid<int>(() => db.tbl.Produto__Ide, ideProdutos) + @") AND
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.listJoin();
        }

        /// <summary>
        /// Same query shape as listByIdeProdutoForPedido. There is no table Status or Inativo
        /// filter, so inactive tables are included.
        /// </summary>
        public static List<ProdutoPreco> list(List<Guid> ideProduto)
        {
            if (!ideProduto.Any())
                return new List<ProdutoPreco>();

            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TabelaPrecoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide,
                                    db.tbl.TABLE_ALIAS) ?? "";
            db.where = "(" + SqlFilter.inForGuid<int>(() => db.tbl.Produto__Ide, ideProduto) + @") AND
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.listJoin();
        }

        /// <summary>
        /// Loads the prices of all products in one query and splits them by product. Each product's
        /// Precos is replaced, and a product with no rows gets an empty list.
        /// </summary>
        public static void carregarPrecosProdutos(List<Produto> listaProdutoAtualizar)
        {
            List<ProdutoPreco> listaRetorno = list(listaProdutoAtualizar.Select(i => i.Ide).ToList());

            foreach (Produto produto in listaProdutoAtualizar)
            {
                produto.Precos = listaRetorno.Where(i => i.Produto__Ide.Equals(produto.Ide)).ToList();
            }
        }

        /// <summary>
        /// Non-deleted prices of the given products in one table, joined with it. It returns an
        /// empty list without querying when ides is empty.
        /// </summary>
        public static List<ProdutoPreco> listPrecosForProduto(List<Guid> ides, Guid tabelaPreco__Ide)
        {
            List<ProdutoPreco> lo = new List<ProdutoPreco>();

            if (ides.Any())
            {
                DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
                Int32 apagado = Registro.Status.Apagado.toInt();
                db.select = db.tbl.allFields() + @",
                           " + db.tbl.TabelaPrecoDR.allFields();
                db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide,
                                        db.tbl.TABLE_ALIAS) ?? "";
                db.where = @"(" + SqlFilter.inForGuid<int>(() => db.tbl.Produto__Ide, ides) + @") 
                      AND (" + SqlFilter.equal<int>(() => db.tbl.TabelaPreco__Ide) + @") 
                      AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, apagado),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaPreco__Ide)
                };
                lo = db.listJoin();
            }
            return lo;
        }

        /// <summary>
        /// Non-deleted price rows looked up by their own Ide, without the table join. Empty input
        /// returns an empty list without querying.
        /// </summary>
        public static List<ProdutoPreco> listProdutoPrecoByIdes(IEnumerable<Guid> ideCest)
        {
            if (!ideCest.Any())
                return new List<ProdutoPreco>();

            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, ideCest) + @" AND 
                            " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            return db.list();
        }

        #endregion

        #region Reajuste Custo Médio
        /// <summary>
        /// Recalculates and saves the average cost of every non-deleted product. It validates the
        /// average-cost config first, then reads products in pages of take.
        /// </summary>
        public static void reajustarCustoMedio(CancellationToken token, IProgress<int> progress, ref string status, bool ignorarDescontoCusto = false, bool adicionarDifalAntecipacaoIcmsCusto = false)
        {
            Tabela_Preco_ConfigBLL.valConfigTabelaCustoMedioPadrao();

            Int32 skip = 0;
            Int32 take = 10000;
            Int32 count = ProdutoBLL.countAllNaoApagados();

            // Page count is the ceiling of count divided by take. For example, 25000 products
            // gives 2 plus 1 = 3 pages, 20000 gives exactly 2, and 0 gives no pages.
            Int32 paginaqtde = (count % take).isZero() ? count / take : (count / take) + 1;

            for (int pagina = 0; pagina < paginaqtde; pagina++)
            {
                status = "Carregando produtos...";
                progress.Report(20);
                var listProduto = ProdutoBLL.listAllJoinCustoPadrao(take, skip);
                // skip advances right after each page is read, so the next iteration asks for the
                // following 10000 products.
                skip += take;
                foreach (var item in listProduto)
                {
                    // Cancellation is checked before each product and throws
                    // OperationCanceledException. Products already saved stay saved, because each
                    // one is written on its own.
                    if (token.IsCancellationRequested)
                        token.ThrowIfCancellationRequested();

                    status = "Reajustando custo médio do produto: " + item.Codigo;
                    progress.Report(20);
                    // Looks up the product's row in the average-cost table and, when none exists,
                    // fills in a new key, the table and the product reference.
                    var precoLoja = get(item.Ide, Login.get.TabelaPrecoCustoMedioPadrao__Ide);
                    if (GuidExtension.isEmpty(precoLoja.Ide))
                    {
                        precoLoja.Ide = precoLoja.Ide.genGuidIfEmpty();
                        precoLoja.TabelaPreco__Ide = Login.get.TabelaPrecoCustoMedioPadrao__Ide;
                        precoLoja.Produto__Codigo = item.Codigo;
                        precoLoja.Produto__Ide = item.Ide;
                    }
                    precoLoja.DataAlteracao = DateTime.Now;
                    // CustoBase and Preco both receive the same recalculated average. The discount
                    // and DIFAL/ICMS options are passed through to the calculation.
                    precoLoja.CustoBase = precoLoja.Preco = ProdutoBLL.calcCustoMedio(item, 0, 0, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto);
                    saveSemRelacionado(precoLoja);
                }
            }
        }
        #endregion

        /// <summary>
        /// Offers three rounding types: Aritmetico, Inteligente and Truncar, with their enum
        /// descriptions. SemArredondamento is not offered.
        /// </summary>
        public static void fillComboBoxFormaArredondamento(ComboBoxEdit cbe)
        {
            cbe.Items.Add(
                new Util.CustomClasses.ItemCombobox(TipoArredondamento.Aritmetico.toInt(),
                TipoArredondamento.Aritmetico.toStringDescription()));
            cbe.Items.Add(
                new Util.CustomClasses.ItemCombobox(TipoArredondamento.Inteligente.toInt(),
                TipoArredondamento.Inteligente.toStringDescription()));
            cbe.Items.Add(
                new Util.CustomClasses.ItemCombobox(TipoArredondamento.Truncar.toInt(),
                TipoArredondamento.Truncar.toStringDescription()));
        }

        /// <summary>
        /// Same three values, but Aritmetico is labelled "Não arredondar", which matches
        /// calculaReajusteArredondamentoProdutoPreco returning the price without cents rounding for
        /// that type.
        /// </summary>
        public static void fillComboBoxFormaArredondamentoForReajuste(ComboBoxEdit cbe)
        {
            cbe.Items.Add(
                new Util.CustomClasses.ItemCombobox(TipoArredondamento.Aritmetico.toInt(),
                "Não arredondar"));
            cbe.Items.Add(
                new Util.CustomClasses.ItemCombobox(TipoArredondamento.Inteligente.toInt(),
                TipoArredondamento.Inteligente.toStringDescription()));
            cbe.Items.Add(
                new Util.CustomClasses.ItemCombobox(TipoArredondamento.Truncar.toInt(),
                TipoArredondamento.Truncar.toStringDescription()));
        }

        /// <summary>
        /// Inserts an empty price row (no Preco set) for every product that has no non-deleted row
        /// in the table. A later bulk UPDATE by table can then reach every product.
        /// </summary>
        private static void createProdutoPrecoNaoExistente(List<Produto> produtos, Guid ideTabelaPreco)
        {
            List<ProdutoPreco> listProdutoPrecos = listPrecosForProduto(produtos.Select(i => i.Ide).ToList(), ideTabelaPreco);
            foreach (var produto in produtos.Where(i => !listProdutoPrecos.Any(j => j.Produto__Ide.Equals(i.Ide))))
            {
                ProdutoPreco produtoPreco = new ProdutoPreco()
                {
                    Ide = Guid.NewGuid(),
                    Produto__Ide = produto.Ide,
                    Produto__Codigo = produto.Codigo,
                    TabelaPreco__Ide = ideTabelaPreco,
                };
                saveSemRelacionado(produtoPreco);
            }
        }

        /// <summary>
        /// Turns the given object into a new row for another table and saves it. The caller's
        /// instance is changed in place. It gets a new key, and the integration id, author,
        /// SaveWeb, flyer price and flyer period are reset, so the clone carries no flyer or sync
        /// state from the source.
        /// </summary>
        public static void createProdutoPrecoClone(ProdutoPreco produtoPreco, Guid ideTabelaPrecoNova)
        {
            produtoPreco.Ide = Guid.NewGuid();
            produtoPreco.TabelaPreco__Ide = ideTabelaPrecoNova;
            produtoPreco.DataAlteracao = DateTime.Now;
            produtoPreco.IdMercos = 0;
            produtoPreco.AlteradoPor__Ide = Guid.Empty;
            produtoPreco.SaveWeb = false;
            produtoPreco.PrecoEncarte = 0;
            produtoPreco.EncarteInicio = Tool.getDefaultDateTime();
            produtoPreco.EncarteFim = Tool.getDefaultDateTime();
            produtoPreco.PrecoAlterado = false;
            saveSemRelacionado(produtoPreco);
        }

        #region Update Campos em Lote

        /// <summary>
        /// Batch edit inside one DbHelper transaction. In Preco mode it sets one price for all
        /// given products in one table. In MarkupERecalculoPreco mode it recalculates each
        /// product's price in the chosen tables from its default cost using the markup in newCampo.
        /// Any exception rolls everything back.
        /// </summary>
        public static void updateCamposEmLote(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator campo, List<Produto> produtos, Object newCampo, List<Guid> listIdeTabelaPreco = null)
        {
            ProdutoPreco produtoPreco = new ProdutoPreco();
            List<ProdutoPreco> listPrecosCanal = new List<ProdutoPreco>();
            Int32 count = 0;

            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                if (campo.Equals(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.Preco))
                {
                    // In Preco mode newCampo carries the price and the target table. The date and
                    // the PrecoAlterado flag are set on that object before validation.
                    produtoPreco = (ProdutoPreco)newCampo;
                    produtoPreco.DataAlteracao = DateTime.Now;
                    produtoPreco.PrecoAlterado = true;
                    isValidUpdateCampos(campo, newCampo);
                    // Creates the missing rows before the bulk UPDATE, because the UPDATE only
                    // changes rows that already exist.
                    createProdutoPrecoNaoExistente(produtos, produtoPreco.TabelaPreco.Ide);
                }
                else if (campo.Equals(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.MarkupERecalculoPreco))
                {
                    // An empty list or a first element of Guid.Empty means all tables, read from
                    // TabelaPrecoBLL.listAll with every flag set to false.
                    if (listIdeTabelaPreco.FirstOrDefault().Equals(Guid.Empty))
                        listIdeTabelaPreco = TabelaPrecoBLL.listAll(false, false, false, false).Select(i => i.Ide).ToList();

                    foreach (Guid ideTabelaPreco in listIdeTabelaPreco)
                    {
                        createProdutoPrecoNaoExistente(produtos, ideTabelaPreco);
                    }

                    // Prices for every table are loaded after the missing rows are created, so the
                    // markup loop reaches them and finds each product's default cost.
                    listPrecosCanal = list(produtos.Select(i => i.Ide).ToList());
                }

                // Base filter shared by both modes: the given products, excluding deleted rows.
                DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
                db.where = SqlFilter.inForGuidOnlyField<int>(() => db.tbl.Produto__Ide, produtos.Select(i => i.Ide).ToList()) + @" AND
                              " + SqlFilter.notEqualOnlyField<int>(() => db.tbl.Status);
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                };

                // Preco mode narrows the update to the edited table and sets the new price on all
                // matching rows.
                if (campo.Equals(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.Preco))
                {
                    db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Preco) ?? "";
                    db.where += " AND " + SqlFilter.equalOnlyField<int>(() => db.tbl.TabelaPreco__Ide);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, produtoPreco.TabelaPreco__Ide));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Preco), SqlDbType.Decimal, produtoPreco.Preco));
                }

                // DataAlteracao is always refreshed alongside the chosen fields.
                db.field += ", " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now));

                // The bulk UPDATE only runs in Preco mode. Markup mode writes its rows one by one
                // below.
                if (campo.Equals(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.Preco))
                    db.updateField();

                // In Preco mode this pushes the new price into the calculated tables based on the
                // edited table, for every product.
                recalculandoTabelasCalculadas(produtoPreco, produtos);

                if (campo.Equals(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.MarkupERecalculoPreco))
                {
                    // Runs over every loaded row in the chosen tables. The splash text shows the
                    // running count against the total of those rows.
                    foreach (var produtoPrecoTabela in listPrecosCanal.Where(i => listIdeTabelaPreco.Contains(i.TabelaPreco__Ide)))
                    {
                        count++;
                        CommonVr.setSplashScreenState(String.Format("Recalculando {0} de {1}",
                        count, listPrecosCanal.Where(i => listIdeTabelaPreco.Contains(i.TabelaPreco__Ide)).Count()));
                        // Default cost for the row's product, taken from the prices loaded above.
                        // It is 0 when the product has no default-cost row, because FirstOrDefault
                        // on decimals returns 0.
                        Decimal valorPrecoCusto = listPrecosCanal.Where(i => i.Produto__Ide.Equals(produtoPrecoTabela.Produto__Ide) &&
                                                    i.TabelaPreco__Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide))
                                                    .Select(i => i.Preco).FirstOrDefault();

                        // Price is the cost with markup applied, with 5 decimals and Inteligente
                        // rounding. Margem stores the markup percentage that was entered, and
                        // Markup is derived from the new price against the cost plus that margin.
                        produtoPrecoTabela.Preco = valorPrecoCusto.calcPrecoByMarkup(Util.Extensions.ObjectExtension.toDecimal(newCampo), 5, TipoArredondamento.Inteligente);
                        produtoPrecoTabela.Margem = Util.Extensions.ObjectExtension.toDecimal(newCampo);
                        produtoPrecoTabela.Markup = CommonVr.calcPercByValor(produtoPrecoTabela.Preco, CommonVr.calcSomaPercValor(valorPrecoCusto, produtoPrecoTabela.Margem));
                        saveSemRelacionado(produtoPrecoTabela);

                        // Each saved row immediately feeds the calculated tables of its own
                        // product.
                        recalculandoTabelasCalculadas(produtoPrecoTabela, produtos.Where(i => i.Ide.Equals(produtoPrecoTabela.Produto__Ide)).ToList());
                    }
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception ex)
            {
                // Rolls back everything written since BeginTransaction and rethrows with the
                // original stack trace.
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
            finally
            {
                // The splash screen is hidden whether the batch succeeded or failed.
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Recalculates, for each given product, the calculated tables whose base is the given
        /// price's table. It stops early when the table is not a base or has no calculated tables.
        /// Only rows whose price changes are written.
        /// </summary>
        private static void recalculandoTabelasCalculadas(ProdutoPreco produtoPreco, List<Produto> produtos)
        {
            if (TabelaPrecoBLL.hasTabelaBase(produtoPreco.TabelaPreco__Ide))
            {
                var tabelasCalculadas = TabelaPrecoBLL.listTabelaCalculadaByTabelaBase(produtoPreco.TabelaPreco__Ide);

                if (tabelasCalculadas.isEmpty())
                    return;

                foreach (var produto in produtos)
                {
                    //Executando o recalculo na tabela calculada
                    List<RecalcularTabelaCalculadaViewModel> listProdutoPrecoBase = new List<RecalcularTabelaCalculadaViewModel>();
                    if (tabelasCalculadas.Any())
                        listProdutoPrecoBase = listProdutoPrecoBaseForRecalcularTabelaCalculada(tabelasCalculadas.Select(i => i.Ide).ToList(), produto.Ide);

                    reajustarPrecosTabelasCalculadasByProdutoPrecoBase(tabelasCalculadas, listProdutoPrecoBase, produtoPreco, produto.Preco_Decimal);
                }
            }
        }

        /// <summary>
        /// Rejects _Nenhum and, in Preco mode, any value that is not a ProdutoPreco.
        /// </summary>
        private static void isValidUpdateCampos(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator campo, object newCampo)
        {
            if (campo.Equals(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator._Nenhum))
                throw new ExceptionFP("Informe o campo que deseja alterar.");

            if (campo.Equals(Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.Preco))
                if (!(newCampo is ProdutoPreco))
                    throw new ExceptionFP("Objeto inválido.");
        }
        #endregion

        /// <summary>
        /// Calcula um preco para uma tabela
        /// </summary>
        /// <param name="tabelaCalculada">Tabela utilizada para o calc</param>
        /// <param name="precoBase">Preço base</param>
        /// <param name="qtdeDecimalPreco">Qtde de decimais do preco do produto</param>
        /// <returns></returns>
        public static Decimal calcularPrecoTabelaCalculada(TabelaPreco tabelaCalculada, Decimal precoBase, Int32 qtdeDecimalPreco)
        {
            Decimal valorModificar = 0;

            if (tabelaCalculada.isManter() || tabelaCalculada.MargemPadrao.isZero())
                valorModificar = precoBase;
            else if (tabelaCalculada.isAcrescimo())
                valorModificar = precoBase.calcPrecoByMarkup(tabelaCalculada.MargemPadrao, qtdeDecimalPreco, TipoArredondamento.Aritmetico);
            else if (tabelaCalculada.isDesconto())
                valorModificar = precoBase.applyDescontoPerc(tabelaCalculada.MargemPadrao, qtdeDecimalPreco, TipoArredondamento.Aritmetico);

            //Fazendo o arredondamento
            if (valorModificar.isLessThanEqualToZero() || tabelaCalculada.Arredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._Nenhum.toInt()))
                return valorModificar;

            // For example, 12.34 with _50cents gives cents 34, then Ceiling(0.68) × 50 × 0.01 =
            // 0.50, so the result is 12.50.
            Decimal inteiro = Math.Truncate(valorModificar);
            Decimal centavos = Math.Round(valorModificar - inteiro, 2) * 100;
            centavos = calculoArredondamentoCentavos(TipoArredondamento.Inteligente, tabelaCalculada.Arredondamento.toEnum<Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator>(), centavos);
            valorModificar = inteiro + centavos;

            return valorModificar;
        }

        /// <summary>
        /// Calcula o preco de um produtoPreco para uma tabela e retorna o mesmo produto preco com o preco recalculado
        /// </summary>
        /// <param name="produtoPrecoParaCalcular">Tabela utilizada para o calc</param>
        /// <param name="precoBase">Preço base</param>
        /// <param name="qtdeDecimalPreco">Qtde de decimais do preco do produto</param>
        /// <returns></returns>
        public static ProdutoPreco calcularProdutoPrecoTabelaCalculada(ProdutoPreco produtoPrecoParaCalcular, ProdutoPreco produtoPrecoBase, Int32 qtdeDecimalPreco)
        {
            var tabelaCalculada = produtoPrecoParaCalcular.TabelaPreco;

            produtoPrecoParaCalcular.Preco = calcularPrecoTabelaCalculada(tabelaCalculada, produtoPrecoBase.Preco, qtdeDecimalPreco);
            produtoPrecoParaCalcular.PrecoAlterado = produtoPrecoBase.PrecoAlterado;
            produtoPrecoParaCalcular.DataAlteracao = produtoPrecoBase.DataAlteracao;
            return produtoPrecoParaCalcular;
        }

        /// <summary>
        /// Recalcula as suas tabelas calculadas a partir da tabela base de um produto
        /// </summary>
        /// <param name="produtoPrecos">Produtos preco para recalcular</param>
        /// <param name="produto">Produto recalculado</param>
        public static void recalculeTabelaCalculadaForProduto(List<ProdutoPreco> produtoPrecos, Produto produto)
        {
            foreach (var produtoPrecoParaCalcular in produtoPrecos.Where(i => i.TabelaPreco.isTabelaCalculada()))
            {
                var produtoPrecoBase = produtoPrecos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(produtoPrecoParaCalcular.TabelaPreco.TabelaBase__Ide.isNotEmpty() ? produtoPrecoParaCalcular.TabelaPreco.TabelaBase__Ide : Login.get.TabelaPrecoPadraoVendas)) ?? new ProdutoPreco();
                calcularProdutoPrecoTabelaCalculada(produtoPrecoParaCalcular, produtoPrecoBase, produto.Preco_Decimal);
            }
        }
        /// <summary>
        /// Recalcula os preços das tabelas calculadas de um preço de um produto dado a tabela em que ele o preco foi modificado
        /// </summary>
        /// <param name="produtosPrecoDoItem">Produtos que foram modificando o preco</param>
        /// <param name="tabelaBaseAlteradaIde">Tabela em que foi alterada (Pode ser manual ou via configuração) o preco</param>
        /// <param name="precoBase">Preco base que foi alterado</param>
        /// <param name="qtdeDecimalPreco">Qtde de decimais do preco do produto</param>
        public static void recalculeTabelaCalculaReajustePrecosEntrada(List<ProdutoPreco> produtosPrecoDoItem, Guid tabelaBaseAlteradaIde, Decimal precoBase, Int32 qtdeDecimalPreco, ReajustePrecoEntradaConfig configReajuste)
        {
            foreach (var item in produtosPrecoDoItem.Where(i => i.TabelaPreco.TabelaBase__Ide.Equals(tabelaBaseAlteradaIde)))
            {
                item.PrecoNovoCalc = calcularPrecoTabelaCalculada(item.TabelaPreco, precoBase, qtdeDecimalPreco);
                recalculaPrecoComArredondamento(configReajuste, item);
            }
        }

        /// <summary>
        /// Retorna a quantidade de precos lançados nas tabelas informadas
        /// </summary>
        /// <param name="idesTabelas">Ides de Tabelas para consultar</param>
        /// <returns></returns>
        #region Get para tabela calculada (Relação com tabela base)

        public static Int32 countAllNaoApagados(List<Guid> idesTabelas)
        {
            // No tables means a count of 0 without querying the database.
            if (idesTabelas.isEmpty())
                return 0;

            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.TabelaPreco__Ide, idesTabelas) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            return db.count();
        }
        /// <summary>
        /// Narrow query for recalculating calculated tables. It reads the price row's key, table,
        /// product, code, price and date, plus the product's Preco_Decimal through a LEFT JOIN.
        /// ProdutoDR is assigned before the select is built because the field expressions read its
        /// members.
        /// </summary>
        private static DAL.ProdutoPrecoDAL createDalForTabelaCalculadaByTabelaBase()
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();

            db.tbl.ProdutoDR = new DAL.DataRecords.ProdutoDR();
            db.select = SqlField.get<int>(() => db.tbl.Ide) + ",\r\n" +
                           SqlField.get<int>(() => db.tbl.TabelaPreco__Ide) + ",\r\n" +
                           SqlField.get<int>(() => db.tbl.Produto__Ide) + ",\r\n" +
                           SqlField.get<int>(() => db.tbl.Produto__Codigo) + ",\r\n" +
                           SqlField.get<int>(() => db.tbl.Preco) + ",\r\n" +
                           SqlField.get<int>(() => db.tbl.ProdutoDR.Preco_Decimal) + ",\r\n" +
                           SqlField.get<int>(() => db.tbl.DataAlteracao) + "\r\n" +
                            "";
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide,
                                    db.tbl.TABLE_ALIAS);

            return db;
        }
        /// <summary>
        /// One page of non-deleted rows of a table, read into RecalcularTabelaCalculadaViewModel.
        /// Sorting by Produto__Ide keeps skip and take pages stable between calls.
        /// </summary>
        public static List<RecalcularTabelaCalculadaViewModel> listProdutoPrecoBaseForRecalcularTabelaCalculada(Int32 take, Int32 skip, Guid tabelaBaseIde)
        {

            DAL.ProdutoPrecoDAL db = createDalForTabelaCalculadaByTabelaBase();
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status) + @" AND 
                          " + SqlFilter.equal<int>(() => db.tbl.TabelaPreco__Ide);

            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaBaseIde),
                };
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Produto__Ide);
            db.skip = skip;
            db.take = take;

            return db.listJoinOrderByPagination(db.tbl.buildIndexForRecalculoTabelaCalculada, db.tbl.fillForRecalculoTabelaCalculada);
        }
        /// <summary>
        /// Non-deleted rows of one product across several tables. Callers in this class pass the
        /// ids of calculated tables.
        /// </summary>
        public static List<RecalcularTabelaCalculadaViewModel> listProdutoPrecoBaseForRecalcularTabelaCalculada(List<Guid> tabelaBaseIde, Guid produtoIde)
        {
            DAL.ProdutoPrecoDAL db = createDalForTabelaCalculadaByTabelaBase();
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status) + @" AND 
                          " + SqlFilter.inForGuid<int>(() => db.tbl.TabelaPreco__Ide, tabelaBaseIde) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.Produto__Ide);

            db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                };
            return db.listJoin(db.tbl.buildIndexForRecalculoTabelaCalculada, db.tbl.fillForRecalculoTabelaCalculada);
        }
        /// <summary>
        /// Rewrites the product's rows in every calculated table whose base is
        /// produtoPrecoTabelaBase's table, so that price must have TabelaPreco set. Rows of other
        /// tables in the list are skipped, and a row is written only when its price changes. For
        /// example, a stored 15.00 that recalculates to 15.00 is not updated.
        /// </summary>
        public static void reajustarPrecosTabelasCalculadasByProdutoPrecoBase(List<TabelaPreco> tabelasCalculadas, List<RecalcularTabelaCalculadaViewModel> produtosPrecosTabelaCalculadas, ProdutoPreco produtoPrecoTabelaBase, Int32 qtdePrecoDecimalProduto)
        {
            var ideOndeProdutoPrecoEhBase = tabelasCalculadas.Where(i => i.TabelaBase__Ide.Equals(produtoPrecoTabelaBase.TabelaPreco.Ide)).Select(i => i.Ide).ToList();
            foreach (var produtoPrecoTabelaCalculada in produtosPrecosTabelaCalculadas.Where(i => ideOndeProdutoPrecoEhBase.Contains(i.TabelaPreco__Ide)))
            {
                // When the list has no matching table, a fresh TabelaPreco goes into the
                // calculation.
                TabelaPreco tabelaCalculada = tabelasCalculadas.FirstOrDefault(i => i.Ide.Equals(produtoPrecoTabelaCalculada.TabelaPreco__Ide)) ?? new TabelaPreco();

                //Calcula o preco na tabela calculada de acordo com o novo preco da tabela
                var precoBaseAnterior = produtoPrecoTabelaCalculada.Preco;
                var produtoPrecoCalculado = calcularProdutoPrecoTabelaCalculada(produtoPrecoTabelaCalculada.toProdutoPreco(tabelaCalculada), produtoPrecoTabelaBase, qtdePrecoDecimalProduto);

                //Verifica se eh preco diferente, caso seja atualiza
                if (precoBaseAnterior.isNotEquals(produtoPrecoCalculado.Preco))
                    updatePrecoAndDataAlteracao(produtoPrecoCalculado);
            }
        }
        /// <summary>
        /// Composition cannot be opened for average-cost tables or calculated tables, or when the
        /// branch has no default cost table. The checks throw in that order.
        /// </summary>
        public static void isValidToOpenComposicaoPreco(ProdutoPreco produtoPreco)
        {
            if (produtoPreco.TabelaPreco.CustoMedio)
                throw new ExceptionFP("Operação não permitida para tabelas de custo médio.");

            if (produtoPreco.TabelaPreco.isTabelaCalculada())
                throw new ExceptionFP("Tabela de preço calculada não pode ser editada.");

            if (Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo.isEmpty())
                throw new ExceptionFP("Tabela de preço de custo padrão da filial não foi configurada.");
        }
        #endregion

        #region Encarte
        /// <summary>
        /// For each active flyer product, makes sure a price row exists and then writes the flyer
        /// price, the period and SaveWeb = false to it.
        /// </summary>
        public static void ativarEncarte(Encarte encarte)
        {
            foreach (var produtoEncarte in encarte.ProdutosEncarteOnlyAtivos)
            {
                // getOrCreate runs first because the following UPDATE only changes an existing
                // row.
                getOrCreate(produtoEncarte.Produto__Ide, encarte.TabelaPreco.Ide);

                DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.PrecoEncarte) + @", 
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.EncarteInicio) + @", 
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.EncarteFim) + @", 
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao) + @",
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb) + @"
                ";
                // Matches by product and table only, without a Status filter.
                db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide) + @" AND
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.TabelaPreco__Ide) + @"
                ";
                db.param = new List<SqlParameter>
                {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.PrecoEncarte), SqlDbType.Decimal, produtoEncarte.PrecoEncarte),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.EncarteInicio), SqlDbType.DateTime, encarte.Periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.EncarteFim), SqlDbType.DateTime, encarte.Periodo.EndDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoEncarte.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, encarte.TabelaPreco.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SaveWeb), SqlDbType.Bit, false)
                };
                db.updateField();
            }
        }
        /// <summary>
        /// Clears the flyer of all non-deleted flyer products in one UPDATE. It sets the flyer
        /// price to 0 and both dates to the default date. Nothing runs when the list is empty.
        /// </summary>
        public static void desativarEncarte(Encarte encarte)
        {
            List<ProdutoEncarte> produtoEncarte = encarte.ProdutosEncarte.Where(i => i.Status.isNotApagado()).ToList();
            List<Guid> ideProdutosEncarte = produtoEncarte.Select(i => i.Produto__Ide).ToList();
            if (ideProdutosEncarte.isEmpty())
                return;

            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.PrecoEncarte) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.EncarteInicio) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.EncarteFim) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb) + @"
            ";
            db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.TabelaPreco__Ide) + @" AND
                          " + SqlFilter.inForGuidOnlyField<int>(() => db.tbl.Produto__Ide, ideProdutosEncarte) + @"
                              
            ";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.PrecoEncarte), SqlDbType.Decimal, 0),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.EncarteInicio), SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.EncarteFim), SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, encarte.TabelaPreco.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SaveWeb), SqlDbType.Bit, false),
            };
            db.updateField();
        }

        /// <summary>
        /// Returns the product's non-deleted price in the table, or inserts and returns a new
        /// active row with price 0. It loads the product to fill Produto__Codigo.
        /// </summary>
        public static ProdutoPreco getOrCreate(Guid produtoIde, Guid tabelaPrecoIde)
        {
            var ProdutoPreco = get(produtoIde, tabelaPrecoIde);

            if (ProdutoPreco.Ide.isEmpty())
            {
                var produto = ProdutoBLL.get(produtoIde);
                ProdutoPreco.Ide = Guid.NewGuid();
                ProdutoPreco.Produto__Ide = produtoIde;
                ProdutoPreco.Produto__Codigo = produto.Codigo;
                ProdutoPreco.TabelaPreco__Ide = tabelaPrecoIde;
                ProdutoPreco.Preco = 0;
                ProdutoPreco.DataAlteracao = DateTime.Now;
                ProdutoPreco.Status = Registro.Status.Ativo.toInt();
                ProdutoPreco.AlteradoPor__Ide = Login.get.User.Ide;
                ProdutoPreco.SaveWeb = false;
                saveSemRelacionado(ProdutoPreco);
            }

            return ProdutoPreco;
        }

        /// <summary>
        /// Same as ativarEncarte but over the list passed in, without filtering active products.
        /// </summary>
        public static void ativarProdutosEncarteAtivo(Encarte encarte, List<ProdutoEncarte> listProdutoEncarte)
        {
            foreach (var produtoEncarte in listProdutoEncarte)
            {
                var produtoPreco = getOrCreate(produtoEncarte.Produto__Ide, encarte.TabelaPreco.Ide);

                DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.PrecoEncarte) + @", 
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.EncarteInicio) + @", 
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb) + @",
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.EncarteFim) + @", 
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao) + @"
                ";
                db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide) + @" AND
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.TabelaPreco__Ide) + @"
                ";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.PrecoEncarte), SqlDbType.Decimal, produtoEncarte.PrecoEncarte),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.EncarteInicio), SqlDbType.DateTime, encarte.Periodo.StartDate),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.EncarteFim), SqlDbType.DateTime, encarte.Periodo.EndDate),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoEncarte.Produto__Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, encarte.TabelaPreco.Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SaveWeb), SqlDbType.Bit, false)
                };
                db.updateField();
            }
        }

        /// <summary>
        /// Clears the flyer data of the given products in one UPDATE, filtered by product list and
        /// table.
        /// </summary>
        public static void desativarProdutosEncarteAtivo(Encarte encarte, List<ProdutoEncarte> produtoEncarte)
        {
            List<Guid> ideProdutosEncarte = produtoEncarte.Select(p => p.Produto__Ide).ToList();

            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.PrecoEncarte) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.EncarteInicio) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.EncarteFim) + @", 
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao) + @"
            ";
            db.where = SqlFilter.inForGuidOnlyField<int>(() => db.tbl.Produto__Ide, ideProdutosEncarte) + @" AND
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.TabelaPreco__Ide) + @"
            ";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.PrecoEncarte), SqlDbType.Decimal, 0),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.EncarteInicio), SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.EncarteFim), SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, encarte.TabelaPreco.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SaveWeb), SqlDbType.Bit, false),
            };
            db.updateField();
        }

        /// <summary>
        /// Updates only the flyer price, SaveWeb and date for each changed product. The flyer
        /// period stays as it was.
        /// </summary>
        public static void atualizarProdutosEncarteAtivo(Encarte encarte, List<ProdutoEncarte> produtosAlterados)
        {
            List<Guid> ideProdutosEncarte = produtosAlterados.Select(p => p.Produto__Ide).ToList();

            foreach (var produtoEncarte in produtosAlterados)
            {
                DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.PrecoEncarte) + @", 
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb) + @",
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao) + @"
                ";
                db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide) + @" AND
                              " + SqlFilter.equalOnlyField<int>(() => db.tbl.TabelaPreco__Ide) + @"
                ";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.PrecoEncarte), SqlDbType.Decimal, produtoEncarte.PrecoEncarte),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoEncarte.Produto__Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SaveWeb), SqlDbType.Bit, false),
                    SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, encarte.TabelaPreco.Ide),
                };
                db.updateField();
            }

        }
        #endregion

        #region Calculo
        /// <summary>
        /// Executa o calculo referente ao tipo de arredondamento escolhido.
        /// </summary>
        /// <param name="tipoArredondamento">Enum tipo da forma de arredondamento</param>
        /// <param name="valorArredondamento">Enum para identificar o valor de arredondamento</param>
        /// <param name="centavos">Centavos para fazer o arredondamento</param>
        /// <returns></returns>
        private static Decimal calculoArredondamentoCentavos(TipoArredondamento tipoArredondamento, Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator valorArredondamento, Decimal centavos)
        {
            // Inteligente rounds up. With _9090, cents up to 90 become 0.90 and cents above 90
            // become 1.90, so 13.95 becomes 14.90 and 13.40 becomes 13.90. _9999 works the same
            // way at 0.99 and 1.99. _0100 turns any nonzero cents into a whole unit, so 13.40
            // becomes 14.
            if (tipoArredondamento.Equals(TipoArredondamento.Inteligente))
            {
                if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._5cents))
                    centavos = Math.Ceiling(centavos / 5) * 5 * new Decimal(0.01);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._10cents))
                    centavos = Math.Ceiling(centavos / 10) * 10 * new Decimal(0.01);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._50cents))
                    centavos = Math.Ceiling(centavos / 50) * 50 * new Decimal(0.01);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._9090))
                    centavos = centavos > 90 ? new Decimal(1.9) : new Decimal(0.9);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._9999))
                    centavos = centavos > 99 ? new Decimal(1.99) : new Decimal(0.99);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._0100) && centavos.isNotZero())
                    centavos = new Decimal(1);
            }
            else if (tipoArredondamento.Equals(TipoArredondamento.Truncar))
            {
                // Truncar rounds down. With _9090, cents from 90 up become 0.90, and below that
                // -0.1 falls back to the previous unit's .90, so 13.40 becomes 12.90. _9999
                // becomes 12.99 the same way, and _0100 drops the cents.
                if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._5cents))
                    centavos = Math.Floor(centavos / 5) * 5 * new Decimal(0.01);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._10cents))
                    centavos = Math.Floor(centavos / 10) * 10 * new Decimal(0.01);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._50cents))
                    centavos = Math.Floor(centavos / 50) * 50 * new Decimal(0.01);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._9090))
                    centavos = centavos >= 90 ? new Decimal(0.9) : new Decimal(-0.1);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._9999))
                    centavos = centavos >= 99 ? new Decimal(0.99) : new Decimal(-0.01);
                else if (valorArredondamento.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._0100))
                    centavos = 0;
            }

            return centavos;
        }
        #endregion

        /// <summary>
        /// Every non-deleted price row of a table, without the table join.
        /// </summary>
        public static List<ProdutoPreco> listProdutoPrecoParaClonar(Guid ideTabelaPreco)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();

            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.TabelaPreco__Ide);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, ideTabelaPreco),
            };

            return db.list();
        }

        /// <summary>
        /// True when another non-deleted row (different Ide) exists for the same product and table.
        /// </summary>
        public static bool isValidExisteProdutoPrecoComMesmoCodigo(ProdutoPreco produtoPreco)
        {
            DAL.ProdutoPrecoDAL db = new DAL.ProdutoPrecoDAL();
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.TabelaPreco__Ide) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.Produto__Ide) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Ide), SqlDbType.UniqueIdentifier, produtoPreco.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, produtoPreco.TabelaPreco__Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoPreco.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.exists();
        }
    }
}
