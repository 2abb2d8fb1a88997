/*
 * Maps rows of an NFS-e report query into RelNfse objects. buildIndex resolves each report column
 * through the NFSe, city, customer and product fields of the nested MovimentoDR and
 * Movimento_ProdutoDR, and keeps the returned indexes in this class's int fields. fill then reads
 * one row through those indexes, and buildIndexJoin and fillJoin simply delegate to these two
 * methods. The nested records only name columns here and are never filled themselves.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelNfseDR : DataRecord<RelNfse>
    {
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        /// <summary>
        /// These are the column indexes that buildIndex sets and fill reads, one per RelNfse
        /// property. They start at 0, so buildIndex must run before fill.
        /// </summary>
        public int NumeroNota;
        public int DataEmissao;
        public int Cidade;
        public int Uf;
        public int CnpjTomador;
        public int Tomador;
        public int ValorNota;
        public int ValorBase;
        public int ValorIssqn;
        public int Retido;
        public int Aliquota;
        public int CanceladoNota;
        public int CodigoStatusNota;

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();

        public override string allFields(string alias = null)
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

        /// <summary>
        /// The same alias is passed to every lookup, including those for the city, customer and
        /// product fields.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            DataEmissao = SqlFunction.getIndex(() => MovimentoDR.NFSeDR.Data_Emissao, dr, alias);
            NumeroNota = SqlFunction.getIndex(() => MovimentoDR.NFSeDR.Numero_Nota, dr, alias);
            CanceladoNota = SqlFunction.getIndex(() => MovimentoDR.NFSeDR.Cancelado, dr, alias);
            CodigoStatusNota = SqlFunction.getIndex(() => MovimentoDR.NFSeDR.Codigo_Status, dr, alias);
            Cidade = SqlFunction.getIndex(() => MovimentoDR.CidadesDR.Cidade, dr, alias);
            Uf = SqlFunction.getIndex(() => MovimentoDR.CidadesDR.UF, dr, alias);
            CnpjTomador = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.CNPJ, dr, alias);
            Tomador = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Nome, dr, alias);
            ValorNota = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr, alias);
            // ValorBase is indexed from the same Total_Final field as ValorNota, so both
            // properties receive the same value.
            ValorBase = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr, alias);
            // Retido, Aliquota and ValorIssqn come from Movimento_ProdutoDR rather than from the
            // movement.
            Retido = SqlFunction.getIndex(() => Movimento_ProdutoDR.IssRetido, dr, alias);
            Aliquota = SqlFunction.getIndex(() => Movimento_ProdutoDR.IssPerc, dr, alias);
            ValorIssqn = SqlFunction.getIndex(() => Movimento_ProdutoDR.IssValor, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Each property is read through its stored index with the converter for its type; Retido
        /// and CanceladoNota are read as booleans.
        /// </summary>
        public override RelNfse fill(SqlDataReader dr)
        {
            var objeto = new RelNfse();
            objeto.NumeroNota = dr.toInt(NumeroNota);
            objeto.DataEmissao = dr.toDateTime(DataEmissao);
            objeto.Cidade = dr.toString(Cidade);
            objeto.Uf = dr.toString(Uf);
            objeto.CnpjTomador = dr.toString(CnpjTomador);
            objeto.Tomador = dr.toString(Tomador);
            objeto.ValorNota = dr.toDecimal(ValorNota);
            objeto.ValorBase = dr.toDecimal(ValorBase);
            objeto.ValorIssqn = dr.toDecimal(ValorIssqn);
            objeto.Retido = dr.toBool(Retido);
            objeto.Aliquota = dr.toDecimal(Aliquota);
            objeto.CanceladoNota = dr.toBool(CanceladoNota);
            objeto.CodigoStatusNota = dr.toInt(CodigoStatusNota);
            return objeto;
        }

        /// <summary>
        /// Adds nothing beyond fill, since buildIndexJoin indexes the same columns as buildIndex.
        /// </summary>
        public override RelNfse fillJoin(SqlDataReader dr)
        {
            var objeto = fill(dr);
            return objeto;
        }

        public override SqlParameter[] getParameters(RelNfse obj)
        {
            throw new NotImplementedException();
        }
    }
}
