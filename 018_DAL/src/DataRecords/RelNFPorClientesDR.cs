/*
 * Maps rows of a report of invoices per customer into RelNfPorClientes objects. buildIndex
 * resolves columns named by Cli_ForDR and MovimentoDR members into this record's int ordinal
 * fields. fill reads the customer name and code and the movement date, sequence and final total
 * through those fields. The join variants add NF-e data through Movimento_NFeDR's report-specific
 * index and fill methods. The insert, update, field-list and parameter members throw
 * NotImplementedException, so the record serves only for reading rows.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelNFPorClientesDR : DataRecord<RelNfPorClientes>
    {
        /// <summary>
        /// Each int field holds a column position in the current reader, not a value.
        /// </summary>
        public int Cliente__Nome;
        public int Cliente__Codigo;
        public int Movimento__Data;
        public int Movimento__Sequencia;
        public int Movimento__Total;
        public int MovimentoNfe__Tipo;
        public int MovimentoNfe__Serie;
        public int MovimentoNfe__Numero;
        public int MovimentoNfe__Codigo_Status;
        public int MovimentoNfe__Cancelado;
        public int MovimentoNfe__Modelo;

        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_NFeDR Movimento_NFeDR = new Movimento_NFeDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        public override string TABLE_NAME { get; } = "Movimento";
        public override string TABLE_ALIAS { get; } = "Movimento AS MovimentoDR";

        /// <summary>
        /// The key filter compares on MovimentoDR's Ide field, in line with TABLE_NAME being the
        /// Movimento table.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => MovimentoDR.Ide);
        
        public RelNFPorClientesDR() : base() { }
    
        public override SqlParameter[] getParameters(RelNfPorClientes obj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The column names come from the nested records' members, with the given alias.
        /// Movimento__Total takes its ordinal from the Total_Final column.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Cliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            Cliente__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            Movimento__Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            Movimento__Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            Movimento__Total = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr, alias);
        }

        /// <summary>
        /// buildIndex must come first so that fillJoin's call to fill finds the base ordinals.
        /// After that, Movimento_NFeDR indexes its own report columns without the alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            Movimento_NFeDR.buildIndexJoinForRelatorio(dr);
        }

        /// <summary>
        /// Builds the base row and then attaches the NF-e data from the same reader row.
        /// </summary>
        public override RelNfPorClientes fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr); 
            obj.MovimentoNFe = Movimento_NFeDR.fillJoinForRelatorio(dr);  
            return obj;
        }

        /// <summary>
        /// Needs buildIndex or buildIndexJoin to have run on this reader. Otherwise every ordinal
        /// field is still zero.
        /// </summary>
        public override RelNfPorClientes fill(SqlDataReader dr)
        {
            var obj = new RelNfPorClientes();
            obj.Cliente__Nome =  dr.toString(Cliente__Nome);
            obj.Cliente__Codigo =  dr.toLong(Cliente__Codigo);
            obj.Movimento__Data =  dr.toDateTime(Movimento__Data);
            obj.Movimento__Sequencia =  dr.toInt(Movimento__Sequencia);
            obj.Movimento__Total = dr.toDecimal(Movimento__Total);
            return obj;
        }

        public override string allInsert() { throw new NotImplementedException(); }
        public override string allInsertValues() { throw new NotImplementedException(); }
        public override string allUpdateValues() { throw new NotImplementedException(); }
        public override string allFields(string alias = null) { throw new NotImplementedException(); }
    }
}
