/*
 * Extends the core product grade record with three extra read shapes. joinTamCor and
 * selectJoinTamCor build the LEFT joins to color and size and the matching select list.
 * buildIndexJoinWithEstoqueAtual and fillJoinWithEstoqueAtual add the stock quantity and branch to
 * the usual join fill. The SPED trio selects, indexes and reads just Ide, Codigo and CodigoEan.
 * Each index method must run on the reader before its fill partner.
 */
using System.Data.SqlClient;
using DALCore;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using Entity;
using static Util.Extensions.SqlDataReaderExtension;
using Entity.Sped.ViewModel;

namespace DAL.DataRecords
{
    public class ProdutoGradeDR : DALCore.DataRecords.ProdutoGradeCoreDR
    {
        public int Estoque_Atual;
        public TamanhoDR TamanhoDR = new TamanhoDR();
        public CorDR CorDR = new CorDR();

        public ProdutoGradeDR( ) : base( )
        {
            TamanhoDR = new TamanhoDR();
            CorDR = new CorDR();
        }

        public string joinTamCor()
        {
            // LEFT joins keep grade rows that have no color or size. The color join is qualified
            // by this record's alias, the size join by an empty one.
            return SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, this.CorDR.TABLE_ALIAS, () => Cor__Ide, () => this.CorDR.Ide, this.TABLE_ALIAS) + @"
                      " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, TamanhoDR.TABLE_ALIAS, () => Tamanho__Ide, () => this.TamanhoDR.Ide, "");
        }

        public void buildIndexJoinWithEstoqueAtual(SqlDataReader dr)
        {
            buildIndexJoin(dr);
            // After buildIndexJoin, the stock quantity and branch ordinals are written into
            // Estoque_AtualDR's own fields, and fillJoinWithEstoqueAtual reads them back from
            // there.
            Estoque_AtualDR.Qtde = SqlFunction.getIndex(() => this.Estoque_AtualDR.Qtde, dr);
            Estoque_AtualDR.Filial = SqlFunction.getIndex(() => this.Estoque_AtualDR.Filial, dr);
        }

        public ProdutoGrade fillJoinWithEstoqueAtual(SqlDataReader dr)
        {
            var obj = fillJoin(dr);
            obj.EstoqueAtual = dr.toDecimal(this.Estoque_AtualDR.Qtde);
            obj.Filial = dr.toInt(this.Estoque_AtualDR.Filial);
            return obj;
        }

        public string selectJoinTamCor()
        {
            return allFields() + ", " + this.CorDR.allFields() + ", " + this.TamanhoDR.allFields();
        }

        #region SPED

        public void buildIndexForSped(SqlDataReader dr)
        {
            // These writes replace the ordinals the regular buildIndex stored in the same
            // inherited fields, so an instance holds the ordinals of one query shape at a time.
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            CodigoEan = SqlFunction.getIndex(() => CodigoEan, dr);
        }

        public ProdutoGradeSpedViewModel fillForSped(SqlDataReader dr)
        {
            ProdutoGradeSpedViewModel obj = new ProdutoGradeSpedViewModel();
            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toString(Codigo);
            obj.CodigoEan = dr.toString(CodigoEan);
            return obj;
        }

        public string selectForSped()
        {
            return SqlField.get(() => Ide) + @",
                      " + SqlField.get(() => Codigo) + @",
                      " + SqlField.get(() => CodigoEan);
        }
        #endregion
    }

}
