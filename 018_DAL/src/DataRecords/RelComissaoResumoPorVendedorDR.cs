/*
 * Reads rows of a commission summary per salesperson. It first records where each column sits in
 * the reader, then turns each row into a RelComissaoResumoPorVendedor. The write and field-list
 * members throw, so the SELECT text must come from elsewhere. Column positions are held in this
 * instance's int fields, so buildIndex or the ForWeb index method must run on the same reader
 * before the matching fill method.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.GalnoVia;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelComissaoResumoPorVendedorDR : DataRecord<RelComissaoResumoPorVendedor>
    {
        // A report record: nothing is written through it.
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelComissaoResumoPorVendedor obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override string TABLE_NAME { get; } = "RelComissaoResumoPorVendedor";
        /// <summary>
        /// The alias value already contains the AS clause, so it is used as a complete table
        /// reference.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "RelComissaoResumoPorVendedor AS RelComissaoResumoPorVendedorDR";

        /// <summary>
        /// Used only as sources for column names when looking up positions; none is filled from the
        /// reader here.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public FuncionarioDR FuncionarioDR = new FuncionarioDR();

        /// <summary>
        /// These ints are column positions in the reader, not report values; fill converts each one
        /// to the proper type.
        /// </summary>
        public int Data, Filial__Codigo,
            Vendedor__Ide, Vendedor__Codigo, Vendedor__Nome, QtdeVendas, QtdePecasVendidas, ValorTotalVendido, ValorComissaoTotal;

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Data = SqlFunction.getIndex(() => Data, dr, alias);

            // The branch and salesperson columns are found by the member names in MovimentoDR and
            // FuncionarioDR, not by this record's own field names.
            Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr, alias);

            Vendedor__Ide = SqlFunction.getIndex(() => FuncionarioDR.Ide, dr, alias);

            Vendedor__Codigo = SqlFunction.getIndex(() => FuncionarioDR.Codigo, dr, alias);

            Vendedor__Nome = SqlFunction.getIndex(() => FuncionarioDR.Nome, dr, alias);

            QtdeVendas = SqlFunction.getIndex(() => QtdeVendas, dr, alias);

            QtdePecasVendidas = SqlFunction.getIndex(() => QtdePecasVendidas, dr, alias);

            ValorTotalVendido = SqlFunction.getIndex(() => ValorTotalVendido, dr, alias);

            ValorComissaoTotal = SqlFunction.getIndex(() => ValorComissaoTotal, dr, alias);

        }

        /// <summary>
        /// Ignores the given alias and indexes without one.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) =>
            this.buildIndex(dr);

        /// <summary>
        /// Reads each value at the position stored by buildIndex; Data becomes a DateTime and the
        /// salesperson id a Guid.
        /// </summary>
        public override RelComissaoResumoPorVendedor fill(SqlDataReader dr)
        {
            return new RelComissaoResumoPorVendedor
            {
                Data = dr.toDateTime(Data),
                Filial__Codigo = dr.toInt(Filial__Codigo),
                Vendedor__Ide = dr.toGuid(Vendedor__Ide),
                Vendedor__Codigo = dr.toInt(Vendedor__Codigo),
                Vendedor__Nome = dr.toString(Vendedor__Nome),
                QtdeVendas = dr.toInt(QtdeVendas),
                QtdePecasVendidas = dr.toDecimal(QtdePecasVendidas),
                ValorTotalVendido = dr.toDecimal(ValorTotalVendido),
                ValorComissaoTotal = dr.toDecimal(ValorComissaoTotal)
            };
        }

        /// <summary>
        /// Same lookups as buildIndex but always without an alias.
        /// </summary>
        public void buildIndexRelComissaoResumoPorVendedorForWeb(SqlDataReader dr)
        {
            Data = SqlFunction.getIndex(() => Data, dr);

            Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);

            Vendedor__Ide = SqlFunction.getIndex(() => FuncionarioDR.Ide, dr);

            Vendedor__Codigo = SqlFunction.getIndex(() => FuncionarioDR.Codigo, dr);

            Vendedor__Nome = SqlFunction.getIndex(() => FuncionarioDR.Nome, dr);

            QtdeVendas = SqlFunction.getIndex(() => QtdeVendas, dr);

            QtdePecasVendidas = SqlFunction.getIndex(() => QtdePecasVendidas, dr);

            ValorTotalVendido = SqlFunction.getIndex(() => ValorTotalVendido, dr);

            ValorComissaoTotal = SqlFunction.getIndex(() => ValorComissaoTotal, dr);
        }

        /// <summary>
        /// Unlike fill, it also gives each result a new Guid and the local current time, so filling
        /// the same row twice yields two objects with different Ide values.
        /// </summary>
        public RelComissaoResumoPorVendedor fillRelComissaoResumoPorVendedorForWeb(SqlDataReader dr)
        {
            return new RelComissaoResumoPorVendedor
            {
                Ide = Guid.NewGuid(),

                DataAlteracao = DateTime.Now,

                Data = dr.toDateTime(Data),

                Filial__Codigo = dr.toInt(Filial__Codigo),

                Vendedor__Ide = dr.toGuid(Vendedor__Ide),

                Vendedor__Codigo = dr.toInt(Vendedor__Codigo),

                Vendedor__Nome = dr.toString(Vendedor__Nome),

                QtdeVendas = dr.toInt(QtdeVendas),

                QtdePecasVendidas = dr.toDecimal(QtdePecasVendidas),

                ValorTotalVendido = dr.toDecimal(ValorTotalVendido),

                ValorComissaoTotal = dr.toDecimal(ValorComissaoTotal),
            };
        }

        /// <summary>
        /// Joins add no columns for this report, so a joined row is filled the same way as a plain
        /// one.
        /// </summary>
        public override RelComissaoResumoPorVendedor fillJoin(SqlDataReader dr) => fill(dr);
    }
}
