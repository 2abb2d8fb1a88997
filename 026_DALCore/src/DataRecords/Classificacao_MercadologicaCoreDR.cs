/*
 * Maps the Classificacao_Mercadologica entity to its SQL table. It builds the column list,
 * parameter placeholders and SET pairs used by inserts and updates, turns an entity into typed
 * SqlParameters, and reads reader rows back into entities. The int fields hold column ordinals,
 * not data: buildIndex or buildIndexJoin must run against a reader first to record where each
 * column sits, and fill or fillJoin then read each value at that ordinal. The joined path goes
 * through child records for Classe, Subclasse, Grupo, Familia and Setor, and each child keeps its
 * own ordinals on this instance.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// A column added here must be added in step to the field list, getParameters, allInsert,
    /// allInsertValues, allUpdateValues, fill, buildIndex and allFields, since each method lists
    /// the sixteen columns by hand.
    /// </summary>
    public class Classificacao_MercadologicaCoreDR : DataRecord<Classificacao_Mercadologica>
    {
        /// <summary>
        /// Like every int field below, this starts at 0 and stays 0 until buildIndex runs, so
        /// calling fill before buildIndex reads every value from column 0.
        /// </summary>
        public int Ide;
        public int DataAlteracao;
        public int ClasseId;
        public int SubclasseId;
        public int GrupoId;
        public int FamiliaId;
        public int Status;
        public int IdIfood;
        public int IdNuvemShop;
        public int Classe__Ide;
        public int Subclasse__Ide;
        public int Grupo__Ide;
        public int Familia__Ide;
        public int Filial;
        public int SaveWeb;
        public int Setor__Ide;

        /// <summary>
        /// An equality condition on Ide alone, made by the same helper that builds the SET pairs in
        /// allUpdateValues.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Built like PK but through lessOnlyField, and on DataAlteracao instead of the key.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        public override string TABLE_NAME { get; } = "Classificacao_Mercadologica";
        /// <summary>
        /// The alias given to the table is the class's own name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Classificacao_Mercadologica AS Classificacao_MercadologicaCoreDR";

        /// <summary>
        /// Created together with this record, so each instance owns a separate set of child
        /// ordinals that buildIndexJoin fills and fillJoin reads.
        /// </summary>
        public ClasseCoreDR ClasseDR = new ClasseCoreDR();
        public SubclasseCoreDR SubclasseDR = new SubclasseCoreDR();
        public GrupoCoreDR GrupoDR = new GrupoCoreDR();
        public FamiliaCoreDR FamiliaDR = new FamiliaCoreDR();
        public SetorCoreDR SetorDR = new SetorCoreDR();

        public ProdutoCoreDR ProdutoDR;
        public Favorito_ProdutoCoreDR FavoritoProdutoDR;
        public AdicionalCoreDR AdicionalDR;

        public override SqlParameter[] getParameters(Classificacao_Mercadologica obj)
        {
            // Each SqlDbType matches the conversion fill uses for the same column:
            // UniqueIdentifier with toGuid, DateTime with toDateTime, BigInt with toLong, Bit with
            // toBool, Int with toInt. The names come from SqlFilter.get, the same helper as
            // allInsertValues, so each parameter lines up with its placeholder.
            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao),System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => ClasseId),System.Data.SqlDbType.Int, obj.ClasseId),
                SqlDbParameter.create(SqlFilter.get(() => SubclasseId),System.Data.SqlDbType.Int, obj.SubclasseId),
                SqlDbParameter.create(SqlFilter.get(() => GrupoId),System.Data.SqlDbType.Int, obj.GrupoId),
                SqlDbParameter.create(SqlFilter.get(() => FamiliaId),System.Data.SqlDbType.Int, obj.FamiliaId),
                SqlDbParameter.create(SqlFilter.get(() => Status),System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => IdIfood),System.Data.SqlDbType.UniqueIdentifier, obj.IdIfood),
                SqlDbParameter.create(SqlFilter.get(() => IdNuvemShop),System.Data.SqlDbType.BigInt, obj.IdNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => Classe__Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Classe__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Subclasse__Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Subclasse__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Grupo__Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Grupo__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Familia__Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Familia__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial),System.Data.SqlDbType.Int, obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb),System.Data.SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => Setor__Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Setor__Ide),
            };

            // The array holds one entry per column, sixteen in all, in the same order as the other
            // lists.
            return parameters;
        }

        public override string allInsert()
        {
            // INSERT pairs columns with values by position, so this order must stay identical to
            // allInsertValues; swapping two entries in only one list writes values into the wrong
            // columns.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => ClasseId) + @",
                    " + SqlField.onlyField(() => SubclasseId) + @",
                    " + SqlField.onlyField(() => GrupoId) + @",
                    " + SqlField.onlyField(() => FamiliaId) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => IdIfood) + @",
                    " + SqlField.onlyField(() => IdNuvemShop) + @",
                    " + SqlField.onlyField(() => Classe__Ide) + @",
                    " + SqlField.onlyField(() => Subclasse__Ide) + @",
                    " + SqlField.onlyField(() => Grupo__Ide) + @",
                    " + SqlField.onlyField(() => Familia__Ide) + @",
                    " + SqlField.onlyField(() => Filial) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => Setor__Ide);
        }

        public override string allInsertValues()
        {
            // Same helper and order as the parameter names in getParameters, so each placeholder
            // resolves to the parameter for the same column.
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => ClasseId) + @",
                    " + SqlFilter.get(() => SubclasseId) + @",
                    " + SqlFilter.get(() => GrupoId) + @",
                    " + SqlFilter.get(() => FamiliaId) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => IdIfood) + @",
                    " + SqlFilter.get(() => IdNuvemShop) + @",
                    " + SqlFilter.get(() => Classe__Ide) + @",
                    " + SqlFilter.get(() => Subclasse__Ide) + @",
                    " + SqlFilter.get(() => Grupo__Ide) + @",
                    " + SqlFilter.get(() => Familia__Ide) + @",
                    " + SqlFilter.get(() => Filial) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => Setor__Ide);
        }

        public override string allUpdateValues()
        {
            // The pairs include Ide itself, so an update also sets the key from its own parameter
            // value alongside the other fifteen columns.
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => ClasseId) + @",
                    " + SqlFilter.equalOnlyField(() => SubclasseId) + @",
                    " + SqlFilter.equalOnlyField(() => GrupoId) + @",
                    " + SqlFilter.equalOnlyField(() => FamiliaId) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => IdIfood) + @",
                    " + SqlFilter.equalOnlyField(() => IdNuvemShop) + @",
                    " + SqlFilter.equalOnlyField(() => Classe__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Subclasse__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Grupo__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Familia__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Filial) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => Setor__Ide);
        }

        public override Classificacao_Mercadologica fill(SqlDataReader dr)
        {
            // A new entity is built on every call, and the reader must already sit on a row.
            Classificacao_Mercadologica obj = new Classificacao_Mercadologica();

            // Ide here is the ordinal that buildIndex stored, not a key value; for example, with
            // Ide at 0 and DataAlteracao at 1 this reads a Guid from column 0 and a DateTime from
            // column 1.
            obj.Ide = dr.toGuid(Ide);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.ClasseId = dr.toInt(ClasseId);
            obj.SubclasseId = dr.toInt(SubclasseId);
            obj.GrupoId = dr.toInt(GrupoId);
            obj.FamiliaId = dr.toInt(FamiliaId);
            obj.Status = dr.toInt(Status);
            obj.IdIfood = dr.toGuid(IdIfood);
            obj.IdNuvemShop = dr.toLong(IdNuvemShop);
            obj.Classe__Ide = dr.toGuid(Classe__Ide);
            obj.Subclasse__Ide = dr.toGuid(Subclasse__Ide);
            obj.Grupo__Ide = dr.toGuid(Grupo__Ide);
            obj.Familia__Ide = dr.toGuid(Familia__Ide);
            obj.Filial = dr.toInt(Filial);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.Setor__Ide = dr.toGuid(Setor__Ide);

            return obj;
        }

        public override Classificacao_Mercadologica fillJoin(SqlDataReader dr)
        {
            // The base columns are filled first through fill, then each related entity is read
            // from the same row by its child record.
            Classificacao_Mercadologica obj = fill(dr);

            // The child records read at the ordinals they stored in buildIndexJoin; without that
            // call they still hold their starting values.
            obj.Classe = ClasseDR.fillJoin(dr);
            obj.Subclasse = SubclasseDR.fillJoin(dr);
            obj.Grupo = GrupoDR.fillJoin(dr);
            obj.Familia = FamiliaDR.fillJoin(dr);
            obj.Setor = SetorDR.fillJoin(dr);

            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // getIndex receives the field through a lambda together with the reader and the alias,
            // and its result replaces the field's previous ordinal, so a second call for a
            // different reader overwrites the first.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            ClasseId = SqlFunction.getIndex(() => ClasseId, dr, alias);
            SubclasseId = SqlFunction.getIndex(() => SubclasseId, dr, alias);
            GrupoId = SqlFunction.getIndex(() => GrupoId, dr, alias);
            FamiliaId = SqlFunction.getIndex(() => FamiliaId, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            IdIfood = SqlFunction.getIndex(() => IdIfood, dr, alias);
            IdNuvemShop = SqlFunction.getIndex(() => IdNuvemShop, dr, alias);
            Classe__Ide = SqlFunction.getIndex(() => Classe__Ide, dr, alias);
            Subclasse__Ide = SqlFunction.getIndex(() => Subclasse__Ide, dr, alias);
            Grupo__Ide = SqlFunction.getIndex(() => Grupo__Ide, dr, alias);
            Familia__Ide = SqlFunction.getIndex(() => Familia__Ide, dr, alias);
            Filial = SqlFunction.getIndex(() => Filial, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            Setor__Ide = SqlFunction.getIndex(() => Setor__Ide, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The alias reaches only this record's own columns; each child below gets null.
            buildIndex(dr, alias);

            // Runs after buildIndex and in the same order that fillJoin later reads the children.
            ClasseDR.buildIndexJoin(dr, null);
            SubclasseDR.buildIndexJoin(dr, null);
            GrupoDR.buildIndexJoin(dr, null);
            FamiliaDR.buildIndexJoin(dr, null);
            SetorDR.buildIndexJoin(dr, null);
        }

        public override string allFields(string alias = null)
        {
            // The columns come in the same order as allInsert, each passed with the optional
            // alias, and the string starts with a line break like the other column lists.
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => ClasseId, alias) + @",
                " + SqlField.get(() => SubclasseId, alias) + @",
                " + SqlField.get(() => GrupoId, alias) + @",
                " + SqlField.get(() => FamiliaId, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => IdIfood, alias) + @",
                " + SqlField.get(() => IdNuvemShop, alias) + @",
                " + SqlField.get(() => Classe__Ide, alias) + @",
                " + SqlField.get(() => Subclasse__Ide, alias) + @",
                " + SqlField.get(() => Grupo__Ide, alias) + @",
                " + SqlField.get(() => Familia__Ide, alias) + @",
                " + SqlField.get(() => Filial, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @",
                " + SqlField.get(() => Setor__Ide, alias);
        }
    }
}
