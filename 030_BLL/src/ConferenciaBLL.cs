/*
 * Drives the stock-movement checking workflow: a movement is put in the Conferindo state, scanned
 * products add counted quantities to its item rows, and the check is closed as Finalizado once
 * counted and expected quantities match. Starting and finishing write the status, the current user
 * and the current time straight to the movement row. Counted quantities stay on the in-memory
 * items until updateQtdeConferencia persists them row by row. Each public entry point runs its
 * validator first, and validators throw with a user-facing message instead of returning a result.
 * Permissions let some users check movements already effectivated or finish another user's check.
 */
using System;
using System.Linq;
using Entity;
using Util;
using Util.Exceptions;
using DAL;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity.Enumerators;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BLL
{
    public static class ConferenciaBLL
    {
        /// <summary>
        /// Throws on the first failed rule: movements rejected by
        /// MovimentoBLL.isDesefetivadoOrApagadoDb (a database check, not the in-memory state),
        /// effectivated movements without the matching permission, and checks held by another user
        /// without the takeover permission.
        /// </summary>
        public static void isValid(Movimento movimento)
        {
            if (MovimentoBLL.isDesefetivadoOrApagadoDb(movimento.Ide))
                throw new ExceptionFP("Movimento cancelado. Não é possível alterar");

            if (movimento.isEfetivado() && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteFazerConferenciaDeMovimentoEfetivado))
                throw new Exception("Operação já efetivada não é permitido alterar");

            if (!movimento.ConferidoPor__Ide.Equals(Login.get.User.Ide) && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteFinalizarConferenciaDeOutroUsuario))
                throw new Exception("Usuário não tem permissão para finalizar conferência!");
        }

        /// <summary>
        /// Order matters: the movement must already be in the checking state, and the product must
        /// be valid and present among the non-cancelled check items before the quantity is spread
        /// over the item rows in memory; nothing is saved here.
        /// </summary>
        public static void addOrIncrementaItemConferencia(Movimento movimento, Produto produto, decimal qtde)
        {
            validMovimentoAddConferencia(movimento);
            validProdutoAddItemConferencia(movimento, produto, qtde);

            addConferencia(movimento, produto, qtde);
        }

        public static Movimento finalizarConferencia(Movimento movimento)
        {
            // All rules are checked before any write, so a failed check leaves the record
            // untouched.
            validFinalizar(movimento);

            MovimentoDAL db = new MovimentoDAL();
            // Only status, checker and check date of the single movement row selected by its Ide
            // are updated; each parameter below fills one of these fields or the where expression.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.SituacaoMovimento) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.ConferidoPor__Ide) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.DataConferencia) + @"
            ";

            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + @")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SituacaoMovimento), System.Data.SqlDbType.Int, Movimento.SITUACAO_MOVIMENTO.Finalizado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ConferidoPor__Ide), System.Data.SqlDbType.UniqueIdentifier, Login.get.User.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataConferencia), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, movimento.Ide)
            };

            db.updateField();

            // Mirrors the new state into the caller's object so it reads Finalizado without
            // reloading; the check date is written only to the database.
            movimento.SituacaoMovimento = Movimento.SITUACAO_MOVIMENTO.Finalizado.toInt();
            movimento.ConferidoPor__Ide = Login.get.User.Ide;

            return movimento;
        }

        /// <summary>
        /// With refazer true, a finished check can be reopened (subject to permission) and all
        /// counted quantities are reset.
        /// </summary>
        public static Movimento iniciarConferencia(Movimento movimento, bool refazer = false)
        {
            validIniciar(movimento, refazer);

            // Same single-row update as finalizarConferencia but with status Conferindo; the
            // current user becomes the checker even if someone else started the check.
            MovimentoDAL db = new MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.SituacaoMovimento) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.ConferidoPor__Ide) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.DataConferencia) + @"
            ";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + @")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SituacaoMovimento), System.Data.SqlDbType.Int, Movimento.SITUACAO_MOVIMENTO.Conferindo.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ConferidoPor__Ide), System.Data.SqlDbType.UniqueIdentifier, Login.get.User.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataConferencia), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, movimento.Ide)
            };

            db.updateField();

            if (refazer)
            {
                // Resets QtdeConferencia to 0 on every item row of this movement in one update
                // filtered by Movimento__Ide, then does the same on the in-memory items so both
                // sides agree.
                var dbMp = new Movimento_ProdutoDAL();
                dbMp.field = SqlFilter.equalOnlyField(() => dbMp.tbl.QtdeConferencia) ?? "";
                dbMp.where = SqlFilter.equalOnlyField(() => dbMp.tbl.Movimento__Ide) ?? "";

                dbMp.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => dbMp.tbl.QtdeConferencia), System.Data.SqlDbType.Decimal, 0m),
                    SqlDbParameter.create(SqlFilter.get(() => dbMp.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, movimento.Ide)
                };

                dbMp.updateField();

                movimento.Produtos.ForEach(i => i.QtdeConferencia = 0);
            }

            movimento.ConferidoPor__Ide = Login.get.User.Ide;
            movimento.ConferidoPor = Login.get.User;
            movimento.SituacaoMovimento = Movimento.SITUACAO_MOVIMENTO.Conferindo.toInt();

            return movimento;
        }

        public static void updateQtdeConferencia(Movimento movimento)
        {
            // One database update per item; a movement with no items writes nothing.
            foreach (var itemMp in movimento.Produtos)
            {
                var db = new Movimento_ProdutoDAL();
                db.field = SqlFilter.equalOnlyField(() => db.tbl.QtdeConferencia) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.Tipo) + @"
                ";
                db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdeConferencia), System.Data.SqlDbType.Decimal, itemMp.QtdeConferencia),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, itemMp.Tipo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, itemMp.Ide)
                };

                // Rows that exist only because of the check go through the full item save, which
                // needs the branch and movement keys stamped first; other rows only get counted
                // quantity and type rewritten.
                if (itemMp.isEntradaOuSaidaOnlyConferencia())
                {
                    itemMp.Filial__Codigo = movimento.Filial__Codigo;
                    itemMp.Movimento__Ide = movimento.Ide;

                    Movimento_ProdutoBLL.save(itemMp, false, true, false, false, true, false);
                }
                else
                    db.updateField();
            }
        }

        #region Conferência

        /// <summary>
        /// Fabricated products need their composition loaded before validAddItem, which reads
        /// ProdutosComposicao.BaixarEstoque; a missing composition, or one with an empty Ide, is
        /// fetched by product Ide.
        /// </summary>
        private static void addConferencia(Movimento obj, Produto produto, decimal qtde)
        {
            if (produto.Fabricado && (produto.ProdutosComposicao is null || produto.ProdutosComposicao.Ide.Equals(Guid.Empty)))
                produto.ProdutosComposicao = ProdutoComposicaoBLL.getByProdutoToLight(produto.Ide);

            validAddItem(produto, qtde);

            Movimento_Produto itemMov = new Movimento_Produto();
            // With a grade selected the match is by grade, otherwise by product; cancelled rows
            // are skipped in both cases.
            if (produto.SelectedGrade.Ide.isNotEmpty())
                itemMov = obj.Produtos.FirstOrDefault(i => i.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide) && !i.isCancelado());
            else
                itemMov = obj.Produtos.FirstOrDefault(i => i.Produto__Ide.Equals(produto.Ide) && i.isNotCancelado());

            // With no matching row, a new item carries only the counted quantity, and its type
            // follows the movement direction.
            if (itemMov is null)
            {
                //Instancia definitiva
                itemMov = new Movimento_Produto()
                {
                    Ide = Guid.NewGuid(),
                    Tipo = obj.isEntrada() ? Movimento_Produto.TIPO.Entrada.toStringDescription() : Movimento_Produto.TIPO.Saida.toStringDescription(),
                    Produto = produto,
                    QtdeConferencia = qtde,
                    Produto__Tipo = produto.Tipo,
                    ProdutoGrade__Ide = produto.SelectedGrade.Ide,
                    Produto__Codigo_Grade = produto.SelectedGrade.Codigo,
                    Vendedor = Login.get.User
                };

                obj.Produtos.Add(itemMov);
            }
            else
            {
                // Spreads qtde over all non-cancelled rows of the product, limited to the selected
                // grade when one is chosen, filling each row up to its expected Qtde before moving
                // on. Example: rows with Qtde 5 and 3, both counted 0, and qtde 6: the first row
                // takes 5, leaving 1, and the last row receives that 1. With qtde 2 the first row
                // is missing 5, more than 2, so it takes 2 and the loop stops.
                decimal qtdeRestante = qtde;

                //procura pelo item do movimento que atende a quantidade passada por parametro para finalizar o loop; 
                //o último item da lista recebe o restante da quantidade.
                IEnumerable<Movimento_Produto> itensMovimento = obj.Produtos.Where(i => i.Produto__Ide.Equals(produto.Ide) && i.isNotCancelado()
                    && (produto.SelectedGrade.Ide.isEmpty() || i.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide)));
                for (int i = 0; i < itensMovimento.Count(); i++)
                {
                    var item = itensMovimento.ElementAt(i);

                    // The last row absorbs whatever remains, even beyond its expected Qtde, so no
                    // counted quantity is lost.
                    if (i.Equals(itensMovimento.Count() - 1))
                        item.QtdeConferencia += qtdeRestante;
                    else if (item.Qtde - item.QtdeConferencia <= qtdeRestante)
                    {
                        // Rows already counted in full, or over, are skipped without using up any
                        // quantity.
                        if (item.Qtde <= item.QtdeConferencia)
                            continue;

                        decimal qtdeFaltante = item.Qtde - item.QtdeConferencia;
                        item.QtdeConferencia += qtdeFaltante;
                        qtdeRestante -= qtdeFaltante;
                    }
                    else
                    {
                        item.QtdeConferencia += qtdeRestante;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rules for the product being counted; quantities above 99,999,999 are refused.
        /// </summary>
        private static void validAddItem(Produto produto, decimal qtde)
        {
            if (produto.isServico())
                throw new ExceptionFP("Não é possível adicionar serviço em transferências");

            if (produto.Bloqueado)
                throw new ExceptionFP("Produto bloqueado para movimentação");

            if (produto.Fabricado && !produto.ProdutosComposicao.BaixarEstoque)
                throw new ExceptionFP("Não é possível adicionar itens fabricados sem baixa de estoque por ordem de produção.");

            if (qtde > 99_999_999)
                throw new ExceptionFP("A quantidade informada não é válida.");
        }

        /// <summary>
        /// Finishing requires the Conferindo state, ownership or the takeover permission, and equal
        /// counted and expected quantities on every grouped entry line; expected 10 against counted
        /// 9 on any group blocks it.
        /// </summary>
        private static void validFinalizar(Movimento movimento)
        {
            if (movimento.isEfetivado() && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteFazerConferenciaDeMovimentoEfetivado))
                throw new Exception("Operação já efetivada não é permitido alterar");

            if (!movimento.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.Conferindo.toInt()))
                throw new Exception("Não é possível finalizar uma conferência antes de conferir!");

            if (!movimento.ConferidoPor__Ide.Equals(Login.get.User.Ide) && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteFinalizarConferenciaDeOutroUsuario))
                throw new Exception("Usuário não tem permissão para finalizar conferência!");

            if (movimento.ProdutosAgrupadosConferenciaEntrada().Any(i => !i.Qtde.Equals(i.QtdeConferencia)))
                throw new ExceptionFP("Conferência de produtos inválida.");
        }

        /// <summary>
        /// Only non-superusers holding the NaoPermiteEfetivarSemConferenciaRealizadaComSucesso
        /// restriction are blocked, and only when some grouped line's counted quantity differs from
        /// its expected quantity.
        /// </summary>
        public static void validEfetivarUIConferencia(Movimento movimento)
        {
            if (!Login.get.User.Permissao_Grupo.Superusuario && PermissionValidatorBLL.valPermissaoBool(Tela.NaoPermiteEfetivarSemConferenciaRealizadaComSucesso)
                && movimento.ProdutosAgrupadosConferenciaEntrada().Any(i => !i.Qtde.Equals(i.QtdeConferencia)))
                throw new ExceptionFP("Sem permissão para efetivar sem conferir itens.");
        }

        private static void validIniciar(Movimento movimento, bool refazer)
        {
            if (movimento.isEfetivado() && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteFazerConferenciaDeMovimentoEfetivado))
                throw new Exception("Operação já efetivada não é permitido alterar");

            // Redoing is refused only when the movement is already Finalizado and the user lacks
            // the redo permission; redoing an unfinished check passes.
            if (refazer & (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteRefazerConferenciaFinalizada) && movimento.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.Finalizado.toInt())))
                throw new Exception("Sem permissão para refazer conferência!");

        }

        private static void validMovimentoAddConferencia(Movimento mov)
        {
            // Finalizado is tested first so a finished check gets its own message rather than the
            // not-started one.
            if (mov.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.Finalizado.toInt()))
                throw new Exception("Conferência já foi feita!");

            if (!mov.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.Conferindo.toInt()))
                throw new Exception("Inicia a conferência antes!");
        }

        /// <summary>
        /// Besides basic input checks, the product must already appear among the movement's
        /// non-cancelled check items, matched by product code when it has no grade and by grade Ide
        /// otherwise.
        /// </summary>
        private static void validProdutoAddItemConferencia(Movimento movimento, Produto produto, decimal qtde)
        {
            if (produto.isServico())
                throw new ExceptionFP("Não é possível adicionar serviço em transferências.");

            if (produto.Ide.isEmpty())
                throw new ExceptionFP("Informe o produto.");

            // Zero and negative quantities are rejected.
            if (qtde.isLessThanEqualToZero())
                throw new ExceptionFP("Informe a quantidade.");

            Movimento_Produto itemMov = new Movimento_Produto();
            if (produto.isNotGrade())
                itemMov = movimento.ConferenciaProdutoOnlyNaoCancelado.FirstOrDefault(i => i.Produto__Codigo.Equals(produto.Codigo)) ?? new Movimento_Produto();
            else
                itemMov = movimento.ConferenciaProdutoOnlyNaoCancelado.FirstOrDefault(i => i.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide)) ?? new Movimento_Produto();

            if (itemMov.Ide.isEmpty())
                throw new ExceptionFP("Este produto não existe na lista para conferência.");
        }

        /// <summary>
        /// Clears the counted quantity on every row of the product, in memory only; rows with zero
        /// expected quantity become the inactive type matching the movement direction.
        /// </summary>
        public static void delProdutoConferenciaEntrada(Movimento selObj, Guid cellIde, Guid ProdutoIde)
        {
            var itemListMovimento = selObj.Produtos.Where(i => i.Produto__Ide.Equals(ProdutoIde)).ToList();
            foreach (var itemMov in itemListMovimento)
            {
                if (!(itemMov is null))
                {
                    itemMov.QtdeConferencia = 0;
                    if (itemMov.Qtde.isZero())
                        itemMov.Tipo = selObj.isEntrada()? Movimento_Produto.TIPO.Inativo_Entrada.toStringDescription() : Movimento_Produto.TIPO.Inativo_Saida.toStringDescription();
                }
            }
        }

        /// <summary>
        /// Restarts the check with counts reset, marks rows with zero expected quantity as
        /// Inativo_Entrada, then writes counts and types back for every item.
        /// </summary>
        public static void updateConferenciaRefazer(Movimento movimento)
        {
            movimento = iniciarConferencia(movimento, true);
            foreach (var itemMp in movimento.Produtos.Where(i => i.Qtde.isZero()))
                itemMp.Tipo = Movimento_Produto.TIPO.Inativo_Entrada.toStringDescription();

            updateQtdeConferencia(movimento);
        }

        #endregion Conferência
    }
}
