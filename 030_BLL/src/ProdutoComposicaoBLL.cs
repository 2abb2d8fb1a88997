/*
 * Applies the business rules for product compositions. A FABRICACAO composition is built from
 * active insumos, and a DESAGREGACAO composition is split into active final products. Most queries
 * build a new ProdutoComposicaoDAL, give it a where text, and bind a parameter list whose names
 * come from SqlFilter.get for the same columns; most of them also exclude rows whose Status is
 * Removido, so removed compositions count as absent. Saving goes through saveOnlyComposicao, which
 * assigns an Ide, validates through isValid, then inserts or updates depending on valNotExists.
 * saveTransaction and delTransaction wrap that call in DbHelper transactions that roll back on any
 * exception. The percentage helpers keep insumo price percentages, and split quantity and cost
 * percentages, within 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using DAL.Repositorys;
using Util.Enumerators;
using Entity;
using Entity.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using System.Data.SqlClient;
using DALCore.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL.DataRecords;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL {

    /// <summary>
    /// Every member is static, so the only state shared between calls is the old_db repository and
    /// whatever DbHelper.instance and Login.get hold.
    /// </summary>
    public class ProdutoComposicaoBLL {

        /// <summary>
        /// Repositorio que gerencia os dados de composição
        /// </summary>
        [Obsolete("Necessita refatorar as referencias com UnitOfWork para deletar este objeto")]
        private static ProdutoComposicaoRepository old_db = new ProdutoComposicaoRepository();

        /// <summary>
        /// valida os itens passados para composição
        /// </summary>
        /// <param name="prod">Produto que deseja usar como item de composição</param>
        /// <param name="qtde"></param>
        private static void isValidAddInsumo(Produto prod, decimal qtde, ProdutoComposicao composicao, decimal precoPercentual) {
            // The checks run in a fixed order and the first failure throws ExceptionFP. An insumo
            // with an empty code that is also manufactured therefore reports only the missing
            // code.
            if (prod.Codigo.isEmpty())
                throw new ExceptionFP("O insumo é obrigatório");

            // Products flagged Fabricado are refused as insumos whatever the composition type.
            if (prod.Fabricado)
                throw new ExceptionFP("Não é possível adicionar produtos fabricados como insumos");

            // Zero and negative quantities are both refused; any positive fraction such as 0.001
            // passes.
            if (qtde <= 0)
                throw new ExceptionFP("Qtde deve ser maior que zero.");

            if (prod.Bloqueado)
                throw new ExceptionFP("Produto encontra-se bloqueado para composição.");

            // Variant products are refused; the message tells the user to pick one of the
            // variations instead.
            if (prod.isVariante())
                throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

            // The percentage is required only for a manufacturing composition with DesagruparItens
            // set. In every other case precoPercentual may be zero and the insumo is still
            // accepted.
            if (composicao.isFabricacao() && composicao.DesagruparItens && precoPercentual.isZero())
                throw new ExceptionFP("Percentual do insumo deve ser maior que zero");
        }

        /// <summary>
        /// valida a composição antes de salvar
        /// </summary>
        /// <param name="obj">composição</param>
        /// <param name="skipValInsumos">Pula a validação de insumos vazios. Há casos que é necessario salvar a composição sem os insumos. Exemplo: Delete</param>
        public static void isValid(ProdutoComposicao obj, bool skipValInsumos) {
            // With BaixarEstoque set, QtdeEstimada must be positive: 0 or -1 is rejected and 0.5
            // passes. Without BaixarEstoque the estimate is not checked at all.
            if (obj.BaixarEstoque && obj.QtdeEstimada <= 0)
                throw new ExceptionFP("A estimativa de fabricação deve ser maior que 0");

            // BaixarEstoque and AlterarComposicao cannot both be true.
            // isValidToOpenComposicaoSaida depends on this pair, because it opens only
            // compositions with the first off and the second on.
            if (obj.BaixarEstoque && obj.AlterarComposicao)
                throw new ExceptionFP("Só é possível alterar composições no momento da venda que não baixam estoque via ordem de produção");

            // isServico is read from obj.Produto, so the product object must be loaded before
            // isValid is called, not just Produto__Codigo.
            if (obj.Produto.isServico() && obj.BaixarEstoque)
                throw new ExceptionFP("Não é possível baixar estoque via ordem de produção para serviços");

            // The product code is checked here, while the duplicate check further down compares
            // Produto__Ide.
            if (obj.Produto__Codigo.isEmpty())
                throw new ExceptionFP("O código do produto a fabricar é obrigatório");

            // Tipo is checked against the ProdutoComposicao.TIPO enum. NONE and any value outside
            // that enum are refused.
            if (obj.Tipo.isZero() || !Enum.IsDefined(typeof(ProdutoComposicao.TIPO), obj.Tipo))
                throw new ExceptionFP("Tipo de composição é obrigatório.");

            // isGrade is also read from the loaded Produto, which means a composition for a grade
            // product can never be saved through this path.
            if (obj.Produto.isGrade())
                throw new ExceptionFP("Não é possível fazer produção de produto do tipo grade");

            // In a sync bridge session only the field checks above run. The insumo presence rules,
            // both percentage totals and the duplicate lookup are skipped. saveOnlyComposicao also
            // leaves DataAlteracao and SaveWeb untouched in that case.
            if (!Login.get.IsSyncBridge) {
                //valida se é ordem de produção não deve ser permitior sem itens posto a finalidade dela. Serventia de aumentar o estoque por outro mlocal
                if (!skipValInsumos) {
                    // The list that must be non-empty depends on Tipo: FABRICACAO needs at least
                    // one active insumo and DESAGREGACAO needs at least one active final product.
                    // Other valid Tipo values pass both checks.
                    if (!obj.InsumosAtivos.Any() && obj.Tipo.Equals(ProdutoComposicao.TIPO.FABRICACAO.toInt()))
                        throw new ExceptionFP("É necessário informar ao menos um insumo para a composição");

                    if (!obj.ProdutosFinaisAtivos.Any() && obj.Tipo.Equals(ProdutoComposicao.TIPO.DESAGREGACAO.toInt()))
                        throw new ExceptionFP("É necessário informar ao menos um insumo para a composição");

                    // This returns without error unless the composition is FABRICACAO with
                    // DesagruparItens. In that case the active percentages must total exactly 100.
                    validTotalPercentualInsumos(obj);
                }

                // Passing zero for both extras checks only the items already present. This runs
                // even when skipValInsumos is true, so a delete still fails if the split totals
                // exceed 100.
                validTotalPercentualDesagregacao(obj, 0, 0);

                // This is a database round trip on every non-bridge save. It fails when another
                // non-removed composition for the same product exists under a different Ide.
                if (valExistsProdutoJaCadastrado(obj))
                    throw new ExceptionFP("Este produto já possui uma composição cadastrada. Recarregue a tela.");
            }
        }

        /// <summary>
        /// Valida se já existe uma composição para o código informado
        /// </summary>
        /// <param name="produtoComposicao"></param>
        /// <returns>Retorna true se já existe uma composição.</returns>
        public static bool valExistsProdutoJaCadastrado(ProdutoComposicao produtoComposicao) {
            // The composition's own Ide is excluded so that re-saving an existing row does not
            // match itself. For a new composition, saveOnlyComposicao has already assigned a fresh
            // Guid before isValid runs, so the exclusion matches nothing.
            var db = new ProdutoComposicaoDAL();

            // There are three predicates: same Produto__Ide, different Ide, and Status not
            // Removido. Each parameter below is created with the SqlFilter.get name of the same
            // column, which is how it binds to its predicate.
            db.where = $"{SqlFilter.equal(() => db.tbl.Produto__Ide)} AND \r\n" +
                          $"{SqlFilter.notEqual(() => db.tbl.Ide)} AND\r\n" +
                          $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produtoComposicao.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produtoComposicao.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
            };

            // True as soon as any row meets all three predicates.
            return db.exists();
        }

        /// <summary>
        /// This overload has no Ide exclusion. It is true when the product has any non-removed
        /// composition at all, and isFabricadoNotComBaixaEstoqueViaOrdemProducao uses it that way.
        /// </summary>
        public static bool valExistsProdutoJaCadastrado(Produto produto) {
            // Same filter shape as the ProdutoComposicao overload, minus the Ide predicate and its
            // parameter.
            var db = new ProdutoComposicaoDAL();

            db.where = $"{SqlFilter.equal(() => db.tbl.Produto__Ide)} AND \r\n" +
                          $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
            };

            return db.exists();
        }

        /// <summary>
        /// verifica se a composicao pode ser aberta para alteração de insumos 
        /// se bloquear estoque, somente a configuração permitir lançar saída e atender os demais requisitos
        /// </summary>
        /// <param name="obj"></param>
        public static void isValidToOpenComposicaoSaida(ProdutoComposicao obj) {
            // A null composition and one with an empty Ide both produce the same not-found
            // message. This guard comes first, so the checks after it never see null.
            if (obj == null || obj.Ide.isEmpty())
                throw new ExceptionFP("Composição não encontrada");

            // A composition that lowers stock through a production order is never opened here,
            // whatever its AlterarComposicao value.
            if (obj.BaixarEstoque)
                throw new ExceptionFP("Não permite abrir composição por ordem de produção");

            // Only compositions explicitly allowing changes at sale time pass; false is refused.
            if (!obj.AlterarComposicao)
                throw new ExceptionFP("Composição não pode ser alterada");
        }

        /// <summary>
        /// Valida se não está sendo usando em algum movimento antes de fazer o delete
        /// </summary>
        /// <param name="ideProduto"></param>
        public static void isValidDelete(Guid ideProduto) {
            // The movement check uses the product's Ide, not the composition's. delTransaction
            // calls it before BeginTransaction, so a product already used in movements is refused
            // before any write.
            if (Movimento_ProdutoBLL.hasAnyByProduto__Ide(ideProduto))
                throw new ExceptionFP("Não é possível apagar a composição pois o produto em questão está relacionado com um ou mais movimentos");
        }

        /// <summary>
        /// Returns true when no row with this Ide exists.
        /// </summary>
        public static bool valNotExists(ProdutoComposicao obj) {
            // The lookup is by Ide only, with no Status filter. A soft-removed row still counts as
            // existing, so saveOnlyComposicao updates it rather than inserting a second row with
            // the same key.
            var db = new ProdutoComposicaoDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        /// <summary>
        /// Valida se o percentual total dos itens da desagregação não ultrapassa 100% da quantidade e custo estimado.  
        /// </summary>
        /// <param name="obj"></param>
        public static void validTotalPercentualDesagregacao(ProdutoComposicao obj, decimal qtdeToAdd, decimal custoPercentual) {
            // Only DESAGREGACAO compositions are checked; FABRICACAO and other types return
            // without error.
            if (obj.Tipo.Equals(ProdutoComposicao.TIPO.DESAGREGACAO.toInt())) {
                // Split item Qtde values are summed as percentages. With active items at 60 and
                // 30, adding 15 gives 105 and throws, while adding 10 reaches exactly 100 and
                // passes.
                if (obj.ItensDesagregacaoAtivos.Sum(i => i.Qtde) + qtdeToAdd > 100)
                    throw new ExceptionFP($"Limite do percentual da desagregação (100%) foi ultrapassado.");

                // The cost percentages are summed independently of the quantities. Quantities at
                // 100 with costs at 80 pass, and adding a cost share of 25 would throw.
                if ((obj.ItensDesagregacaoAtivos.Sum(i => i.CustoPercentual) + custoPercentual) > 100)
                    throw new ExceptionFP($"Limite do percentual de custo da desagregação (100%) foi ultrapassado.");
            }
        }

        /// <summary>
        /// Faz a validação se ultrapassou o % de 100% dos insumos
        /// </summary>
        /// <param name="itens"></param>
        public static void validAddPercentualInsumoTotalLimite(ProdutoComposicao produtoComposicao, decimal qtdeToAdd) {
            // qtdeToAdd is a percentage change, not a quantity. addItemInsumo passes the
            // difference when an insumo already exists: replacing 40 with 50 on an active total of
            // 90 checks 90 + 10 = 100 and passes. Other composition kinds are never limited.
            if (produtoComposicao.isFabricacao() && produtoComposicao.DesagruparItens && produtoComposicao.InsumosAtivos.Sum(i => i.PrecoPercentual) + qtdeToAdd > 100)
                throw new ExceptionFP("Limite do percentual dos insumos (100%) foi ultrapassado.");
        }

        /// <summary>
        /// Applies only to FABRICACAO with DesagruparItens; every other case returns without error.
        /// </summary>
        public static void validTotalPercentualInsumos(ProdutoComposicao produtoComposicao) {
            if (produtoComposicao.isFabricacao() && produtoComposicao.DesagruparItens) {
                // A single active insumo with a zero percentage fails before the total is checked.
                if (produtoComposicao.InsumosAtivos.Any(i => i.PrecoPercentual.isZero()))
                    throw new ExceptionFP("Percentual do insumo deve ser maior que zero");

                // The total is rounded to two decimals and must equal 100 exactly. 33.333 + 33.333
                // + 33.334 = 100.000 passes, while three times 33.33 = 99.99 fails, as would
                // 100.01.
                if ((produtoComposicao.InsumosAtivos.Sum(i => i.PrecoPercentual).getRound(2)) != 100)
                    throw new ExceptionFP("O limite total do percentual não chegou a 100%");
            }
        }

        /// <summary>
        /// Adjusts the movement lines. The composed line's Valor_Total is compared with the sum of
        /// its insumo lines' Valor_Total, and any gap goes to one insumo, but only when the
        /// composition splits items.
        /// </summary>
        public static void recalculaDiferencaPrecoInsumos(Movimento_Produto produtoComposicao, Movimento movimento) {
            // Example: composed total 100.00 against insumo totals 33.33 + 33.33 + 33.33 = 99.99
            // gives dif = 0.01. A negative dif, such as 100.00 against 100.02, reduces the chosen
            // insumo instead.
            var dif = produtoComposicao.Valor_Total - produtoComposicao.getInsumos(movimento).Sum(i => i.Valor_Total);
            if (dif.isNotZero() && produtoComposicao.Composicao.DesagruparItens) {
                // The insumo with the highest Valor_Final takes the gap. OrderByDescending is
                // stable, so on ties the first in getInsumos order wins.
                var insumo = produtoComposicao.getInsumos(movimento).OrderByDescending(i => i.Valor_Final).FirstOrDefault();
                // Valor_Unit is reset so that Valor_Unit × Qtde equals the old Valor_Total plus
                // dif. For 33.33 and Qtde 3 this gives 33.34 / 3.
                insumo.Valor_Unit = (insumo.Valor_Total + dif) / insumo.Qtde;
                // calcularTotais then recomputes the insumo line's totals from the new unit value.
                new Movimento_ProdutoBLL().calcularTotais(movimento, insumo, true, false, false);
            }
        }

        /// <summary>
        /// Verifica se um produto fabricado, possui composições e ordem de produção.
        /// Não permite desativa-lo
        /// </summary>
        /// <param name="produto"></param>
        /// <returns></returns>
        public static bool isFabricadoComBaixaEstoqueViaOrdemProducao(Produto produto) {
            // Products not flagged Fabricado return false without touching the database.
            if (produto.Fabricado) {
                var produtoComposicaoDAL = new ProdutoComposicaoDAL();
                // Selects only the BaixarEstoque column of the product's non-removed composition.
                produtoComposicaoDAL.field = SqlField.get((() => produtoComposicaoDAL.tbl.BaixarEstoque));
                // The where text is the product Ide plus Status not Removido, bound by the two
                // parameters below.
                produtoComposicaoDAL.where = $"{SqlFilter.equal(() => produtoComposicaoDAL.tbl.Produto__Ide)} AND \r\n                          " +
                                                $"{SqlFilter.notEqual(() => produtoComposicaoDAL.tbl.Status)}";
                produtoComposicaoDAL.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get(() => produtoComposicaoDAL.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => produtoComposicaoDAL.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
                };
                // The selected BaixarEstoque value is read back as a single boolean scalar.
                return produtoComposicaoDAL.execScalarBool();
            } else {
                // Non-manufactured products report false regardless of any composition rows.
                return false;
            }
        }

        /// <summary>
        /// Verifica se um produto fabricado possui composições e não possui ordem de produção.
        /// Não permite deixa-lo ativo
        /// </summary>
        /// <param name="produto"></param>
        /// <returns></returns>
        public static bool isFabricadoNotComBaixaEstoqueViaOrdemProducao(Produto produto) =>
            produto.Fabricado && valExistsProdutoJaCadastrado(produto) && !isFabricadoComBaixaEstoqueViaOrdemProducao(produto);

        /// <summary>
        /// cria uma Transação com o banco de dados de Produto_Composicao pra salvar apenas a composição
        /// setando atributos criados e alterados e ultimo usuario que modificou
        /// </summary>
        /// <param name="obj"></param>
        public static void saveTransaction(ProdutoComposicao obj) {
            // Everything from the permission check to the insumo saves sits in one try, so any
            // failure along the way reaches the rollback.
            try {
                // The Gravar permission on the Composicao screen is checked before the transaction
                // begins.
                PermissionValidatorBLL.valPermissao(Tela.Composicao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                DbHelper.instance.BeginTransaction();
                // The log text is built from the product code, so obj.Produto must be loaded
                // before the call.
                LogBLL.save(
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar,
                    Tela.Composicao.logGravou(obj.Produto.getCodigo),
                    Tela.Composicao
                );

                // The header is saved first, which also assigns obj.Ide when it was empty, before
                // the insumos are linked to it.
                saveOnlyComposicao(obj);

                #region itens
                // Every entry in Insumos is saved, not just InsumosAtivos, and each is given the
                // composition's Ide as its parent key first.
                foreach (var item in obj.Insumos) {
                    item.ProdutoComposicao__Ide = obj.Ide;
                    ProdutoInsumoBLL.save(item);
                }
                #endregion

                // The commit covers the header and all insumo saves together.
                DbHelper.instance.Commit();
            } catch {
                // Any exception, including an ExceptionFP from isValid, rolls back. The bare throw
                // then rethrows it with its original stack trace.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// skipValInsumos defaults to false. delTransaction passes true so that a composition being
        /// removed is not refused for lacking insumos.
        /// </summary>
        public static void saveOnlyComposicao(ProdutoComposicao obj, bool skipValInsumos = false) {
            // A new Guid is assigned before validation, because the duplicate lookup in isValid
            // relies on Ide to exclude the row itself.
            if (obj.Ide.isEmpty())
                obj.Ide = Guid.NewGuid();

            // isValid throws on the first broken rule, before anything is written.
            isValid(obj, skipValInsumos);

            // Outside the sync bridge each save is stamped with the local time and SaveWeb is
            // cleared. Bridge saves keep whatever values the incoming object carries.
            if (!Login.get.IsSyncBridge) {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            var db = new ProdutoComposicaoDAL();
            // valNotExists ignores Status, so an Ide already present, even if removed, leads to an
            // update and only a brand-new Ide leads to an insert.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Faz o update do ide do produto
        /// </summary>
        /// <param name="ideAntigo"></param>
        /// <param name="ideNovo"></param>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo) {
            // Moves every composition row from ideAntigo to ideNovo, with no Status filter, so
            // removed rows are moved too.
            var db = new ProdutoComposicaoDAL();
            // The SET part and the where part both name Produto__Ide. The "old" suffix gives the
            // where predicate its own parameter name, so the new and old Guids bind separately.
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? ""}";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old")})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo)
            };
            // updateField writes only the listed field, not the whole entity.
            db.updateField();
        }

        /// <summary>
        /// Faz o delete da composição e dos insumos
        /// </summary>
        /// <param name="produtoComposicao"></param>
        public static void delTransaction(ProdutoComposicao produtoComposicao) {
            // The whole delete, including the movement check, sits in one try.
            try {
                // The movement check runs before the transaction begins.
                isValidDelete(produtoComposicao.Produto__Ide);

                DbHelper.instance.BeginTransaction();

                // Deletion is logical. Status becomes Removido and the row is saved, so every
                // query here that filters on Status stops returning it.
                produtoComposicao.Status = Registro.Status.Removido.toInt(); //deleta composicao
                // skipValInsumos is true, yet the other isValid rules still run, including the
                // split totals and the duplicate lookup.
                saveOnlyComposicao(produtoComposicao, true);

                // The insumos are removed after the header, inside the same transaction.
                ProdutoInsumoBLL.delByComposicao(produtoComposicao.Ide); //deleta os insumos

                DbHelper.instance.Commit();
            } catch (Exception) {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Reads one composition by its Ide, together with its product and the product's sales
        /// unit.
        /// </summary>
        public static ProdutoComposicao get(Guid ide) {
            // An empty ide skips the query and returns a new, empty ProdutoComposicao.
            var composicaoDAL = new ProdutoComposicaoDAL();
            ProdutoComposicao obj = new ProdutoComposicao();
            if (ide.isNotEmpty()) {
                // One query reads the composition, its product and that product's sales unit. The
                // product is joined by code and the unit by the product's Unidade_Venda__Ide.
                composicaoDAL.select = $"{composicaoDAL.tbl.allFields()}, {composicaoDAL.tbl.ProdutoDR.allFields()}, \r\n" +
                                                $"{composicaoDAL.tbl.ProdutoDR.Unidade_VendaDR.allFields()}";
                composicaoDAL.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, composicaoDAL.tbl.ProdutoDR.TABLE_ALIAS, () => composicaoDAL.tbl.Produto__Codigo, () => composicaoDAL.tbl.ProdutoDR.Codigo, composicaoDAL.tbl.TABLE_ALIAS)}\r\n" +
                                             $"{SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, composicaoDAL.tbl.ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, () => composicaoDAL.tbl.ProdutoDR.Unidade_Venda__Ide, () => composicaoDAL.tbl.ProdutoDR.Unidade_VendaDR.Ide)}";

                // Removed compositions are not returned even when their Ide matches.
                composicaoDAL.where = $"({SqlFilter.equal(() => composicaoDAL.tbl.Ide)}) AND ({SqlFilter.notEqual(() => composicaoDAL.tbl.Status)})";
                composicaoDAL.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get(() => composicaoDAL.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                    SqlDbParameter.create(SqlFilter.get(() => composicaoDAL.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
                };
                // fill loads insumos only when a row was found, that is, when the result has a
                // non-empty Ide.
                obj = fill(composicaoDAL.getJoinUnidade());

                // The product's price list is loaded by a separate call, using the product's Ide.
                obj.Produto.Precos = ProdutoPrecoBLL.list(obj.Produto.Ide);
            }
            return obj;
        }

        /// <summary>
        /// Retorna o produto com composição junto, através do produto passado.
        /// Visa performance pois o produto já foi consultado anteriormente
        /// </summary>
        /// <param name="ideProduto"></param>
        /// <returns></returns>
        public static ProdutoComposicao getLightByProduto(Produto produto) {
            // Same filter by product Ide as getHeaderComposicao, but without joins. The caller's
            // product object is attached to the result instead of being read again.
            var composicaoDAL = new ProdutoComposicaoDAL();
            ProdutoComposicao obj = new ProdutoComposicao();
            // An empty product Ide skips the query and returns an empty composition.
            if (produto.Ide.isNotEmpty()) {

                // allFields is interpolated with a null-coalescing fallback to an empty string.
                composicaoDAL.select = $"{composicaoDAL.tbl.allFields() ?? ""}";
                composicaoDAL.where = $"({SqlFilter.equal(() => composicaoDAL.tbl.Produto__Ide)}) AND ({SqlFilter.notEqual(() => composicaoDAL.tbl.Status)})";
                composicaoDAL.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get(() => composicaoDAL.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => composicaoDAL.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
                };
                // fill loads insumos, plus the split quantity for DESAGREGACAO.
                obj = fill(composicaoDAL.get());
                // The product is attached only when a composition was found, so an empty result
                // keeps its default Produto.
                if (obj.Ide.isNotEmpty())
                    obj.Produto = produto;
            }

            return obj;
        }

        /// <summary>
        /// Completes a header read elsewhere by loading its insumos; a header with an empty Ide is
        /// returned as is.
        /// </summary>
        private static ProdutoComposicao fill(ProdutoComposicao obj) {
            if (obj.Ide.isNotEmpty()) {
                // The insumos are loaded by the composition's Ide.
                obj.Insumos = ProdutoInsumoBLL.listJoinByComposicao(obj.Ide);

                // For DESAGREGACAO every item gets the header's QtdeEstimada as
                // Desagregacao__Qtde, the same value updateQtdeDesagregacao later overwrites.
                if (obj.Tipo.Equals(ProdutoComposicao.TIPO.DESAGREGACAO.toInt())) {
                    foreach (var item in obj.Insumos)
                        item.Desagregacao__Qtde = obj.QtdeEstimada;
                }
            }
            return obj;
        }

        /// <summary>
        /// Retorna uma composição dos produtos selecionados, e que estão na tabela de preço padrão dos produtos
        /// </summary>
        /// <param name="codigos"></param>
        /// <returns></returns>
        public static List<ProdutoComposicao> getJoinWithPrecos(List<string> codigos) {
            // Finds non-removed FABRICACAO compositions that use any of the given codes as an
            // insumo. They are joined to the composed product, its prices and each price's table.
            var composicao = new ProdutoComposicaoDAL();
            composicao.select = $"{composicao.tbl.allFields() ?? ""}, {composicao.tbl.ProdutoDR.allFields()}, {composicao.tbl.ProdutoPrecoDR.allFields()}, {composicao.tbl.ProdutoPrecoDR.TabelaPrecoDR.allFields()}";
            // The first join goes through the insumo rows, which is what lets the where clause
            // filter on ProdutoInsumo__Codigo.
            composicao.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, composicao.tbl.InsumoDR.TABLE_ALIAS, () => composicao.tbl.Ide, () => composicao.tbl.InsumoDR.ProdutoComposicao__Ide, composicao.tbl.TABLE_ALIAS) ?? ""}\r\n" +
                             $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, composicao.tbl.ProdutoDR.TABLE_ALIAS, () => composicao.tbl.Produto__Ide, () => composicao.tbl.ProdutoDR.Ide)}\r\n" +
                             $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, composicao.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => composicao.tbl.Produto__Ide, () => composicao.tbl.ProdutoPrecoDR.Produto__Ide)}\r\n" +
                             $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, composicao.tbl.ProdutoPrecoDR.TabelaPrecoDR.TABLE_ALIAS, () => composicao.tbl.ProdutoPrecoDR.TabelaPreco__Ide, () => composicao.tbl.ProdutoPrecoDR.TabelaPrecoDR.Ide)}";

            // The codes are handed straight to inForString and have no entry in param. Every other
            // predicate binds one of the parameters below.
            composicao.where = $"{SqlFilter.inForString(() => composicao.tbl.InsumoDR.ProdutoInsumo__Codigo, codigos)} AND \r\n" +
                                          $"{SqlFilter.equal(() => composicao.tbl.Tipo)} AND \r\n" +
                                          $"{SqlFilter.notEqual(() => composicao.tbl.Status)} AND \r\n" +
                                          $"{SqlFilter.notEqual(() => composicao.tbl.InsumoDR.Status)} AND \r\n" +
                                          $"{SqlFilter.equal(() => composicao.tbl.ProdutoDR.Inativo)} AND\r\n" +
                                          $"{SqlFilter.notEqual(() => composicao.tbl.ProdutoDR.Status)} AND\r\n" +
                                          $"{SqlFilter.notEqual(() => composicao.tbl.ProdutoPrecoDR.Status)} AND \r\n" +
                                          $"{SqlFilter.notEqual(() => composicao.tbl.ProdutoPrecoDR.TabelaPrecoDR.Status)} AND\r\n" +
                                          $"{SqlFilter.equal(() => composicao.tbl.ProdutoPrecoDR.TabelaPrecoDR.Inativo)}";
            // Every joined level must be non-removed, and both the product and the price table
            // must have Inativo equal to false.
            composicao.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.Tipo), System.Data.SqlDbType.Int, ProdutoComposicao.TIPO.FABRICACAO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.InsumoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.ProdutoDR.Inativo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.ProdutoPrecoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.ProdutoPrecoDR.TabelaPrecoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.ProdutoPrecoDR.TabelaPrecoDR.Inativo), System.Data.SqlDbType.Bit, false)
            };

            // Ascending composition Ide keeps the rows belonging to one composition next to each
            // other.
            composicao.orderby = $"{SqlOrderBy.ascending(() => composicao.tbl.Ide) ?? ""}";
            return composicao.listJoinPrecos();
        }

        /// <summary>
        /// Reads the header by product Ide.
        /// </summary>
        public static ProdutoComposicao getByProdutoToLight(Guid ideProduto) {
            var produtoComposicao = getHeaderComposicao(ideProduto);
            // Compositions with BaixarEstoque set are returned as a header only. All others get
            // their insumos through fill.
            return produtoComposicao.BaixarEstoque ? produtoComposicao : fill(produtoComposicao);
        }

        [Obsolete("Migrar para o metodo de busca por ide")]
        public static ProdutoComposicao old_getHeaderComposicao(string codProduto) {
            // Same lookup as getHeaderComposicao, but matched on the product code as a VarChar
            // instead of the product Ide.
            var composicao = new ProdutoComposicaoDAL();
            composicao.where = $"({SqlFilter.equal(() => composicao.tbl.Produto__Codigo)}) AND ({SqlFilter.notEqual(() => composicao.tbl.Status)})";
            composicao.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.Produto__Codigo), System.Data.SqlDbType.VarChar, codProduto),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
            };

            // Only header fields are read; insumos are not loaded.
            return composicao.get();
        }


        /// <summary>
        /// Retorna o cabeçário da produção com base no produto passado
        /// </summary>
        /// <param name="codigo"></param>
        public static ProdutoComposicao getHeaderComposicao(Guid ideProduto) {
            // Returns the header of the product's non-removed composition without insumos or
            // product data.
            var composicao = new ProdutoComposicaoDAL();
            composicao.where = $"{SqlFilter.equal(() => composicao.tbl.Produto__Ide)} AND \r\n" +
                               $"{SqlFilter.notEqual(() => composicao.tbl.Status)}";
            composicao.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get(() => composicao.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
            };
            // Insumos and the product object are not loaded by this read.
            return composicao.get();
        }

        /// <summary>
        /// Listagem dos Produtos que tem ordem de produção
        /// </summary>
        /// <param name="ideProdutos"></param>
        /// <returns></returns>
        public static List<ProdutoComposicao> listBaixaEstoqueVendaByIdeProduto(List<Guid> ideProdutos) {
            // Returns non-removed compositions of the given products whose BaixarEstoque column is
            // false. The parameter below binds false.
            var db = new ProdutoComposicaoDAL();
            // The product Ides go straight into an IN list built by inForGuid, while BaixarEstoque
            // and Status use bound parameters.
            db.where = $"({SqlFilter.inForGuid(() => db.tbl.Produto__Ide, ideProdutos)}) AND \r\n" +
                          $"({SqlFilter.equal(() => db.tbl.BaixarEstoque)}) AND\r\n" +
                          $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.BaixarEstoque), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
            };

            // Only plain composition rows are returned, with no joins.
            return db.list();
        }

        public static List<Guid> listIdesProdutosComposicaoDesagrupadaByIdeProduto(List<Guid> ideProdutos) {
            // An empty list returns a new empty list at once, before any IN clause is built or any
            // query is run.
            if (ideProdutos.isEmpty())
                return new List<Guid>();

            var db = new ProdutoComposicaoDAL();
            // Only the Produto__Ide column is selected. listField therefore yields the product
            // Ides whose composition has DesagruparItens set to true.
            db.field = $"{SqlField.onlyField(() => db.tbl.Produto__Ide) ?? ""}";
            db.where = $"{SqlFilter.inForGuid(() => db.tbl.Produto__Ide, ideProdutos)} AND \r\n" +
                          $"{SqlFilter.equal(() => db.tbl.DesagruparItens)} AND\r\n" +
                          $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DesagruparItens), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt()),
            };

            // Products whose composition does not split items, or that have none, are simply
            // absent from the result.
            return db.listField();
        }

        /// <summary>
        /// Retona uma lista de registros de produto composicao que atendam os parametros passados
        /// </summary>
        /// <param name="search_criteria"></param>
        /// <param name="onlyAtivos"></param>
        /// <param name="order_by"></param>
        /// <param name="skip"></param>
        public static List<ProdutoComposicao> list(string search_criteria, bool? onlyAtivos, string order_by = "", int skip = 0) {
            // Paged search over non-removed compositions joined to their product. The page size is
            // the logged-in user's Linhas and skip is the row offset.
            var db = new ProdutoComposicaoDAL();
            db.select = db.tbl.allFieldsForJoinProduto();
            db.join = db.tbl.joinForJoinProduto();

            // The Ide not equal to Guid.Empty predicate drops rows with an all-empty key.
            db.where = $"({SqlFilter.notEqual(() => db.tbl.Ide)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
            };

            db.skip = skip;
            db.take = Login.get.User.Linhas;
            // Without an explicit order the list is sorted by product name, ascending.
            db.orderby = !order_by.isEmpty() ? order_by : $"{SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome)?? ""}";

            if (search_criteria.isNotEmpty()) {
                // A leading asterisk turns on multi-term search. For example, *paraf*inox becomes
                // PARAF and INOX, and each term list is matched with likeAll against the name, the
                // code and both manufacturer codes.
                if (search_criteria.StartsWith("*")) {
                    var search_criterias = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $@" AND (({SqlFilter.likeAll(() => db.tbl.ProdutoDR.Nome, search_criterias, true)})
                                 OR ({SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo, search_criterias, true)})
                                 OR ({SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo_Fabricante1, search_criterias, true)})
                                 OR ({SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo_Fabricante2, search_criterias, true)}))";
                } else {
                    // Otherwise it is a prefix search. ABC is bound as ABC% to each of the four
                    // columns, and a match in any one of them is enough.
                    db.where += $@" AND (({SqlFilter.like(() => db.tbl.ProdutoDR.Nome)})
                                 OR ({SqlFilter.like(() => db.tbl.ProdutoDR.Codigo)})
                                 OR ({SqlFilter.like(() => db.tbl.ProdutoDR.Codigo_Fabricante1)})
                                 OR ({SqlFilter.like(() => db.tbl.ProdutoDR.Codigo_Fabricante2)}))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Nome), System.Data.SqlDbType.VarChar, $"{search_criteria}%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo), System.Data.SqlDbType.VarChar, $"{search_criteria}%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1), System.Data.SqlDbType.VarChar, $"{search_criteria}%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2), System.Data.SqlDbType.VarChar, $"{search_criteria}%"));
                }
            }

            // Null adds no filter. Otherwise the value is compared to Inativo with not-equal: true
            // keeps products whose Inativo is not true, and false keeps those whose Inativo is not
            // false.
            if (onlyAtivos != null) {
                db.where += $" AND ({SqlFilter.notEqual(() => db.tbl.ProdutoDR.Inativo)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Inativo), System.Data.SqlDbType.Bit, onlyAtivos));
            }

            // The query combines the product join, the final where text and the user's page size.
            return db.listJoinOrderByPagination();
        }

        /// <summary>
        /// Maps the names of grid columns to table-qualified columns for ordering; any other name
        /// is returned unchanged.
        /// </summary>
        public static string getCustomOrderByName(string field) {
            var tbl = new ProdutoComposicaoDR();
            // The code column shown on the grid sorts by the joined product's Codigo.
            if (field.Equals(SqlField.onlyField(() => new ProdutoComposicao().Produto__CodigoPadraoFilial)))
                return SqlField.tableAndField(() => tbl.ProdutoDR.Codigo);

            if (field.Equals(SqlField.onlyField(() => new ProdutoComposicao().Produto__Nome)))
                return SqlField.tableAndField(() => tbl.ProdutoDR.Nome);

            // getTipo sorts by the raw Tipo column of the composition.
            if (field.Equals(SqlField.onlyField(() => new ProdutoComposicao().getTipo)))
                return SqlField.tableAndField(() => tbl.Tipo);

            return field;
        }

        /// <summary>
        /// Returns every composition whose DataAlteracao falls within BridgeBLL.DateRangeToSync.
        /// There is no Status filter, so removed rows are included.
        /// </summary>
        public static List<ProdutoComposicao> listAllBridge() {
            var db = new ProdutoComposicaoDAL();
            // The IN and FN suffixes give the range start and end their own parameter names on the
            // same column.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.list();
        }

        /// <summary>
        /// Validation runs first. An insumo already active is then updated in place; otherwise a
        /// new SAIDA insumo is appended with the next line number.
        /// </summary>
        public static void addItemInsumo(ProdutoComposicao composicao, Produto insumo, decimal qtde, decimal precoPercentual, decimal precoCalculado) {
            isValidAddInsumo(insumo, qtde, composicao, precoPercentual);

            // Existing insumos are matched by product Ide among the active ones. The item to
            // update is then taken from all Insumos with a non-zero Linha.
            if (composicao.InsumosAtivos.Exists(i => i.Produto__Ide.Equals(insumo.Ide))) {
                var item = composicao.Insumos.Where(i => i.Produto__Ide.Equals(insumo.Ide) && i.Linha.isNotZero()).FirstOrDefault();
                // Only the change in percentage is checked against the 100 limit, because the old
                // percentage is already part of the active sum.
                validAddPercentualInsumoTotalLimite(composicao, precoPercentual - item.PrecoPercentual);
                // Quantity, percentage and calculated price are overwritten rather than added to,
                // so adding the same insumo twice keeps only the last values.
                item.Qtde = qtde;
                item.PrecoPercentual = precoPercentual;
                item.PrecoCalculado = precoCalculado;

                // An item in the removed state is given a new line number and becomes Adicionado
                // again.
                if (item.Status.isApagado()) {
                    item.Linha = composicao.getNextLinha();
                    item.Status = Registro.Status.Adicionado.toInt();
                }
            } else {
                // A new insumo is checked with its full percentage against the current active
                // total.
                validAddPercentualInsumoTotalLimite(composicao, precoPercentual);
                var itemComposicao = new ProdutoInsumo() {
                    Produto = insumo,
                    Tipo = ProdutoInsumo.TIPO.SAIDA.toInt(),
                    Qtde = qtde,
                    Linha = composicao.getNextLinha(),
                    PrecoPercentual = precoPercentual,
                    PrecoCalculado = precoCalculado
                };

                // AddInsumo attaches the item to the composition in memory; nothing is saved until
                // saveTransaction.
                composicao.AddInsumo(itemComposicao);
            }
        }

        /// <summary>
        /// Takes a product Guid and matches it against Produto__Ide. The result equals
        /// valExistsProdutoJaCadastrado(Produto) for the same product.
        /// </summary>
        public static bool hasAnyByProduto__Codigo(Guid ideProduto) {
            var produtoComposicaoDAL = new ProdutoComposicaoDAL();
            produtoComposicaoDAL.where = $"({SqlFilter.equal(() => produtoComposicaoDAL.tbl.Produto__Ide)} AND \r\n                           " +
                                            $"{SqlFilter.notEqual(() => produtoComposicaoDAL.tbl.Status)})";
            produtoComposicaoDAL.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => produtoComposicaoDAL.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get(() => produtoComposicaoDAL.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt())
            };

            return produtoComposicaoDAL.exists();
        }

        public static void loadComposicoesForReajuste(Movimento mov, Entity.Configs.Entrada_Config configEntrada, ProdutoPreco.TIPO_CUSTO tipoCusto, Entity.Configs.ReajustePrecoEntradaConfig configReajustePrecoEntrada) {
            // A movement without entry or exit products is left unchanged.
            if (mov.ProdutosOnlyEntradaSaida.Any()) {
                // Finds manufacturing compositions that use any of the movement's product codes as
                // an insumo.
                var composicoes = getJoinWithPrecos(mov.ProdutosOnlyEntradaSaida.Select(i => i.Produto.Codigo).ToList());

                // When the movement has such products but no composition uses them, ExceptionFP is
                // thrown.
                if (!composicoes.Any())
                    throw new ExceptionFP("Não foram encontradas composições");

                var produtosComposicao = composicoes.Select(i => i.Produto).ToList();
                // Each composed product not already on the movement gets a new entry line priced
                // at its recomputed cost.
                foreach (var prod in produtosComposicao) {
                    // Products already present on the movement are skipped, so they are never
                    // added twice.
                    if (mov.ProdutosOnlyEntradaSaida.Any(i => i.Produto.Codigo.Equals(prod.Codigo)))
                        continue;

                    var composicao = composicoes.FirstOrDefault(i => i.Produto__Codigo.Equals(prod.Codigo)) ?? new ProdutoComposicao();

                    decimal novoCusto = 0;
                    if (composicao.Ide.isNotEmpty()) {
                        // The insumos are loaded again so their Produto objects can receive the
                        // movement's new costs.
                        composicao.Insumos = ProdutoInsumoBLL.listJoinByComposicao(composicao.Ide);
                        foreach (var mp in mov.ProdutosOnlyEntradaSaida) {
                            // Each movement product's final unit value, with the entry config's
                            // options applied, becomes Custo1 of the matching active insumo.
                            var insumo = composicao.InsumosAtivos.FirstOrDefault(i => i.Produto.Codigo.Equals(mp.Produto.Codigo)) ?? new ProdutoInsumo();
                            insumo.Produto.Custo1 = mp.getValor_Unit_Final(configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);
                        }
                        // The new cost is the sum of Custo1 × Qtde over active insumos. For
                        // example, A at 2.50 × 4 plus B at 1.00 × 3 gives 13.00. Insumos not on
                        // the movement keep the Custo1 they were loaded with.
                        novoCusto = composicao.InsumosAtivos.Sum(i => i.Produto.Custo1 * i.Qtde);
                    }

                    // A zero result falls back to the product's default cost taken from its active
                    // prices.
                    if (novoCusto.isZero())
                        novoCusto = ProdutoPrecoBLL.getCustoPadrao(prod.PrecosOnlyAtivo);

                    // The new line is an entry ('E') of quantity 1, whose unit and final values
                    // both hold the new cost.
                    var movFabricado = new Movimento_Produto() {
                        Ide = Guid.NewGuid(),
                        Produto = prod,
                        Vendedor = mov.Vendedor,
                        Tipo = "E",
                        Linha = mov.getNextLinha(),
                        Valor_Unit = novoCusto,
                        Valor_Final = novoCusto,
                        Qtde = 1
                    };

                    // The product's own Custo1 holds the current default cost, while the line
                    // values carry the recomputed one.
                    movFabricado.Produto.Custo1 = ProdutoPrecoBLL.getCustoPadrao(prod.PrecosOnlyAtivo);

                    mov.Produtos.Add(movFabricado);
                }

                //depois de carregar as composições faz a remarcação dos preços nos produtos anteriores, quando necessário
                Configs.ReajustePrecoEntradaConfigBLL.removeTabelaPrecoNaoPermitidas(mov.ProdutosOnlyEntradaSaida, configReajustePrecoEntrada.TabelaPrecoExibicao);
                // Reajuste data is filled only after every composed product line has been added.
                Produto_RemarcaPrecoBLL.fillMovForReajustePreco(mov, tipoCusto, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);
            }
        }

        public static Movimento ajustaPrecoCustoByComposicoes(Movimento mov, ProdutoPreco.TIPO_CUSTO tipoCusto) {
            // A movement without entry or exit products is returned untouched.
            if (mov.ProdutosOnlyEntradaSaida.Any()) {
                var composicoes = getJoinWithPrecos(mov.ProdutosOnlyEntradaSaida.Select(i => i.Produto.Codigo).ToList());
                // Only composed products flagged Fabricado are adjusted.
                var produtosComposicao = composicoes.Where(i => i.Produto.Fabricado).Select(i => i.Produto).ToList();
                foreach (var prod in produtosComposicao) {
                    // The price is taken from the logged-in user's default cost table. Products
                    // without a price there are skipped.
                    var preco = prod.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide)) ?? new ProdutoPreco();
                    if (preco.Ide.isNotEmpty()) {
                        // Composed products that have no line on the movement are skipped.
                        var mp = mov.Produtos.FirstOrDefault(i => i.Produto.Codigo.Equals(prod.Codigo)) ?? new Movimento_Produto();
                        if(mp.Ide.isEmpty()) {
                            continue;
                        }

                        // The movement line's Custo_Novo becomes the new price. It is saved
                        // through createAndSaveProdutoPrecoForReajuste, then copied to Custo1 on
                        // that line's product.
                        preco.PrecoNovo = mp.Custo_Novo;
                        //grava preço do produto
                        Produto_RemarcaPrecoBLL.createAndSaveProdutoPrecoForReajuste(preco, prod);
                        //atualiza o custo apenas no produto do movimento
                        mov.Produtos.FirstOrDefault(i => i.Produto.Codigo.Equals(prod.Codigo)).Produto.Custo1 = preco.PrecoNovo;
                    }
                }
                // Reajuste data is refilled with both cost options passed as false.
                Produto_RemarcaPrecoBLL.fillMovForReajustePreco(mov, tipoCusto, false, false);
            }

            // The same Movimento instance that was changed in place is returned.
            return mov;
        }

        /// <summary>
        /// Copies qtde onto every active item, replacing the values fill set from QtdeEstimada.
        /// </summary>
        public static void updateQtdeDesagregacao(ProdutoComposicao obj, decimal qtde) => obj.ItensAtivos.ForEach(i => i.Desagregacao__Qtde = qtde);
        public static void updateCustoDesagregacao(ProdutoComposicao obj, decimal custo) {
            // The header's estimated cost is replaced before the items are recalculated.
            obj.CustoEstimado = custo;

            foreach (var item in obj.ItensAtivos) {
                item.Desagregacao__Custo = custo;
                // Each item's unit cost is its percentage share of the total divided by
                // getQtdeProdutoFinal. Cost 200 with 25% over 10 final units gives 200 × 25 / 100
                // / 10 = 5.
                item.Produto.Custo1 = (custo * item.CustoPercentual / 100) / item.getQtdeProdutoFinal;
            }
        }

        /// <summary>
        /// Recalcula os preços calculado dos insumos
        /// </summary>
        /// <param name="obj"></param>
        public static void recalculaPrecosCalculadoInsumos(ProdutoComposicao produtoComposicao, decimal precoProdutoComposicao) {
            // Applies only when items are split and at least one insumo is active. Each insumo's
            // PrecoCalculado comes from calcValorDesconto on the composed price with its own
            // percentage.
            if (produtoComposicao.DesagruparItens && produtoComposicao.InsumosAtivos.Any()) {
                foreach (var insumo in produtoComposicao.InsumosAtivos)
                    insumo.PrecoCalculado = precoProdutoComposicao.calcValorDesconto(insumo.PrecoPercentual);

                // Any rounding leftover between the composed price and the calculated prices is
                // then moved onto one insumo.
                recalculaDiferencaPrecoInsumos(produtoComposicao, precoProdutoComposicao);
            }
        }

        /// <summary>
        /// Recalcula a diferença do preço inteiro do produto de composição para os insumos.
        /// Somente recalcula se o percentual total dos insumos for igual a 100%
        /// </summary>
        /// <param name="produtoComposicao"></param>
        public static void recalculaDiferencaPrecoInsumos(ProdutoComposicao produtoComposicao, decimal precoProdutoComposicao) {
            // If the calculated prices sum to 9.99 against a composed price of 10.00, the 0.01
            // goes to the insumo with the highest PrecoCalculado. This happens only when the
            // active percentages, rounded to two decimals, total exactly 100.
            var dif = precoProdutoComposicao - produtoComposicao.InsumosAtivos.Sum(i => i.PrecoCalculado);
            if (dif.isNotZero() && produtoComposicao.DesagruparItens && produtoComposicao.InsumosAtivos.Sum(i => i.PrecoPercentual).getRound(2).Equals(100))
                produtoComposicao.InsumosAtivos.OrderByDescending(i => i.PrecoCalculado).FirstOrDefault().PrecoCalculado += dif;
        }

        /// <summary>
        /// retorna o valor unitario do insumo baseado nos parametros passados
        /// se Insumo possuir percentual maior que 0 faz calculo da diferença
        /// </summary>
        /// <param name="produtoInsumo"></param>
        /// <param name="movimentoProdutoComposicao"></param>
        /// <param name="tabelaPreco"></param>
        /// <returns></returns>
        public static decimal calcularValorUnitInsumoPercentualOuTabelaPreco(ProdutoInsumo produtoInsumo, Movimento_Produto movimentoProdutoComposicao, TabelaPreco tabelaPreco) {
            // The percentage path applies when the insumo has a non-zero percentage and the
            // movement's composition splits items. It takes the composed line's Valor_Total
            // through calcValorDesconto, divides by the insumo Qtde and rounds to 10 decimals.
            // Otherwise the result is the insumo product's price in the given table.
            return (produtoInsumo.PrecoPercentual.isNotZero() && movimentoProdutoComposicao.Composicao.DesagruparItens) ? (movimentoProdutoComposicao.Valor_Total.calcValorDesconto(produtoInsumo.PrecoPercentual) / produtoInsumo.Qtde).getRound(10) : produtoInsumo.Produto.getPrecoTabela(tabelaPreco);
        }

        public static List<ProdutoComposicao> listProdutoComposicaoByIdes(List<Guid> ideProdutoComposicao) {
            // An empty Ide list returns a new empty list without querying.
            if (ideProdutoComposicao.isEmpty())
                return new List<ProdutoComposicao>();

            var db = new ProdutoComposicaoDAL();
            // The Ides are placed in an IN list; only Status is bound as a parameter.
            db.where = $"{SqlFilter.inForGuid(() => db.tbl.Ide, ideProdutoComposicao)} AND \r\n" +
                            $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Removido.toInt()),
            };

            return db.list();
        }

        /// <summary>
        /// Reads the header by product code within the caller's unit of work, then loads insumos
        /// and the product through old_fill.
        /// </summary>
        [Obsolete("Metodo precisa ser removido do UnitOfWork. Tem Referencia no Metodo de geracao de movimento produto do MovimentoBLL")]
        public static ProdutoComposicao old_getCompleteByProduto(Produto produto, UnitOfWork unitOfWork) => old_fill(old_getHeaderComposicao(produto.Codigo, unitOfWork));
        /// <summary>
        /// Unlike fill, this loads insumos even for an empty Ide. When carregaProduto is true it
        /// reads the product again by code.
        /// </summary>
        [Obsolete("Referencia necessita ser refatorada. Substituido pelo fill()")]
        public static ProdutoComposicao old_fill(ProdutoComposicao o, bool carregaProduto = true) {
            o.Insumos = ProdutoInsumoBLL.listJoinByComposicao(o.Ide);
            if (carregaProduto)
                o.Produto = ProdutoBLL.get(o.Produto__Codigo);
            return o;
        }

        /// <summary>
        /// Queries the static old_db repository, on the unit of work's context when one is given.
        /// There is no Status filter, and a new empty composition is returned when First yields
        /// null.
        /// </summary>
        [Obsolete("Metodo substiuido pelo getHeaderComposicao(). Necessita refatorar as Referencias com UnitOfWork")]
        public static ProdutoComposicao old_getHeaderComposicao(string codigo, UnitOfWork unitOfWork = null) {
            return unitOfWork == null ? old_db.First(i => i.Produto__Codigo == codigo) ?? new ProdutoComposicao() : old_db.First(i => i.Produto__Codigo == codigo, unitOfWork.Context) ?? new ProdutoComposicao();
        }

        /// <summary>
        /// Any row with the code counts, removed rows included. The unit of work only chooses the
        /// context the query runs on.
        /// </summary>
        [Obsolete("Metodo substiuido pelo existeComposicaoByProduto(). Necessita refatorar as Referencias com UnitOfWork")]
        public static bool old_existeComposicaoByProduto(string codigo, UnitOfWork unitOfWork = null) {
            return unitOfWork == null ? old_db.Get(i => i.Produto__Codigo == codigo).Any() : old_db.Get(i => i.Produto__Codigo == codigo, unitOfWork.Context).Any();
        }
    }
}
