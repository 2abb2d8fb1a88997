/*
 * Loads closing summaries for a set of cash-register sessions and copies the products of one sale
 * movement into another. The two list methods build a select, a join chain, a filter and named SQL
 * parameters on a fresh MovimentoDAL, then hand it to the DAL's matching list method. The import
 * path runs from importProdutosMovimentoAgrupado through importProdutosMovimento, which calls
 * addMovimentoProdutoNoMovimento once per item. That helper either merges an item into a
 * compatible line already in the destination or appends it as a new line. The shared set
 * movimentosImportados records each origin movement so that importing the same one twice can be
 * refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Util;

using DALCore;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;

using DAL;
using DAL.DataRecords;

using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;

using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Returns the cancelled product lines of effective movements tied to the given cash
        /// sessions, sorted by sequence and then by cancellation time. A line counts as cancelled
        /// when Cancelado_Data differs from the default date.
        /// </summary>
        public static List<Movimento> listResumoItensCanceladosByCaixaMov(List<Guid> idecaixamov)
        {

            MovimentoDAL db = new MovimentoDAL();
            Financeiro_CaixaDR Financeiro_CaixaDR = new Financeiro_CaixaDR();

            // These nested records must exist before the joins are built, because the join calls
            // read TABLE_ALIAS from them directly.
            db.tbl.Movimento_ProdutoDR = new Movimento_ProdutoDR();
            db.tbl.Movimento_ProdutoDR.MotivoCancelamentoDR = new MotivoCancelamentoDR();

            db.select = " " + SqlField.get(() => db.tbl.Ide) + @", 
                            " + SqlField.get(() => db.tbl.Movimento_MesaDR.MesaDR.Ide) + @", 
                            " + SqlField.get(() => db.tbl.Sequencia) + @",
                            " + SqlField.get(() => db.tbl.Movimento_MesaDR.MesaDR.Numero) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.Cancelado_Data) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.Cancelado_FuncionarioObjDR.Apelido) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.Qtde) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.Valor_Unit) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.Valor_Final) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Codigo) + @", 
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Nome) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Fracionado) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Qtde_Decimal) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.MotivoCancelamento) + @",
                            " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.MotivoCancelamentoDR.Nome);

            // The product and cancelling-employee joins are inner, so a line without a matching
            // employee row is dropped. Reason and table are left joins, so sales with no table or
            // no cancellation reason still appear.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.TABLE_ALIAS, () => Financeiro_CaixaDR.Movimento__Ide, () => db.tbl.Ide, Financeiro_CaixaDR.TABLE_ALIAS) + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, "") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Movimento_ProdutoDR.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.Movimento_ProdutoDR.ProdutoDR.Ide, "") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Movimento_ProdutoDR.Cancelado_FuncionarioObjDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Cancelado_Funcionario__Ide, () => db.tbl.Movimento_ProdutoDR.Cancelado_FuncionarioObjDR.Ide, "") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.Movimento_ProdutoDR.MotivoCancelamentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.MotivoCancelamentoDR.Ide, () => db.tbl.Movimento_ProdutoDR.MotivoCancelamento__Ide, "") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide, "") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.Movimento_MesaDR.MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => db.tbl.Movimento_MesaDR.MesaDR.Ide, "");

            // The filters require an effective and not reversed movement, a normal cash entry and
            // a movement status other than Cancelado. Product type must equal the single TIPO
            // value bound below.
            db.where = " " + SqlFilter.inForGuid<int>(() => Financeiro_CaixaDR.Caixa_MovIde, idecaixamov) + @"
                           AND " + SqlFilter.equal<int>(() => db.tbl.Efetivado) + @"
                           AND " + SqlFilter.equal<int>(() => db.tbl.Desefetivado) + @"
                           AND " + SqlFilter.notEqual<int>(() => db.tbl.Movimento_ProdutoDR.Cancelado_Data) + @"
                           AND " + SqlFilter.equal<int>(() => db.tbl.Movimento_ProdutoDR.Tipo) + @"
                           AND " + SqlFilter.equal<int>(() => Financeiro_CaixaDR.Tipo_Movimentacao) + @"
                           AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            // The parameters are named after their fields, so their order here does not have to
            // follow the order of the filters above.
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, "True"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, "False"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Cancelado_Data), System.Data.SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get(() => Financeiro_CaixaDR.Tipo_Movimentacao), System.Data.SqlDbType.VarChar, Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.Normal.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.Tipo), System.Data.SqlDbType.VarChar, Movimento_Produto.TIPO.Valor1_Valor2_Valor3_Desconto_Acrescimo_Servico_Comissao_e_Gorjeta.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Cancelado.toInt()),
            };
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Sequencia) + @",
                            " + SqlOrderBy.ascending<int>(() => db.tbl.Movimento_ProdutoDR.Cancelado_Data);

            return db.listResumoItensCanceladosByCaixaMov();
        }

        /// <summary>
        /// Returns movements of the given cash sessions whose service fee was not fully charged.
        /// SQL keeps table sales by sellers whose ComissaoVenda is not zero, and the loop below
        /// then decides which of them count as exempt.
        /// </summary>
        public static List<Movimento> listResumoIsencaoTaxaServicoByCaixaMov(List<Guid> idecaixamov)
        {
            List<Movimento> movs_isentos = new List<Movimento>();
            string c_mov_normal = Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.Normal.toStringDescription();

            MovimentoDAL db = new MovimentoDAL();
            Financeiro_CaixaDR Financeiro_CaixaDR = new Financeiro_CaixaDR();

            db.tbl.Movimento_ProdutoDR = new Movimento_ProdutoDR();

            db.select = SqlField.get(() => db.tbl.Ide) + @", 
                           " + SqlField.get(() => db.tbl.Movimento_MesaDR.MesaDR.Numero) + @", 
                           " + SqlField.get(() => db.tbl.Total_Final) + @", 
                           " + SqlField.get(() => db.tbl.Total_Comissao) + @", 
                           " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.Comissao) + @", 
                           " + SqlField.get(() => db.tbl.Movimento_ProdutoDR.Tipo);

            // Every join here is inner, so only movements with a seller, a table and at least one
            // product line are returned.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.TABLE_ALIAS, () => Financeiro_CaixaDR.Movimento__Ide, () => db.tbl.Ide, Financeiro_CaixaDR.TABLE_ALIAS) + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Vendedor__Ide, () => db.tbl.VendedorDR.Ide, "") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide, "") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Movimento_MesaDR.MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => db.tbl.Movimento_MesaDR.MesaDR.Ide, "") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, "");

            db.where = SqlFilter.inForGuid<int>(() => Financeiro_CaixaDR.Caixa_MovIde, idecaixamov) + @"
                           AND " + SqlFilter.equal<int>(() => db.tbl.Efetivado) + @" 
                           AND " + SqlFilter.equal<int>(() => db.tbl.Desefetivado) + @"
                           AND " + SqlFilter.equal<int>(() => Financeiro_CaixaDR.Tipo_Movimentacao) + @"
                           AND " + SqlFilter.notEqual<int>(() => db.tbl.VendedorDR.ComissaoVenda);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, "True"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, "False"),
                SqlDbParameter.create(SqlFilter.get(() => Financeiro_CaixaDR.Tipo_Movimentacao), System.Data.SqlDbType.VarChar, c_mov_normal),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.VendedorDR.ComissaoVenda), System.Data.SqlDbType.Decimal, 0)
            };
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Ide);

            List<Movimento> movs = db.listResumoIsencaoTaxaServicoByCaixaMov();

            // A movement is kept when its commission total is zero or when any entry/exit line has
            // zero commission. For example, lines with commissions 5 and 0 give a total of 5, and
            // the movement is still kept because of the second line.
            movs.ForEach(i =>
            {
                if (i.Total_Comissao.Equals(0M) || i.ProdutosOnlyEntradaSaida.Any(g => g.Comissao.Equals(0M)))
                {
                    movs_isentos.Add(i);
                }
            });

            return movs_isentos;
        }

        /// <summary>
        /// Runs the import, then recalculates the line numbering and the totals of the destination,
        /// since merged and appended lines change both.
        /// </summary>
        public static void importProdutosMovimentoAgrupado(Movimento movOrigem, Movimento movDestino, bool manterFilial)
        {
            importProdutosMovimento(movOrigem, movDestino, manterFilial);

            movDestino.recalculeLinhas_Produtos();
            movDestino.calcTotais();
        }

        /// <summary>
        /// Moves each entry/exit product of the origin, in line order, into the destination,
        /// carrying along the non-cancelled lines related to it. The origin's item objects
        /// themselves are changed and added, not copies of them.
        /// </summary>
        public static void importProdutosMovimento(Movimento movOrigem, Movimento movDestino, bool manterFilial)
        {
            Guid _movOrigemPreImported = movOrigem.Ide;

            // A second import of the same origin is refused unless the user holds the
            // PermiteImportarProdutosDoMesmoMovimento permission.
            if (movimentosImportados.Contains(_movOrigemPreImported) && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteImportarProdutosDoMesmoMovimento, TipoPermissionEnumerator.Permitir))
                throw new Exception($"Sequência {movOrigem.Sequencia} já importada no movimento.");

            // The origin is recorded before any product is moved, so it stays recorded even if a
            // later step throws.
            movimentosImportados.Add(_movOrigemPreImported);

            Guid relIde = new Guid();

            // Freight type is taken from the origin only when the origin charges a freight value
            // above zero.
            if (movOrigem.getValor_Frete.isGreaterThanZero())
                movDestino.Frete_Tipo = movOrigem.Frete_Tipo;

            foreach (Movimento_Produto item in movOrigem.ProdutosOnlyEntradaSaida.OrderBy(i => i.Linha))
            {
                // The original Ide is saved first because adding the item as a new line replaces
                // item.Ide with a new Guid, and the children are matched by the old value.
                relIde = item.Ide;

                // For a loan operation the whole quantity starts out as pending return.
                if (movDestino.Operacao.isEmprestimo())
                    item.EmprestimoTotalPendente = item.Qtde;

                // Without manterFilial, stock is moved from the logged-in branch instead of the
                // origin's branch.
                if (!manterFilial)
                    item.FilialEfetivaEstoque = Login.get.Filial.Codigo;

                addMovimentoProdutoNoMovimento(item, movDestino);

                if (movOrigem.ProdutosNaoCancelados.Where(i => i.Relacionado__Ide.Equals(relIde)).Any())
                {
                    foreach (Movimento_Produto itemRel in movOrigem.ProdutosNaoCancelados.Where(i => i.Relacionado__Ide.Equals(relIde)))
                    {
                        // A parent with add-ons, combination or kit parts is appended, not merged,
                        // so item.Ide holds its new destination Ide. relIde keeps the original Ide
                        // that is used to find the children.
                        itemRel.Relacionado__Ide = item.Ide;
                        addMovimentoProdutoNoMovimento(itemRel, movDestino);
                    }
                    // Parent totals are recomputed once all its related lines are in the
                    // destination.
                    new Movimento_ProdutoBLL().calcularTotais(movDestino, item, false, false, true);
                }
            }
        }

        /// <summary>
        /// Merges the line into a compatible one already in the destination, or appends it as a new
        /// line, and in both cases recalculates the affected line's totals.
        /// </summary>
        private static void addMovimentoProdutoNoMovimento(Movimento_Produto movimentoProduto, Movimento movimentoDestino)
        {
            // Merging needs all four conditions. Lines with combinations or kit items always
            // become new lines, so their parts stay linked to a distinct parent.
            if (movimentoProduto.isEnabelForAgrupado(movimentoDestino.ProdutosNaoCancelados) && movimentoProduto.Combinacoes.isEmpty() && movimentoProduto.ItensKit.isEmpty() && movimentoProduto.existsItemNoMovimentoDestino(movimentoDestino))
            {
                Movimento_Produto itemProdutoJaAdicionado = movimentoDestino.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.isMesmoItemCompativel(movimentoProduto));

                // The incoming line's values are added onto the existing line. The incoming object
                // is not added to the destination.
                itemProdutoJaAdicionado.incrementarValoresAoItemJaAdicionado(movimentoProduto);

                new Movimento_ProdutoBLL().calcularTotais(movimentoDestino, itemProdutoJaAdicionado, false, false, true);
            }
            else
            {
                // A new Ide makes the moved line a separate record of the destination rather than
                // the origin's line.
                movimentoProduto.Movimento__Ide = movimentoDestino.Ide;
                movimentoProduto.Ide = Guid.NewGuid();
                movimentoProduto.Filial = movimentoDestino.Filial;

                // Payment discount, interest and commission values are zeroed, and the
                // commissioned clients come from the destination. This way the amounts are worked
                // out again by calcularTotais under the destination's terms.
                movimentoProduto.FormaPagamentoDesconto = movimentoProduto.FormaPagamentoJuros = 0;
                movimentoProduto.ClienteComissionado1 = movimentoDestino.ClienteComissionado1;
                movimentoProduto.ClienteComissionado2 = movimentoDestino.ClienteComissionado2;
                movimentoProduto.ValorComissaoComissionado2 = movimentoProduto.ValorComissaoComissionado1 = 0;
                // The launch date is reset to the default date value used across this code.
                movimentoProduto.Data_Lancamento = Tool.getDefaultDateTime();

                // Current stock is looked up again for the line's branch code and product, because
                // the origin's stored figure may belong to another branch or moment.
                movimentoProduto.Qtde_Estoque_Atual = Estoque_AtualBLL.getEstoque__Qtde(movimentoProduto.Filial__Codigo, movimentoProduto.Produto);
                // Effectuation fields are cleared so the moved line is treated as not yet effected
                // in the destination.
                movimentoProduto.resetFieldsEfetivacao();

                movimentoDestino.Produtos.Add(movimentoProduto);
                new Movimento_ProdutoBLL().calcularTotais(movimentoDestino, movimentoProduto, false, false, true);
            }
        }

    }
}
