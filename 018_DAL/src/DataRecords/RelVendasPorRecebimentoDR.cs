/*
 * Maps rows of the RelVendasPorRecebimento result into RelVendasPorRecebimentoWeb objects holding
 * a date, a branch code, an operation type and per-payment totals. There are two separate read
 * paths: buildIndex with fill, and buildIndexRelVendasPorRecebimentoForWeb with
 * fillRelVendasPorRecebimentoForWeb. Each fill relies on the positions stored by its own build
 * method. The paths differ in where the branch and operation positions live: the first keeps them
 * in MovimentoDR's fields, the second in this record's own fields. Join, field-list and write
 * members throw, so only these two read paths work.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.GalnoVia;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelVendasPorRecebimentoDR : DataRecord<RelVendasPorRecebimentoWeb>
    {
        /// <summary>
        /// Column ordinals on the current reader, set by a build method; all of them start at 0,
        /// which is the first column.
        /// </summary>
        public int Data;
        public int Filial__Codigo;
        public int Tipo_Operacao;
        public int TotalDinheiro;
        public int TotalCheque;
        public int TotalCartaoCred;
        public int TotalCartaoDeb;
        public int TotalParcelamento;
        public int TotalPix;
        public int Troco;
        public int TotalOutros;
        public int Credito;
        public int ContaBancaria;
        public int EntradaDinheiro;
        public int CreditoTroca;
        public int CreditoDevolucao;
        public int ContaBancariaEntrada;
        public int TrocoEntrada;
        public int ContaPagar;
        public int SubTotal;
        public int TotalFinal;


        public override string TABLE_NAME { get; } = "RelVendasPorRecebimento";

        public override string TABLE_ALIAS { get; } = "RelVendasPorRecebimento AS RelVendasPorRecebimentoDR";

        /// <summary>
        /// Helper records named in the lookup expressions. MovimentoDR's Tipo_Operacao and
        /// Filial__Codigo fields also store the positions that buildIndex writes and fill reads.
        /// </summary>
        public CaixaDR CaixaDR = new CaixaDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();

        /// <summary>
        /// The key expression covers only the Data field.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Data);

        /// <summary>
        /// Throws, so no SqlParameter set can be built from a RelVendasPorRecebimentoWeb object.
        /// </summary>
        public override SqlParameter[] getParameters(RelVendasPorRecebimentoWeb obj) => throw new NotImplementedException();


        public override string allInsert()
            => throw new NotImplementedException();

        public override string allInsertValues()
            => throw new NotImplementedException();

        public override string allUpdateValues()
            => throw new NotImplementedException();


        /// <summary>
        /// Reads the branch code and operation type through MovimentoDR's fields, which is where
        /// buildIndex puts their positions. If only buildIndexRelVendasPorRecebimentoForWeb has
        /// run, this record does not set those fields, so call buildIndex first on the same reader.
        /// Ide and DataAlteracao are not assigned here.
        /// </summary>
        public override RelVendasPorRecebimentoWeb fill(SqlDataReader dr)
        {
            var relVendasRecebimento = new RelVendasPorRecebimentoWeb();

            relVendasRecebimento.Data = dr.toDateTime(Data);
            relVendasRecebimento.Filial__Codigo = dr.toInt(MovimentoDR.Filial__Codigo);
            relVendasRecebimento.Tipo_Operacao = dr.toString(MovimentoDR.Tipo_Operacao);
            relVendasRecebimento.TotalDinheiro = dr.toDecimal(TotalDinheiro);
            relVendasRecebimento.TotalCheque = dr.toDecimal(TotalCheque);
            relVendasRecebimento.TotalCartaoCred = dr.toDecimal(TotalCartaoCred);
            relVendasRecebimento.TotalCartaoDeb = dr.toDecimal(TotalCartaoDeb);
            relVendasRecebimento.TotalParcelamento = dr.toDecimal(TotalParcelamento);
            relVendasRecebimento.Troco = dr.toDecimal(Troco);
            relVendasRecebimento.TotalOutros = dr.toDecimal(TotalOutros);
            relVendasRecebimento.Credito = dr.toDecimal(Credito);
            relVendasRecebimento.EntradaDinheiro = dr.toDecimal(EntradaDinheiro);
            relVendasRecebimento.CreditoTroca = dr.toDecimal(CreditoTroca);
            relVendasRecebimento.CreditoDevolucao = dr.toDecimal(CreditoDevolucao);
            relVendasRecebimento.ContaBancaria = dr.toDecimal(ContaBancaria);
            relVendasRecebimento.ContaBancariaEntrada = dr.toDecimal(ContaBancariaEntrada);
            relVendasRecebimento.TrocoEntrada = dr.toDecimal(TrocoEntrada);
            relVendasRecebimento.ContaPagar = dr.toDecimal(ContaPagar);
            relVendasRecebimento.TotalPix = dr.toDecimal(TotalPix);

            return relVendasRecebimento;
        }

        /// <summary>
        /// Throws, as buildIndexJoin does, so this record cannot be read as part of a join.
        /// </summary>
        public override RelVendasPorRecebimentoWeb fillJoin(SqlDataReader dr)
            => throw new NotImplementedException();

        /// <summary>
        /// Reads the branch and operation through this record's own Filial__Codigo and
        /// Tipo_Operacao, which buildIndexRelVendasPorRecebimentoForWeb sets. It also stamps a new
        /// random Ide and the local current time, so reading the same row twice gives two distinct
        /// Ide values.
        /// </summary>
        public RelVendasPorRecebimentoWeb fillRelVendasPorRecebimentoForWeb(SqlDataReader dr)
        {
            var dto = new RelVendasPorRecebimentoWeb();

            dto.Ide = Guid.NewGuid();
            dto.DataAlteracao = DateTime.Now;
            dto.Data = dr.toDateTime(Data);
            dto.Filial__Codigo = dr.toInt(Filial__Codigo);
            dto.Tipo_Operacao = dr.toString(Tipo_Operacao);
            dto.TotalDinheiro = dr.toDecimal(TotalDinheiro);
            dto.TotalCheque = dr.toDecimal(TotalCheque);
            dto.TotalCartaoCred = dr.toDecimal(TotalCartaoCred);
            dto.TotalCartaoDeb = dr.toDecimal(TotalCartaoDeb);
            dto.TotalParcelamento = dr.toDecimal(TotalParcelamento);
            dto.TotalOutros = dr.toDecimal(TotalOutros);
            dto.Troco = dr.toDecimal(Troco);
            dto.Credito = dr.toDecimal(Credito);
            dto.ContaBancaria = dr.toDecimal(ContaBancaria);
            dto.EntradaDinheiro = dr.toDecimal(EntradaDinheiro);
            dto.ContaPagar = dr.toDecimal(ContaPagar);
            dto.TrocoEntrada = dr.toDecimal(TrocoEntrada);
            dto.CreditoTroca = dr.toDecimal(CreditoTroca);
            dto.ContaBancariaEntrada = dr.toDecimal(ContaBancariaEntrada);
            dto.CreditoDevolucao = dr.toDecimal(CreditoDevolucao);
            dto.TotalPix = dr.toDecimal(TotalPix);

            return dto;
        }

        /// <summary>
        /// Passes the caller's alias to every lookup and writes the Tipo_Operacao and
        /// Filial__Codigo positions into MovimentoDR. For example, with a null alias, the branch
        /// position found for the MovimentoDR.Filial__Codigo expression ends up in
        /// MovimentoDR.Filial__Codigo, and this record's own Filial__Codigo is left untouched.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            MovimentoDR.Tipo_Operacao = SqlFunction.getIndex(() => MovimentoDR.Tipo_Operacao, dr, alias);
            MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr, alias);
            TotalDinheiro = SqlFunction.getIndex(() => TotalDinheiro, dr, alias);
            TotalCheque = SqlFunction.getIndex(() => TotalCheque, dr, alias);
            TotalCartaoCred = SqlFunction.getIndex(() => TotalCartaoCred, dr, alias);
            TotalCartaoDeb = SqlFunction.getIndex(() => TotalCartaoDeb, dr, alias);
            TotalParcelamento = SqlFunction.getIndex(() => TotalParcelamento, dr, alias);
            Troco = SqlFunction.getIndex(() => Troco, dr, alias);
            TotalOutros = SqlFunction.getIndex(() => TotalOutros, dr, alias);
            Credito = SqlFunction.getIndex(() => Credito, dr, alias);
            EntradaDinheiro = SqlFunction.getIndex(() => EntradaDinheiro, dr, alias);
            CreditoTroca = SqlFunction.getIndex(() => CreditoTroca, dr, alias);
            CreditoDevolucao = SqlFunction.getIndex(() => CreditoDevolucao, dr, alias);
            ContaBancaria = SqlFunction.getIndex(() => ContaBancaria, dr, alias);
            ContaBancariaEntrada = SqlFunction.getIndex(() => ContaBancariaEntrada, dr, alias);
            TrocoEntrada = SqlFunction.getIndex(() => TrocoEntrada, dr, alias);
            ContaPagar = SqlFunction.getIndex(() => ContaPagar, dr, alias);
            TotalPix = SqlFunction.getIndex(() => TotalPix, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
            => throw new NotImplementedException();

        /// <summary>
        /// Looks up the same columns without an alias, but keeps the branch and operation positions
        /// in this record's own fields, which are the ones fillRelVendasPorRecebimentoForWeb reads.
        /// </summary>
        public void buildIndexRelVendasPorRecebimentoForWeb(SqlDataReader dr)
        {
            Data = SqlFunction.getIndex(() => Data, dr);
            Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);
            Tipo_Operacao = SqlFunction.getIndex(() => MovimentoDR.Tipo_Operacao, dr);
            TotalDinheiro = SqlFunction.getIndex(() => TotalDinheiro, dr);
            TotalCheque = SqlFunction.getIndex(() => TotalCheque, dr);
            TotalCartaoCred = SqlFunction.getIndex(() => TotalCartaoCred, dr);
            TotalCartaoDeb = SqlFunction.getIndex(() => TotalCartaoDeb, dr);
            TotalParcelamento = SqlFunction.getIndex(() => TotalParcelamento, dr);
            TotalOutros = SqlFunction.getIndex(() => TotalOutros, dr);
            Troco = SqlFunction.getIndex(() => Troco, dr);
            Credito = SqlFunction.getIndex(() => Credito, dr);
            ContaBancaria = SqlFunction.getIndex(() => ContaBancaria, dr);
            EntradaDinheiro = SqlFunction.getIndex(() => EntradaDinheiro, dr);
            ContaPagar = SqlFunction.getIndex(() => ContaPagar, dr);
            TrocoEntrada = SqlFunction.getIndex(() => TrocoEntrada, dr);
            CreditoTroca = SqlFunction.getIndex(() => CreditoTroca, dr);
            ContaBancariaEntrada = SqlFunction.getIndex(() => ContaBancariaEntrada, dr);
            CreditoDevolucao = SqlFunction.getIndex(() => CreditoDevolucao, dr);
            TotalPix = SqlFunction.getIndex(() => TotalPix, dr);
        }

        /// <summary>
        /// Throws, so no SELECT field list can be generated from this record.
        /// </summary>
        public override string allFields(string alias = null)
           => throw new NotImplementedException();
    }
}
