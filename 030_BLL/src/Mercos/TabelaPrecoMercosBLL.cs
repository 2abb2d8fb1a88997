/*
 * Pushes price tables changed within MercosBLL.DateRangeToSync to the remote service through
 * TabelaPrecoProvider, using the same flow as the product sync. upTabelaPreco calls
 * syncTabelaPrecoMercos, which lists the candidate tables and saves each one.
 * saveTabelaPrecoMercos inserts or updates by IdMercos and retries when the service reports itself
 * unreachable, and an insert writes the returned IdMercos back locally. The first error ends the
 * loop and is recorded in the shared MercosBLL log strings.
 */
using ApiMercos;
using ApiMercos.Providers;
using ApiMercos.Requests;
using ApiMercos.Responses;
using DAL;
using DALCore.Databases;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Util.Exceptions;
using Util.Extensions;
using DALCore.Databases.SqlRecords;

namespace BLL.Mercos
{
	public class TabelaPrecoMercosBLL
	{
		/// <summary>
		/// MercosBLL.step is incremented only when every table was sent. The finally block always
		/// reports progress 10 and calls changeToLocal.
		/// </summary>
		public static void upTabelaPreco(BackgroundWorker workerMercos)
		{
			try
			{
				syncTabelaPrecoMercos();
				MercosBLL.step++;
				MercosBLL.logHistory += MercosBLL.step + ">------ Tabela TABELA PRECO sincronizada com sucesso!" + Environment.NewLine;
			}
			catch (Exception ex)
			{
				MercosBLL.logHistory += MercosBLL.step + $">------ Erro: Falha em uma tabela preco - {ex.getExceptionMessage()} {Environment.NewLine}";
				MercosBLL.errorHistory = MercosBLL.errorHistory + "Erro: Falha em uma tabela preco - " + ex.getExceptionMessage() + " " + Environment.NewLine;
			}
			finally
			{
				MercosBLL.worker.ReportProgress(10);
				Entity.Connection.Instance.changeToLocal();
			}
		}

		/// <summary>
		/// Selects tables changed within the sync range, leaving out those whose Custo flag is
		/// true. Unlike the product query, there is no branch filter and no SincronizaWeb
		/// condition.
		/// </summary>
		public static List<TabelaPreco> listTabelaPrecoForMercos()
		{
			var db = new TabelaPrecoDAL();
			db.where = $@"{SqlFilter.between((() => db.tbl.DataAlteracao))} AND
                          {SqlFilter.notEqual((() => db.tbl.Custo))}";
			db.param = new List<SqlParameter>()
			{
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.DataAlteracao), SqlFilter.TIPO_ADDPARAM.IN), SqlDbType.DateTime, MercosBLL.DateRangeToSync.StartDate),
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.DataAlteracao), SqlFilter.TIPO_ADDPARAM.FN), SqlDbType.DateTime, MercosBLL.DateRangeToSync.EndDate),
                SqlDbParameter.create(SqlFilter.get((() => db.tbl.Custo)), SqlDbType.Bit, true)
            };

			return db.list();
		}

		public static void syncTabelaPrecoMercos()
		{
			// A null list is treated as empty, and the first table that throws stops the loop.
			var lo = listTabelaPrecoForMercos() ?? new List<TabelaPreco>();

			//Salva as tabelas novas e com necessidade de serem reenviadas ou atualizadas
			foreach (var p in lo)
			{
				saveTabelaPrecoMercos(p);
			}
		}

		/// <summary>
		/// Inserts only a table that has no IdMercos, is not apagado and is not inactive. Any table
		/// with an IdMercos is updated whatever its status or Inativo flag, and otherwise nothing
		/// is sent. Retries work as in the product sync: up to 11 attempts, one minute apart, and
		/// only on the exact unreachable-server message.
		/// </summary>
		public static void saveTabelaPrecoMercos(TabelaPreco tabela, int tentativa = 1)
		{
			try
			{
				if (tabela.IdMercos.isZero() && tabela.Status.isNotApagado() && !tabela.Inativo)
				{
					insertTabelaPreco(tabela);
				}
				else if (tabela.IdMercos.isNotZero())
				{
					updateTabelaPreco(tabela);
				}
			}
			catch (Exception e)
			{
				if (e.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!"))
				{
					if (tentativa <= 10)
					{
						Thread.Sleep(60000);
						saveTabelaPrecoMercos(tabela, ++tentativa);
					}
					else
					{
						throw new ExceptionFP($"Tabela Preço: {tabela.Ide} - error: {e.getCompleteExceptionMessage()}");
					}
				}
				else
				{
					throw new ExceptionFP($"Tabela Preço: {tabela.Ide} - error: {e.getCompleteExceptionMessage()}");
				}
			}
		}

		private static void insertTabelaPreco(TabelaPreco tabela)
		{
			var o = new TabelaPrecoProvider();

			//Envia os campos para o Mercos
			var response = o.insertTabelaPreco(new TabelaPrecoRequest().createTabelaPrecoRequest(tabela));
			//Se o response tem um IdMercos, é atualizado para o sistema não inserir de novo
			if (response.IdMercos.isNotEmpty())
			{
				// The parsed id is set on the object before updateIdMercosTabelaPreco, which
				// writes the object's current value.
				tabela.IdMercos = response.IdMercos.toInt();
				updateIdMercosTabelaPreco(tabela);
			}
			else
			{
				throw new ExceptionFP("A integração não está retornando com o valor do Id Mercos, por favor entrar em contato com o suporte.");
			}
		}

		/// <summary>
		/// Only sends the PUT. Unlike updateProdutoMercos, it never clears the local IdMercos, so a
		/// table keeps its id even when apagado or inactive.
		/// </summary>
		private static void updateTabelaPreco(TabelaPreco tabela)
		{
			var o = new TabelaPrecoProvider();
			o.putTabelaPreco(new TabelaPrecoRequest().createTabelaPrecoRequest(tabela));
		}

		/// <summary>
		/// Updates just the IdMercos column of the price table row whose Ide matches.
		/// </summary>
		public static void updateIdMercosTabelaPreco(TabelaPreco tabela)
		{
			var db = new TabelaPrecoDAL();
			db.field = SqlFilter.equalOnlyField((() => db.tbl.IdMercos)) ?? "";
			db.where = SqlFilter.equalOnlyField((() => db.tbl.Ide)) ?? "";

			db.param = new List<SqlParameter>()
			{
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.IdMercos)), SqlDbType.VarChar, tabela.IdMercos),
				SqlDbParameter.create(SqlFilter.get((() => db.tbl.Ide)), SqlDbType.UniqueIdentifier, tabela.Ide)
			};

			db.updateField();
		}

	}
}
