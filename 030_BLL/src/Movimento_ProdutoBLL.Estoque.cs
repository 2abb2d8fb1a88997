using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ProdutoPrecoViewModels;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// What the entry screens ask of movement lines.
    /// </summary>
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// The names of the line's CFOP, CST and CSOSN fields, as the grids' columns bind them.
        /// </summary>
        public static string getFieldCfop() => nameof(Movimento_Produto.CFOP);

        public static string getFieldCst() => nameof(Movimento_Produto.ICMS_CST);

        public static string getFieldCsosn() => nameof(Movimento_Produto.CSOSN);

        /// <summary>
        /// One page of the lines of a stock count, for the count screen's scrolling grid.
        /// </summary>
        public static List<Movimento_Produto> listByMovimentoForContagem(Guid ideMovimento, int skip, int take) =>
            listByMovimentoForContagem(ideMovimento).Skip(skip).Take(take).ToList();

        /// <summary>
        /// An entry line that the XML import changed, or whose stock is posted, is not edited
        /// again on the entry screen.
        /// </summary>
        public static void validAlteradoXmlOrEfetivado(Movimento_Produto movimentoProduto)
        {
            if (movimentoProduto.AlteradoXml)
                throw new ExceptionFP("Item alterado na importação do XML, não pode ser editado.");
            if (movimentoProduto.Efetivado_Estoque)
                throw new ExceptionFP("Item já efetivado, não pode ser editado.");
        }

        /// <summary>
        /// The product's last posted purchase line (an empty line when it was never bought).
        /// </summary>
        public static Movimento_Produto getLastCompra(string produtoCodigo) =>
            listUltimasComprasEntradas(ProdutoBLL.getIdeProduto(produtoCodigo), 0, 1).FirstOrDefault() ?? new Movimento_Produto();

        /// <summary>
        /// The sequence of the entry of the product's last purchase (0 when there is none).
        /// </summary>
        public static int getSequenciaUltimaCompra(string produtoCodigo)
        {
            var compra = getLastCompra(produtoCodigo);
            return compra.Movimento__Ide.isEmpty() ? 0 : MovimentoBLL.listMovimentoByIdes(new List<Guid> { compra.Movimento__Ide }).Select(i => i.Sequencia).FirstOrDefault();
        }

        /// <summary>
        /// The product of a weighing-scale label and, in qtd, its quantity: after the "2" come
        /// digitos digits of the product code, then the value, then a check character. Return type
        /// 0 means the value is the price (two decimals) and the quantity is that over the price
        /// of the table; otherwise the value is the quantity, with the product's decimals.
        /// </summary>
        public static Produto calculaQtdeInsumoByEtiqueta(string leitura, int digitos, int tipoRetorno, Guid tabelaPreco, ref decimal qtd)
        {
            string codigo = int.Parse(leitura.Substring(1, digitos)).ToString();
            int inicioValor = digitos + 1;
            int len = leitura.Length - inicioValor - 1;
            Produto produto = ProdutoBLL.getAllCodigoForMovimento(codigo);
            if (string.IsNullOrEmpty(produto.Codigo)) throw new ExceptionFP("Produto não encontrado");
            if (tipoRetorno == 0)
            {
                decimal preco = produto.getPrecoTabela(tabelaPreco, true);
                if (preco == 0) throw new ExceptionFP("Produto sem preço unitário");
                decimal valor = decimal.Round(decimal.Parse(leitura.Substring(inicioValor, len).Insert(len - 2, ","), CultureInfo.GetCultureInfo("pt-BR")), 2, MidpointRounding.AwayFromZero);
                qtd = valor / preco;
                if (!produto.Fracionado && !qtd.isInteger()) throw new ExceptionFP("Etiqueta com valor decimal para produto inteiro");
            }
            else
                qtd = decimal.Round(decimal.Parse(leitura.Substring(inicioValor, len).Insert(len - produto.Qtde_Decimal, ","), CultureInfo.GetCultureInfo("pt-BR")), produto.Qtde_Decimal, MidpointRounding.AwayFromZero);
            return produto;
        }

        /// <summary>
        /// The line of the movement with the given number (not deleted nor removed: a removed
        /// line keeps the number the lines after it move up to), without its joins, as the
        /// movement holds it (so that removing it cancels and renumbers the lines it holds; a
        /// count reopened without its lines takes them first); an empty line when there is none.
        /// </summary>
        public static Movimento_Produto getByMovimentoOnlyMovimento_Produto(Movimento movimento, int linha)
        {
            MovimentoBLL.carregarLinhasContagem(movimento);
            var db = new Movimento_ProdutoDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.Movimento__Ide)} AND {SqlFilter.equal(() => db.tbl.Linha)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.notEqual(() => db.tbl.Tipo)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimento.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Linha), SqlDbType.Int, linha),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.CANCELAMENTO_ITEM.toStringDescription())
            };
            var item = db.get() ?? new Movimento_Produto();
            return movimento.Produtos.Find(i => i.Ide.Equals(item.Ide)) ?? item;
        }

        /// <summary>
        /// The price in the table of each line of the stock count, for the count grid's unit values.
        /// </summary>
        public static List<PrecoForContagemViewModel> listPrecoForContagem(Guid tabelaPrecoIde, Guid ideMovimento) =>
            listByMovimentoForContagem(ideMovimento, tabelaPrecoIde)
                .Select(i => new PrecoForContagemViewModel { MovimentoProdutoIde = i.Ide, Preco = i.Produto.Preco1 }).ToList();

        /// <summary>
        /// The product's movement history on the product register: its lines (not deleted) of
        /// the movements of the period (by movement date), of the branch whose stock each moves (its
        /// FilialEfetivaEstoque, else the movement's) or (CDFilial 0) of all,
        /// of its grade when one is chosen, newest first, each with its movement, its transfer and
        /// the product (with the line's grade when none is chosen), and the seller, customer and
        /// operation when the layout (fields) shows them.
        /// </summary>
        public static List<Movimento_ProdutoWrapper> listByProduto(DateTime dataIN, DateTime dataFN, Produto obj, int CDFilial, List<LayoutImpressaoField> fields)
        {
            var db = new Movimento_ProdutoDAL();
            db.tbl.NeedsVendedor = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.VendedorFieldName));
            db.tbl.MovimentoDR.NeedsCliFor = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.ClienteFieldName));
            db.tbl.MovimentoDR.NeedsOperacao = fields.Any(i => i.Nome.StartsWith(LayoutImpressaoField.OperacaoFieldName));
            string join = db.tbl.joinWithMovimentoToHistorico();
            string where = $"{SqlFilter.equal(() => db.tbl.Produto__Ide)} AND {SqlFilter.between(() => db.tbl.MovimentoDR.Data)} AND " +
                           $"{SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)}";
            var param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "IN"), SqlDbType.DateTime, dataIN),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "FN"), SqlDbType.DateTime, dataFN.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            if (CDFilial.isNotZero())
            {
                where += $" AND ISNULL(NULLIF({SqlField.tableAndField(() => db.tbl.FilialEfetivaEstoque)}, 0), {SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)}) = {SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, CDFilial));
            }
            if (obj.SelectedGrade.Ide.isNotEmpty())
            {
                where += $" AND {SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, obj.SelectedGrade.Ide));
            }
            // Saldo anterior / final of each line: the stock the lines posted before the period
            // add up to (entries in, exits out; kit and combination parts, the add-ons the posting
            // takes and the input lines of a split composition, their quantity times their main
            // line's, an input of a composition "sem multiplicar" its quantity once, in the
            // movement's direction), then, in date order, what each posted line moves. A kit or
            // combination moves no stock of its own (only its parts).
            bool semEstoque = !obj.Fabricado && (obj.UtilizaKit || obj.Combinado);
            var anterior = new Movimento_ProdutoDAL { join = join + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TABLE_ALIAS, () => db.tbl.Relacionado__Ide, () => db.tbl.Ide, "", null, "Pai"), param = param.Select(i => (SqlParameter)((ICloneable)i).Clone()).ToList() };
            string parte = $"({SqlFilter.equal(() => db.tbl.Tipo, null, "J")} OR {SqlFilter.equal(() => db.tbl.Tipo, null, "K")} OR {SqlFilter.equal(() => db.tbl.Tipo, null, "I")} OR {SqlFilter.equal(() => db.tbl.Tipo, null, "A")} AND {SqlFilter.notEqual(() => db.tbl.Adicional__Tipo)})";
            var comp = db.tbl.ProdutoComposicaoDR;
            string qtdeParte = $"{SqlField.tableAndField(() => db.tbl.Qtde)} * CASE WHEN {SqlFilter.equal(() => db.tbl.Tipo, null, "I")} AND EXISTS (SELECT 1 FROM {comp.TABLE_ALIAS} WHERE {SqlField.tableAndField(() => comp.Produto__Ide)} = {SqlField.tableAndField(() => db.tbl.Produto__Ide, "Pai")} " +
                               $"AND {SqlFilter.notEqual(() => comp.Status)} AND {SqlFilter.equal(() => comp.TipoBaixaComposicao)}) THEN 1 ELSE {SqlField.tableAndField(() => db.tbl.Qtde, "Pai")} END";
            anterior.field = $"SUM(CASE WHEN {SqlFilter.equal(() => db.tbl.Tipo, null, "E")} THEN {SqlField.tableAndField(() => db.tbl.Qtde)} WHEN {SqlFilter.equal(() => db.tbl.Tipo, null, "S")} THEN -{SqlField.tableAndField(() => db.tbl.Qtde)} " +
                             $"WHEN {parte} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo)} THEN {qtdeParte} WHEN {parte} THEN -{qtdeParte} ELSE 0 END)";
            anterior.where = where.Replace(SqlFilter.between(() => db.tbl.MovimentoDR.Data), SqlFilter.less(() => db.tbl.MovimentoDR.Data, null, "IN")) + $" AND {SqlFilter.equal(() => db.tbl.Efetivado_Estoque)}";
            anterior.param.AddRange(new[]
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "E"), SqlDbType.VarChar, Movimento_Produto.TIPO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "S"), SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "J"), SqlDbType.VarChar, Movimento_Produto.TIPO.KIT.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "K"), SqlDbType.VarChar, Movimento_Produto.TIPO.COMBINADO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "I"), SqlDbType.VarChar, Movimento_Produto.TIPO.INDUSTRIA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "A"), SqlDbType.VarChar, Movimento_Produto.TIPO.ADICIONAL.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Adicional__Tipo), SqlDbType.Int, Adicional.TIPO_ADICIONAL.SEM.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Estoque), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => comp.Status), SqlDbType.Int, Registro.Status.Removido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => comp.TipoBaixaComposicao), SqlDbType.Int, ProdutoComposicao.TIPO_BAIXA.NAO_MULTIPLICA_QUANTIDADE.toInt())
            });
            decimal saldo = semEstoque ? 0 : anterior.execScalarDecimalJoin();
            (db.select, db.join, db.where, db.param, db.orderby) = (db.tbl.selectWithMovimentoToHistorico(), join, where, param, SqlOrderBy.descending(() => db.tbl.MovimentoDR.Data));
            var lista = db.listByProduto();
            var grades = lista.Select(i => i.Movimento_Produto.ProdutoGrade__Ide).Where(i => i.isNotEmpty() && obj.SelectedGrade.Ide.isEmpty()).Distinct().ToList();
            var produtos = (grades.Any() ? ProdutoGradeBLL.listByIde(grades) : new List<ProdutoGrade>()).ToDictionary(g => g.Ide, g => { var p = Util.CustomClasses.Converter.deepClone(obj); p.SelectedGrade = g; return p; });
            decimal qtdePai(Movimento_Produto parte)
            {
                var pai = get(parte.Relacionado__Ide);
                return parte.isIndustria() && ProdutoComposicaoBLL.getHeaderComposicao(pai.Produto__Ide).TipoBaixaComposicao.Equals(ProdutoComposicao.TIPO_BAIXA.NAO_MULTIPLICA_QUANTIDADE.toInt()) ? 1 : pai.Qtde;
            }
            foreach (var item in lista.AsEnumerable().Reverse())
            {
                item.Saldo_Anterior = saldo;
                var mp = item.Movimento_Produto;
                mp.Produto = produtos.TryGetValue(mp.ProdutoGrade__Ide, out var produto) ? produto : obj;
                if (mp.Efetivado_Estoque && !semEstoque)
                    saldo += mp.isEntrada() ? mp.Qtde : mp.isSaida() ? -mp.Qtde : mp.isCombinadoOuKit() || mp.Tipo.Equals(Movimento_Produto.TIPO.INDUSTRIA.toStringDescription()) || mp.Tipo.Equals(Movimento_Produto.TIPO.ADICIONAL.toStringDescription()) && !mp.isAdicionalTipoSem()
                        ? mp.Qtde * qtdePai(mp) * (item.Movimento.isEntrada() ? 1 : -1) : 0;
                item.Saldo_Final = saldo;
            }
            return lista;
        }

        /// <summary>
        /// The XML import's comparison with the product's last three posted purchases: each line
        /// linked to a product gets their unit and final unit values (zero when there are fewer).
        /// </summary>
        public static void updateUltimaCompra(IEnumerable<Movimento_Produto> itens)
        {
            foreach (var item in itens.Where(i => i.Produto != null && i.Produto.Ide.isNotEmpty()))
            {
                var compras = listUltimasComprasEntradas(item.Produto.Ide, 0, 3);
                var ultima = compras.ElementAtOrDefault(0) ?? new Movimento_Produto();
                var penultima = compras.ElementAtOrDefault(1) ?? new Movimento_Produto();
                var antepenultima = compras.ElementAtOrDefault(2) ?? new Movimento_Produto();
                item.UltimoValorUnit = ultima.Valor_Unit;
                item.UltimoPrecoFinal = ultima.Valor_Final_Unitario;
                item.PenultimoValorUnit = penultima.Valor_Unit;
                item.PenultimoPrecoFinal = penultima.Valor_Final_Unitario;
                item.AntepenultimoValorUnit = antepenultima.Valor_Unit;
                item.AntepenultimoPrecoFinal = antepenultima.Valor_Final_Unitario;
            }
        }
    }
}
