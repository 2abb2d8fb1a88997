using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.ProdutoPromocao;

namespace BLL
{
    /// <summary>
    /// The promotions of a product (or of the products of a promotional campaign) and the
    /// promotional price of each sale item.
    /// - Atacarejo "a partir de" Qtde: from Qtde units on, every unit has the promotional price.
    /// - Atacarejo "a cada" Qtde: each full block of Qtde units has the promotional price.
    /// - Por tempo: every unit has the promotional price while the promotion runs.
    /// - Por tempo e quantidade: from Qtde units on, while it runs.
    /// - Leve Qtde e pague QtdeAPagar: in each full block of Qtde units, only QtdeAPagar are paid.
    /// The promotional price is the table price less Perc percent and less Valor; QtdeMaxima, when
    /// set, limits how many units of an item take it. Of the promotions that apply to an item, the
    /// one that gives the largest discount is kept in the item's Valor_Promocao.
    /// </summary>
    public class ProdutoPromocaoBLL
    {
        #region Regras

        /// <summary>
        /// The promotional unit price of a table price: less perc percent and less valor, rounded to
        /// casasDecimais. For leve-e-pague it is the unit price when qtde units are taken and
        /// qtdeAPagar paid (preço × qtdeAPagar / qtde).
        /// </summary>
        public static decimal calculaValorPromocao(TIPO tipo, decimal preco, decimal perc, decimal valor, int casasDecimais, decimal qtde, decimal qtdeAPagar)
        {
            if (tipo.Equals(TIPO.LEVE_PAGUE))
                return qtde.isGreaterThanZero() ? (preco * qtdeAPagar / qtde).getRound(casasDecimais) : preco;

            return (preco - (preco * perc / 100M) - valor).getRound(casasDecimais);
        }

        /// <summary>
        /// Whether the promotion runs at that moment: inside its dates (no dates: always), its hours
        /// (both at the default time: all day) and on its week days (none marked: every day).
        /// </summary>
        public static bool isVigente(ProdutoPromocao promocao, DateTime momento)
        {
            if (promocao.Status.isApagado()) return false;

            bool semData = promocao.DataIn.isDefaultDate() && promocao.DataFn.isDefaultDate();
            if (!semData && (momento.Date < promocao.DataIn.Date || momento.Date > promocao.DataFn.Date)) return false;

            bool semHora = promocao.HoraIn.TimeOfDay.Equals(Tool.getDefaultDateTime().TimeOfDay) && promocao.HoraFn.TimeOfDay.Equals(Tool.getDefaultDateTime().TimeOfDay);
            if (!semHora && (momento.TimeOfDay < promocao.HoraIn.TimeOfDay || momento.TimeOfDay > promocao.HoraFn.TimeOfDay)) return false;

            return promocao.DiaSemana.isZero() || (promocao.DiaSemana & (1 << (int)momento.DayOfWeek)) != 0;
        }

        /// <summary>
        /// The discount (in money) the promotion gives to qtde units of unit price preco.
        /// </summary>
        public static decimal calcDescontoPromocao(ProdutoPromocao promocao, decimal preco, decimal qtde, int casasDecimais = 2)
        {
            TIPO tipo = (TIPO)promocao.Tipo;
            decimal unidades;

            if (tipo.Equals(TIPO.ATACAREJO_A_PARTIR) || tipo.Equals(TIPO.ATACAREJO_A_PARTIR_POR_TEMPO) || tipo.Equals(TIPO.PROMOCAO_QTDE))
                unidades = qtde >= promocao.Qtde ? qtde : 0;
            else if (tipo.Equals(TIPO.ATACAREJO_A_CADA) || tipo.Equals(TIPO.ATACAREJO_A_CADA_POR_TEMPO) || tipo.Equals(TIPO.LEVE_PAGUE))
                unidades = promocao.Qtde.isGreaterThanZero() ? Math.Floor(qtde / promocao.Qtde) * promocao.Qtde : 0;
            else if (tipo.Equals(TIPO.PROMOCAO_TEMPO))
                unidades = qtde;
            else
                return 0;

            if (promocao.QtdeMaxima.isGreaterThanZero() && unidades > promocao.QtdeMaxima)
                unidades = promocao.QtdeMaxima;

            decimal precoPromocao = calculaValorPromocao(tipo, preco, promocao.Perc, promocao.Valor, casasDecimais, promocao.Qtde, promocao.QtdeAPagar);
            decimal desconto = ((preco - precoPromocao) * unidades).getRound(2);
            return desconto.isGreaterThanZero() ? desconto : 0;
        }

