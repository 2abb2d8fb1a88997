/*
 * Turns rows of a table/comanda consumption report into ConsumoPorMesaComandaRelatorio objects,
 * using the join pair of methods. buildIndexJoin resolves the column indexes once per reader,
 * naming the columns through the nested MesaDR, MovimentoDR and Movimento_MesaDR. fillJoin then
 * reads each row with those indexes, producing the table number, type, consumption total, Giro
 * count and table identifier.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaPorProdutoDR
{
    public class ConsumoPorMesaComandaRelatorioDR : DataRecord<ConsumoPorMesaComandaRelatorio>
    {
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_MesaDR Movimento_MesaDR = new Movimento_MesaDR();
        public MesaDR MesaDR = new MesaDR();
        public FuncionarioDR funcionarioDR = new FuncionarioDR();
        public Financeiro_Caixa_MovDR financeiroCaixaMovDR = new Financeiro_Caixa_MovDR();

        /// <summary>
        /// These int fields hold column indexes set by buildIndexJoin, not report values.
        /// </summary>
        public int Data;
        public int NumeroMesa;
        public int TipoMesa;
        public int TotalConsumoMesa;
        public int GiroMesa;
        public int MediaConsumoMesa;
        public int FuncionarioNome;
        public int Mesa__Ide;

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

        public override ConsumoPorMesaComandaRelatorio fill(SqlDataReader dr)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Must follow buildIndexJoin on the same reader. Mesa__Ide is read as a Guid and the
        /// consumption total as a decimal. The number, type and Giro are read as int.
        /// </summary>
        public override ConsumoPorMesaComandaRelatorio fillJoin(SqlDataReader dr)
        {
            var entity = new ConsumoPorMesaComandaRelatorio();

            entity.Mesa__Numero = dr.toInt(this.NumeroMesa);
            entity.Mesa__Tipo = dr.toInt(this.TipoMesa);
            entity.ConsumoTotal = dr.toDecimal(this.TotalConsumoMesa);
            entity.Giro = dr.toInt(this.GiroMesa);
            entity.Mesa__Ide = dr.toGuid(this.Mesa__Ide);

            return entity;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// TotalConsumoMesa and MediaConsumoMesa are both looked up from MovimentoDR.Total_Final,
        /// so they end up holding the same index. GiroMesa is looked up from
        /// Movimento_MesaDR.Mesa__Ide. The given alias is applied to all six lookups.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.NumeroMesa = SqlFunction.getIndex<int>(() => this.MesaDR.Numero, dr, alias);
            this.Mesa__Ide = SqlFunction.getIndex<int>(() => this.MesaDR.Ide, dr, alias);
            this.TipoMesa = SqlFunction.getIndex<int>(() => this.MesaDR.Tipo, dr, alias);
            this.TotalConsumoMesa = SqlFunction.getIndex<int>(() => this.MovimentoDR.Total_Final, dr, alias);
            this.GiroMesa = SqlFunction.getIndex<int>(() => this.Movimento_MesaDR.Mesa__Ide, dr, alias);
            this.MediaConsumoMesa = SqlFunction.getIndex<int>(() => this.MovimentoDR.Total_Final, dr, alias);
        }

        public override SqlParameter[] getParameters(ConsumoPorMesaComandaRelatorio obj)
        {
            throw new NotImplementedException();
        }
    }
}
