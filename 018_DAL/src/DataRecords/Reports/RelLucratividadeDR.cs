/*
 * Reads profitability report rows into RelLucratividade objects and derives profit and profit
 * margin from each row's value and cost. buildIndex, or buildIndexJoin, which forwards to it, must
 * run once on the reader before fill or fillJoin, because the int fields hold the column positions
 * that fill reads through. Codigo, Nome, Qtde, Valor and Custo are looked up by this record's own
 * member names, while Tipo and the product code and id come from MovimentoDR and ProdutoDR
 * columns.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    public class RelLucratividadeDR : DataRecord<RelLucratividade>
    {        
        /// <summary>
        /// Each int holds a reader column position, not a report value.
        /// </summary>
        public int Codigo;
        public int Nome;

        public int CodigoProduto;
        public int Produto__Ide;
        public int Tipo;
        public int Qtde;
        public int Vendas_Perc;
        public int Valor;
        public int Valor_Perc;
        public int Lucro;
        public int Lucro_Perc;
        public int Custo;
        public int Perc_Total;

        public override string TABLE_NAME => throw new NotImplementedException();

        public override string TABLE_ALIAS => throw new NotImplementedException();

        public override string PK => throw new NotImplementedException();

        public override SqlParameter[] getParameters(RelLucratividade obj) => throw new NotImplementedException();

        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();

        public override RelLucratividade fill(SqlDataReader dr)
        {
            var obj = new RelLucratividade
            {
                Codigo = dr.toInt(Codigo),
                Nome = dr.toString(Nome),
                CodigoProduto = dr.toString(CodigoProduto),
                Produto__Ide = dr.toGuid(Produto__Ide),
                Tipo = dr.toString(Tipo),
                Qtde = dr.toDecimal(Qtde),                
                Valor = dr.toDecimal(Valor),
                Custo = dr.toDecimal(Custo)
            };
            // Profit is value minus cost, and the margin is profit divided by value, times 100.
            // The guard leaves the margin at 0 when Valor is 0 or negative, so there is never a
            // division by zero. For example, a value of 200 and a cost of 150 give a Lucro of 50
            // and a Lucro_Perc of 25.
            obj.Lucro = obj.Valor - obj.Custo;
            obj.Lucro_Perc = obj.Valor > 0 ? (obj.Lucro / obj.Valor) * 100 : 0;
            return obj;
        }
        /// <summary>
        /// Joined reads reuse the single-table path, so fill and fillJoin produce the same object
        /// from the same row.
        /// </summary>
        public override RelLucratividade fillJoin(SqlDataReader dr) => fill(dr);

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);

            Tipo = SqlFunction.getIndex(() => MovimentoDR.Tipo, dr, alias);
            CodigoProduto = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr, alias);
            
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Custo = SqlFunction.getIndex(() => Custo, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override string allFields(string alias = null) => throw new NotImplementedException();

        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public ClasseDR ClasseDR = new ClasseDR();
        public SubclasseDR SubclasseDR = new SubclasseDR();
        public GrupoDR GrupoDR = new GrupoDR();
        public FamiliaDR FamiliaDR = new FamiliaDR();
        public MarcaDR MarcaDR = new MarcaDR();
    }
}