        /// <summary>
        /// Sets the item's promotion (ProdutoPromocao and Valor_Promocao) on its own price (its unit price
        /// less what its charged add-ons add to it) from the promotions of its product for its price
        /// table that run now (read when the sale has not loaded them); an item with none gets no promotion.
        /// The item's final value and the movement's totals are remade with it.
        /// </summary>
        public static void calcPromocaoItem(Movimento_Produto movimentoProduto, Movimento movimento)
        {
            if (movimentoProduto.Produto.hasPromocao && movimentoProduto.Produto.Promocao.isEmpty())
                movimentoProduto.Produto.Promocao = listByProduto(movimentoProduto.Produto__Ide);
            var promocoes = (movimentoProduto.Produto.Promocao ?? new List<ProdutoPromocao>())
                .Where(i => i.Tabela__Ide.isEmpty() || i.Tabela__Ide.Equals(movimentoProduto.Tabela_Preco.Ide))
                .Where(i => isVigente(i, DateTime.Now))
                .ToList();

            ProdutoPromocao melhor = new ProdutoPromocao();
            decimal maiorDesconto = 0;
            foreach (var promocao in promocoes)
            {
                decimal desconto = calcDescontoPromocao(promocao, movimentoProduto.Valor_Unit - Movimento_ProdutoBLL.getValorCobrado(movimentoProduto), movimentoProduto.Qtde, movimentoProduto.Produto.Preco_Decimal);
                if (desconto > maiorDesconto)
                {
                    maiorDesconto = desconto;
                    melhor = promocao;
                }
            }

            movimentoProduto.ProdutoPromocao = melhor;
            movimentoProduto.Valor_Promocao = maiorDesconto;
            MovimentoBLL.calcImpostoItens(movimento, new List<Movimento_Produto> { movimentoProduto });
        }

        /// <summary>
        /// The promotions of every sale item of the movement, then its totals.
        /// </summary>
        public static void calcPromocaoMovimento(Movimento movimento)
        {
            foreach (var item in movimento.ProdutosOnlyEntradaSaida)
                calcPromocaoItem(item, movimento);

            movimento.calcTotais();
        }

        /// <summary>
        /// Spreads a discount given to a set of units (quantidadeOriginal units, from the first
        /// item on) over the items that hold them, in proportion to the units taken from each; the
        /// last of them gets what rounding leaves. With acumular the share is added to the item's
        /// discount (which revertDescontosCresceVendas clears), else it replaces it.
        /// </summary>
        public static void diluiDesconto(Movimento movimento, List<Movimento_Produto> produtos, decimal valorDesconto, decimal quantidadeOriginal, bool acumular)
        {
            if (quantidadeOriginal.isZero() || !produtos.Any()) return;

            decimal restante = quantidadeOriginal;
            decimal distribuido = 0;
            var partes = new List<KeyValuePair<Movimento_Produto, decimal>>();
            foreach (var item in produtos)
            {
                if (restante.isZero()) break;
                decimal unidades = Math.Min(item.Qtde, restante);
                restante -= unidades;
                partes.Add(new KeyValuePair<Movimento_Produto, decimal>(item, unidades));
            }

            for (int i = 0; i < partes.Count; i++)
            {
                decimal parte = i == partes.Count - 1
                    ? valorDesconto - distribuido
                    : (valorDesconto * partes[i].Value / quantidadeOriginal).getRound(2);
                distribuido += parte;

                partes[i].Key.Desc_Valor = acumular ? partes[i].Key.Desc_Valor + parte : parte;
            }
        }

