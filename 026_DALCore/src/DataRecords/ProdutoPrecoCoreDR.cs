/*
 * Maps the ProdutoPreco table to ProdutoPreco entities. It builds the SQL column lists, value
 * placeholders, update assignments and typed SqlParameters used to write a row, and it reads rows
 * back out of a SqlDataReader. Each int field is named after a column, and after buildIndex it
 * holds that column's ordinal in the current reader, so an instance carries state tied to one
 * result layout. For each reader, buildIndex (or buildIndexJoin) must run before fill (or
 * fillJoin). The Id column is selected and read, but it is left out of every insert, update and
 * parameter list.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Column mapper for ProdutoPreco. The field list and the sequence of entries in each method
    /// below must be kept in step when a column is added or removed.
    /// </summary>
    public class ProdutoPrecoCoreDR : DataRecord<ProdutoPreco>
    {
        /// <summary>
        /// Plain table name, kept apart from TABLE_ALIAS, which carries an AS clause.
        /// </summary>
        public override string TABLE_NAME { get; } = "ProdutoPreco";
        /// <summary>
        /// Table name with an AS clause that uses the class name as the alias. Any SQL that
        /// qualifies columns with that alias depends on this exact text.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ProdutoPreco AS ProdutoPrecoCoreDR";

        /// <summary>
        /// Holds the column ordinal for Ide once buildIndex runs. The same field is also passed as
        /// an expression to every SQL and parameter helper below, so renaming it touches all of
        /// them at once.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Ordinal of Produto__Codigo, which is read as a string and sent as VarChar, unlike the
        /// Guid-typed key columns.
        /// </summary>
        public int Produto__Codigo;
        public int TabelaPreco__Ide;
        public int Preco;
        public int Margem;
        /// <summary>
        /// Ordinal of DataAlteracao, which is also the field behind DataAlteracaoForSave.
        /// </summary>
        public int DataAlteracao;
        public int CustoBase;
        public int Icms;
        public int IcmsST;
        public int Ipi;
        public int Frete;
        public int Seguro;
        public int Outros;
        public int Markup;
        public int Desconto;
        public int Comissao;
        public int CustoOperacional;
        public int Status;
        /// <summary>
        /// Ordinal of Id. Unlike every other column, Id appears only in the read paths (allFields,
        /// buildIndex, fill) and never in inserts, updates or parameters.
        /// </summary>
        public int Id;
        public int IdMercos;
        public int Produto__Ide;
        public int AlteradoPor__Ide;
        /// <summary>
        /// Ordinal of SaveWeb, which is read as a bool and sent as Bit.
        /// </summary>
        public int SaveWeb;
        public int PrecoEncarte;
        /// <summary>
        /// EncarteInicio and EncarteFim are both read and sent as DateTime.
        /// </summary>
        public int EncarteInicio;
        public int EncarteFim;
        public int PisPorFora;
        public int CofinsPorFora;
        public int FcpSt;

        /// <summary>
        /// Nested mapper for the joined TabelaPreco record. It keeps its own ordinals, which
        /// buildIndexJoin sets and fillJoin uses, and each instance of this class owns its own
        /// instance of it.
        /// </summary>
        public TabelaPrecoCoreDR TabelaPrecoDR = new TabelaPrecoCoreDR();

        /// <summary>
        /// Key condition built from the Ide field with the equality helper, the same helper
        /// allUpdateValues applies to each column.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Built from DataAlteracao with the less-than helper instead of the equality helper used
        /// by PK.
        /// </summary>
        public override string DataAlteracaoForSave {
            get => SqlFilter.lessOnlyField(() => DataAlteracao);
        }

        /// <summary>
        /// Builds one SqlParameter for each written column, 28 in all (every field except Id).
        /// Names come from SqlFilter.get, the same helper that produces the placeholders in
        /// allInsertValues, so each placeholder has a parameter of the same name. Guid keys go as
        /// UniqueIdentifier, prices and taxes as Decimal, dates as DateTime, Status and IdMercos as
        /// Int, and SaveWeb as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(ProdutoPreco obj)
        {
            // The IcmsST field pairs with the entity's IcmsSt property; casing differs only for
            // this column, here and in fill.
            SqlParameter[] parameters = {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo), System.Data.SqlDbType.VarChar, obj.Produto__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.TabelaPreco__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Preco), System.Data.SqlDbType.Decimal, obj.Preco),
                SqlDbParameter.create(SqlFilter.get(() => Margem), System.Data.SqlDbType.Decimal, obj.Margem),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => CustoBase), System.Data.SqlDbType.Decimal, obj.CustoBase),
                SqlDbParameter.create(SqlFilter.get(() => Icms), System.Data.SqlDbType.Decimal, obj.Icms),
                SqlDbParameter.create(SqlFilter.get(() => IcmsST), System.Data.SqlDbType.Decimal, obj.IcmsSt),
                SqlDbParameter.create(SqlFilter.get(() => Ipi), System.Data.SqlDbType.Decimal, obj.Ipi),
                SqlDbParameter.create(SqlFilter.get(() => Frete), System.Data.SqlDbType.Decimal, obj.Frete),
                SqlDbParameter.create(SqlFilter.get(() => Seguro), System.Data.SqlDbType.Decimal, obj.Seguro),
                SqlDbParameter.create(SqlFilter.get(() => Outros), System.Data.SqlDbType.Decimal, obj.Outros),
                SqlDbParameter.create(SqlFilter.get(() => Markup), System.Data.SqlDbType.Decimal, obj.Markup),
                SqlDbParameter.create(SqlFilter.get(() => Desconto), System.Data.SqlDbType.Decimal, obj.Desconto),
                SqlDbParameter.create(SqlFilter.get(() => Comissao), System.Data.SqlDbType.Decimal, obj.Comissao),
                SqlDbParameter.create(SqlFilter.get(() => CustoOperacional), System.Data.SqlDbType.Decimal, obj.CustoOperacional),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => IdMercos), System.Data.SqlDbType.Int, obj.IdMercos),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => AlteradoPor__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.AlteradoPor__Ide),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => PrecoEncarte), System.Data.SqlDbType.Decimal, obj.PrecoEncarte),
                SqlDbParameter.create(SqlFilter.get(() => EncarteInicio), System.Data.SqlDbType.DateTime, obj.EncarteInicio),
                SqlDbParameter.create(SqlFilter.get(() => EncarteFim), System.Data.SqlDbType.DateTime, obj.EncarteFim),
                SqlDbParameter.create(SqlFilter.get(() => PisPorFora), System.Data.SqlDbType.Decimal, obj.PisPorFora),
                SqlDbParameter.create(SqlFilter.get(() => CofinsPorFora), System.Data.SqlDbType.Decimal, obj.CofinsPorFora),
                SqlDbParameter.create(SqlFilter.get(() => FcpSt), System.Data.SqlDbType.Decimal, obj.FcpSt)
            };

            // The array initializer creates a new array on every call, so a caller can change its
            // copy without affecting other calls.
            return parameters;
        }

        /// <summary>
        /// Column list for an INSERT. SQL pairs this list with allInsertValues by position, so both
        /// must keep the same 28 entries in the same sequence.
        /// </summary>
        public override string allInsert() {
            // Id is absent here, matching its absence from allInsertValues and getParameters.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Produto__Codigo) + @",
                    " + SqlField.onlyField(() => TabelaPreco__Ide) + @",
                    " + SqlField.onlyField(() => Preco) + @",
                    " + SqlField.onlyField(() => Margem) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => CustoBase) + @",
                    " + SqlField.onlyField(() => Icms) + @",
                    " + SqlField.onlyField(() => IcmsST) + @",
                    " + SqlField.onlyField(() => Ipi) + @",
                    " + SqlField.onlyField(() => Frete) + @",
                    " + SqlField.onlyField(() => Seguro) + @",
                    " + SqlField.onlyField(() => Outros) + @",
                    " + SqlField.onlyField(() => Markup) + @",
                    " + SqlField.onlyField(() => Desconto) + @",
                    " + SqlField.onlyField(() => Comissao) + @",
                    " + SqlField.onlyField(() => CustoOperacional) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => IdMercos) + @",
                    " + SqlField.onlyField(() => Produto__Ide) + @",
                    " + SqlField.onlyField(() => AlteradoPor__Ide) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => PrecoEncarte) + @",
                    " + SqlField.onlyField(() => EncarteInicio) + @",
                    " + SqlField.onlyField(() => EncarteFim) + @",
                    " + SqlField.onlyField(() => PisPorFora) + @",
                    " + SqlField.onlyField(() => CofinsPorFora) + @",
                    " + SqlField.onlyField(() => FcpSt) + @"
                    ";
        }
        /// <summary>
        /// Placeholder list for the INSERT VALUES clause. For example, the fourth column in
        /// allInsert is Preco, so the fourth entry here must be Preco's placeholder, or the Preco
        /// parameter would land in another column.
        /// </summary>
        public override string allInsertValues() {
            // Each placeholder name comes from the same helper that names the parameters in
            // getParameters.
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Produto__Codigo) + @",
                    " + SqlFilter.get(() => TabelaPreco__Ide) + @",
                    " + SqlFilter.get(() => Preco) + @",
                    " + SqlFilter.get(() => Margem) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => CustoBase) + @",
                    " + SqlFilter.get(() => Icms) + @",
                    " + SqlFilter.get(() => IcmsST) + @",
                    " + SqlFilter.get(() => Ipi) + @",
                    " + SqlFilter.get(() => Frete) + @",
                    " + SqlFilter.get(() => Seguro) + @",
                    " + SqlFilter.get(() => Outros) + @",
                    " + SqlFilter.get(() => Markup) + @",
                    " + SqlFilter.get(() => Desconto) + @",
                    " + SqlFilter.get(() => Comissao) + @",
                    " + SqlFilter.get(() => CustoOperacional) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => IdMercos) + @",
                    " + SqlFilter.get(() => Produto__Ide) + @",
                    " + SqlFilter.get(() => AlteradoPor__Ide) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => PrecoEncarte) + @",
                    " + SqlFilter.get(() => EncarteInicio) + @",
                    " + SqlFilter.get(() => EncarteFim) + @",
                    " + SqlFilter.get(() => PisPorFora) + @",
                    " + SqlFilter.get(() => CofinsPorFora) + @",
                    " + SqlFilter.get(() => FcpSt) + @"
                    ";
        }

        /// <summary>
        /// SET list for an UPDATE, with one equality assignment for each written column, Ide and
        /// DataAlteracao included. Each assignment names its own column, so sequence does not
        /// matter here, but every placeholder still needs a parameter of the same name from
        /// getParameters.
        /// </summary>
        public override string allUpdateValues() {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Produto__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => TabelaPreco__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Preco) + @",
                    " + SqlFilter.equalOnlyField(() => Margem) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => CustoBase) + @",
                    " + SqlFilter.equalOnlyField(() => Icms) + @",
                    " + SqlFilter.equalOnlyField(() => IcmsST) + @",
                    " + SqlFilter.equalOnlyField(() => Ipi) + @",
                    " + SqlFilter.equalOnlyField(() => Frete) + @",
                    " + SqlFilter.equalOnlyField(() => Seguro) + @",
                    " + SqlFilter.equalOnlyField(() => Outros) + @",
                    " + SqlFilter.equalOnlyField(() => Markup) + @",
                    " + SqlFilter.equalOnlyField(() => Desconto) + @",
                    " + SqlFilter.equalOnlyField(() => Comissao) + @",
                    " + SqlFilter.equalOnlyField(() => CustoOperacional) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => IdMercos) + @",
                    " + SqlFilter.equalOnlyField(() => Produto__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => AlteradoPor__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => PrecoEncarte) + @",
                    " + SqlFilter.equalOnlyField(() => EncarteInicio) + @",
                    " + SqlFilter.equalOnlyField(() => EncarteFim) + @",
                    " + SqlFilter.equalOnlyField(() => PisPorFora) + @",
                    " + SqlFilter.equalOnlyField(() => CofinsPorFora) + @",
                    " + SqlFilter.equalOnlyField(() => FcpSt) + @"
                    ";
        }

        /// <summary>
        /// Reads the reader's current row into a new entity using the ordinals stored by
        /// buildIndex, so buildIndex must already have run against this reader's layout.
        /// </summary>
        public override ProdutoPreco fill(SqlDataReader dr)
        {
            ProdutoPreco entity = new ProdutoPreco();

            // Each read goes through a typed reader extension that matches the type sent in
            // getParameters, such as toGuid for UniqueIdentifier columns and toDecimal for Decimal
            // ones.
            entity.Ide = dr.toGuid(Ide);
            entity.Produto__Codigo = dr.toString(Produto__Codigo);
            entity.TabelaPreco__Ide = dr.toGuid(TabelaPreco__Ide);
            entity.Preco = dr.toDecimal(Preco);
            entity.Margem = dr.toDecimal(Margem);
            // DataAlteracao is read with toDateTime, matching the DateTime parameter type.
            entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            entity.CustoBase = dr.toDecimal(CustoBase);
            entity.Icms = dr.toDecimal(Icms);
            // The IcmsST ordinal fills the IcmsSt property.
            entity.IcmsSt = dr.toDecimal(IcmsST);
            entity.Ipi = dr.toDecimal(Ipi);
            entity.Frete = dr.toDecimal(Frete);
            entity.Seguro = dr.toDecimal(Seguro);
            entity.Outros = dr.toDecimal(Outros);
            entity.Markup = dr.toDecimal(Markup);
            entity.Desconto = dr.toDecimal(Desconto);
            entity.Comissao = dr.toDecimal(Comissao);
            entity.CustoOperacional = dr.toDecimal(CustoOperacional);
            entity.Status = dr.toInt(Status);
            // Id is read here even though no write path sends it.
            entity.Id = dr.toInt(Id);
            entity.IdMercos = dr.toInt(IdMercos);
            entity.Produto__Ide = dr.toGuid(Produto__Ide);
            entity.AlteradoPor__Ide = dr.toGuid(AlteradoPor__Ide);
            // toBool pairs with the Bit parameter type used for SaveWeb on write.
            entity.SaveWeb = dr.toBool(SaveWeb);
            entity.PrecoEncarte = dr.toDecimal(PrecoEncarte);
            entity.EncarteInicio = dr.toDateTime(EncarteInicio);
            entity.EncarteFim = dr.toDateTime(EncarteFim);
            entity.PisPorFora = dr.toDecimal(PisPorFora);
            entity.CofinsPorFora = dr.toDecimal(CofinsPorFora);
            entity.FcpSt = dr.toDecimal(FcpSt);

            // Returns a fresh entity each call, so rows read in a loop do not share one object.
            return entity;
        }

        /// <summary>
        /// Fills the ProdutoPreco part, then the TabelaPreco part, from the same current row. The
        /// TabelaPreco part needs buildIndexJoin rather than plain buildIndex, because only
        /// buildIndexJoin gives the nested mapper its ordinals.
        /// </summary>
        public override ProdutoPreco fillJoin(SqlDataReader dr)
        {
            ProdutoPreco entity = fill(dr);
            // The nested record is read from the same reader position, so the query must select
            // TabelaPreco columns alongside these.
            entity.TabelaPreco = TabelaPrecoDR.fill(dr);

            return entity;
        }

        /// <summary>
        /// Looks up each column's ordinal in dr, optionally under alias, and stores it in the field
        /// of the same name. For example, if ordinals follow the allFields sequence with nothing
        /// selected before it, Ide gets 0, Id gets 18 and FcpSt gets 28.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Every field is overwritten on each call, so one instance can be reused for a reader
            // with a different layout as long as this runs again first.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Produto__Codigo = SqlFunction.getIndex(() => Produto__Codigo, dr, alias);
            TabelaPreco__Ide = SqlFunction.getIndex(() => TabelaPreco__Ide, dr, alias);
            Preco = SqlFunction.getIndex(() => Preco, dr, alias);
            Margem = SqlFunction.getIndex(() => Margem, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            CustoBase = SqlFunction.getIndex(() => CustoBase, dr, alias);
            Icms = SqlFunction.getIndex(() => Icms, dr, alias);
            IcmsST = SqlFunction.getIndex(() => IcmsST, dr, alias);
            Ipi = SqlFunction.getIndex(() => Ipi, dr, alias);
            Frete = SqlFunction.getIndex(() => Frete, dr, alias);
            Seguro = SqlFunction.getIndex(() => Seguro, dr, alias);
            Outros = SqlFunction.getIndex(() => Outros, dr, alias);
            Markup = SqlFunction.getIndex(() => Markup, dr, alias);
            Desconto = SqlFunction.getIndex(() => Desconto, dr, alias);
            Comissao = SqlFunction.getIndex(() => Comissao, dr, alias);
            CustoOperacional = SqlFunction.getIndex(() => CustoOperacional, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            // allFields includes Id, which is what supplies this lookup.
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            IdMercos = SqlFunction.getIndex(() => IdMercos, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
            AlteradoPor__Ide = SqlFunction.getIndex(() => AlteradoPor__Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            PrecoEncarte = SqlFunction.getIndex(() => PrecoEncarte, dr, alias);
            EncarteInicio = SqlFunction.getIndex(() => EncarteInicio, dr, alias);
            EncarteFim = SqlFunction.getIndex(() => EncarteFim, dr, alias);
            PisPorFora = SqlFunction.getIndex(() => PisPorFora, dr, alias);
            CofinsPorFora = SqlFunction.getIndex(() => CofinsPorFora, dr, alias);
            FcpSt = SqlFunction.getIndex(() => FcpSt, dr, alias);
        }

        /// <summary>
        /// Sets ordinals for both mappers. The nested call passes no alias, so TabelaPreco columns
        /// are looked up without one even when alias is given for this table.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // This table's ordinals are set first, then the joined table's, and fillJoin reads
            // them in that same sequence.
            buildIndex(dr, alias);
            TabelaPrecoDR.buildIndex(dr);
        }

        /// <summary>
        /// Select list of all 29 columns, Id included, each qualified by alias when one is given.
        /// This is the layout that buildIndex and fill expect to find in the reader.
        /// </summary>
        public override string allFields(string alias = null) {
            // Unlike allInsert, this list includes Id, so the read path covers one more column
            // than the write path.
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Produto__Codigo, alias) + @",
                " + SqlField.get(() => TabelaPreco__Ide, alias) + @",
                " + SqlField.get(() => Preco, alias) + @",
                " + SqlField.get(() => Margem, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => CustoBase, alias) + @",
                " + SqlField.get(() => Icms, alias) + @",
                " + SqlField.get(() => IcmsST, alias) + @",
                " + SqlField.get(() => Ipi, alias) + @",
                " + SqlField.get(() => Frete, alias) + @",
                " + SqlField.get(() => Seguro, alias) + @",
                " + SqlField.get(() => Outros, alias) + @",
                " + SqlField.get(() => Markup, alias) + @",
                " + SqlField.get(() => Desconto, alias) + @",
                " + SqlField.get(() => Comissao, alias) + @",
                " + SqlField.get(() => CustoOperacional, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => IdMercos, alias) + @",
                " + SqlField.get(() => Produto__Ide, alias) + @",
                " + SqlField.get(() => AlteradoPor__Ide, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @",
                " + SqlField.get(() => PrecoEncarte, alias) + @",
                " + SqlField.get(() => EncarteInicio, alias) + @",
                " + SqlField.get(() => EncarteFim, alias) + @",
                " + SqlField.get(() => PisPorFora, alias) + @",
                " + SqlField.get(() => CofinsPorFora, alias) + @",
                " + SqlField.get(() => FcpSt, alias) + @"
                ";
        }

    }
}
