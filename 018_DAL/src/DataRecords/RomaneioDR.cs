/*
 * Extends romaneio mapping with SQL fragments and readers for two extras: the vehicle and
 * status-changer joins, and per-romaneio movement totals computed by an OUTER APPLY subquery. The
 * select, join, buildIndex and fill methods come in matching sets.
 * selectJoinVeiculoCalculateFieldMovimento must be used with joinVeiculoCalculateFieldMovimento.
 * Its rows are read with buildIndexJoinCalculateFieldMovimento and then
 * fillJoinCalculateFieldMovimento, because the total columns exist only when the apply is present.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class RomaneioDR : RomaneioCoreDR
    {
        /// <summary>
        /// MovimentoDR supplies the table alias and member names for the totals subquery, and
        /// ExpedicaoDR holds the ordinals for the related expedition.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public ExpedicaoDR ExpedicaoDR = new ExpedicaoDR();
        //Calculate Field

        public int TotalMovimento__PesoBruto;
        /// <summary>
        /// These ints are ordinals of the aggregate columns, resolved with the "MT" alias; they are
        /// not stored totals.
        /// </summary>
        public int TotalMovimento__PesoLiquido;
        public int TotalMovimento__TotalFinal;
        public int TotalMovimento__QtdeMovimento;

        public void buildIndexJoinCalculateFieldMovimento(SqlDataReader dr, string alias = null)
        {
            // Indexes the base join first, then looks up the totals under "MT", the same alias
            // used when selecting them.
            this.buildIndexJoin(dr);
            TotalMovimento__PesoBruto = SqlFunction.getIndex(() => TotalMovimento__PesoBruto, dr, "MT");
            TotalMovimento__PesoLiquido = SqlFunction.getIndex(() => TotalMovimento__PesoLiquido, dr, "MT");
            TotalMovimento__TotalFinal = SqlFunction.getIndex(() => TotalMovimento__TotalFinal, dr, "MT");
            TotalMovimento__QtdeMovimento = SqlFunction.getIndex(() => TotalMovimento__QtdeMovimento, dr, "MT");
        }

        public Entity.Romaneio fillJoinCalculateFieldMovimento(SqlDataReader dr)
        {
            var obj = this.fillJoin(dr);
            obj.TotalMovimento__PesoBruto = dr.toDecimal(TotalMovimento__PesoBruto);
            obj.TotalMovimento__PesoLiquido = dr.toDecimal(TotalMovimento__PesoLiquido);
            obj.TotalMovimento__TotalFinal = dr.toDecimal(TotalMovimento__TotalFinal);
            // The movement count is read as an int and the three sums as decimals.
            obj.TotalMovimento__QtdeMovimento = dr.toInt(TotalMovimento__QtdeMovimento);
            return obj;
        }

        public string selectJoinVeiculo()
        {
            return this.allFields() + ", " +
                   this.VeiculoDR.allFields() + ", " +
                   this.SituacaoAlteradoPorDR.allFields();
        }

        public string selectJoinVeiculoForViewModel()
        {
            return this.allFields() + ", " +
                   this.VeiculoDR.allFields() + ", " +
                   this.SituacaoAlteradoPorDR.selectVendedorForRomaneioViewModel();
        }

        /// <summary>
        /// Both joins are INNER, so a romaneio with no matching vehicle row or status-changer row
        /// drops out of the result; the second join is built without this record's table alias.
        /// </summary>
        public string joinVeiculo()
        {
            return @"
            " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, VeiculoDR.TABLE_ALIAS, () => this.Veiculo__Ide, () => this.VeiculoDR.Ide, this.TABLE_ALIAS) + @"
            " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, SituacaoAlteradoPorDR.TABLE_ALIAS, () => this.SituacaoAlteradoPor__Ide, () => this.SituacaoAlteradoPorDR.Ide) + @"";
        }

        /// <summary>
        /// A correlated subquery over the movements whose Romaneio__Ide equals this romaneio's Ide
        /// and whose Status passes SqlFilter.notEqual; for example, two movements with gross
        /// weights 10 and 15 give PesoBruto 25 and QtdeMovimento 2.
        /// </summary>
        public string joinMovimentoForCalculateField()
        {
            return
            @"SELECT 
            " + SqlFunction.getSum(() => MovimentoDR.Peso_Bruto, () => MovimentoDR.Peso_Bruto,
                customAlias: SqlField.onlyField(() => TotalMovimento__PesoBruto)) + @",
            " + SqlFunction.getSum(() => MovimentoDR.Peso_Liquido, () => MovimentoDR.Peso_Liquido,
                customAlias: SqlField.onlyField(() => TotalMovimento__PesoLiquido)) + @",
            " + SqlFunction.getSum(() => MovimentoDR.Total_Final, () => MovimentoDR.Total_Final,
                customAlias: SqlField.onlyField(() => TotalMovimento__TotalFinal)) + @",
            " + SqlFunction.getCount(() => MovimentoDR.Ide, () => MovimentoDR.Ide,
                customAlias: SqlField.onlyField(() => TotalMovimento__QtdeMovimento)) + @"
            FROM " + MovimentoDR.TABLE_ALIAS + @" 
            WHERE " + SqlField.tableAndField(() => MovimentoDR.Romaneio__Ide) + @" = " + SqlField.tableAndField(() => Ide) + @" AND
            " + SqlFilter.notEqual(() => MovimentoDR.Status);
        }

        public string selectJoinVeiculoCalculateFieldMovimento()
        {
            return @"
            " + selectJoinVeiculo() + @",
            " + SqlField.get(() => TotalMovimento__PesoBruto, "MT") + @",
            " + SqlField.get(() => TotalMovimento__PesoLiquido, "MT") + @",
            " + SqlField.get(() => TotalMovimento__TotalFinal, "MT") + @",
            " + SqlField.get(() => TotalMovimento__QtdeMovimento, "MT");
        }

        public string joinVeiculoForViewModel()
        {
            return joinVeiculo() ?? "";
        }

        public string joinVeiculoCalculateFieldMovimento()
        {
            // OUTER APPLY keeps romaneios that have no matching movements; by SQL rules the sums
            // then come back NULL and the count 0.
            return @"
            " + joinVeiculo() + @"
            OUTER APPLY (" + joinMovimentoForCalculateField() + ") AS RomaneioDRMT";
        }

        public void buildIndexJoinFullExpedicao(SqlDataReader dr, string alias = null)
        {
            // Must run before fillJoinFullExpedicao, which reads the expedition through the
            // ordinals set here.
            this.buildIndexJoin(dr);
            ExpedicaoDR.buildIndex(dr);
        }

        public Entity.Romaneio fillJoinFullExpedicao(SqlDataReader dr)
        {
            var obj = this.fillJoin(dr);
            obj.ExpedicaoRelacionada = ExpedicaoDR.fill(dr);
            return obj;
        }

    }
}