        public static void isValid(ProdutoPromocao obj)
        {
            TIPO tipo = (TIPO)obj.Tipo;

            if (tipo.Equals(TIPO.NONE))
                throw new ExceptionFP("Tipo de promoção é obrigatório.");

            if (obj.Tabela__Ide.isEmpty())
                throw new ExceptionFP("Tabela de preço é obrigatória.");

            if (!obj.DataIn.isDefaultDate() && !obj.DataFn.isDefaultDate() && obj.DataIn.Date > obj.DataFn.Date)
                throw new ExceptionFP("Data inicial deve ser menor ou igual à data final.");

            if (!tipo.Equals(TIPO.PROMOCAO_TEMPO) && obj.Qtde.isLessThanEqualToZero())
                throw new ExceptionFP("Quantidade é obrigatória.");

            if (tipo.Equals(TIPO.LEVE_PAGUE))
            {
                if (obj.QtdeAPagar.isLessThanEqualToZero() || obj.QtdeAPagar >= obj.Qtde)
                    throw new ExceptionFP("Quantidade a pagar deve ser maior que zero e menor que a quantidade levada.");
            }
            else if (obj.Perc.isLessThanEqualToZero() && obj.Valor.isLessThanEqualToZero())
                throw new ExceptionFP("Informe o desconto em percentual ou em valor.");

            if (obj.Perc > 100)
                throw new ExceptionFP("Percentual de desconto não pode ser maior que 100.");
        }

        /// <summary>
        /// A new promotion must be of the product's (or campaign's) promotion type and must not
        /// repeat the table and quantity of another active promotion of the same product.
        /// </summary>
        public static void isValidPromocao(ProdutoPromocao promocao, List<ProdutoPromocao> promocoesAtivas, int tipoPromocao, Produto produto)
        {
            isValid(promocao);

            if (tipoPromocao.isNotZero() && !promocao.Tipo.Equals(tipoPromocao))
                throw new ExceptionFP("Todas as promoções do produto devem ser do mesmo tipo.");

            if (promocoesAtivas.Any(i => i.Ide.isNotEquals(promocao.Ide) && i.Tabela__Ide.Equals(promocao.Tabela__Ide) && i.Qtde.Equals(promocao.Qtde)
                                         && i.DiaSemana.Equals(promocao.DiaSemana) && i.HoraIn.Equals(promocao.HoraIn) && i.HoraFn.Equals(promocao.HoraFn)))
                throw new ExceptionFP("Já existe uma promoção para esta tabela de preço e quantidade.");
        }
        #endregion

        #region Produto

        /// <summary>
        /// Adds the promotion to the product (saved with it); the product takes its type.
        /// </summary>
        public static void addItemPromocao(Produto produto, ProdutoPromocao promocao)
        {
            promocao.Ide = promocao.Ide.genGuidIfEmpty();
            promocao.Produto__Ide = produto.Ide;
            promocao.Produto__Codigo = produto.Codigo;
            isValidPromocao(promocao, produto.Promocao_OnlyActive, produto.Promocao_OnlyActive.Any() ? produto.Tipo_Promocao : 0, produto);

            produto.Tipo_Promocao = promocao.Tipo;
            produto.Promocao.Add(promocao);
        }

        /// <summary>
        /// Marks the product's promotion deleted (removed from storage when the product is saved);
        /// with no promotion left the product has no promotion type.
        /// </summary>
        public static void removeItemPromocao(Produto produto, Guid ide)
        {
            var promocao = produto.Promocao.FirstOrDefault(i => i.Ide.Equals(ide));
            if (promocao == null)
                throw new ExceptionFP("Promoção não encontrada.");

            promocao.Status = Registro.Status.Apagado.toInt();

            if (!produto.Promocao_OnlyActive.Any())
                produto.Tipo_Promocao = TIPO.NONE.toInt();
        }

