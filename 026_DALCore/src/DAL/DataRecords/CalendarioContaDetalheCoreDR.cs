/*
 * Maps rows of a detail query over payables and receivables into
 * ContaPagarReceberCalendarioDetalhe objects, drawing every column through a nested
 * Financeiro_ContaCoreDR. buildIndexJoin has to run against the reader before fillJoin. It writes
 * each column position into the nested record's int fields, including the client name position
 * held on that record's own ClienteDR. fillJoin then converts the current row through those
 * positions into a fresh object on each call, so one index pass serves every row of the same
 * reader.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class CalendarioContaDetalheCoreDR : DataRecord<Entity.Calendario.ContaPagarReceberCalendarioDetalhe>
    {
        public int FinanceiroConta__Ide;
        public int NomeCliente;
        public int Valor;
        public int Sequencia;
        public int Descricao;
        public int NotaEntrada;
        public int DataEmissao;
        public int DataCompetencia;
        public int Desconto;
        public int Juros;
        public int Multa;

        public override string TABLE_NAME { get => throw new NotImplementedException(); }
        public override string TABLE_ALIAS { get => throw new NotImplementedException(); }
        public override string PK { get => throw new NotImplementedException(); }


        public override SqlParameter[] getParameters(Entity.Calendario.ContaPagarReceberCalendarioDetalhe obj)
        {
            throw new NotImplementedException();
        }

        public override string allInsert()
        {
            throw new NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new NotImplementedException();
        }

        public override string allFields(string alias = null)
        {
            throw new NotImplementedException();
        }

        public override Entity.Calendario.ContaPagarReceberCalendarioDetalhe fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override Entity.Calendario.ContaPagarReceberCalendarioDetalhe fillJoin(SqlDataReader dr)
        {
            Entity.Calendario.ContaPagarReceberCalendarioDetalhe obj = new Entity.Calendario.ContaPagarReceberCalendarioDetalhe();
            // Every position here comes from FinanceiroContaDR, not from this record's own int
            // fields. The client name goes through FinanceiroContaDR.ClienteDR rather than the
            // ClienteDR field declared below.
            obj.FinanceiroConta__Ide = dr.toGuid(FinanceiroContaDR.Ide);
            obj.NomeCliente = dr.toString(FinanceiroContaDR.ClienteDR.Nome); ;
            obj.Valor = dr.toDecimal(FinanceiroContaDR.Valor);
            // Sequencia and NotaEntrada are read as int, the money columns as decimal and the two
            // dates as DateTime. PagarReceber takes the account's Pagar_Receber column as a
            // string.
            obj.Sequencia = dr.toInt(FinanceiroContaDR.Sequencia);
            obj.PagarReceber = dr.toString(FinanceiroContaDR.Pagar_Receber);
            obj.Descricao = dr.toString(FinanceiroContaDR.Descricao);
            obj.NotaEntrada = dr.toInt(FinanceiroContaDR.NotaEntrada);
            obj.DataEmissao = dr.toDateTime(FinanceiroContaDR.Emissao);
            obj.DataCompetencia = dr.toDateTime(FinanceiroContaDR.DataCompetencia);
            obj.Desconto = dr.toDecimal(FinanceiroContaDR.Desconto);
            obj.Juros = dr.toDecimal(FinanceiroContaDR.Juros);
            obj.Multa = dr.toDecimal(FinanceiroContaDR.Multa);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }
        #region [ Joins ]
        /// <summary>
        /// Holds the column positions that buildIndexJoin writes and fillJoin reads, so the same
        /// instance must serve both calls for a given reader.
        /// </summary>
        public Financeiro_ContaCoreDR FinanceiroContaDR = new Financeiro_ContaCoreDR();
        public Cli_ForCoreDR ClienteDR = new Cli_ForCoreDR();

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The twelve positions set here match the twelve columns fillJoin reads, one for one,
            // each looked up with the same optional alias. A column added to fillJoin needs its
            // line here too, or fillJoin would read whatever position that field already held.
            FinanceiroContaDR.Valor = SqlFunction.getIndex(() => FinanceiroContaDR.Valor, dr, alias);
            FinanceiroContaDR.Pagar_Receber = SqlFunction.getIndex(() => FinanceiroContaDR.Pagar_Receber, dr, alias);
            FinanceiroContaDR.ClienteDR.Nome = SqlFunction.getIndex(() => FinanceiroContaDR.ClienteDR.Nome, dr, alias);
            FinanceiroContaDR.Sequencia = SqlFunction.getIndex(() => FinanceiroContaDR.Sequencia, dr, alias);
            FinanceiroContaDR.Descricao = SqlFunction.getIndex(() => FinanceiroContaDR.Descricao, dr, alias);
            FinanceiroContaDR.NotaEntrada = SqlFunction.getIndex(() => FinanceiroContaDR.NotaEntrada, dr, alias);
            FinanceiroContaDR.Emissao = SqlFunction.getIndex(() => FinanceiroContaDR.Emissao, dr, alias);
            FinanceiroContaDR.DataCompetencia = SqlFunction.getIndex(() => FinanceiroContaDR.DataCompetencia, dr, alias);
            FinanceiroContaDR.Desconto = SqlFunction.getIndex(() => FinanceiroContaDR.Desconto, dr, alias);
            FinanceiroContaDR.Juros = SqlFunction.getIndex(() => FinanceiroContaDR.Juros, dr, alias);
            FinanceiroContaDR.Multa = SqlFunction.getIndex(() => FinanceiroContaDR.Multa, dr, alias);
            FinanceiroContaDR.Ide = SqlFunction.getIndex(() => FinanceiroContaDR.Ide, dr, alias);
        }
        #endregion
    }
}
