/*
 * Maps MovimentoProdutoEncomenda entities to and from the MovimentoProdutoEncomenda table through
 * the DataRecord base class. Each int field is named after a column, and the lambdas such as () =>
 * this.Ide hand that member to SqlField, SqlFilter and SqlFunction, so column names, parameter
 * names and conditions all come from the field name. To read, buildIndex first stores each
 * column's ordinal from a SqlDataReader in the matching field, and fill then uses those ordinals
 * to pull typed values from that reader. To write, allInsert, allInsertValues, allUpdateValues and
 * getParameters produce column lists, placeholders and SqlParameter values for the same sixteen
 * columns, all except Id.
 */
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Interfaces;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Util;
using Entity;

namespace DALCore.DataRecords
{
    public class MovimentoProdutoEncomendaCoreDR : DataRecord<MovimentoProdutoEncomenda>
    {
        /// <summary>
        /// The fields hold column ordinals for the current reader, not row values, and all start at
        /// zero, so if fill ran before buildIndex it would pass ordinal 0 for every column.
        /// </summary>
        public int Id;
        public int Ide;
        public int Movimento__Ide;
        public int MovimentoProduto__Ide;
        public int Produto__Ide;
        public int ProdutoGrade__Ide;
        public int Qtde;
        public int Tipo;
        public int DataCriacao;
        public int DataEntrega;
        public int DataPrevisaoEntrega;
        public int PessoaResponsavel;
        public int Observacao;
        public int Filial;
        public int DataAlteracao;
        public int Situacao;
        public int Status;

        /// <summary>
        /// Row condition on Ide built with equalOnlyField, the same helper that builds each
        /// assignment in allUpdateValues.
        /// </summary>
        public override string PK
        {
            get { return SqlFilter.equalOnlyField(() => this.Ide); }
        }

        /// <summary>
        /// Built on DataAlteracao with lessOnlyField rather than the equalOnlyField used by PK; how
        /// the base class combines it with PK is decided there.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get { return SqlFilter.lessOnlyField(() => this.DataAlteracao); }
        }