        public static bool valNotExists(ProdutoPromocao obj)
        {
            var db = new ProdutoPromocaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(ProdutoPromocao obj)
        {
            var db = new ProdutoPromocaoDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();

            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Stores the product's promotions as they are in its list (the deleted ones marked so).
        /// </summary>
        public static void saveByProduto(Produto produto)
        {
            foreach (var promocao in produto.Promocao)
            {
                promocao.Produto__Ide = produto.Ide;
                promocao.Produto__Codigo = produto.Codigo;
                save(promocao);
            }
        }

        /// <summary>
        /// Gives each product the promotions of obj (new copies) and its promotion type, replacing
        /// the promotions they had.
        /// </summary>
        public static void clonarPromocaoTransaction(List<Produto> produtos, Produto obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                foreach (var produto in produtos.Where(i => i.Ide.isNotEquals(obj.Ide)))
                {
                    delByProdutoIde(produto.Ide);
                    foreach (var promocao in obj.Promocao_OnlyActive)
                    {
                        var copia = createPromocaoFromCampanhaPromocional(promocao, produto.Ide, promocao.CampanhaPromocional__Ide);
                        copia.Produto__Codigo = produto.Codigo;
                        save(copia);
                    }
                }
                ProdutoBLL.saveOnlyTipoPromocao(produtos.Where(i => i.Ide.isNotEquals(obj.Ide)).Select(i => i.Ide).ToList(), obj.Tipo_Promocao);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Clones the product's promotions to its related products.
        /// </summary>
        public static void clonarPromocaoRelacionadoTransaction(Produto obj) => clonarPromocaoTransaction(obj.Relacionados ?? new List<Produto>(), obj);

        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new ProdutoPromocaoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }

        /// <summary>
        /// Marks every promotion of the product deleted.
        /// </summary>
        public static void delByProdutoIde(Guid produtoIde)
        {
            var db = new ProdutoPromocaoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) + ", " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
            };
            db.updateField();
        }
        #endregion

        #region Listas

        public static List<ProdutoPromocao> listByProduto(Guid produtoIde)
        {
            var db = new ProdutoPromocaoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TabelaPrecoDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.Tabela__Ide, () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Qtde);
            return db.listJoinOrderBy();
        }

