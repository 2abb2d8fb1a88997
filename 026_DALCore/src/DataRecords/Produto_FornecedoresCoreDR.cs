/*
 * Maps rows of the Produto_Fornecedores table to and from Produto_Fornecedores entities by
 * overriding the DataRecord hooks. Each int field is a column slot: buildIndex fills it from
 * SqlFunction.getIndex, and fill later reads the reader column at that slot, so buildIndex must
 * run against a reader before fill is called on it. The other members pass the same fields as
 * lambdas to the SqlField, SqlFilter and SqlDbParameter helpers to build column lists, value
 * placeholders, update assignments and parameters. The joined path, buildIndexJoin then fillJoin,
 * also drives three nested record mappers for supplier, size and colour.
 */
namespace DALCore.DataRecords
{
    using DALCore.Databases;
    using Entity;
    using System.Linq.Expressions;
    using System.Data.SqlClient;
    using DALCore.Databases.SqlRecords;
    using System.Data;
    using Util.Extensions;

    /// <summary>
    /// The int fields and nested mappers hold per-reader ordinals, so one instance carries state
    /// from its last buildIndex call into later fill calls.
    /// </summary>
    public class Produto_FornecedoresCoreDR : DataRecord<Produto_Fornecedores>
    {
        public override string TABLE_NAME { get; } = "Produto_Fornecedores";
        /// <summary>
        /// The alias repeats the class name, so joined queries can tell these columns apart from
        /// those of the nested mappers' tables.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Produto_Fornecedores AS Produto_FornecedoresCoreDR";

        /// <summary>
        /// Ordinals set by buildIndex; until then every field is 0, so fill would read column 0 for
        /// all fifteen properties.
        /// </summary>
        public int Ide;
        public int Produto__Codigo;
        public int Cli_For__Ide;
        public int Cli_For__Codigo;
        public int Codigo_Fornecedor;
        public int Data_Alteracao;
        public int Status;
        public int Caixa_Com;
        public int Produto__Codigo_Grade;
        public int Produto__Tamanho;
        public int Produto__Cor;
        public int NomeProdutoNoFornecedor;
        public int Produto__Ide;
        public int ProdutoGrade__Ide;
        public int SaveWeb;
        
        /// <summary>
        /// Nested mappers used only by buildIndexJoin and fillJoin; they keep their own ordinals,
        /// separate from this record's fields.
        /// </summary>
        public Cli_ForCoreDR Cli_ForDR = new Cli_ForCoreDR();
        public TamanhoCoreDR TamanhoDR = new TamanhoCoreDR();
        public CorCoreDR CorDR = new CorCoreDR();

        /// <summary>
        /// Equality fragment on Ide that identifies a single row by its key.
        /// </summary>
        public override string PK
        {
            get => SqlFilter.equalOnlyField(() => this.Ide);
        }

        /// <summary>
        /// Comparison fragment on Data_Alteracao, built with lessOnlyField rather than an equality,
        /// that the base class reads through this override.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get => SqlFilter.lessOnlyField(() => this.Data_Alteracao);
        }