        /// <summary>
        /// Builds sixteen SqlParameters named through SqlFilter.get, the same helper that makes the
        /// placeholders in allInsertValues. Each SqlDbType must suit the entity property: Ide and
        /// the four __Ide keys go as UniqueIdentifier, Qtde as Decimal, the four Data fields as
        /// DateTime, PessoaResponsavel and Observacao as VarChar, and Tipo, Filial, Situacao and
        /// Status as Int.
        /// </summary>
        public override SqlParameter[] getParameters(MovimentoProdutoEncomenda obj)
        {
            // A new writable column needs an entry here, in allInsert, allInsertValues and
            // allUpdateValues, and in buildIndex, fill and allFields to be read back.
            SqlParameter[] pms =
            {
                SqlDbParameter.create(SqlFilter.get(() => this.Ide),SqlDbType.UniqueIdentifier ,obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => this.Movimento__Ide),SqlDbType.UniqueIdentifier ,obj.Movimento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => this.MovimentoProduto__Ide),SqlDbType.UniqueIdentifier ,obj.MovimentoProduto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => this.Produto__Ide),SqlDbType.UniqueIdentifier ,obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => this.ProdutoGrade__Ide),SqlDbType.UniqueIdentifier ,obj.ProdutoGrade__Ide),
                SqlDbParameter.create(SqlFilter.get(() => this.Qtde),SqlDbType.Decimal ,obj.Qtde),
                SqlDbParameter.create(SqlFilter.get(() => this.Tipo),SqlDbType.Int ,obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => this.DataCriacao),SqlDbType.DateTime ,obj.DataCriacao),
                SqlDbParameter.create(SqlFilter.get(() => this.DataEntrega),SqlDbType.DateTime ,obj.DataEntrega),
                SqlDbParameter.create(SqlFilter.get(() => this.DataPrevisaoEntrega),SqlDbType.DateTime ,obj.DataPrevisaoEntrega),
                SqlDbParameter.create(SqlFilter.get(() => this.PessoaResponsavel),SqlDbType.VarChar ,obj.PessoaResponsavel),
                SqlDbParameter.create(SqlFilter.get(() => this.Observacao),SqlDbType.VarChar ,obj.Observacao),
                SqlDbParameter.create(SqlFilter.get(() => this.Filial),SqlDbType.Int ,obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => this.DataAlteracao),SqlDbType.DateTime ,obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => this.Situacao),SqlDbType.Int ,obj.Situacao),
                SqlDbParameter.create(SqlFilter.get(() => this.Status),SqlDbType.Int ,obj.Status),
            };
            return pms;
        }

        /// <summary>
        /// The sixteen names here pair by position with the sixteen entries of allInsertValues, so
        /// both lists must keep the same order.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Movimento__Ide) + @",
                    " + SqlField.onlyField(() => MovimentoProduto__Ide) + @",
                    " + SqlField.onlyField(() => Produto__Ide) + @",
                    " + SqlField.onlyField(() => ProdutoGrade__Ide) + @",
                    " + SqlField.onlyField(() => Qtde) + @",
                    " + SqlField.onlyField(() => Tipo) + @",
                    " + SqlField.onlyField(() => DataCriacao) + @",
                    " + SqlField.onlyField(() => DataEntrega) + @",
                    " + SqlField.onlyField(() => DataPrevisaoEntrega) + @",
                    " + SqlField.onlyField(() => PessoaResponsavel) + @",
                    " + SqlField.onlyField(() => Observacao) + @",
                    " + SqlField.onlyField(() => Filial) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Situacao) + @",
                    " + SqlField.onlyField(() => Status) + @"
                    ";
        }

        /// <summary>
        /// Placeholders come from SqlFilter.get, the same names getParameters gives its parameters,
        /// so each one binds to the matching value taken from obj.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Movimento__Ide) + @",
                    " + SqlFilter.get(() => MovimentoProduto__Ide) + @",
                    " + SqlFilter.get(() => Produto__Ide) + @",
                    " + SqlFilter.get(() => ProdutoGrade__Ide) + @",
                    " + SqlFilter.get(() => Qtde) + @",
                    " + SqlFilter.get(() => Tipo) + @",
                    " + SqlFilter.get(() => DataCriacao) + @",
                    " + SqlFilter.get(() => DataEntrega) + @",
                    " + SqlFilter.get(() => DataPrevisaoEntrega) + @",
                    " + SqlFilter.get(() => PessoaResponsavel) + @",
                    " + SqlFilter.get(() => Observacao) + @",
                    " + SqlFilter.get(() => Filial) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Situacao) + @",
                    " + SqlFilter.get(() => Status) + @"
                    ";
        }

        /// <summary>
        /// One assignment per column through equalOnlyField for the same sixteen columns, Ide
        /// included; Id is left out.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Movimento__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => MovimentoProduto__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Produto__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => ProdutoGrade__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Qtde) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo) + @",
                    " + SqlFilter.equalOnlyField(() => DataCriacao) + @",
                    " + SqlFilter.equalOnlyField(() => DataEntrega) + @",
                    " + SqlFilter.equalOnlyField(() => DataPrevisaoEntrega) + @",
                    " + SqlFilter.equalOnlyField(() => PessoaResponsavel) + @",
                    " + SqlFilter.equalOnlyField(() => Observacao) + @",
                    " + SqlFilter.equalOnlyField(() => Filial) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Situacao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @"
                    ";
        }

        /// <summary>
        /// Reads the reader's current row into a new entity using only the ordinals that buildIndex
        /// stored, so buildIndex must have run against this reader and alias first.
        /// </summary>
        public override MovimentoProdutoEncomenda fill(SqlDataReader dr)
        {
            MovimentoProdutoEncomenda obj = new MovimentoProdutoEncomenda();
                    // Each conversion mirrors the SqlDbType used when writing: Guid for
                    // UniqueIdentifier, decimal for Qtde, DateTime for the Data fields, string for
                    // VarChar and int for Int. If buildIndex found Ide at position 3, this call
                    // passes 3.
                    obj.Ide = dr.toGuid(this.Ide);
                    // Id is read back here although no write path in this class supplies it.
                    obj.Id = dr.toInt(this.Id);
                    obj.Movimento__Ide = dr.toGuid(this.Movimento__Ide);
                    obj.MovimentoProduto__Ide = dr.toGuid(this.MovimentoProduto__Ide);
                    obj.Produto__Ide = dr.toGuid(this.Produto__Ide);
                    obj.ProdutoGrade__Ide = dr.toGuid(this.ProdutoGrade__Ide);
                    obj.Qtde = dr.toDecimal(this.Qtde);
                    obj.Tipo = dr.toInt(this.Tipo);
                    obj.DataCriacao = dr.toDateTime(this.DataCriacao);
                    obj.DataEntrega = dr.toDateTime(this.DataEntrega);
                    obj.DataPrevisaoEntrega = dr.toDateTime(this.DataPrevisaoEntrega);
                    obj.PessoaResponsavel = dr.toString(this.PessoaResponsavel);
                    obj.Observacao = dr.toString(this.Observacao);
                    obj.Filial = dr.toInt(this.Filial);
                    obj.DataAlteracao = dr.toDateTime(this.DataAlteracao);
                    obj.Situacao = dr.toInt(this.Situacao);
                    obj.Status = dr.toInt(this.Status);
            return obj;
        }

        /// <summary>
        /// No related entities are loaded, so a join read returns exactly what fill builds.
        /// </summary>
        public override MovimentoProdutoEncomenda fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);

            return obj;
        }

        /// <summary>
        /// For each field, SqlFunction.getIndex looks up the column for that member in dr, with
        /// alias passed through unchanged, and the returned ordinal overwrites the field. This must
        /// happen before fill for a given reader, since fill only uses the stored numbers.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Movimento__Ide = SqlFunction.getIndex(() => this.Movimento__Ide, dr, alias);
            this.MovimentoProduto__Ide = SqlFunction.getIndex(() => this.MovimentoProduto__Ide, dr, alias);
            this.Produto__Ide = SqlFunction.getIndex(() => this.Produto__Ide, dr, alias);
            this.ProdutoGrade__Ide = SqlFunction.getIndex(() => this.ProdutoGrade__Ide, dr, alias);
            this.Qtde = SqlFunction.getIndex(() => this.Qtde, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.Tipo, dr, alias);
            this.DataCriacao = SqlFunction.getIndex(() => this.DataCriacao, dr, alias);
            this.DataEntrega = SqlFunction.getIndex(() => this.DataEntrega, dr, alias);
            this.DataPrevisaoEntrega = SqlFunction.getIndex(() => this.DataPrevisaoEntrega, dr, alias);
            this.PessoaResponsavel = SqlFunction.getIndex(() => this.PessoaResponsavel, dr, alias);
            this.Observacao = SqlFunction.getIndex(() => this.Observacao, dr, alias);
            this.Filial = SqlFunction.getIndex(() => this.Filial, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Situacao = SqlFunction.getIndex(() => this.Situacao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// Adds nothing beyond buildIndex, in step with fillJoin.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list of all seventeen columns, Id included, each passed with alias to
        /// SqlField.get. It names the same members buildIndex looks up, so a query built from this
        /// list gives buildIndex every column fill needs.
        /// </summary>
        public override string allFields(string alias = null)
        {
            string c = @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Movimento__Ide, alias) + @",
                " + SqlField.get(() => MovimentoProduto__Ide, alias) + @",
                " + SqlField.get(() => Produto__Ide, alias) + @",
                " + SqlField.get(() => ProdutoGrade__Ide, alias) + @",
                " + SqlField.get(() => Qtde, alias) + @",
                " + SqlField.get(() => Tipo, alias) + @",
                " + SqlField.get(() => DataCriacao, alias) + @",
                " + SqlField.get(() => DataEntrega, alias) + @",
                " + SqlField.get(() => DataPrevisaoEntrega, alias) + @",
                " + SqlField.get(() => PessoaResponsavel, alias) + @",
                " + SqlField.get(() => Observacao, alias) + @",
                " + SqlField.get(() => Filial, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Situacao, alias) + @",
                " + SqlField.get(() => Status, alias) + @"
                ";
            return c;
        }

        public override string TABLE_NAME { get; } = "MovimentoProdutoEncomenda";
        /// <summary>
        /// Gives the table the class name as its SQL alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "MovimentoProdutoEncomenda AS MovimentoProdutoEncomendaCoreDR";
    }
}
