/*
 * Pushes locally changed products to the remote catalogue through ProdutoProvider and writes the
 * remote IdMercos back to the local database. upProduto is the entry point. It calls
 * syncProdutoMercos, which loads candidates with listProdutoForMercos and passes each one to
 * saveProdutoMercos. That method chooses insert or update by whether IdMercos is zero, and retries
 * when the service reports itself unreachable. The run reads and writes static state shared on
 * MercosBLL (step, logHistory, errorHistory, worker, DateRangeToSync), so DateRangeToSync and
 * worker must be set before upProduto is called. The first product that fails stops the loop, and
 * the error is only appended to the log strings.
 */
using ApiMercos;
using DAL;
using DALCore.Databases;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Exceptions;
using System.Data;
using System.Data.SqlClient;
using ApiMercos.Providers;
using ApiMercos.Requests;
using ApiMercos.Responses;
using Util.Extensions;
using System.Threading;
using DALCore.Databases.SqlRecords;

namespace BLL.Mercos
{
	public class ProdutoMercosBLL
	{
		/// <summary>
		/// Runs the product sync as one step of the shared MercosBLL run. MercosBLL.step is
		/// advanced only on success, so a failed run logs its error under the previous step number.
		/// Exceptions end here: they are appended to both logHistory and errorHistory and not
		/// rethrown.
		/// </summary>
		public static void upProduto(BackgroundWorker workerMercos)
		{
			try
			{
				syncProdutoMercos();
				MercosBLL.step++;
				MercosBLL.logHistory += MercosBLL.step + ">------ Tabela PRODUTO sincronizada com sucesso!" + Environment.NewLine;
			}
			catch (Exception ex)
			{
				MercosBLL.logHistory += MercosBLL.step + $">------ Erro: Falha em um produto - {ex.getExceptionMessage()} {Environment.NewLine}";
				MercosBLL.errorHistory = MercosBLL.errorHistory + "Erro: Falha em um produto - " + ex.getExceptionMessage() + " " + Environment.NewLine;
			}
			finally
			{
				// Runs on success and failure alike: it reports progress of 10 through the shared
				// worker and calls changeToLocal on the connection whatever happened above.
				MercosBLL.worker.ReportProgress(10);
				Entity.Connection.Instance.changeToLocal();
			}
		}