        /// <summary>
        /// Builds one parameter per column, fifteen in all, in the same order as allInsert and
        /// allInsertValues. Value-type properties are boxed with (object) while strings go in as
        /// they are; the SqlDbType of each has to match the reader call in fill, e.g.
        /// Cli_For__Codigo is BigInt here and read with toLong.
        /// </summary>
        public override SqlParameter[] getParameters(Produto_Fornecedores obj)
        {
            var pms = new SqlParameter[] {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, (object)obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo), SqlDbType.VarChar, obj.Produto__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Cli_For__Ide), SqlDbType.UniqueIdentifier, (object)obj.Cli_For__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Cli_For__Codigo), SqlDbType.BigInt, (object)obj.Cli_For__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Codigo_Fornecedor), SqlDbType.VarChar, obj.Codigo_Fornecedor),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, (object)obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, (object)obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Caixa_Com), SqlDbType.Decimal, (object)obj.Caixa_Com),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo_Grade), SqlDbType.VarChar, obj.Produto__Codigo_Grade),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Tamanho), SqlDbType.Int, (object)obj.Produto__Tamanho),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Cor), SqlDbType.Int, (object)obj.Produto__Cor),
                SqlDbParameter.create(SqlFilter.get(() => NomeProdutoNoFornecedor), SqlDbType.VarChar, obj.NomeProdutoNoFornecedor),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, (object)obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, (object)obj.ProdutoGrade__Ide),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, (object)obj.SaveWeb)
            };
            return pms;
        }

        /// <summary>
        /// Column list for an INSERT. Its order and count must stay in step with allInsertValues
        /// and getParameters, or values would land in the wrong columns.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Produto__Codigo)},
                    {SqlField.onlyField(() => Cli_For__Ide)},
                    {SqlField.onlyField(() => Cli_For__Codigo)},
                    {SqlField.onlyField(() => Codigo_Fornecedor)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Caixa_Com)},
                    {SqlField.onlyField(() => Produto__Codigo_Grade)},
                    {SqlField.onlyField(() => Produto__Tamanho)},
                    {SqlField.onlyField(() => Produto__Cor)},
                    {SqlField.onlyField(() => NomeProdutoNoFornecedor)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => ProdutoGrade__Ide)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Placeholder list matching allInsert entry for entry; SqlFilter.get is the same call
        /// getParameters uses to name each parameter, so placeholders and parameters refer to the
        /// same names.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Produto__Codigo)},
                    {SqlFilter.get(() => Cli_For__Ide)},
                    {SqlFilter.get(() => Cli_For__Codigo)},
                    {SqlFilter.get(() => Codigo_Fornecedor)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Caixa_Com)},
                    {SqlFilter.get(() => Produto__Codigo_Grade)},
                    {SqlFilter.get(() => Produto__Tamanho)},
                    {SqlFilter.get(() => Produto__Cor)},
                    {SqlFilter.get(() => NomeProdutoNoFornecedor)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => ProdutoGrade__Ide)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Assignment list for an UPDATE covering all fifteen columns, Ide included, each as the
        /// equality fragment that PK also uses.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide) },
                    {SqlFilter.equalOnlyField(() => Produto__Codigo) },
                    {SqlFilter.equalOnlyField(() => Cli_For__Ide) },
                    {SqlFilter.equalOnlyField(() => Cli_For__Codigo) },
                    {SqlFilter.equalOnlyField(() => Codigo_Fornecedor) },
                    {SqlFilter.equalOnlyField(() => Data_Alteracao) },
                    {SqlFilter.equalOnlyField(() => Status) },
                    {SqlFilter.equalOnlyField(() => Caixa_Com) },
                    {SqlFilter.equalOnlyField(() => Produto__Codigo_Grade) },
                    {SqlFilter.equalOnlyField(() => Produto__Tamanho) },
                    {SqlFilter.equalOnlyField(() => Produto__Cor) },
                    {SqlFilter.equalOnlyField(() => NomeProdutoNoFornecedor) },
                    {SqlFilter.equalOnlyField(() => Produto__Ide) },
                    {SqlFilter.equalOnlyField(() => ProdutoGrade__Ide) },
                    {SqlFilter.equalOnlyField(() => SaveWeb) }
                    ";
        }

        /// <summary>
        /// Reads one row into a new entity using the ordinals cached by buildIndex. Each reader
        /// helper matches the column's parameter type: Guid for the UniqueIdentifier columns, long
        /// for BigInt, decimal for Caixa_Com, bool for the Bit column SaveWeb.
        /// </summary>
        public override Produto_Fornecedores fill(SqlDataReader dr)
        {
            var obj = new Produto_Fornecedores();
            obj.Ide = dr.toGuid(Ide);
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            obj.Cli_For__Ide = dr.toGuid(Cli_For__Ide);
            obj.Cli_For__Codigo = dr.toLong(Cli_For__Codigo);
            obj.Codigo_Fornecedor = dr.toString(Codigo_Fornecedor);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Status = dr.toInt(Status);
            obj.Caixa_Com = dr.toDecimal(Caixa_Com);
            obj.Produto__Codigo_Grade = dr.toString(Produto__Codigo_Grade);
            obj.Produto__Tamanho = dr.toInt(Produto__Tamanho);
            obj.Produto__Cor = dr.toInt(Produto__Cor);
            obj.NomeProdutoNoFornecedor = dr.toString(NomeProdutoNoFornecedor);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        /// <summary>
        /// Fills the base entity, then lets each nested mapper fill its own object from the same
        /// row. The nested mappers only have valid ordinals if buildIndexJoin ran on this reader
        /// first.
        /// </summary>
        public override Produto_Fornecedores fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Cli_For = Cli_ForDR.fill(dr);
            obj.TamanhoObj = TamanhoDR.fill(dr);
            obj.CorObj = CorDR.fill(dr);
            return obj;
        }
        
        /// <summary>
        /// Resolves each field's column position in the reader, optionally under an alias, and
        /// stores it in that field. The later fill call reads these stored positions instead of
        /// looking columns up per row.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Produto__Codigo = SqlFunction.getIndex(() => Produto__Codigo, dr, alias);
            Cli_For__Ide = SqlFunction.getIndex(() => Cli_For__Ide, dr, alias);
            Cli_For__Codigo = SqlFunction.getIndex(() => Cli_For__Codigo, dr, alias);
            Codigo_Fornecedor = SqlFunction.getIndex(() => Codigo_Fornecedor, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Caixa_Com = SqlFunction.getIndex(() => Caixa_Com, dr, alias);
            Produto__Codigo_Grade = SqlFunction.getIndex(() => Produto__Codigo_Grade, dr, alias);
            Produto__Tamanho = SqlFunction.getIndex(() => Produto__Tamanho, dr, alias);
            Produto__Cor = SqlFunction.getIndex(() => Produto__Cor, dr, alias);
            NomeProdutoNoFornecedor = SqlFunction.getIndex(() => NomeProdutoNoFornecedor, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
            ProdutoGrade__Ide = SqlFunction.getIndex(() => ProdutoGrade__Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// The order matters only in that all four mappers must be indexed before fillJoin runs.
        /// The nested mappers get a null alias whatever alias this record received, so their
        /// columns are looked up without a prefix.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            Cli_ForDR.buildIndex(dr, null);
            TamanhoDR.buildIndex(dr, null);
            CorDR.buildIndex(dr, null);
        }

        /// <summary>
        /// SELECT column list for all fifteen fields, optionally qualified by alias; pass the same
        /// alias to buildIndex so each field's ordinal lookup finds the column selected here.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Produto__Codigo, alias)},
                {SqlField.get(() => Cli_For__Ide, alias)},
                {SqlField.get(() => Cli_For__Codigo, alias)},
                {SqlField.get(() => Codigo_Fornecedor, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Caixa_Com, alias)},
                {SqlField.get(() => Produto__Codigo_Grade, alias)},
                {SqlField.get(() => Produto__Tamanho, alias)},
                {SqlField.get(() => Produto__Cor, alias)},
                {SqlField.get(() => NomeProdutoNoFornecedor, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => ProdutoGrade__Ide, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

    }
}
