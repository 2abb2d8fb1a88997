/*
 * Maps the MovimentoProdutoEntrega table to its entity for the DataRecord base class. It builds
 * the column lists for SELECT, INSERT and UPDATE text, makes typed SqlParameters from an entity,
 * and turns SqlDataReader rows back into entities. The int fields named after columns hold no row
 * data: buildIndex fills them with reader column positions, and fill then reads each value through
 * those positions. So buildIndex must run on a reader before fill is called on it. Each method
 * writes out its own column list, so adding or renaming a column means editing every list in step.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlFunction;

namespace DALCore.DataRecords {
    /// <summary>
    /// The int fields below are column positions in the current reader, not values; they are shared
    /// by buildIndex, which sets them, and fill, which reads through them.
    /// </summary>
    public class MovimentoProdutoEntregaCoreDR: DataRecord<MovimentoProdutoEntrega>{
        public override string TABLE_NAME { get;} = "MovimentoProdutoEntrega";
        public override string TABLE_ALIAS {get;} = "MovimentoProdutoEntrega AS MovimentoProdutoEntregaCoreDR";

        /// <summary>
        /// Until buildIndex runs, every position field keeps its default of 0, so fill would read
        /// column 0 for each property.
        /// </summary>
        public int Ide;

        /// <summary>
        /// Id is read by buildIndex, fill and allFields, but it is left out of the insert columns,
        /// insert values, parameters and update list, so these statements never write it.
        /// </summary>
        public int Id;

        public int DataAlteracao;

        public int Status;

        public int SaveWeb;

        public int Movimento__Ide;

        public int MovimentoProduto__Ide;

        public int Produto__Ide;

        public int ProdutoGrade__Ide;

        public int DataEntrega;

        public int Qtde;

        public int QtdeEntregue;

        public int QtdePendenteReservar;

        public int QtdeSaldoFinal;

        public int TipoEntrega;

        public int AlteradoManual;

        public int Localizacao;

        public int Obs;

        public override string PK { 
                get {
            // The key condition is built from Ide alone, with equalOnlyField.
            return equalOnlyField(() =>Ide);
                }
            }

        /// <summary>
        /// The save condition is built on DataAlteracao with lessOnlyField, while PK uses
        /// equalOnlyField on Ide.
        /// </summary>
        public override string DataAlteracaoForSave {
            get{
                return lessOnlyField(() => DataAlteracao);
            }
        }


        /**Monta os parametros para insert  */
        public override SqlParameter[] getParameters(MovimentoProdutoEntrega obj) {
            // Holds the same 17 columns in the same order as allInsert and allInsertValues. Each
            // parameter name comes from get on the same member that allInsertValues uses for its
            // placeholder. SqlDbType follows the entity value: Guids as UniqueIdentifier,
            // quantities as Decimal, flags as Bit, text as VarChar, dates as DateTime.
            SqlParameter[] parameters = {
                create(get(()=>Ide),SqlDbType.UniqueIdentifier,obj.Ide),
                create(get(()=>DataAlteracao),SqlDbType.DateTime,obj.DataAlteracao),
                create(get(()=>Status),SqlDbType.Int,obj.Status),
                create(get(()=>SaveWeb),SqlDbType.Bit,obj.SaveWeb),
                create(get(()=>Movimento__Ide),SqlDbType.UniqueIdentifier,obj.Movimento__Ide),
                create(get(()=>MovimentoProduto__Ide),SqlDbType.UniqueIdentifier,obj.MovimentoProduto__Ide),
                create(get(()=>Produto__Ide),SqlDbType.UniqueIdentifier,obj.Produto__Ide),
                create(get(()=>ProdutoGrade__Ide),SqlDbType.UniqueIdentifier,obj.ProdutoGrade__Ide),
                create(get(()=>DataEntrega),SqlDbType.DateTime,obj.DataEntrega),
                create(get(()=>Qtde),SqlDbType.Decimal,obj.Qtde),
                create(get(()=>QtdeEntregue),SqlDbType.Decimal,obj.QtdeEntregue),
                create(get(()=>QtdePendenteReservar),SqlDbType.Decimal,obj.QtdePendenteReservar),
                create(get(()=>QtdeSaldoFinal),SqlDbType.Decimal,obj.QtdeSaldoFinal),
                create(get(()=>TipoEntrega),SqlDbType.Int,obj.TipoEntrega),
                create(get(()=>AlteradoManual),SqlDbType.Bit,obj.AlteradoManual),
                create(get(()=>Localizacao),SqlDbType.VarChar,obj.Localizacao),
                create(get(()=>Obs),SqlDbType.VarChar,obj.Obs)

            };
            return parameters;

        }

        /**Constroi todos os campos para o insert */
        public override string allInsert(){
            // Column order here must line up position by position with allInsertValues; a column
            // added to only one of the two would shift every later value into the wrong column.
            return @"
                    "+onlyField(()=>Ide)+@",
                    "+onlyField(()=>DataAlteracao)+@",
                    "+onlyField(()=>Status)+@",
                    "+onlyField(()=>SaveWeb)+@",
                    "+onlyField(()=>Movimento__Ide)+@",
                    "+onlyField(()=>MovimentoProduto__Ide)+@",
                    "+onlyField(()=>Produto__Ide)+@",
                    "+onlyField(()=>ProdutoGrade__Ide)+@",
                    "+onlyField(()=>DataEntrega)+@",
                    "+onlyField(()=>Qtde)+@",
                    "+onlyField(()=>QtdeEntregue)+@",
                    "+onlyField(()=>QtdePendenteReservar)+@",
                    "+onlyField(()=>QtdeSaldoFinal)+@",
                    "+onlyField(()=>TipoEntrega)+@",
                    "+onlyField(()=>AlteradoManual)+@",
                    "+onlyField(()=>Localizacao)+@",
                    "+onlyField(()=>Obs)+@"
                    ";
        }

        /**Constroi os values do insert */
        public override string allInsertValues(){
            // Gives one get entry per column in allInsert, in the same order and without Id, so
            // each placeholder meets a parameter from getParameters.
            return @"
                    "+get(()=>Ide)+@",
                    "+get(()=>DataAlteracao)+@",
                    "+get(()=>Status)+@",
                    "+get(()=>SaveWeb)+@",
                    "+get(()=>Movimento__Ide)+@",
                    "+get(()=>MovimentoProduto__Ide)+@",
                    "+get(()=>Produto__Ide)+@",
                    "+get(()=>ProdutoGrade__Ide)+@",
                    "+get(()=>DataEntrega)+@",
                    "+get(()=>Qtde)+@",
                    "+get(()=>QtdeEntregue)+@",
                    "+get(()=>QtdePendenteReservar)+@",
                    "+get(()=>QtdeSaldoFinal)+@",
                    "+get(()=>TipoEntrega)+@",
                    "+get(()=>AlteradoManual)+@",
                    "+get(()=>Localizacao)+@",
                    "+get(()=>Obs)+@"
                    ";
        }                    

        /// <summary>
        /// Builds one equalOnlyField entry for each of the 17 written columns, Ide included, using
        /// the same helper PK uses for its key condition.
        /// </summary>
        public override string allUpdateValues(){
            return @"
                    "+equalOnlyField(()=>Ide)+@",
                    "+equalOnlyField(()=>DataAlteracao)+@",
                    "+equalOnlyField(()=>Status)+@",
                    "+equalOnlyField(()=>SaveWeb)+@",
                    "+equalOnlyField(()=>Movimento__Ide)+@",
                    "+equalOnlyField(()=>MovimentoProduto__Ide)+@",
                    "+equalOnlyField(()=>Produto__Ide)+@",
                    "+equalOnlyField(()=>ProdutoGrade__Ide)+@",
                    "+equalOnlyField(()=>DataEntrega)+@",
                    "+equalOnlyField(()=>Qtde)+@",
                    "+equalOnlyField(()=>QtdeEntregue)+@",
                    "+equalOnlyField(()=>QtdePendenteReservar)+@",
                    "+equalOnlyField(()=>QtdeSaldoFinal)+@",
                    "+equalOnlyField(()=>TipoEntrega)+@",
                    "+equalOnlyField(()=>AlteradoManual)+@",
                    "+equalOnlyField(()=>Localizacao)+@",
                    "+equalOnlyField(()=>Obs)+@"
                    "; 
        }


        /**Traz o objeto preenchido de acordo com o select passado */
        public override MovimentoProdutoEntrega fill(SqlDataReader dr){
             // Each reader call takes a position set by buildIndex, so the reader passed here must
             // have been indexed by buildIndex first.
             MovimentoProdutoEntrega obj = new MovimentoProdutoEntrega();
               obj.Ide= dr.toGuid(Ide); 
                obj.Id= dr.toInt(Id); 
                obj.DataAlteracao= dr.toDateTime(DataAlteracao); 
                obj.Status= dr.toInt(Status); 
                // Bit columns come back as bool through toBool; SaveWeb and AlteradoManual are
                // written as Bit in getParameters to match.
                obj.SaveWeb= dr.toBool(SaveWeb); 
                obj.Movimento__Ide= dr.toGuid(Movimento__Ide); 
                obj.MovimentoProduto__Ide= dr.toGuid(MovimentoProduto__Ide); 
                obj.Produto__Ide= dr.toGuid(Produto__Ide); 
                obj.ProdutoGrade__Ide= dr.toGuid(ProdutoGrade__Ide); 
                obj.DataEntrega= dr.toDateTime(DataEntrega); 
                // The four quantity columns are read with toDecimal, matching the Decimal
                // parameters used when saving.
                obj.Qtde= dr.toDecimal(Qtde); 
                obj.QtdeEntregue= dr.toDecimal(QtdeEntregue); 
                obj.QtdePendenteReservar= dr.toDecimal(QtdePendenteReservar); 
                obj.QtdeSaldoFinal= dr.toDecimal(QtdeSaldoFinal); 
                obj.TipoEntrega= dr.toInt(TipoEntrega); 
                obj.AlteradoManual= dr.toBool(AlteradoManual); 
                obj.Localizacao= dr.toString(Localizacao); 
                obj.Obs= dr.toString(Obs); 
               return obj;
        }
        
        ///<summary>Traz o objeto preenchido de acordo com o select passado, trazendo os campos de join também</summary>
        public override MovimentoProdutoEntrega fillJoin(SqlDataReader dr){
             // This record has no join columns, so the join fill is the plain fill; anything added
             // here must be matched in buildIndexJoin.
             MovimentoProdutoEntrega obj = fill(dr);
               return obj;
        }

        /**Monta os Indices no SqlDataReader */
        public override void buildIndex(SqlDataReader dr,string alias=null){
            // Each getIndex call resolves one column in the reader, with the optional alias passed
            // through. The result overwrites the field, so indexing a second reader replaces the
            // positions from the first.
            Ide = getIndex(()=> Ide,dr,alias);
            Id = getIndex(()=> Id,dr,alias);
            DataAlteracao = getIndex(()=> DataAlteracao,dr,alias);
            Status = getIndex(()=> Status,dr,alias);
            SaveWeb = getIndex(()=> SaveWeb,dr,alias);
            Movimento__Ide = getIndex(()=> Movimento__Ide,dr,alias);
            MovimentoProduto__Ide = getIndex(()=> MovimentoProduto__Ide,dr,alias);
            Produto__Ide = getIndex(()=> Produto__Ide,dr,alias);
            ProdutoGrade__Ide = getIndex(()=> ProdutoGrade__Ide,dr,alias);
            DataEntrega = getIndex(()=> DataEntrega,dr,alias);
            Qtde = getIndex(()=> Qtde,dr,alias);
            QtdeEntregue = getIndex(()=> QtdeEntregue,dr,alias);
            QtdePendenteReservar = getIndex(()=> QtdePendenteReservar,dr,alias);
            QtdeSaldoFinal = getIndex(()=> QtdeSaldoFinal,dr,alias);
            TipoEntrega = getIndex(()=> TipoEntrega,dr,alias);
            AlteradoManual = getIndex(()=> AlteradoManual,dr,alias);
            Localizacao = getIndex(()=> Localizacao,dr,alias);
            Obs = getIndex(()=> Obs,dr,alias);
        }
        
        ///<summary>Monta os Indices no SqlDataReader, trazendo os campos de join também</summary>
        public override void buildIndexJoin(SqlDataReader dr,string alias=null){
            // Delegates to buildIndex because no join columns exist, so fillJoin finds the same
            // positions that fill uses.
            buildIndex(dr,alias);
        }
        /**Todos os campos da tabela */
        public override string allFields(string alias=null){
            // Lists all 18 columns, Id included, each through get with the same optional alias, so
            // a SELECT built from it gives buildIndex every column that fill reads.
            return @"
                "+get(()=>Ide,alias)+@",
                "+get(()=>Id,alias)+@",
                "+get(()=>DataAlteracao,alias)+@",
                "+get(()=>Status,alias)+@",
                "+get(()=>SaveWeb,alias)+@",
                "+get(()=>Movimento__Ide,alias)+@",
                "+get(()=>MovimentoProduto__Ide,alias)+@",
                "+get(()=>Produto__Ide,alias)+@",
                "+get(()=>ProdutoGrade__Ide,alias)+@",
                "+get(()=>DataEntrega,alias)+@",
                "+get(()=>Qtde,alias)+@",
                "+get(()=>QtdeEntregue,alias)+@",
                "+get(()=>QtdePendenteReservar,alias)+@",
                "+get(()=>QtdeSaldoFinal,alias)+@",
                "+get(()=>TipoEntrega,alias)+@",
                "+get(()=>AlteradoManual,alias)+@",
                "+get(()=>Localizacao,alias)+@",
                "+get(()=>Obs,alias)+@"
                ";
        }
    }
}
