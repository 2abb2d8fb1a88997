using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Entity;
using Util.Extensions;
using AtualizaBancoDAL = DAL.AtualizaBancoDAL;

namespace UpdateAutomatic.BLL
{
    /// <summary>
    /// What the upgrade steps do to the database: their own SQL text, and the checks and changes
    /// of keys, constraints, columns, tables and indexes that they ask for by name. Table and
    /// column names go into the DDL in brackets; values go as parameters.
    /// </summary>
    public class AtualizaBancoBLL
    {
        public static void runCommandDB(string comando) => AtualizaBancoDAL.runCommandDB(comando);

        public static string runReturnString(string comando) => AtualizaBancoDAL.reunReturnString(comando);

        /// <summary>
        /// The query returns a count: true when it is above zero.
        /// </summary>
        public static bool valExists(string comando) => runReturnString(comando).toInt() > 0;

        public static bool HasPrimaryKey(string tableName, string columnName) => getPrimaryKey(tableName, columnName).isNotEmpty();

        public static bool hasPrimaryKeyClustered(string tabela) =>
            scalar("SELECT COUNT(*) FROM sys.indexes WHERE object_id = OBJECT_ID(@Tabela) AND is_primary_key = 1 AND type = 1",
                new SqlParameter("@Tabela", tabela)).toInt() > 0;

        /// <summary>
        /// Drops the table's primary key when the column is part of it.
        /// </summary>
        public static void dropPrimaryKey(string tabela, string coluna)
        {
            string chave = getPrimaryKey(tabela, coluna);
            if (chave.isNotEmpty())
                runCommandDB("ALTER TABLE " + nome(tabela) + " DROP CONSTRAINT " + nome(chave));
        }

        public static void renameColumn(string tabela, string coluna, string novaColuna) =>
            execute(@"IF COL_LENGTH(@Tabela, @Coluna) IS NOT NULL AND COL_LENGTH(@Tabela, @NovaColuna) IS NULL
                        EXEC sp_rename @Objeto, @NovaColuna, 'COLUMN'",
                new SqlParameter("@Tabela", tabela), new SqlParameter("@Coluna", coluna),
                new SqlParameter("@NovaColuna", novaColuna), new SqlParameter("@Objeto", tabela + "." + coluna));

        public static void renameTable(string tabela, string novaTabela) =>
            execute(@"IF OBJECT_ID(@Tabela) IS NOT NULL AND OBJECT_ID(@NovaTabela) IS NULL
                        EXEC sp_rename @Tabela, @NovaTabela",
                new SqlParameter("@Tabela", tabela), new SqlParameter("@NovaTabela", novaTabela));

        /// <summary>
        /// Drops the default bound to the column, which blocks ALTER COLUMN and DROP COLUMN.
        /// </summary>
        public static void dropConstraint(string tabela, string coluna)
        {
            foreach (string constraint in list(@"SELECT d.name FROM sys.default_constraints d
                            JOIN sys.columns c ON c.object_id = d.parent_object_id AND c.column_id = d.parent_column_id
                            WHERE d.parent_object_id = OBJECT_ID(@Tabela) AND c.name = @Coluna",
                        new SqlParameter("@Tabela", tabela), new SqlParameter("@Coluna", coluna)))
                runCommandDB("ALTER TABLE " + nome(tabela) + " DROP CONSTRAINT " + nome(constraint));
        }

        /// <summary>
        /// True when the column has a default.
        /// </summary>
        public static bool hasConstraintValue(string tabela, string coluna) =>
            scalar(@"SELECT COUNT(*) FROM sys.default_constraints d
                        JOIN sys.columns c ON c.object_id = d.parent_object_id AND c.column_id = d.parent_column_id
                        WHERE d.parent_object_id = OBJECT_ID(@Tabela) AND c.name = @Coluna",
                new SqlParameter("@Tabela", tabela), new SqlParameter("@Coluna", coluna)).toInt() > 0;

        public static bool hasNotConstraintValue(string tabela, string coluna) => !hasConstraintValue(tabela, coluna);

        public static void createDefaultConstraintInt(string tabela, string coluna, int valor) =>
            runCommandDB("ALTER TABLE " + nome(tabela) + " ADD CONSTRAINT " + nome("DF__" + tabela + "__" + coluna) + " DEFAULT (" + valor + ") FOR " + nome(coluna));

        public static void dropColumn(string tabela, string coluna)
        {
            dropConstraint(tabela, coluna);
            execute("IF COL_LENGTH(@Tabela, @Coluna) IS NOT NULL ALTER TABLE " + nome(tabela) + " DROP COLUMN " + nome(coluna),
                new SqlParameter("@Tabela", tabela), new SqlParameter("@Coluna", coluna));
        }

        public static void dropTable(string tabela) =>
            execute("IF OBJECT_ID(@Tabela) IS NOT NULL DROP TABLE " + nome(tabela), new SqlParameter("@Tabela", tabela));

        public static void createIndexNonclustered(string tabela, string coluna) =>
            createIndexCompostoNonclustered(tabela, new List<string> { coluna });

