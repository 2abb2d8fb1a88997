/*
 * Describes a stored custom report: its name, SQL command and report bytes, with defaults of empty
 * strings, an empty byte array and an active status. Static members give the report file
 * extension, a normalizer that spaces out SQL punctuation, and two uppercase word lists, Allowed
 * and Forbidden. The lists are public static List fields, so any caller can change their contents
 * at run time.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    public class CustomReport
    {
        public Guid Ide { set; get; }
        public int Id { set; get; }
        public string Nome { set; get; }
        public string ComandoSql { set; get; }
        public byte[] Report { set; get; }
        public DateTime DataAlteracao { set; get; }
        public int Status { set; get; }

        public CustomReport()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Nome = string.Empty;
            this.ComandoSql = string.Empty;
            this.Report = new byte[0];
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.Status = Registro.Status.ATIVO.toInt();
        }

        /// <summary>
        /// Extensão do arquivo do relatorio personalizado.
        /// </summary>
        public static string FileExtension
        {
            get
            {
                // Returned without a leading dot.
                return "rptx";
            }
        }

        #region Static Methods

        /// <summary>
        /// desmembra o comando SQL colocando um espaço antes e o depois dos caracteres: :-? e !-- e % e ' e ( e )
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string sqlFormatter(string sql)
        {
            // Newlines become spaces first, so the command sits on one line; any other whitespace
            // is folded by the last step.
            string str1 = sql.Replace(Environment.NewLine, ' '.ToString());
            // Puts a space before and after each matching character by replacing the empty
            // positions around it. The bracketed classes are ranges: ':' to '?' covers : ; < = >
            // ?, and '!' to '-' covers ! " # $ % & ' ( ) * + , -. The @ sign appears only in the
            // lookahead, so it gets a space before it but none after.
            string str2 = Regex.Replace(str1, "(?<=[:-\\?]|[\\!-\\-]|[%]|[']|[(]|[)])|(?=[:-\\?]|[\\!-\\-]|[%]|[']|[@]|[(]|[)])", ' '.ToString());
            // Collapses the runs of spaces that the previous step can create and trims the ends.
            // Example: "a=b" becomes "a = b", and "x(@p)" becomes "x ( @p )".
            return Regex.Replace(str2, "\\s+", ' '.ToString()).Trim();
        }

        /// <summary>
        /// Palavras permitidas.
        /// </summary>
        public static List<string> Allowed = new List<string>()
        {
            "ALL", "AND", "ANY", "FOR", "AS", "ASC", "CAST", "FROM", "BEGIN", "BETWEEN",
            "FUNCTION", "RETURN", "GROUP", "RIGHT", "BY", "HAVING", "CASE", "IF", "IN", "SELECT",
            "INNER", "COLUMN", "IS", "CONTAINS", "JOIN", "CONVERT", "LEFT", "LIKE", "CROSS", "TABLE",
            "THEN", "CURRENT_TIMESTAMP", "TO", "TOP", "NOT", "NULL", "NULLIF", "OF", "DECLARE", "ON",
            "UNION", "DESC", "UPDATE", "DISTINCT", "OR", "ORDER", "ELSE", "END", "PERCENT", "WHEN",
            "WHERE", "WHILE", "WITH", "FULL", "OUTER"
        };

        /// <summary>
        /// Palavras que nao podem.
        /// </summary>
        public static List<string> Forbidden = new List<string>()
        {
          "ADD", "EXTERNAL", "PROCEDURE", "FETCH", "PUBLIC", "ALTER", "FILE", "RAISERROR", "FILLFACTOR", "READ",
          "READTEXT", "FOREIGN", "RECONFIGURE", "FREETEXT", "REFERENCES", "AUTHORIZATION", "FREETEXTTABLE", "REPLICATION", "BACKUP", "RESTORE",
          "RESTRICT", "BREAK", "GOTO", "REVERT", "BROWSE", "GRANT", "REVOKE", "BULK", "ROLLBACK", "CASCADE",
          "HOLDLOCK", "ROWCOUNT", "IDENTITY", "ROWGUIDCOL", "CHECK", "IDENTITY_INSERT", "RULE", "CHECKPOINT", "IDENTITYCOL", "SAVE",
          "CLOSE", "SCHEMA", "CLUSTERED", "SECURITYAUDIT", "COALESCE", "INDEX", "COLLATE", "SEMANTICKEYPHRASETABLE", "INSERT", "SEMANTICSIMILARITYDETAILSTABLE",
          "COMMIT", "INTERSECT", "SEMANTICSIMILARITYTABLE", "COMPUTE", "INTO", "SESSION_USER", "CONSTRAINT", "SET", "SETUSER", "CONTAINSTABLE",
          "KEY", "SHUTDOWN", "CONTINUE", "KILL", "SOME", "STATISTICS", "CREATE", "SYSTEM_USER", "LINENO", "CURRENT",
          "LOAD", "TABLESAMPLE", "CURRENT_DATE", "MERGE", "TEXTSIZE", "CURRENT_TIME", "NATIONAL", "NOCHECK", "CURRENT_USER", "NONCLUSTERED",
          "CURSOR", "TRAN", "DATABASE", "TRANSACTION", "DBCC", "TRIGGER", "DEALLOCATE", "TRUNCATE", "OFF", "TRY_CONVERT",
          "OFFSETS", "TSEQUAL", "DELETE", "DENY", "OPEN", "UNIQUE", "OPENDATASOURCE", "DISK", "OPENQUERY", "UPDATE",
          "OPENROWSET", "UPDATETEXT", "DISTRIBUTED", "OPENXML", "USE", "DOUBLE", "OPTION", "USER", "DROP", "VALUES",
          "DUMP", "VARYING", "VIEW", "WAITFOR", "ERRLVL", "ESCAPE", "EXCEPT", "PLAN", "EXEC", "PRECISION",
          "EXECUTE", "PRIMARY", "WITHIN GROUP", "EXISTS", "PRINT", "WRITETEXT", "EXIT", "PROC"
        };

        #endregion
    }
}
