using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Concludes the check of a purchase order against an entry: the entry's quantities are
        /// added to the order lines' checked quantity and the entry is linked to its saved check
        /// record, in one transaction.
        /// </summary>
        public static void finalizarConferenciaPedidoTransaction(Movimento pedido, Movimento entrada)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                somaQtdeConferenciaPedido(pedido, entrada, 1);
                saveConferenciaPedidoIde(entrada.Ide, entrada.MovimentoConferenciaPedido__Ide);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Undoes a concluded check: the entry's quantities leave the order lines' checked
        /// quantity, the entry loses its link and the check record is deleted, in one transaction.
        /// </summary>
        public static void desfazerConferenciaPedidoTransaction(Movimento pedido, Movimento entrada)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                somaQtdeConferenciaPedido(pedido, entrada, -1);
                MovimentoConferenciaPedidoBLL.del(entrada.MovimentoConferenciaPedido__Ide);
                saveConferenciaPedidoIde(entrada.Ide, Guid.Empty);
                entrada.MovimentoConferenciaPedido = new MovimentoConferenciaPedido();
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Adds (sinal 1) or takes away (sinal -1) the entry's quantity of each product and variant
        /// on the first order line of that product and variant.
        /// </summary>
        private static void somaQtdeConferenciaPedido(Movimento pedido, Movimento entrada, int sinal)
        {
            foreach (var linhas in pedido.ProdutosOnlyEntradaSaidaAjusteComplementar.GroupBy(i => new { i.Produto__Ide, i.ProdutoGrade__Ide }))
            {
                decimal qtde = entrada.ProdutosOnlyEntradaSaidaAjusteComplementar.Where(i => i.Produto__Ide.Equals(linhas.Key.Produto__Ide) && i.ProdutoGrade__Ide.Equals(linhas.Key.ProdutoGrade__Ide)).Sum(i => i.Qtde);
                if (qtde.Equals(0)) continue;
                Movimento_Produto linha = linhas.First();
                linha.QtdeConferenciaPedido += sinal * qtde;

                var db = new Movimento_ProdutoDAL();
                db.field = SqlFilter.equalOnlyField(() => db.tbl.QtdeConferenciaPedido);
                db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.QtdeConferenciaPedido), SqlDbType.Decimal, linha.QtdeConferenciaPedido),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, linha.Ide)
                };
                db.updateField();
            }
        }

        private static void saveConferenciaPedidoIde(Guid ideMovimento, Guid ideConferencia)
        {
            updateCampos(ideMovimento, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.MovimentoConferenciaPedido__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoConferenciaPedido__Ide), SqlDbType.UniqueIdentifier, ideConferencia));
            });
        }
    }
}
