/*
 * Maps rows of the RelVendasPorCliente result into RelVendasPorClienteWeb objects. Each public int
 * field holds a column position on the current reader, and a build method must store those
 * positions before a fill method reads the row with them. In this file the helper records appear
 * only inside the column-lookup expressions, for columns named after movement, product and client
 * fields. The ForWeb pair does the same lookups without an alias and stamps each result with a new
 * id and time. Key, field-list, write and parameter members throw, so the record serves reads
 * only.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.GalnoVia;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelVendasPorClienteDR : DataRecord<RelVendasPorClienteWeb>
    {
        /// <summary>
        /// These are column ordinals, not data. Each one is set by buildIndex or
        /// buildIndexRelVendasPorClienteForWeb and read by the fill methods. Until a build method
        /// runs, all of them are 0, which points at the first column.
        /// </summary>
        public int Data;
        public int Filial__Codigo;
        public int Pessoa__Ide;
        public int Pessoa__Codigo;
        public int Pessoa__Nome;
        public int Produto__Ide;
        public int Produto__Codigo;
        public int Produto__Nome;
        public int ProdutoGrade__Ide;
        public int Qtde;
        public int Valor;
        public int Operacao__Ide;

        public override string TABLE_NAME { get; } = "RelVendasPorCliente";

        public override string TABLE_ALIAS { get; } = "RelVendasPorCliente AS RelVendasPorClienteDR";

        /// <summary>
        /// Helper records whose fields are named in the lookup expressions below; this record
        /// neither sets nor reads their values.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();

        /// <summary>
        /// The key, field-list, insert, update and parameter members all throw
        /// NotImplementedException, so any caller that needs SQL text or parameters from this
        /// record fails at run time.
        /// </summary>
        public override string PK => throw new NotImplementedException();

        public override string allFields(string alias = null)
            => throw new NotImplementedException();

        public override string allInsert()
            => throw new NotImplementedException();

        public override string allInsertValues()
            => throw new NotImplementedException();

        public override string allUpdateValues()
            => throw new NotImplementedException();

        /// <summary>
        /// Resolves every column position once per reader and passes the caller's alias to each
        /// lookup. Data, Qtde and Valor are looked up through this record's own fields. The rest go
        /// through the matching helper field: for example, the Pessoa__Nome position comes from the
        /// Cli_ForDR.Nome expression but is stored in this record's Pessoa__Nome.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr, alias);
            Pessoa__Ide = SqlFunction.getIndex(() => Cli_ForDR.Ide, dr, alias);
            Pessoa__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            Pessoa__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr, alias);
            Produto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            ProdutoGrade__Ide = SqlFunction.getIndex(() => MovimentoProdutoDR.ProdutoGrade__Ide, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Operacao__Ide = SqlFunction.getIndex(() => MovimentoDR.Operacao__Ide, dr, alias);
        }

        /// <summary>
        /// Drops the alias argument, so join reads resolve columns exactly as buildIndex(dr) does
        /// with no alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
            => buildIndex(dr);

        /// <summary>
        /// Builds a fresh object for each row and converts each column with the reader extensions.
        /// Data is read as a date, the branch code as an int and the client code as a long. The ids
        /// are Guids, codes and names are strings, and quantity and value are decimals. Ide and
        /// DataAlteracao are not assigned here.
        /// </summary>
        public override RelVendasPorClienteWeb fill(SqlDataReader dr)
        {
            var relVendasCliente = new RelVendasPorClienteWeb();

            relVendasCliente.Data = dr.toDateTime(Data);
            relVendasCliente.Filial__Codigo = dr.toInt(Filial__Codigo);
            relVendasCliente.Pessoa__Ide = dr.toGuid(Pessoa__Ide);
            relVendasCliente.Pessoa__Codigo = dr.toLong(Pessoa__Codigo);
            relVendasCliente.Pessoa__Nome = dr.toString(Pessoa__Nome);
            relVendasCliente.Produto__Ide = dr.toGuid(Produto__Ide);
            relVendasCliente.Produto__Codigo = dr.toString(Produto__Codigo);
            relVendasCliente.Produto__Nome = dr.toString(Produto__Nome);
            relVendasCliente.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
            relVendasCliente.Qtde = dr.toDecimal(Qtde);
            relVendasCliente.Valor = dr.toDecimal(Valor);
            relVendasCliente.Operacao__Ide = dr.toGuid(Operacao__Ide);

            return relVendasCliente;
        }

        /// <summary>
        /// Does the same lookups as buildIndex, but always without an alias; pair it with
        /// fillRelVendasPorClienteForWeb on the same reader.
        /// </summary>
        public void buildIndexRelVendasPorClienteForWeb(SqlDataReader dr)
        {
            Data = SqlFunction.getIndex(() => Data, dr);
            Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);
            Pessoa__Ide = SqlFunction.getIndex(() => Cli_ForDR.Ide, dr);
            Pessoa__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr);
            Pessoa__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr);
            Produto__Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr);
            Produto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
            ProdutoGrade__Ide = SqlFunction.getIndex(() => MovimentoProdutoDR.ProdutoGrade__Ide, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Valor = SqlFunction.getIndex(() => Valor, dr);
            Operacao__Ide = SqlFunction.getIndex(() => MovimentoDR.Operacao__Ide, dr);
        }

        public RelVendasPorClienteWeb fillRelVendasPorClienteForWeb(SqlDataReader dr)
        {
            var relVendasCliente = new RelVendasPorClienteWeb();

            // Each call stamps a new random Guid and the local current time, so reading the same
            // row twice yields two objects with different Ide and DataAlteracao values.
            relVendasCliente.Ide = Guid.NewGuid();
            relVendasCliente.DataAlteracao = DateTime.Now;
            relVendasCliente.Data = dr.toDateTime(Data);
            relVendasCliente.Filial__Codigo = dr.toInt(Filial__Codigo);
            relVendasCliente.Pessoa__Ide = dr.toGuid(Pessoa__Ide);
            relVendasCliente.Pessoa__Codigo = dr.toLong(Pessoa__Codigo);
            relVendasCliente.Pessoa__Nome = dr.toString(Pessoa__Nome);
            relVendasCliente.Produto__Ide = dr.toGuid(Produto__Ide);
            relVendasCliente.Produto__Codigo = dr.toString(Produto__Codigo);
            relVendasCliente.Produto__Nome = dr.toString(Produto__Nome);
            relVendasCliente.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
            relVendasCliente.Qtde = dr.toDecimal(Qtde);
            relVendasCliente.Valor = dr.toDecimal(Valor);
            relVendasCliente.Operacao__Ide = dr.toGuid(Operacao__Ide);

            return relVendasCliente;
        }

        /// <summary>
        /// Join reads resolve the same columns as plain reads, so this simply reuses fill.
        /// </summary>
        public override RelVendasPorClienteWeb fillJoin(SqlDataReader dr)
            => fill(dr);

        public override SqlParameter[] getParameters(RelVendasPorClienteWeb obj)
            => throw new NotImplementedException();
    }
}
