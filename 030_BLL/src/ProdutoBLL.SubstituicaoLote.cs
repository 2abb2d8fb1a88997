using System;
using System.Collections.Generic;
using DAL;
using Entity;
using Util.Enumerators;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using DAL.DataRecords;
using Entity.Enumerators.ProdutoEnumerators;
using Util.Extensions;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Replaces one product attribute in bulk: every product whose column holds oldCampo's
        /// value gets newCampo's value, and its Ultima_Alteracao is set to now. oldCampo and
        /// newCampo must be the entity type that matches campo (for example Classe for CLASSE),
        /// except NCM, which uses their ToString(), and ORIGEM, which uses toInt(); otherwise the
        /// casts below throw.
        /// </summary>
        private static void updateCamposEmLote(CamposForAlteracaoLoteEnumerator campo, object oldCampo, object newCampo)
        {
            // Checked before any SQL text is built, so input it rejects never reaches the
            // database.
            isValidUpdateCampos(campo, oldCampo, newCampo);
            ProdutoDAL db = new ProdutoDAL();

            // The base filter skips products whose Status is Excluido. It ends with " AND ", so
            // the chosen branch has to append the column condition that completes it.
            db.where = SqlFilter.notEqualOnlyField<int>(() => db.tbl.Status) + " AND ";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(
                    SqlFilter.get<int>(()=>db.tbl.Status),
                    System.Data.SqlDbType.Int,
                    (Registro.Status.Excluido).toInt())
            };

            //Classe
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSE))
            {
                // Class is stored both as a code and as an Ide, and both are set together so they
                // stay consistent. Rows are matched on the Ide alone.
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Classe) + ",\r\n                              " +
                                      SqlFilter.equalOnlyField<int>(() => db.tbl.Classe__Ide);

                // The "old" suffix gives the WHERE parameter a name different from the SET
                // parameter on the same column. Without it both values would share one name and
                // the filter would compare against the new value.
                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Classe__Ide, "old"); 
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Classe), 
                    System.Data.SqlDbType.Int, 
                    ((Classe)newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Classe__Ide), 
                    System.Data.SqlDbType.UniqueIdentifier, 
                    ((Classe)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Classe__Ide,"old"), 
                    System.Data.SqlDbType.UniqueIdentifier, 
                    ((Classe)oldCampo).Ide));
            }

            //Subclasse
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.SUBCLASSE))
            {
                // Same pattern as class: code and Ide are set together, and rows are matched on
                // the old Ide.
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Subclasse) + ",\r\n                              " +
                                      SqlFilter.equalOnlyField<int>(() => db.tbl.Subclasse__Ide);

                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Subclasse__Ide, "old");
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Subclasse),
                    System.Data.SqlDbType.Int,
                    ((Subclasse)newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Subclasse__Ide),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Subclasse)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Subclasse__Ide, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Subclasse)oldCampo).Ide));
            }

            //Grupo
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.GRUPO))
            {
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Grupo) + ",\r\n                              " +
                                      SqlFilter.equalOnlyField<int>(() => db.tbl.Grupo__Ide);

                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Grupo__Ide, "old");
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Grupo),
                    System.Data.SqlDbType.Int,
                    ((Grupo)newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Grupo__Ide),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Grupo)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Grupo__Ide, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Grupo)oldCampo).Ide));
            }

            //Familia
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.FAMILIA))
            {
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Familia) + ",\r\n                              " +
                                      SqlFilter.equalOnlyField<int>(() => db.tbl.Familia__Ide);

                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Familia__Ide, "old");
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Familia),
                    System.Data.SqlDbType.Int,
                    ((Familia)newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Familia__Ide),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Familia)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Familia__Ide, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Familia)oldCampo).Ide));
            }

            //Marca
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.MARCA))
            {
                // Brand keeps only an Ide column, so it is set and matched by Ide alone.
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Marca) ?? "";

                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Marca, "old");
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Marca),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Marca)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Marca, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Marca)oldCampo).Ide));
            }

            //area_impressao
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.AREA_IMPRESSAO))
            {
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Area_Impressao__Ide) ?? "";

                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Area_Impressao__Ide, "old");
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Area_Impressao__Ide),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Area_Impressao)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Area_Impressao__Ide, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Area_Impressao)oldCampo).Ide));
            }

            //classificacaomercadologica
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSIFICACAO_MERCADOLOGICA))
            {
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Classificacao_Mercadologica__Ide) ?? "";

                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Classificacao_Mercadologica__Ide, "old");
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Classificacao_Mercadologica__Ide),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Classificacao_Mercadologica)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Classificacao_Mercadologica__Ide, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Classificacao_Mercadologica)oldCampo).Ide));
            }

            //classeimposto
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSE_DE_IMPOSTO))
            {
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.ClasseImposto__Ide) ?? "";
                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.ClasseImposto__Ide, "old") ?? "";
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.ClasseImposto__Ide),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((ClasseImposto)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.ClasseImposto__Ide, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((ClasseImposto)oldCampo).Ide));
            }

            //unidademedida
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.UNIDADE_DE_MEDIDA))
            {
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Unidade_Venda__Ide) ?? "";
                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Unidade_Venda__Ide, "old") ?? "";
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Unidade_Venda__Ide),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((UnidadeMedida)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Unidade_Venda__Ide, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((UnidadeMedida)oldCampo).Ide));
            }

            //cest
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.CEST))
            {
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.CEST) ?? "";
                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.CEST, "old") ?? "";
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.CEST),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Cest)newCampo).Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.CEST, "old"),
                    System.Data.SqlDbType.UniqueIdentifier,
                    ((Cest)oldCampo).Ide));
            }

            //ncm
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.NCM))
            {
                // The CEST is looked up from the new NCM text so that both fiscal columns change
                // in the same statement. Its Ide is written below together with the NCM.
                Cest cest = CestBLL.getByNCM(newCampo.ToString());
                // Unlike the other branches, this one sets two unrelated columns, NCM and CEST,
                // but filters only on the old NCM.
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.NCM) + ", \r\n                              " +
                           SqlFilter.equalOnlyField<int>(() => db.tbl.CEST);
                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.NCM, "old") ?? "";
                // NCM is a text code, so it is sent as VarChar from ToString(), not as an Ide.
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.NCM),
                    System.Data.SqlDbType.VarChar,
                    newCampo.ToString()));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.CEST),
                    System.Data.SqlDbType.UniqueIdentifier,
                    cest.Ide));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.NCM, "old"),
                    System.Data.SqlDbType.VarChar,
                    oldCampo.ToString()));
            }

            //origem
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.ORIGEM))
            {
                db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Origem_Mercadoria) ?? "";
                db.where += SqlFilter.equalOnlyField<int>(() => db.tbl.Origem_Mercadoria, "old") ?? "";
                // The origin is stored as an integer, converted from the value passed in through
                // toInt().
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Origem_Mercadoria),
                    System.Data.SqlDbType.Int,
                    newCampo.toInt()));
                db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Origem_Mercadoria, "old"),
                    System.Data.SqlDbType.Int,
                    oldCampo.toInt()));
            }

            // Runs after whichever branch matched and appends with a leading comma, so it relies
            // on field already holding that branch's SET list. The stamp uses the local clock of
            // the machine running this code.
            db.field += ", "+SqlFilter.equalOnlyField<int>(() => db.tbl.Ultima_Alteracao);
            db.param.Add(SqlDbParameter.create(
                    SqlFilter.get<int>(() => db.tbl.Ultima_Alteracao),
                    System.Data.SqlDbType.DateTime,
                    DateTime.Now));

            // NULL matches none of the branches, so field would hold only the timestamp. No update
            // is sent in that case.
            if(!campo.Equals(CamposForAlteracaoLoteEnumerator.NULL))
                db.updateField();
            
        }

    }
}
