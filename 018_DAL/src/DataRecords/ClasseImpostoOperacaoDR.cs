/*
 * Builds SELECT column lists and JOIN clauses for ClasseImpostoOperacao rows joined with their
 * Operacao and CFOP records, with a variant that also brings in the per-UF rows. The select and
 * join methods work in pairs: the UF columns in the WithUf select exist only when the WithUf join
 * is used. Each join string chains INNER joins separated by line breaks, and only the first join
 * gets this table's alias.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords {
    public class ClasseImpostoOperacaoDR : DALCore.DataRecords.ClasseImpostoOperacaoCoreDR {

        public String selectForJoinDefaultWithUf(String alias = null) {
            ClasseImpostoOperacaoUfDR cioUfDR = new ClasseImpostoOperacaoUfDR();

            return this.allFields(alias) + ", "
                + this.OperacaoDR.allFields(alias) + ", "
                + this.CFOPObjDR.allFields(alias) + ", "
                + cioUfDR.allFields(null);
        }

        public String joinDefaultWithUf(String alias = null) {
            ClasseImpostoOperacaoUfDR ufDr = new ClasseImpostoOperacaoUfDR();

            return SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.OperacaoDR.TABLE_ALIAS, () => this.Operacao__Codigo, () => this.OperacaoDR.Codigo, this.TABLE_ALIAS) + @"
                     " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.CFOPObjDR.TABLE_ALIAS, () => this.Cfop__Codigo, () => this.CFOPObjDR.Codigo) + @"
                     " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ufDr.TABLE_ALIAS, () => this.Ide, () => ufDr.ClasseImpostoOperacao__Ide);
        }

        public String selectForJoinDefault(String alias = null) {
            ClasseImpostoOperacaoUfDR cioUfDR = new ClasseImpostoOperacaoUfDR();

            return this.allFields(alias) + ", "
                + this.OperacaoDR.allFields(alias) + ", "
                + this.CFOPObjDR.allFields(alias);
        }

        public String joinDefault(String alias = null) {
            ClasseImpostoOperacaoUfDR ufDr = new ClasseImpostoOperacaoUfDR();

            // The notEqual filter on the operation's Status is joined with AND into this join's ON
            // condition, so it limits which operations match instead of acting as a WHERE clause.
            return SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.OperacaoDR.TABLE_ALIAS, () => this.Operacao__Codigo, () => this.OperacaoDR.Codigo, this.TABLE_ALIAS) + @" AND
                      " + SqlFilter.notEqual(() => this.OperacaoDR.Status) + @"
                      " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, this.CFOPObjDR.TABLE_ALIAS, () => this.Cfop__Codigo, () => this.CFOPObjDR.Codigo);
        }
    }
}
