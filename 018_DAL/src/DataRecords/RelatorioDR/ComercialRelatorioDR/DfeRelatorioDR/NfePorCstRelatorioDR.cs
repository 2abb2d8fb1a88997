/*
 * Reads rows of an NF-e report grouped by CST into NfePorCstRelatorio objects, using its own pair
 * of methods. buildIndexJoinForNfeComCst is called once on the reader first. It stores each column
 * index in the int fields of the nested CstDR, of MovimentoDR and of MovimentoDR's
 * Movimento_ProdutoDR. fillJoinForNfeComCst then reads each row through those same nested fields,
 * so the two methods must agree on which nested field holds which column.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports.ComercialRelatorio.DfeRelatorio;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.DfeRelatorioDR
{
    public class NfePorCstRelatorioDR : DataRecord<NfePorCstRelatorio>
    {
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public CstDR CstDR = new CstDR();
        public CstDR CsosnDR = new CstDR();

        public override string TABLE_NAME => throw new System.NotImplementedException();

        public override string TABLE_ALIAS => throw new System.NotImplementedException();

        public override string PK => throw new System.NotImplementedException();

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

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new System.NotImplementedException();
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            throw new System.NotImplementedException();
        }

        public override NfePorCstRelatorio fill(SqlDataReader dr)
        {
            throw new System.NotImplementedException();
        }

        public override NfePorCstRelatorio fillJoin(SqlDataReader dr)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Needs buildIndexJoinForNfeComCst to have run on this reader. The CST code and
        /// description come back as strings, as do the operation type and the PIS CST. Only the
        /// item's Valor_Final is converted to decimal.
        /// </summary>
        public NfePorCstRelatorio fillJoinForNfeComCst(SqlDataReader dr)
        {
            var entity = new NfePorCstRelatorio();
            entity.IcmsCst = dr.toString(this.CstDR.Codigo);
            entity.IcmsCstNome = dr.toString(this.CstDR.Descricao);
            entity.TipoOperacao = dr.toString(this.MovimentoDR.Tipo);
            entity.PisCofinsCst = dr.toString(this.MovimentoDR.Movimento_ProdutoDR.PIS_CST);
            entity.ValorTotal = dr.toDecimal(this.MovimentoDR.Movimento_ProdutoDR.Valor_Final);

            return entity;
        }

        /// <summary>
        /// No alias is passed, so every column is looked up without one. The indexes overwrite the
        /// int fields of the nested records. Using these same nested instances to index another
        /// reader would therefore replace the layout this report reads.
        /// </summary>
        public void buildIndexJoinForNfeComCst(SqlDataReader dr)
        {
            this.CstDR.Codigo = SqlFunction.getIndex<int>(() => this.CstDR.Codigo, dr);
            this.CstDR.Descricao = SqlFunction.getIndex<int>(() => this.CstDR.Descricao, dr);
            this.MovimentoDR.Tipo = SqlFunction.getIndex<int>(() => this.MovimentoDR.Tipo, dr);
            this.MovimentoDR.Movimento_ProdutoDR.PIS_CST = SqlFunction.getIndex<int>(() => this.MovimentoDR.Movimento_ProdutoDR.PIS_CST, dr);
            this.MovimentoDR.Movimento_ProdutoDR.Valor_Final = SqlFunction.getIndex<int>(() => this.MovimentoDR.Movimento_ProdutoDR.Valor_Final, dr);
        }

        public override SqlParameter[] getParameters(NfePorCstRelatorio obj)
        {
            throw new NotImplementedException();
        }
    }
}
