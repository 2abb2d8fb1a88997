using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The Gourmet's items: add-ons, combinations and kit parts launched and removed in one
    /// transaction, a kit's minimum per category, an item split into units, the split quantity
    /// of a table and the customer's earlier orders.
    /// </summary>
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>Hangs the add-on on the item and saves it with the movement's totals; returns the item.</summary>
        public static Movimento_Produto incluirAdicionalTransaction(Movimento movimento, Movimento_Produto principal, Movimento_Produto adicional)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                incluirAdicional(movimento, principal, adicional, verificaEstoque: Login.get.Gourmet.VerificarEstoque, validPermissionIfInBufferMode_Lancar: true);
                DbHelper.instance.Commit();
                return principal;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>Hangs the combination or (itemKit) kit part on the item and saves it with the movement's totals.</summary>
        public static Movimento_Produto incluirCombinadoOuKitTransaction(Movimento movimento, Mesa mesa, int qtdePessoas, Movimento_Produto principal, Movimento_Produto parte, bool itemKit)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                parte.Tipo = (itemKit ? Movimento_Produto.TIPO.KIT : Movimento_Produto.TIPO.COMBINADO).toStringDescription();
                incluirCombinadoOuKit(movimento, principal, parte, verificaEstoque: Login.get.Gourmet.VerificarEstoque, validPermissionIfInBufferMode_Lancar: true);
                DbHelper.instance.Commit();
                return principal;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static Movimento_Produto removeKit(Movimento movimento, Movimento_Produto principal, Movimento_Produto itemKit) =>
            removeFilho(movimento, principal, itemKit, Movimento_Produto.TIPO.KIT_CANCELADO);

        /// <summary>
        /// Empty when the kit item has, in each category of its composition, at least the minimum
        /// of parts launched; otherwise the message naming the categories short of it.
        /// </summary>
        public static string validQuantidadeDeAdicionaisParaLancarKit(Movimento_Produto item, Movimento movimento)
        {
            if (item == null || item.Ide.isEmpty() || !item.Produto.UtilizaKit) return string.Empty;
            var partes = movimento.Produtos.Where(i => i.Relacionado__Ide.Equals(item.Ide) && isTipo(i, Movimento_Produto.TIPO.KIT)).ToList();
            var faltando = AdicionalBLL.getByProdutoForKit(item.Produto.Codigo).GroupBy(i => i.ClassificacaoMercadologica__Ide)
                .Where(g => g.First().QtdeMin > partes.Where(p => g.Any(a => a.ProdutoAdicional.Codigo.Equals(p.Produto.Codigo))).Sum(p => p.Qtde))
                .Select(g => g.First().ClassificacaoMercadologica.Nome + " (mínimo " + g.First().QtdeMin + ")").ToList();
            return faltando.isEmpty() ? string.Empty : item.Produto.getNome + ": informe os itens de " + string.Join(", ", faltando);
        }

        /// <summary>The top item the add-on, combination or kit part hangs on (itself when it hangs on none).</summary>
        public static Movimento_Produto getMovimentoProdutoPrimeiroPai(Movimento movimento, Movimento_Produto item)
        {
            var pai = item;
            while (pai.Relacionado__Ide.isNotEmpty() && pai.Relacionado__Ide.isNotEquals(pai.Ide))
            {
                var acima = movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(pai.Relacionado__Ide));
                if (acima == null) break;
                pai = acima;
            }
            return pai;
        }

        /// <summary>No more of the item can be chosen for the split than it has.</summary>
        public static void isValidAlterarQtdeDesmembrar(decimal qtde, decimal qtdeDesmembrado)
        {
            if (qtdeDesmembrado >= qtde) throw new ExceptionFP("Toda a quantidade do item já foi selecionada para o desmembramento.");
        }

        /// <summary>
        /// Splits the item into lines of one unit each (a fraction left over stays on the last),
        /// with its related items, tells the KDS, and saves the movement; returns it.
        /// </summary>
        public static Movimento desmembraItem(Movimento movimento, Movimento_Produto item)
        {
            validItemCancelado(item);
            if (item.Qtde <= decimal.One) throw new ExceptionFP("Somente itens com quantidade maior que 1 podem ser desmembrados.");
            try
            {
                DbHelper.instance.BeginTransaction();
                // The item goes from qtdeAtual to qtdeNova; its kit parts and add-ons are per unit of
                // it, its input lines are made again.
                void fraciona(Movimento_Produto principal, decimal qtdeNova, decimal qtdeAtual)
                {
                    principal.recalculaValoresByNewQtde(qtdeNova, qtdeAtual);
                    principal.Qtde = qtdeNova;
                    regeraInsumos(movimento, principal);
                }
                item = movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(item.Ide)) ?? item;
                decimal qtde = item.Qtde;
                fraciona(item, decimal.One, qtde);
                for (decimal resto = qtde - decimal.One; resto.isGreaterThanZero(); resto -= decimal.One)
                {
                    var novo = createMovProdWithRelacionados(item, movimento, movimento);
                    if (resto < decimal.One) fraciona(novo, resto, decimal.One);
                    MovimentoProdutoKdsBLL.repetirOrDesmembrarProduto(null, movimento, novo, item.Ide, true);
                }
                MovimentoProdutoKdsBLL.repetirOrDesmembrarProduto(movimento, movimento, item, item.Ide, true);
                movimento.recalculeLinhas_Produtos();
                MovimentoBLL.save(movimento, verificarEstoque: false);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The items of the customer's last orders in the branch with the operation (newest
        /// first), each with its add-ons and combinations, for the order history screen.
        /// </summary>
        public static List<Movimento_ProdutoWrapper> listMovProdHistoricoCliente(int filial, Cli_For cliente, Operacao operacao)
        {
            if (cliente == null || cliente.Ide.isEmpty()) return new List<Movimento_ProdutoWrapper>();
            var db = new MovimentoDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND {SqlFilter.equal(() => db.tbl.Cli_For__Ide)} AND {SqlFilter.equal(() => db.tbl.Operacao__Codigo)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Operacao__Codigo), SqlDbType.Int, operacao.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            db.orderby = SqlField.tableAndField(() => db.tbl.Data) + " DESC";
            db.take = 10;
            var movimentos = db.listOrderByPagination();

            var itens = listByMovimentos(movimentos.Select(i => i.Ide).ToList());
            return itens.Where(i => i.Relacionado__Ide.isEmpty() && isTipo(i, Movimento_Produto.TIPO.SAIDA))
                .OrderBy(i => movimentos.FindIndex(m => m.Ide.Equals(i.Movimento__Ide))).ThenBy(i => i.Linha)
                .Select(i => new Movimento_ProdutoWrapper
                {
                    Ide = i.Ide,
                    Movimento_Produto = i,
                    Movimento = movimentos.First(m => m.Ide.Equals(i.Movimento__Ide)),
                    Relacionados = i.Adicionais.Concat(i.Combinacoes).Where(r => isTipo(r, Movimento_Produto.TIPO.ADICIONAL, Movimento_Produto.TIPO.COMBINADO)).ToList()
                }).ToList();
        }
    }
}
