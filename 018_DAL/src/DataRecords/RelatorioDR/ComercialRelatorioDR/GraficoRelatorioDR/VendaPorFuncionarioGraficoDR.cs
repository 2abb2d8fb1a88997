/*
 * Turns rows of a sales-by-employee chart query into VendaPorFuncionarioGraficoRelatorio objects.
 * buildIndexForGrafico records the column positions once per reader, and fillForGrafico then reads
 * each row through them, so the two must be called in that order. The positions are spread over
 * embedded records: the branch comes from Movimento_ProdutoDR, the employee name and code from
 * FuncionarioDR, and the two status flags from MovimentoDR. Only the sale value uses an index
 * field of this class.
 */
using System;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.GraficoRelatorioDR
{
    public class VendaPorFuncionarioGraficoDR : DataRecord<VendaPorFuncionarioGraficoRelatorio>
    {
        public ProdutoDR ProdutoDR = new ProdutoDR();
        /// <summary>
        /// Each embedded record keeps its own index fields. These instances belong to this object,
        /// and buildIndexForGrafico writes the positions into them.
        /// </summary>
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public FuncionarioDR FuncionarioDR = new FuncionarioDR();

        public int Filial;
        public int Nome;
        public int Codigo;
        public int Efetivado;
        public int Desefetivado;
        /// <summary>
        /// Column position of the sale value. It starts at 0, as int fields do, until
        /// buildIndexForGrafico sets it.
        /// </summary>
        public int Valor;

        public VendaPorFuncionarioGraficoRelatorio fillForGrafico(SqlDataReader dr)
        {
            VendaPorFuncionarioGraficoRelatorio vendaPorFuncionarioGraficoRelatorio = new VendaPorFuncionarioGraficoRelatorio();

            vendaPorFuncionarioGraficoRelatorio.Filial = dr.toInt(Movimento_ProdutoDR.Filial__Codigo);
            vendaPorFuncionarioGraficoRelatorio.Nome = dr.toString(FuncionarioDR.Nome);
            // The employee code is read as an int and passed on as its decimal text, so a code of
            // 42 becomes "42" with no padding.
            vendaPorFuncionarioGraficoRelatorio.Codigo = dr.toInt(FuncionarioDR.Codigo).ToString();
            vendaPorFuncionarioGraficoRelatorio.Efetivado = dr.toBool(MovimentoDR.Efetivado);
            vendaPorFuncionarioGraficoRelatorio.Desefetivado = dr.toBool(MovimentoDR.Desefetivado);
            // The sale value is read as decimal, so cents are kept as stored.
            vendaPorFuncionarioGraficoRelatorio.Valor = dr.toDecimal(Valor);

            return vendaPorFuncionarioGraficoRelatorio;
        }

        /// <summary>
        /// Must run before the first fillForGrafico on a reader. Calling it again overwrites all
        /// six positions, so a reader with a different column order needs a new call.
        /// </summary>
        public void buildIndexForGrafico(SqlDataReader dr)
        {
            Movimento_ProdutoDR.Filial__Codigo = SqlFunction.getIndex(() => Movimento_ProdutoDR.Filial__Codigo, dr);
            FuncionarioDR.Nome = SqlFunction.getIndex(() => FuncionarioDR.Nome, dr);
            FuncionarioDR.Codigo = SqlFunction.getIndex(() => FuncionarioDR.Codigo, dr);
            MovimentoDR.Efetivado = SqlFunction.getIndex(() => MovimentoDR.Efetivado, dr);
            MovimentoDR.Desefetivado = SqlFunction.getIndex(() => MovimentoDR.Desefetivado, dr);
            Valor = SqlFunction.getIndex(() => Valor, dr);
        }

        public override string TABLE_NAME => throw new NotImplementedException();

        public override string TABLE_ALIAS => throw new NotImplementedException();

        public override string PK => throw new NotImplementedException();

        public override SqlParameter[] getParameters(VendaPorFuncionarioGraficoRelatorio obj)
        {
            throw new NotImplementedException();
        }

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
            throw new NotImplementedException();
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override VendaPorFuncionarioGraficoRelatorio fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override VendaPorFuncionarioGraficoRelatorio fillJoin(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }
    }
}