        /// <summary>
        /// The promotions (with the price table's name) of the products, for labels.
        /// </summary>
        public static List<ProdutoPromocao> listJoinTabelaByListProdutoIde(List<Guid> produtosIde)
        {
            if (!produtosIde.Any()) return new List<ProdutoPromocao>();

            var db = new ProdutoPromocaoDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.TabelaPrecoDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.Tabela__Ide, () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Produto__Ide, produtosIde) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.listJoin();
        }

        /// <summary>
        /// The product's promotions as the PDV's price lookup shows them (with the table name).
        /// </summary>
        public static List<ProdutoPromocao> listForConsultaPdv(Guid produtoIde)
        {
            var db = new ProdutoPromocaoDAL();
            db.select = db.tbl.allFields() + ", " + SqlField.get(() => db.tbl.TabelaPrecoDR.Nome);
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.Tabela__Ide, () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Qtde);
            return db.listJoinOrderBy<ProdutoPromocao>(db.tbl.buildIndexForConsultaPdv, db.tbl.fillJoinForConsultaPdv);
        }

        /// <summary>
        /// Of the products, those that already have an active promotion outside the campaign.
        /// </summary>
        public static List<Guid> listByProdutosIdes(List<Guid> produtosIde, Guid campanhaPromocionalIde)
        {
            if (!produtosIde.Any()) return new List<Guid>();

            var db = new ProdutoPromocaoDAL();
            db.field = SqlField.get(() => db.tbl.Produto__Ide);
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Produto__Ide, produtosIde) + ") AND (" + SqlFilter.notEqual(() => db.tbl.CampanhaPromocional__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CampanhaPromocional__Ide), SqlDbType.UniqueIdentifier, campanhaPromocionalIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.listFieldDistinct();
        }

        /// <summary>
        /// The campaign's promotions, one per promotion of the campaign (not one per product).
        /// </summary>
        public static List<ProdutoPromocao> listByCampanhaPromocional(Guid campanhaPromocionalIde)
        {
            var db = new ProdutoPromocaoDAL();
            db.select = $@"{SqlField.get(() => db.tbl.Tabela__Ide)}, {SqlField.get(() => db.tbl.Tipo)}, {SqlField.get(() => db.tbl.DataIn)}, {SqlField.get(() => db.tbl.DataFn)},
                           {SqlField.get(() => db.tbl.HoraIn)}, {SqlField.get(() => db.tbl.HoraFn)}, {SqlField.get(() => db.tbl.DiaSemana)}, {SqlField.get(() => db.tbl.Qtde)},
                           {SqlField.get(() => db.tbl.Perc)}, {SqlField.get(() => db.tbl.Valor)}, {SqlField.get(() => db.tbl.QtdeMaxima)}, {SqlField.get(() => db.tbl.QtdeAPagar)},
                           {SqlField.get(() => db.tbl.CampanhaPromocional__Ide)}, {SqlField.get(() => db.tbl.Status)}, {SqlField.get(() => db.tbl.TabelaPrecoDR.Nome)},
                           {SqlField.get(() => db.tbl.IdentificadorDaPromocaoParaCampanhaPromocional)}, {SqlField.get(() => db.tbl.EncerradoCampanhaPromocional)}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.Tabela__Ide, () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal(() => db.tbl.CampanhaPromocional__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CampanhaPromocional__Ide), SqlDbType.UniqueIdentifier, campanhaPromocionalIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.listJoinDistinct<ProdutoPromocao>(db.tbl.buildIndexForHeaderCampanhaPromocional, db.tbl.fillForHeaderCampanhaPromocional);
        }

        /// <summary>
        /// The campaign's products, with the status of their promotion in it.
        /// </summary>
        public static List<ProdutoCampanhaPromocionalViewModel> listProdutoByCampanhaPromocional(Guid campanhaPromocionalIde)
        {
            var db = new ProdutoDAL();
            db.select = $@"{db.tbl.allFields()}, {SqlField.get(() => db.tbl.ProdutoPromocaoDR.Status)}, {SqlField.get(() => db.tbl.ProdutoPromocaoDR.EncerradoCampanhaPromocional)}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoPromocaoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPromocaoDR.Produto__Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.equal(() => db.tbl.ProdutoPromocaoDR.CampanhaPromocional__Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPromocaoDR.CampanhaPromocional__Ide), SqlDbType.UniqueIdentifier, campanhaPromocionalIde),
            };
            return db.listJoinDistinct<ProdutoCampanhaPromocionalViewModel>(db.tbl.buildIndexFromCampanhaPromocional, db.tbl.fillFromCampanhaPromocional);
        }

        public static List<ProdutoPromocao> listProdutoPromocaoByIdes(IEnumerable<Guid> ides)
        {
            if (!ides.Any()) return new List<ProdutoPromocao>();

            var db = new ProdutoPromocaoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.list();
        }

        /// <summary>
        /// The promotion types a campaign can have (the ones that run by time).
        /// </summary>
        public static ItemCombobox[] getPromocoesPorTempoItemCombobox()
            => new[] { TIPO.PROMOCAO_TEMPO, TIPO.PROMOCAO_QTDE, TIPO.ATACAREJO_A_PARTIR_POR_TEMPO, TIPO.ATACAREJO_A_CADA_POR_TEMPO, TIPO.LEVE_PAGUE }
                .Select(i => new ItemCombobox { Text = i.toStringDescription(), Value = i.toInt().ToString() })
                .ToArray();
        #endregion
    }
}
