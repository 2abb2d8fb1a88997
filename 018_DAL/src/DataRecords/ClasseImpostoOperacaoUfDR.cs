/*
 * Pairs each per-UF row with its ClasseImpostoOperacao parent. The select lists both tables'
 * fields under one alias, and the join INNER joins the parent on ClasseImpostoOperacao__Ide equal
 * to its Ide.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords {
    public class ClasseImpostoOperacaoUfDR : DALCore.DataRecords.ClasseImpostoOperacaoUfCoreDR {

        public String selectForJoinDefault(String alias = null) {
            ClasseImpostoOperacaoDR cioDR = new ClasseImpostoOperacaoDR();

            return this.allFields(alias) + ", " + cioDR.allFields(alias);
        }

        public String joinDefault(String alias = null) {
            ClasseImpostoOperacaoDR cioDR = new ClasseImpostoOperacaoDR();
            // The ?? turns a null join string into an empty one.
            return SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, cioDR.TABLE_ALIAS, () => this.ClasseImpostoOperacao__Ide, () => cioDR.Ide, this.TABLE_ALIAS)?? "";
        }

    }
}
