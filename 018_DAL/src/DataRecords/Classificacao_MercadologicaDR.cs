/*
 * Reads Classificacao_Mercadologica rows joined with their Classe, Subclasse, Grupo, Familia and
 * Setor levels, in several column shapes. Each shape pairs a buildIndex method with a fill method.
 * The buildIndex method makes this DR and its nested level DRs store reader indexes for their
 * columns. The fill method then builds objects from the current row through those indexes, so you
 * build once per reader and fill once per row. The Adicional shape also supplies its select and
 * GROUP BY lists, and each Gourmet list shape calls the one before it.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords {
    public class Classificacao_MercadologicaDR : DALCore.DataRecords.Classificacao_MercadologicaCoreDR {

        /// <summary>
        /// The Gourmet methods include every level whose numeric value is at most the one passed,
        /// from CLASSE (0) to SETOR (4), so reordering these values changes which levels are read.
        /// </summary>
        public enum TABLE_JOIN {
            CLASSE,
            SUBCLASSE,
            GRUPO,
            FAMILIA,
            SETOR
        }

        /// <summary>
        /// Levels are included cumulatively. For example, passing GRUPO (2) indexes Classe (0),
        /// Subclasse (1) and Grupo (2) and skips Familia and Setor; passing SETOR indexes all five.
        /// </summary>
        public void buildIndexJoinForGourmet(SqlDataReader dr, TABLE_JOIN joinTables) {
            if ((int) TABLE_JOIN.CLASSE <= (int) joinTables)
                this.ClasseDR.buildIndexJoin(dr);
            if ((int) TABLE_JOIN.SUBCLASSE <= (int) joinTables)
                this.SubclasseDR.buildIndexJoin(dr);
            if ((int) TABLE_JOIN.GRUPO <= (int) joinTables)
                this.GrupoDR.buildIndexJoin(dr);
            if ((int) TABLE_JOIN.FAMILIA <= (int) joinTables)
                this.FamiliaDR.buildIndexJoin(dr);
            if ((int) TABLE_JOIN.SETOR <= (int) joinTables)
                this.SetorDR.buildIndexJoin(dr);
        }

        /// <summary>
        /// Pass the same joinTables given to buildIndexJoinForGourmet, since only the levels that
        /// call indexed can be read. Levels above joinTables are left as the new object sets them.
        /// </summary>
        public Classificacao_Mercadologica fillJoinForGourmet(SqlDataReader dr, TABLE_JOIN joinTables) {
            Classificacao_Mercadologica obj = new Classificacao_Mercadologica();

            if ((int) TABLE_JOIN.CLASSE <= (int) joinTables)
                obj.Classe = this.ClasseDR.fillJoin(dr);
            if ((int) TABLE_JOIN.SUBCLASSE <= (int) joinTables)
                obj.Subclasse = this.SubclasseDR.fillJoin(dr);
            if ((int) TABLE_JOIN.GRUPO <= (int) joinTables)
                obj.Grupo = this.GrupoDR.fillJoin(dr);
            if ((int) TABLE_JOIN.FAMILIA <= (int) joinTables)
                obj.Familia = this.FamiliaDR.fillJoin(dr);
            if ((int) TABLE_JOIN.SETOR <= (int) joinTables)
                obj.Setor = this.SetorDR.fillJoin(dr);

            return obj;
        }

        /// <summary>
        /// Six columns, none aliased: the classification Ide and the Nome of each level.
        /// groupByJoinAdicional and buildIndexJoinAdicional cover the same six columns.
        /// </summary>
        public string selectJoinAdicional()
            => SqlField.get(() => this.Ide) + @",
                                                  " + SqlField.get(() => this.ClasseDR.Nome) + @",
                                                  " + SqlField.get(() => this.SubclasseDR.Nome) + @",
                                                  " + SqlField.get(() => this.GrupoDR.Nome) + @",
                                                  " + SqlField.get(() => this.FamiliaDR.Nome) + @",
                                                  " + SqlField.get(() => this.SetorDR.Nome);

        /// <summary>
        /// Only the adicional table is a LEFT join, so a classification with no adicional is kept.
        /// The INNER joins drop rows missing any level. The setor join matches Setor__Ide with
        /// SetorDR.Ide.
        /// </summary>
        public string joinAdicional()
            => SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, this.AdicionalDR.TABLE_ALIAS, () => this.Ide, () => this.AdicionalDR.ClassificacaoMercadologica__Ide, this.TABLE_ALIAS) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.ClasseDR.TABLE_ALIAS, () => this.ClasseId, () => this.ClasseDR.Codigo) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.SubclasseDR.TABLE_ALIAS, () => this.SubclasseId, () => this.SubclasseDR.Codigo) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.GrupoDR.TABLE_ALIAS, () => this.GrupoId, () => this.GrupoDR.Codigo) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.FamiliaDR.TABLE_ALIAS, () => this.FamiliaId, () => this.FamiliaDR.Codigo) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.SetorDR.TABLE_ALIAS, () => this.Setor__Ide, () => this.SetorDR.Ide);

        /// <summary>
        /// Repeats the selectJoinAdicional columns in tableAndField form so a GROUP BY matches the
        /// select list; a column added to one must be added to the other.
        /// </summary>
        public string groupByJoinAdicional()
            => SqlField.tableAndField(() => this.Ide) + @",
                                                   " + SqlField.tableAndField(() => this.ClasseDR.Nome) + @",
                                                   " + SqlField.tableAndField(() => this.SubclasseDR.Nome) + @",
                                                   " + SqlField.tableAndField(() => this.GrupoDR.Nome) + @",
                                                   " + SqlField.tableAndField(() => this.FamiliaDR.Nome) + @",
                                                   " + SqlField.tableAndField(() => this.SetorDR.Nome);

        /// <summary>
        /// Indexes the same six columns that selectJoinAdicional lists, passing the alias to each
        /// lookup.
        /// </summary>
        public void buildIndexJoinAdicional(SqlDataReader dr, String alias = null) {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.ClasseDR.Nome = SqlFunction.getIndex(() => this.ClasseDR.Nome, dr, alias);
            this.SubclasseDR.Nome = SqlFunction.getIndex(() => this.SubclasseDR.Nome, dr, alias);
            this.GrupoDR.Nome = SqlFunction.getIndex(() => this.GrupoDR.Nome, dr, alias);
            this.FamiliaDR.Nome = SqlFunction.getIndex(() => this.FamiliaDR.Nome, dr, alias);
            this.SetorDR.Nome = SqlFunction.getIndex(() => this.SetorDR.Nome, dr, alias);
        }
        /// <summary>
        /// Same as buildIndexJoinAdicional with a null alias.
        /// </summary>
        public void buildIndexJoinAdicionalWithoutAlias(SqlDataReader dr) => this.buildIndexJoinAdicional(dr);

        /// <summary>
        /// Writes the names into the nested Classe-to-Setor objects instead of replacing them, so
        /// it depends on a new Classificacao_Mercadologica already holding them. No other level
        /// column is read from the row.
        /// </summary>
        public Classificacao_Mercadologica fillJoinAdicional(SqlDataReader dr) {
            Classificacao_Mercadologica obj = new Classificacao_Mercadologica();
            obj.Ide                 = dr.toGuid   (this.Ide);
            obj.Classe.Nome         = dr.toString (this.ClasseDR.Nome);
            obj.Subclasse.Nome      = dr.toString (this.SubclasseDR.Nome);
            obj.Grupo.Nome          = dr.toString (this.GrupoDR.Nome);
            obj.Familia.Nome        = dr.toString (this.FamiliaDR.Nome);
            obj.Setor.Nome          = dr.toString (this.SetorDR.Nome);         
            return obj;
        }

        /// <summary>
        /// Indexes the classification and all five levels through each DR's own buildIndex, so the
        /// reader must carry every column those methods look up.
        /// </summary>
        public void buildIndexJoinWithSetor(SqlDataReader dr) {
            this.buildIndex(dr);
            this.ClasseDR.buildIndex(dr);
            this.SubclasseDR.buildIndex(dr);
            this.GrupoDR.buildIndex(dr);
            this.FamiliaDR.buildIndex(dr);
            this.SetorDR.buildIndex(dr);            
        }

        /// <summary>
        /// Starts from the classification's own fill and replaces each level with a fully filled
        /// object from its DR.
        /// </summary>
        public Classificacao_Mercadologica fillJoinWithSetor(SqlDataReader dr) {
            Classificacao_Mercadologica obj = this.fill(dr);
            obj.Classe      = this.ClasseDR.fill(dr);
            obj.Subclasse   = this.SubclasseDR.fill(dr);
            obj.Grupo       = this.GrupoDR.fill(dr);
            obj.Familia     = this.FamiliaDR.fill(dr);
            obj.Setor       = this.SetorDR.fill(dr);           
            return obj;
        }

        /// <summary>
        /// Same as the Setor version but stops at Familia and leaves Setor unindexed.
        /// </summary>
        public void buildIndexJoinWithoutFotos(SqlDataReader dr) {
            this.buildIndex(dr);
            this.ClasseDR.buildIndex(dr);
            this.SubclasseDR.buildIndex(dr);
            this.GrupoDR.buildIndex(dr);
            this.FamiliaDR.buildIndex(dr);
        }

        /// <summary>
        /// Setor is not filled here, so it keeps whatever the object returned by fill holds.
        /// </summary>
        public Classificacao_Mercadologica fillJoinWithoutFotos(SqlDataReader dr) {
            Classificacao_Mercadologica obj = this.fill(dr);
            obj.Classe = this.ClasseDR.fill(dr);
            obj.Subclasse = this.SubclasseDR.fill(dr);
            obj.Grupo = this.GrupoDR.fill(dr);
            obj.Familia = this.FamiliaDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Indexes only Classe and its FotoDR. The Subclasse and Grupo list shapes call this first
        /// and then add their own level.
        /// </summary>
        public void buildIndexForListClasseGourmet(SqlDataReader dr) {
            this.ClasseDR.buildIndex(dr);
            this.ClasseDR.FotoDR.buildIndex(dr);
        }

        /// <summary>
        /// Tipo marks the deepest level filled. The deeper list fills call this method and then
        /// overwrite Tipo.
        /// </summary>
        public Classificacao_MercadologicaWrapper fillJoinForListClasseGourmet(SqlDataReader dr) {
            Classificacao_MercadologicaWrapper obj = new Classificacao_MercadologicaWrapper();
            obj.Tipo = Classificacao_Mercadologica.TIPO.CLASSE;
            obj.Classe      = this.ClasseDR.fill(dr);
            obj.Classe_Foto = this.ClasseDR.FotoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// The reader must also carry the Classe and Classe photo columns, since this indexes them
        /// first.
        /// </summary>
        public void buildIndexForListSubClasseGourmet(SqlDataReader dr) {
            this.buildIndexForListClasseGourmet(dr);
            this.SubclasseDR.buildIndex(dr);
            this.SubclasseDR.Subclasse_FotoDR.buildIndex(dr);
        }

        /// <summary>
        /// Fills Classe and its photo through the Classe version, then sets Tipo to SUBCLASSE and
        /// adds the Subclasse and its photo.
        /// </summary>
        public Classificacao_MercadologicaWrapper fillJoinForListSubClasseGourmet(SqlDataReader dr) {
            Classificacao_MercadologicaWrapper obj = this.fillJoinForListClasseGourmet(dr);
            obj.Tipo = Classificacao_Mercadologica.TIPO.SUBCLASSE;
            obj.Subclasse = this.SubclasseDR.fill(dr);
            obj.Subclasse_Foto = this.SubclasseDR.Subclasse_FotoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Indexes Classe and Subclasse with their photos through the Subclasse version before
        /// adding Grupo.
        /// </summary>
        public void buildIndexForListGrupoGourmet(SqlDataReader dr) {
            this.buildIndexForListSubClasseGourmet(dr);
            this.GrupoDR.buildIndex(dr);
            this.GrupoDR.Grupo_FotoDR.buildIndex(dr);
        }

        /// <summary>
        /// The chain runs from Grupo to Subclasse to Classe, so the result carries all three levels
        /// with their photos. Tipo ends as GRUPO because that is the last value assigned.
        /// </summary>
        public Classificacao_MercadologicaWrapper fillJoinForListGrupoGourmet(SqlDataReader dr) {
            Classificacao_MercadologicaWrapper obj = this.fillJoinForListSubClasseGourmet(dr);
            obj.Tipo = Classificacao_Mercadologica.TIPO.GRUPO;
            obj.Grupo = this.GrupoDR.fill(dr);
            obj.Grupo_Foto = this.GrupoDR.Grupo_FotoDR.fill(dr);
            return obj;
        }
    }
}