		/// <summary>
		/// Builds one grouped query: each product row with its sale unit and class joined in, plus
		/// the SUM of Estoque_Atual.Qtde over the joined stock rows. Because of that SUM, every
		/// non-aggregated column in the select is repeated in groupby, and a column added to one
		/// must be added to the other.
		/// </summary>
		public static List<Produto> listProdutoForMercos()
		{
			var db = new ProdutoDAL();
			// Created before anything below reaches db.tbl.Estoque_AtualDR, because the select,
			// join, where and parameter expressions all point through it.
			db.tbl.Estoque_AtualDR = new DALCore.DataRecords.Estoque_AtualCoreDR();
			db.select = $@"{SqlField.get((() => db.tbl.Ide))},
                           {SqlField.get((() => db.tbl.Codigo))},
                           {SqlField.get((() => db.tbl.Codigo_EAN))},
                           {SqlField.get((() => db.tbl.Codigo_Fabricante1))},
                           {SqlField.get((() => db.tbl.Codigo_Fabricante2))},
                           {SqlField.get((() => db.tbl.NCM))},
                           {SqlField.get((() => db.tbl.ClasseImposto__Ide))},
                           {SqlField.get((() => db.tbl.Nome))},
                           {SqlField.get((() => db.tbl.Tipo))},
                           {SqlField.get((() => db.tbl.IdMercos))},
                           {SqlField.get((() => db.tbl.Comissao_Perc))},
                           {SqlField.get((() => db.tbl.Peso_Bruto))},
                           {SqlField.get((() => db.tbl.Inativo))},
                           {SqlField.get((() => db.tbl.Status))},
                           {SqlField.get((() => db.tbl.Obs))},                           
                           {SqlField.get((() => db.tbl.SincronizaWeb))},                           
                           {SqlField.get((() => db.tbl.Fracionado))},
                           {SqlField.get((() => db.tbl.UnidadeVendaDR.Ide))},
                           {SqlField.get((() => db.tbl.UnidadeVendaDR.Codigo))},
                           {SqlField.get((() => db.tbl.ClasseDR.Codigo))},
                           {SqlField.get((() => db.tbl.ClasseDR.IdMercos))},
                           {SqlFunction.getSum((() => db.tbl.Estoque_AtualDR.Qtde), (() => db.tbl.Estoque_AtualDR.Qtde))}
                           ";
			db.join = $@"{SqlJoin.join((() => db.tbl.Unidade_Venda__Ide), (() => db.tbl.UnidadeVendaDR.Ide), SqlJoin.TIPO_JOIN.LEFT, db.tbl.UnidadeVendaDR.TABLE_ALIAS, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join((() => db.tbl.Classe__Ide), (() => db.tbl.ClasseDR.Ide), SqlJoin.TIPO_JOIN.LEFT, db.tbl.ClasseDR.TABLE_ALIAS)}
                         {SqlJoin.join((() => db.tbl.Estoque_AtualDR.Produto__Ide), (() => db.tbl.Ide), SqlJoin.TIPO_JOIN.LEFT, db.tbl.Estoque_AtualDR.TABLE_ALIAS)}
                         ";
			// Keeps rows for the logged-in branch whose product or stock changed within
			// DateRangeToSync and whose type is not service. They must also be flagged
			// SincronizaWeb or already have an IdMercos. That last part still picks up products
			// whose flag was turned off, so updateProdutoMercos can handle them.
			db.where = $@"{SqlFilter.equal((() => db.tbl.Estoque_AtualDR.Filial))} AND
                          ({SqlFilter.between((() => db.tbl.Ultima_Alteracao))} OR {SqlFilter.between((() => db.tbl.Estoque_AtualDR.Data_Alteracao))}) AND
                          {SqlFilter.notEqual((() => db.tbl.Tipo))} AND
                          ({SqlFilter.equal((() => db.tbl.SincronizaWeb))} OR {SqlFilter.notEqual((() => db.tbl.IdMercos))})";

			// Parameters follow the filters in order. The IN and FN names supply the two ends of
			// each between, Tipo is compared with the description text of TIPO.SERVICO, and
			// IdMercos is compared with 0.
			db.param = new List<SqlParameter>()
			{
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.Estoque_AtualDR.Filial)), SqlDbType.Int, Entity.Login.get.Filial.Codigo),
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.Ultima_Alteracao), SqlFilter.TIPO_ADDPARAM.IN), SqlDbType.DateTime, MercosBLL.DateRangeToSync.StartDate),
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.Ultima_Alteracao), SqlFilter.TIPO_ADDPARAM.FN), SqlDbType.DateTime, MercosBLL.DateRangeToSync.EndDate),
                SqlDbParameter.create(SqlFilter.get((() => db.tbl.Estoque_AtualDR.Data_Alteracao), SqlFilter.TIPO_ADDPARAM.IN), SqlDbType.DateTime, MercosBLL.DateRangeToSync.StartDate),
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.Estoque_AtualDR.Data_Alteracao), SqlFilter.TIPO_ADDPARAM.FN), SqlDbType.DateTime, MercosBLL.DateRangeToSync.EndDate),
                SqlDbParameter.create(SqlFilter.get((() => db.tbl.Tipo)), SqlDbType.VarChar, Entity.Produto.TIPO.SERVICO.toStringDescription()),
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.SincronizaWeb)), SqlDbType.Bit, true),
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.IdMercos)), SqlDbType.Int, 0)
			};

			db.groupby = $@"{SqlField.tableAndField((() => db.tbl.Ide))},
                            {SqlField.tableAndField((() => db.tbl.Codigo))},
                            {SqlField.tableAndField((() => db.tbl.Codigo_EAN))},
                            {SqlField.tableAndField((() => db.tbl.Codigo_Fabricante1))},
                            {SqlField.tableAndField((() => db.tbl.Codigo_Fabricante2))},
                            {SqlField.tableAndField((() => db.tbl.NCM))},
                            {SqlField.tableAndField((() => db.tbl.ClasseImposto__Ide))},
                            {SqlField.tableAndField((() => db.tbl.Nome))},
                            {SqlField.tableAndField((() => db.tbl.Tipo))},
                            {SqlField.tableAndField((() => db.tbl.IdMercos))},
                            {SqlField.tableAndField((() => db.tbl.Comissao_Perc))},
                            {SqlField.tableAndField((() => db.tbl.Peso_Bruto))},
                            {SqlField.tableAndField((() => db.tbl.Inativo))},
                            {SqlField.tableAndField((() => db.tbl.Status))},
                            {SqlField.tableAndField((() => db.tbl.Obs))},                            
                            {SqlField.tableAndField((() => db.tbl.SincronizaWeb))},
                            {SqlField.tableAndField((() => db.tbl.Fracionado))},
                            {SqlField.tableAndField((() => db.tbl.UnidadeVendaDR.Ide))},
                            {SqlField.tableAndField((() => db.tbl.UnidadeVendaDR.Codigo))},
                            {SqlField.tableAndField((() => db.tbl.ClasseDR.Codigo))},
                            {SqlField.tableAndField((() => db.tbl.ClasseDR.IdMercos))}
                            ";
			// Rows come back ordered by Status ascending, which sets the order in which
			// syncProdutoMercos sends them.
			db.orderby = SqlOrderBy.ascending((() => db.tbl.Status)) ?? "";
			var lo = db.listForMercos();

			return lo;
		}

		/// <summary>
		/// Loads the prices for all given products in one call, then gives each product the subset
		/// whose Produto__Ide matches its Ide. A product with no prices gets an empty list.
		/// </summary>
		private static void fillProdutoPreco(List<Produto> lo)
		{
			var listPreco = ProdutoPrecoMercosBLL.listProdutoPrecoByProdutos(lo.Select(i => i.Ide).ToList());

			foreach (var p in lo)
			{
				p.Precos = listPreco.Where(i => i.Produto__Ide.Equals(p.Ide)).ToList();
			}
		}

		public static void syncProdutoMercos()
		{
			// A null result is treated as no products. Products are sent one at a time in query
			// order, and the first exception ends the loop, so the remaining products are not sent
			// in this call.
			var lo = listProdutoForMercos() ?? new List<Produto>();

			//Salva os produtos novos e com necessidade de serem reenviados ou atualizados
			foreach (var p in lo)
			{
				saveProdutoMercos(p);
			}
		}

		/// <summary>
		/// Chooses the remote operation from IdMercos. Zero with a status other than apagado means
		/// insert. Any non-zero id means update, even when the product is apagado, which lets
		/// updateProdutoMercos handle deleted products. Zero with apagado sends nothing.
		/// </summary>
		public static void saveProdutoMercos(Produto produto, int tentativa = 1)
		{
			try
			{
				if (produto.IdMercos.isZero() && produto.Status.isNotApagado())
				{
					insertProdutoMercos(produto);
				}
				else if (produto.IdMercos.isNotZero())
				{
					updateProdutoMercos(produto);
				}
			}
			catch (Exception e)
			{
				// Only an exception whose message equals this exact text is retried. Any other
				// failure is wrapped with the product Ide and thrown at once.
				if (e.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!"))
				{
					// tentativa starts at 1 and each retry passes it incremented. Calls 1 through
					// 10 therefore each wait 60000 ms before trying again, giving up to 11
					// attempts and about ten minutes of blocked thread before the wrapped
					// exception is thrown.
					if (tentativa <= 10)
					{
						Thread.Sleep(60000);
						saveProdutoMercos(produto, ++tentativa);
					}
					else
					{
						throw new ExceptionFP($"Produto: {produto.Ide} - error: {e.getCompleteExceptionMessage()}");
					}
				}
				else
				{
					throw new ExceptionFP($"Produto: {produto.Ide} - error: {e.getCompleteExceptionMessage()}");
				}
			}
		}

		/// <summary>
		/// Reads produto.Unidade.Codigo and produto.objClasse.IdMercos, so both must be loaded on
		/// the product before it gets here.
		/// </summary>
		private static void insertProdutoMercos(Produto produto)
		{
			var o = new ProdutoProvider();

			//Envia os campos para o Mercos
			var response = o.insertProduto(new ProdutoRequest().createProdutoRequest(produto, produto.Unidade.Codigo, produto.objClasse.IdMercos));
			//Se o response tem um IdMercos, é atualizado para o sistema não inserir de novo
			if (response.IdMercos.isNotEmpty())
			{
				// The in-memory product is changed first, because updateIdMercosProduto writes
				// whatever IdMercos the object holds.
				produto.IdMercos = response.IdMercos.toInt();
				updateIdMercosProduto(produto);
			}
			else
			{
				throw new ExceptionFP("A integração não está retornando com o valor do Id Mercos, por favor entrar em contato com o suporte.");
			}
		}

		private static void updateProdutoMercos(Produto produto)
		{
			var o = new ProdutoProvider();
			//Se o produto estiver apagado ou não estiver marcado para sincronizar com web (caso remova manualmente na integração), vai dar um update para apagar no Mercos, sem excluir na base, caso mude a flag
			o.putProduto(new ProdutoRequest().createProdutoRequest(produto, produto.Unidade.Codigo, produto.objClasse.IdMercos));
			// After the PUT, a deleted or unflagged product has its IdMercos reset to 0 locally,
			// together with its price ids. With the id at 0 and the flag off, listProdutoForMercos
			// no longer selects it. If the flag is set again on a product that is not apagado,
			// saveProdutoMercos inserts it as new.
			if (produto.Status.isApagado() || !produto.SincronizaWeb)
			{
				produto.IdMercos = 0;
				updateIdMercosProduto(produto);
				ProdutoPrecoMercosBLL.clearIdMercosProdutoPreco(produto);
			}
		}

		/// <summary>
		/// Updates only the IdMercos column of the product row whose Ide matches, using the value
		/// currently on the object. When clearing, that value is 0.
		/// </summary>
		public static void updateIdMercosProduto(Produto produto)
		{
			var db = new ProdutoDAL();
			db.field = SqlFilter.equalOnlyField((() => db.tbl.IdMercos)) ?? "";
			db.where = SqlFilter.equalOnlyField((() => db.tbl.Ide)) ?? "";

			db.param = new List<SqlParameter>()
			{
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.IdMercos)), SqlDbType.VarChar, produto.IdMercos),
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.Ide)), SqlDbType.UniqueIdentifier, produto.Ide)
			};

			db.updateField();
		}

	}
}