        /// <summary>
        /// The index is named IX_Tabela_Coluna1_Coluna2…; one of that name already there is kept.
        /// </summary>
        public static void createIndexCompostoNonclustered(string tabela, List<string> colunas)
        {
            string indice = "IX_" + tabela + "_" + string.Join("_", colunas);
            execute(@"IF NOT EXISTS(SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(@Tabela) AND name = @Indice)
                        CREATE NONCLUSTERED INDEX " + nome(indice) + " ON " + nome(tabela) + " (" + string.Join(", ", colunas.Select(nome)) + ")",
                new SqlParameter("@Tabela", tabela), new SqlParameter("@Indice", indice));
        }

        /// <summary>
        /// Drops the table's indexes that are neither clustered nor unique.
        /// </summary>
        public static void dropNonUniqueNonClusteredKey(string tabela)
        {
            foreach (string indice in list("SELECT name FROM sys.indexes WHERE object_id = OBJECT_ID(@Tabela) AND type = 2 AND is_unique = 0",
                        new SqlParameter("@Tabela", tabela)))
                runCommandDB("DROP INDEX " + nome(indice) + " ON " + nome(tabela));
        }

        /// <summary>
        /// Drops the table's clustered index, so that another one can be made: a primary key or
        /// unique constraint as a constraint, any other as an index.
        /// </summary>
        public static void verifyAndDropClusteredKey(string tabela)
        {
            foreach (string indice in list("SELECT name FROM sys.indexes WHERE object_id = OBJECT_ID(@Tabela) AND type = 1 AND is_primary_key = 0 AND is_unique_constraint = 0",
                        new SqlParameter("@Tabela", tabela)))
                runCommandDB("DROP INDEX " + nome(indice) + " ON " + nome(tabela));

            foreach (string constraint in list("SELECT name FROM sys.indexes WHERE object_id = OBJECT_ID(@Tabela) AND type = 1 AND (is_primary_key = 1 OR is_unique_constraint = 1)",
                        new SqlParameter("@Tabela", tabela)))
                runCommandDB("ALTER TABLE " + nome(tabela) + " DROP CONSTRAINT " + nome(constraint));
        }

        /// <summary>
        /// Rebuilds the indexes of every table, one table at a time.
        /// </summary>
        public static void reconstructTablesIndexes()
        {
            foreach (string tabela in list("SELECT name FROM sys.tables"))
                runCommandDB("ALTER INDEX ALL ON " + nome(tabela) + " REBUILD");
        }

        /// <summary>
        /// The log only grows until it is backed up unless the database is in simple recovery;
        /// truncating it is offered then.
        /// </summary>
        public static bool enableTruncateLogButton() =>
            scalar("SELECT COUNT(*) FROM sys.databases WHERE name = @Banco AND recovery_model_desc <> 'SIMPLE'",
                new SqlParameter("@Banco", banco)).toInt() > 0;

        /// <summary>
        /// Puts the database in simple recovery, which truncates the log, and shrinks the log file
        /// (file 2).
        /// </summary>
        public static void fixLog()
        {
            runCommandDB("ALTER DATABASE " + nome(banco) + " SET RECOVERY SIMPLE");
            runCommandDB("DBCC SHRINKFILE (2, 1)");
        }

        /// <summary>
        /// Backs the database up to the file, zipped when asked (the .bak beside it goes into the
        /// zip), and copies the file to the alternative path when there is one.
        /// </summary>
        public static void gerarBakcup(string arquivo, string arquivoAlternativo, bool compactar)
        {
            string arquivoBak = compactar ? Path.ChangeExtension(arquivo, ".bak") : arquivo;
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand("BACKUP DATABASE " + nome(banco) + " TO DISK = @Arquivo WITH INIT", con))
            {
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@Arquivo", arquivoBak);
                con.Open();
                cmd.ExecuteNonQuery();
            }

            if (compactar)
            {
                File.Delete(arquivo);
                using (ZipArchive zip = ZipFile.Open(arquivo, ZipArchiveMode.Create))
                    zip.CreateEntryFromFile(arquivoBak, Path.GetFileName(arquivoBak));
                File.Delete(arquivoBak);
            }

            if (arquivoAlternativo.isNotEmpty())
                File.Copy(arquivo, arquivoAlternativo, true);
        }

        private static string banco => Connection.getConnectionBuilder().InitialCatalog;

        private static string nome(string nome) => "[" + nome.Replace("]", "]]") + "]";

        private static string getPrimaryKey(string tabela, string coluna) =>
            scalar(@"SELECT tc.CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc
                        JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE kcu ON kcu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME AND kcu.TABLE_NAME = tc.TABLE_NAME
                        WHERE tc.CONSTRAINT_TYPE = 'PRIMARY KEY' AND tc.TABLE_NAME = @Tabela AND kcu.COLUMN_NAME = @Coluna",
                new SqlParameter("@Tabela", tabela), new SqlParameter("@Coluna", coluna)).toString();

        private static object scalar(string comando, params SqlParameter[] parametros) => list(comando, parametros).FirstOrDefault();

        private static void execute(string comando, params SqlParameter[] parametros)
        {
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand(comando, con))
            {
                cmd.Parameters.AddRange(parametros);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of each row, as text.
        /// </summary>
        private static List<string> list(string comando, params SqlParameter[] parametros)
        {
            List<string> valores = new List<string>();
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand(comando, con))
            {
                cmd.Parameters.AddRange(parametros);
                con.Open();
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                    while (dataReader.Read())
                        valores.Add(dataReader[0].ToString());
            }
            return valores;
        }
    }
}
