using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
using Entity;
using Entity.Configs;
using Entity.Enumerators.EstoqueEnumerators.ContagemEstoqueEnumerators;
using Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        #region Contagem em lote

        /// <summary>
        /// The count's batch add: every product in stock in the branches (filiais; the logged-in
        /// one when none) that passes the filters (class, subclass, group, family, brand, market
        /// classification; stock changed in the period; only negative stock with somenteNegativos;
        /// inactive and sale-blocked products only when incluirItens names them) goes on the count
        /// with quantity zero (zerarProdutos) or its stock. Lines the count holds stay (one transaction).
        /// </summary>
        public static void adicionarItensContagemLote(Movimento movimento, Classe classe, Subclasse subclasse, Grupo grupo, Familia familia, Marca marca,
            Classificacao_Mercadologica classificacao, bool zerarProdutos, DateRangeVr dateRange, List<int> incluirItens, List<int> filiais, bool somenteNegativos)
        {
            if (filiais == null || !filiais.Any()) filiais = new List<int> { Login.get.Filial.Codigo };
            var db = new Estoque_AtualDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.ProdutoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.inForInt(() => db.tbl.Filial, filiais) + " AND " + SqlFilter.notEqual(() => db.tbl.Status) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status) + " AND " + SqlFilter.between(() => db.tbl.Data_Alteracao);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, dateRange.EndDate)
            };
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.ProdutoDR.Nome) ?? "";
            bool filtro(Guid ide, Guid valor) => ide.isEmpty() || ide.Equals(valor);
            var estoques = db.listJoinOrderBy().Where(i => filtro(classe.Ide, i.objProduto.Classe__Ide) && filtro(subclasse.Ide, i.objProduto.Subclasse__Ide)
                && filtro(grupo.Ide, i.objProduto.Grupo__Ide) && filtro(familia.Ide, i.objProduto.Familia__Ide) && filtro(marca.Ide, i.objProduto.Marca)
                && filtro(classificacao.Ide, i.objProduto.Classificacao_Mercadologica__Ide) && (!somenteNegativos || i.Qtde.isLessThanZero())
                && (!i.objProduto.Inativo || incluirItens.Contains(TipoIncluirItens.Inativos.toInt()))
                && (!i.objProduto.BloqueadoParaVenda || incluirItens.Contains(TipoIncluirItens.BloqueadoParaVenda.toInt())))
                .GroupBy(i => new { i.Produto__Ide, i.ProdutoGrade__Ide }).Select(g => new { g.First().objProduto, Qtde = g.Sum(i => i.Qtde) }).ToList();
            try
            {
                DbHelper.instance.BeginTransaction();
                carregarLinhasContagem(movimento);
                foreach (var estoque in estoques)
                {
                    if (movimento.Produtos.Any(i => i.Produto.Ide.Equals(estoque.objProduto.Ide) && i.ProdutoGrade__Ide.Equals(estoque.objProduto.SelectedGrade.Ide) && i.Status != Registro.Status.Apagado.toInt()))
                        continue;
                    addInventoryItem(movimento, estoque.objProduto, zerarProdutos ? decimal.Zero : estoque.Qtde, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        #endregion

        #region Importação de XML de entrada

        /// <summary>
        /// Reads the purchase NF-e into the entry: number, series, model, issue date and key, the
        /// issuer as supplier (the registered one with its CNPJ/CPF, else the XML's data with an
        /// empty Ide for the screen to register), its lines (XMLToMov_Prod) and its bills.
        /// </summary>
        public static void XMLToMovEntrada(ref Movimento movimento, string xml, string strField, bool ignorarDescontoCusto, bool adicionarDifalAntecipacaoIcmsCusto, bool naoIntegraIpiBcDifal)
        {
            var doc = new XmlDocument() { PreserveWhitespace = false };
            doc.LoadXml(xml);
            var ide = (XmlElement)doc.GetElementsByTagName("ide")[0] ?? throw new Util.Exceptions.ExceptionFP("O arquivo não é o XML de uma NF-e.");
            movimento.Nota_Entrada = ide.GetElementsByTagName("nNF").toInt();
            movimento.Nota_Entrada_Serie = ide.GetElementsByTagName("serie").toInt();
            movimento.Nota_Entrada_Modelo = ide.GetElementsByTagName("mod").toInt();
            movimento.Nota_Entrada_Emissao = (ide.GetElementsByTagName("dhEmi").isNotEmpty() ? ide.GetElementsByTagName("dhEmi") : ide.GetElementsByTagName("dEmi")).toDateTime();
            var infNFe = (XmlElement)doc.GetElementsByTagName("infNFe")[0];
            movimento.Nota_Entrada_Chave_Acesso = doc.GetElementsByTagName("chNFe").isNotEmpty() ? doc.GetElementsByTagName("chNFe").toString() : infNFe.GetAttribute("Id").Replace("NFe", "");

            var emit = doc.GetElementsByTagName("emit");
            var fornecedor = Cli_ForBLL.XMLToCLi_For(emit, ((XmlElement)emit[0]).GetElementsByTagName("CPF").isNotEmpty());
            var cadastrado = Cli_ForBLL.getByCpfOrCnpj(fornecedor.CNPJ);
            movimento.Cli_For = cadastrado.Ide.isNotEmpty() ? cadastrado : fornecedor;

            movimento.Produtos = Movimento_ProdutoBLL.XMLToMov_Prod(doc, strField, movimento, Movimento_Produto.TIPO.ENTRADA_DESEMISSAO_CUPOM, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto, naoIntegraIpiBcDifal);
            movimento.Financeiro = Movimento_FinanceiroBLL.XMLToMov_Financeiro(doc, movimento);
        }

        /// <summary>
        /// Confirms the XML import on the entry before the screen saves it: each line takes the
        /// movement's CFOP and CSTs chosen for the note's codes (listCfop's CfopMov, listCst's
        /// CstMov; CFOP_Original keeps the note's), the cost table when it has none, and its
        /// product is linked to the supplier under the note's code.
        /// </summary>
        public static void confirmImportXmlEntrada(Movimento movimento, List<Cst> listCst, List<Cfop> listCfop, TabelaPreco tabela, Entrada_Config config)
        {
            string cstMov(string codigo, Func<Cst, bool> tipo) =>
                codigo.isEmpty() ? codigo : listCst.FirstOrDefault(i => tipo(i) && i.Codigo.Equals(codigo) && i.CstMov.isNotEmpty())?.CstMov ?? codigo;

            foreach (var mp in movimento.ProdutosOnlyEntradaSaida)
            {
                mp.CFOP = listCfop.FirstOrDefault(i => i.Codigo.Equals(mp.CFOP) && i.CfopMov.isNotZero())?.CfopMov ?? mp.CFOP;
                mp.ICMS_CST = cstMov(mp.ICMS_CST, i => i.isIcms());
                mp.CSOSN = cstMov(mp.CSOSN, i => i.isCsosn());
                mp.PIS_CST = cstMov(mp.PIS_CST, i => i.isPis());
                mp.COFINS_CST = cstMov(mp.COFINS_CST, i => i.isCofins());
                mp.IPI_CST = cstMov(mp.IPI_CST, i => i.isIpi());
                if (mp.Tabela_Preco == null || mp.Tabela_Preco.Ide.isEmpty()) mp.Tabela_Preco = tabela;
                Produto_FornecedoresBLL.setFornecedorByEntrada(mp, movimento.Cli_For);
            }
        }

        /// <summary>
        /// A customer or supplier return refers to the imported note: its key becomes the
        /// movement's referenced document (once).
        /// </summary>
        public static void fillChaveReferenciadaOnDevolucaoClienteFornecedor(Movimento movimento)
        {
            if ((movimento.isDevolucaoCliente() || movimento.isDevolucaoFornecedor()) && movimento.Nota_Entrada_Chave_Acesso.isNotEmpty())
                addDocumentoReferenciado(movimento, MovimentoDocumentoReferenciadoBLL.createDocumentoReferenciado(movimento.Nota_Entrada_Chave_Acesso));
        }

        #endregion

        #region Fator do fornecedor

        /// <summary>The supplier's factor as its kind keeps it: a value in cents (fixed unit cost), a rate to four places, none without a kind.</summary>
        public static decimal setValorFator(int tipoFator, decimal valorFator) =>
            tipoFator.Equals(TipoFornecedorFatorEntrada.None.toInt()) ? 0 : Math.Round(valorFator, tipoFator.Equals(TipoFornecedorFatorEntrada.VALOR_FIXO.toInt()) ? 2 : 4);

        /// <summary>The note's figure the factor acts on: its unit cost, its final total or its quantity.</summary>
        public static decimal setValorAtualNotaTipoFator(decimal qtde, decimal valorTotal, decimal totalFinal, int tipoFator)
        {
            switch ((TipoFornecedorFatorEntrada)tipoFator)
            {
                case TipoFornecedorFatorEntrada.CustoUnitario: return qtde.isZero() ? 0 : Math.Round(valorTotal / qtde, 4);
                case TipoFornecedorFatorEntrada.CustoFinal: return totalFinal;
                case TipoFornecedorFatorEntrada.Quantidade: return qtde;
                default: return 0;
            }
        }

        /// <summary>
        /// That figure after the factor: the unit cost plus the fixed value, or the final total or
        /// quantity grown by the rate.
        /// </summary>
        public static decimal setCustoFinalNotaFatorEntradaFornecedor(int tipoFator, decimal qtde, decimal valorFator, decimal valorTotal, decimal totalFinal)
        {
            decimal atual = setValorAtualNotaTipoFator(qtde, valorTotal, totalFinal, tipoFator);
            return tipoFator.Equals(TipoFornecedorFatorEntrada.VALOR_FIXO.toInt()) ? atual + valorFator : Math.Round(atual * (1 + valorFator), 4);
        }

        /// <summary>The factor that turns the note's figure into the final one typed (the reverse of setCustoFinalNotaFatorEntradaFornecedor).</summary>
        public static decimal setValorFatorFornecedorByValorFinalXml(int tipoFator, decimal valorAtual, decimal valorFinal)
        {
            if (tipoFator.Equals(TipoFornecedorFatorEntrada.VALOR_FIXO.toInt())) return valorFinal - valorAtual;
            return valorAtual.isZero() ? 0 : setValorFator(tipoFator, valorFinal / valorAtual - 1);
        }

        /// <summary>
        /// Applies the supplier's factor to the XML lines and keeps it on the supplier for the next
        /// notes: the fixed value is added to each unit cost, the rate grows each line's values
        /// (final cost) or its quantity (the values stay, so the unit cost falls).
        /// </summary>
        public static void aplicarFatorFornecedorXmlEntrada(int tipoFator, decimal valorFator, decimal valorFinal, Movimento movimento)
        {
            valorFator = setValorFator(tipoFator, valorFator);
            foreach (var mp in movimento.ProdutosOnlyEntradaSaida)
            {
                if (tipoFator.Equals(TipoFornecedorFatorEntrada.Quantidade.toInt()))
                {
                    mp.Qtde = Math.Round(mp.Qtde * (1 + valorFator), 4);
                    mp.Valor_Unit = mp.Qtde.isZero() ? 0 : Math.Round(mp.Valor_Total / mp.Qtde, 4);
                    continue;
                }
                decimal total = tipoFator.Equals(TipoFornecedorFatorEntrada.VALOR_FIXO.toInt()) ? (mp.Valor_Unit + valorFator) * mp.Qtde : mp.Valor_Total * (1 + valorFator);
                mp.Valor_Final += Math.Round(total, 2) - mp.Valor_Total;
                mp.Valor_Total = Math.Round(total, 2);
                mp.Valor_Unit = mp.Qtde.isZero() ? 0 : Math.Round(total / mp.Qtde, 4);
            }
            movimento.Cli_For.TipoFator = tipoFator;
            movimento.Cli_For.ValorFator = valorFator;
            Cli_ForBLL.updateValoresFatorEntradaFornecedor(tipoFator, valorFator, movimento.Cli_For.Ide);
        }

        #endregion
    }
}
