using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The inventory register (model P7): each product's stock in the branch on a date and its
    /// value in a price table.
    /// </summary>
    public class RelModeloP7BLL
    {
        /// <summary>
        /// The stock on the date: the branch's current stock (its grades added together) less what
        /// the postings after that day brought in plus what they took out, as the posting moves it
        /// (a kit's or combination's parts, a manufactured item's inputs, a production order's
        /// product and inputs), a posting reversed after it counted the other way. Inactive
        /// products are left out when asked; negative and zero stocks only when asked; products
        /// only of the chosen tax classes when any. The unit value is the product's price in the
        /// report's table. Ordered by quantity, code or name.
        /// </summary>
        public static List<RelModeloP7> list(RelModeloP7Parameter parameter)
        {
            int filial = parameter.Filial?.Codigo ?? Login.get.Filial.Codigo;

            var estoque = new Estoque_AtualDAL();
            estoque.where = SqlFilter.equal(() => estoque.tbl.Filial) + " AND " + SqlFilter.notEqual(() => estoque.tbl.Status);
            estoque.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => estoque.tbl.Filial), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => estoque.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            var atual = estoque.list().GroupBy(i => i.Produto__Ide).ToDictionary(g => g.Key, g => g.Sum(i => i.Qtde));
            if (!atual.Any()) return new List<RelModeloP7>();

            var posteriores = movimentacaoPosterior(filial, parameter.Data);

            var produtos = ProdutoBLL.listProdutosByIde(atual.Keys.ToList())
                                     .Where(p => p.Status != Registro.Status.Apagado.toInt() && p.Controlar_Estoque)
                                     .Where(p => !parameter.NaoIncluirProdutosInativos || !p.Inativo)
                                     .ToList();
            if (parameter.ListClasseImposto != null && parameter.ListClasseImposto.Any())
            {
                var classes = parameter.ListClasseImposto.Select(c => c.Ide).ToList();
                produtos = produtos.Where(p => classes.Contains(p.ClasseImposto__Ide)).ToList();
            }

            var precos = parameter.TabelaPreco != null && parameter.TabelaPreco.Ide.isNotEmpty()
                ? ProdutoPrecoBLL.listPrecosByTabela(produtos.Select(p => p.Ide).ToList(), parameter.TabelaPreco.Ide)
                                 .GroupBy(i => i.Produto__Ide).ToDictionary(g => g.Key, g => g.First().Preco)
                : new Dictionary<Guid, decimal>();

            var linhas = produtos.Select(p => new RelModeloP7
            {
                Produto = p,
                Qtde = calcQtdeNaData(atual[p.Ide], posteriores.TryGetValue(p.Ide, out var mov) ? mov.entradas : 0, posteriores.TryGetValue(p.Ide, out var mov2) ? mov2.saidas : 0),
                ValorUnitario = precos.TryGetValue(p.Ide, out var preco) ? preco : 0
            })
            .Where(l => (parameter.EstoqueNegativo || l.Qtde >= 0) && (parameter.ProdutosZerados || l.Qtde != 0))
            .ToList();

            switch (parameter.OrderBy)
            {
                case (int)RelModeloP7Parameter.ORDEM.QTDE: return linhas.OrderBy(l => l.Qtde).ThenBy(l => l.Produto.Nome).ToList();
                case (int)RelModeloP7Parameter.ORDEM.NOME: return linhas.OrderBy(l => l.Produto.Nome).ToList();
                default: return linhas.OrderBy(l => l.Produto.Codigo_Ordenacao).ThenBy(l => l.Produto.Codigo).ToList();
            }
        }

        /// <summary>The stock on a past date: today's less what came in after it plus what went out after it.</summary>
        public static decimal calcQtdeNaData(decimal qtdeAtual, decimal entradasPosteriores, decimal saidasPosteriores)
            => qtdeAtual - entradasPosteriores + saidasPosteriores;

        /// <summary>
        /// The quantities of each product moved in the branch's stock after the date's day, as the
        /// posting moves them (Estoque_AtualBLL.inventoryAdjustment): an entry or exit line moves
        /// its product, and its kit, combination and add-on parts ("com") theirs by their quantity
        /// times its own (a part's own parts, at every level, by theirs times the part's); a kit or
        /// combination moves nothing of its own; a manufactured item moves the inputs of its composition, those of its input lines (kind I) when it was changed at
        /// the sale (times the quantity for MULTIPLICA_QUANTIDADE, else once per line), or itself
        /// when its stock moves through production orders; a production order's line (kind P,
        /// ProducaoBLL.efetivarTransaction: the product in, its inputs out) moves its product by
        /// its quantity. A line moves the stock of its FilialEfetivaEstoque when it names one, else
        /// its movement's branch; a manufactured item's inputs go out, as
        /// ajustarEstoqueInsumosByComposicao takes them, at the branch each input's stock record at
        /// the branch its line moves points to, else there, so the
        /// lines of every branch are read. A line posted by the day and reversed after it moved
        /// its quantities back after it. Lines not deleted.
        /// </summary>
        private static Dictionary<Guid, (decimal entradas, decimal saidas)> movimentacaoPosterior(int filial, DateTime data)
        {
            var fim = data.endOfDay();
            var db = new Movimento_ProdutoDAL();
            db.where = "(" + SqlFilter.greater(() => db.tbl.Efetivado_Estoque_Data) + " OR " + SqlFilter.greater(() => db.tbl.Desefetivado_Estoque_Data) + ") AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Estoque_Data), SqlDbType.DateTime, fim),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado_Estoque_Data), SqlDbType.DateTime, fim),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            var linhas = db.list();
            var principais = linhas.Where(i => i.isEntrada() || i.isSaida()).ToDictionary(i => i.Ide);
            var partes = new[] { Movimento_Produto.TIPO.ADICIONAL, Movimento_Produto.TIPO.COMBINADO, Movimento_Produto.TIPO.KIT }.Select(t => t.toStringDescription()).ToList();
            var producoes = MovimentoBLL.listMovimentoByIdes(linhas.Where(i => i.Tipo.Equals(Movimento.TIPO_MOVIMENTO.Producao.toStringDescription())).Select(i => i.Movimento__Ide).Distinct().ToList()).ToDictionary(m => m.Ide, m => m.Filial__Codigo);
            var insumosDaVenda = linhas.Where(i => i.isIndustria()).ToLookup(i => i.Relacionado__Ide);
            // Each entry or exit line, each part with its main line (a part's own branch may be none) and the entry or exit line above
            // it (an add-on's own add-on hangs on an add-on line, at every level, as the posting walks them), each production order's line.
            var porIde = linhas.ToDictionary(i => i.Ide);
            Movimento_Produto vendida(Movimento_Produto i) => principais.ContainsKey(i.Ide) ? i
                : partes.Contains(i.Tipo) && i.isAdicionalTipoComOuComSem() && porIde.TryGetValue(i.Relacionado__Ide, out var pai) && pai != i ? vendida(pai) : null;
            var movidas = linhas.Select(i => (linha: i, pai: !principais.ContainsKey(i.Ide) && vendida(i) != null ? porIde[i.Relacionado__Ide] : null))
                                .Where(m => m.pai != null || principais.ContainsKey(m.linha.Ide) || producoes.ContainsKey(m.linha.Movimento__Ide))
                                .ToList();
            var produtos = ProdutoBLL.listProdutosByIde(movidas.Select(m => m.linha.Produto__Ide).Distinct().ToList()).ToDictionary(p => p.Ide);
            var composicoes = produtos.Values.Where(p => p.Fabricado).ToDictionary(p => p.Ide, p => ProdutoComposicaoBLL.getByProdutoToLight(p.Ide));
            var movimentos = new List<(Guid produto, decimal qtde, int filial)>();
            // Each input's stock record is read once per branch, however many lines take it.
            var filiaisInsumo = new Dictionary<(Guid, int), int>();
            int filialInsumo(Guid insumo, int filialMovimento)
            {
                if (!filiaisInsumo.TryGetValue((insumo, filialMovimento), out int filialEstoque))
                    filiaisInsumo[(insumo, filialMovimento)] = filialEstoque = Estoque_AtualBLL.getEstoque__FilialEfetivaEstoque(filialMovimento, new Produto { Ide = insumo });
                return filialEstoque.isGreaterThanZero() ? filialEstoque : filialMovimento;
            }
            foreach (var (linha, pai) in movidas.Where(m => produtos.ContainsKey(m.linha.Produto__Ide)))
            {
                bool producao = producoes.TryGetValue(linha.Movimento__Ide, out int filialMovimento);
                var principal = vendida(linha) ?? linha;
                if (!producao) filialMovimento = principal.Filial__Codigo;
                // Posted after the day: its direction (a production order's line: its quantity's sign); reversed after the day, posted by it: the other.
                decimal fator = (linha.Efetivado_Estoque ? (linha.Efetivado_Estoque_Data > fim ? 1 : 0) : (linha.Desefetivado_Estoque && linha.Efetivado_Estoque_Data <= fim ? -1 : 0)) * (principal.isEntrada() || producao ? 1 : -1);
                var produto = produtos[linha.Produto__Ide];
                var qtde = linha.Qtde * (pai?.Qtde ?? 1) * fator;
                var filialLinha = linha.FilialEfetivaEstoque.isNotZero() ? linha.FilialEfetivaEstoque : filialMovimento;
                if (!producao && composicoes.TryGetValue(produto.Ide, out var composicao) && !composicao.BaixarEstoque)
                    movimentos.AddRange((insumosDaVenda[linha.Ide].Any() ? insumosDaVenda[linha.Ide].Select(i => (produto: i.Produto__Ide, qtde: i.Qtde))
                                                                          : composicao.Insumos.Where(s => s.Status.isNotApagado()).Select(s => (produto: s.Produto.Ide, qtde: s.Qtde)))
                                        .Select(s => (s.produto, s.qtde * (composicao.TipoBaixaComposicao == ProdutoComposicao.TIPO_BAIXA.MULTIPLICA_QUANTIDADE.toInt() ? qtde : fator), filialInsumo(s.produto, filialLinha))));
                else if (producao || produto.Fabricado || !produto.UtilizaKit && !produto.Combinado)
                    movimentos.Add((produto.Ide, qtde, filialLinha));
            }
            return movimentos.Where(m => m.filial == filial).GroupBy(m => m.produto).ToDictionary(g => g.Key, g => (g.Where(m => m.qtde > 0).Sum(m => m.qtde), -g.Where(m => m.qtde < 0).Sum(m => m.qtde)));
        }
    }
}
