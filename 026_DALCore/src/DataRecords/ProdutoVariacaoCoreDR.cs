/*
 * Keeps the column positions for the ProdutoVariacao table, which stores two product keys and
 * three variation keys. It also holds nested records for the child product, the three variations,
 * the stock and the price. The plain members build SQL, bind parameters and read this table's own
 * columns, as in the other records. The ForProdutoVariacao methods read one joined row into a
 * variation plus its attached objects, with each nested record reading through its own stored
 * positions. Each nested record is a separate instance and must be indexed for the joined query
 * before those methods run.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Maps the ProdutoVariacao table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class ProdutoVariacaoCoreDR : DataRecord<Entity.ProdutoVariacao>
    {
        /// <summary>
        /// Key column: PK matches on it, and it is written on insert and update.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Absent from every write list, so it is only read back.
        /// </summary>
        public int Id;
        /// <summary>
        /// Only ProdutoFilho__Ide gets a product object attached, by fillJoinForProdutoVariacao;
        /// ProdutoVariante__Ide stays a bare key.
        /// </summary>
        public int ProdutoVariante__Ide;
        public int ProdutoFilho__Ide;
        /// <summary>
        /// The three variation keys pair with variacao1CoreDR, variacao2CoreDR and variacao3CoreDR.
        /// </summary>
        public int Variacao1__Ide;
        public int Variacao2__Ide;
        public int Variacao3__Ide;
        public int DataAlteracao;
        public int Status;

        // The records joined to a variation: the child product, its three variation types and
        // its stock.
        public ProdutoCoreDR produtoCoreDR = new ProdutoCoreDR();
        /// <summary>
        /// There are three separate instances because the same table is joined once per variation
        /// slot, and each join lands at different positions. Sharing one instance would read every
        /// slot from the same columns.
        /// </summary>
        public VariacaoCoreDR variacao1CoreDR = new VariacaoCoreDR();
        public VariacaoCoreDR variacao2CoreDR = new VariacaoCoreDR();
        public VariacaoCoreDR variacao3CoreDR = new VariacaoCoreDR();
        /// <summary>
        /// Only its Qtde position is used: the stock is read as a single decimal, and no stock
        /// object is built.
        /// </summary>
        public Estoque_AtualCoreDR EstoqueAtualCoreDR = new Estoque_AtualCoreDR();
        /// <summary>
        /// Used only by fillJoinForProdutoVariacaoProdutoPreco; the plain join read leaves
        /// ProdutoPreco untouched.
        /// </summary>
        public ProdutoPrecoCoreDR ProdutoPrecoCoreDR = new ProdutoPrecoCoreDR();

        /// <summary>
        /// Reads a row indexed by ProdutoVariacaoDR.buildIndexForProdutoVariacao: the variation,
        /// its child product (the product's ordinals are the Filho ones, built last), the three
        /// variation types and the child's stock.
        /// </summary>
        public ProdutoVariacao fillJoinForProdutoVariacao(SqlDataReader dr)
        {
            // Reads the variation's own columns through this record's positions. Each nested read
            // below uses its own record's positions on the same row.
            ProdutoVariacao obj = fill(dr);
            // Calls the product's plain fill, not fillJoin, so ProdutoFilho gets only flat columns
            // and no nested classification, brand or editor.
            obj.ProdutoFilho = produtoCoreDR.fill(dr);
            obj.Variacao1 = variacao1CoreDR.fill(dr);
            obj.Variacao2 = variacao2CoreDR.fill(dr);
            obj.Variacao3 = variacao3CoreDR.fill(dr);
            // Reads the stock directly as a decimal at EstoqueAtualCoreDR.Qtde. If that record was
            // never indexed, Qtde is 0 and the row's first column is read instead.
            obj.EstoqueAtual = dr.toDecimal(EstoqueAtualCoreDR.Qtde);
            return obj;
        }

        /// <summary>
        /// As fillJoinForProdutoVariacao, with the child's price (buildIndexForProdutoVariacaoProdutoPreco).
        /// </summary>
        public ProdutoVariacao fillJoinForProdutoVariacaoProdutoPreco(SqlDataReader dr)
        {
            // Runs the full join read first and then adds the price, so the reader must be indexed
            // for every part of both methods.
            ProdutoVariacao obj = fillJoinForProdutoVariacao(dr);
            obj.ProdutoPreco = ProdutoPrecoCoreDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Key-equality fragment built from the same Ide member that getParameters binds.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds eight parameters, one per written column (every field except Id); the five keys
        /// are bound as UniqueIdentifier.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.ProdutoVariacao obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => ProdutoVariante__Ide), SqlDbType.UniqueIdentifier, obj.ProdutoVariante__Ide),
            SqlDbParameter.create(SqlFilter.get(() => ProdutoFilho__Ide), SqlDbType.UniqueIdentifier, obj.ProdutoFilho__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Variacao1__Ide), SqlDbType.UniqueIdentifier, obj.Variacao1__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Variacao2__Ide), SqlDbType.UniqueIdentifier, obj.Variacao2__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Variacao3__Ide), SqlDbType.UniqueIdentifier, obj.Variacao3__Ide),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// INSERT column list. Its order and count must match allInsertValues, since SQL pairs the
        /// two lists by position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => ProdutoVariante__Ide)},
                    {SqlField.onlyField(() => ProdutoFilho__Ide)},
                    {SqlField.onlyField(() => Variacao1__Ide)},
                    {SqlField.onlyField(() => Variacao2__Ide)},
                    {SqlField.onlyField(() => Variacao3__Ide)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// VALUES placeholders in the order of allInsert, each resolved by the same-named
        /// parameter.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => ProdutoVariante__Ide)},
                    {SqlFilter.get(() => ProdutoFilho__Ide)},
                    {SqlFilter.get(() => Variacao1__Ide)},
                    {SqlFilter.get(() => Variacao2__Ide)},
                    {SqlFilter.get(() => Variacao3__Ide)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// SET list pairs, Ide included. PK picks the row.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => ProdutoVariante__Ide)},
                    {SqlFilter.equalOnlyField(() => ProdutoFilho__Ide)},
                    {SqlFilter.equalOnlyField(() => Variacao1__Ide)},
                    {SqlFilter.equalOnlyField(() => Variacao2__Ide)},
                    {SqlFilter.equalOnlyField(() => Variacao3__Ide)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "ProdutoVariacao";
        /// <summary>
        /// Uses the class name as the table alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ProdutoVariacao AS ProdutoVariacaoCoreDR";

        /// <summary>
        /// Reads only this table's nine columns; the attached objects are filled by the
        /// ForProdutoVariacao methods.
        /// </summary>
        public override Entity.ProdutoVariacao fill(SqlDataReader dr)
        {
            Entity.ProdutoVariacao __entity = new Entity.ProdutoVariacao();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.ProdutoVariante__Ide = dr.toGuid(ProdutoVariante__Ide);
            __entity.ProdutoFilho__Ide = dr.toGuid(ProdutoFilho__Ide);
            __entity.Variacao1__Ide = dr.toGuid(Variacao1__Ide);
            __entity.Variacao2__Ide = dr.toGuid(Variacao2__Ide);
            __entity.Variacao3__Ide = dr.toGuid(Variacao3__Ide);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// Unlike the ForProdutoVariacao methods, this override attaches no joined objects.
        /// </summary>
        public override Entity.ProdutoVariacao fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Sets only this record's own positions and leaves the nested records untouched, so the
        /// join reads need those set separately.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.ProdutoVariante__Ide = SqlFunction.getIndex(() => this.ProdutoVariante__Ide, dr, alias);
            this.ProdutoFilho__Ide = SqlFunction.getIndex(() => this.ProdutoFilho__Ide, dr, alias);
            this.Variacao1__Ide = SqlFunction.getIndex(() => this.Variacao1__Ide, dr, alias);
            this.Variacao2__Ide = SqlFunction.getIndex(() => this.Variacao2__Ide, dr, alias);
            this.Variacao3__Ide = SqlFunction.getIndex(() => this.Variacao3__Ide, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// Same as buildIndex, so it does not index any nested record.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list of this table's nine columns under the optional alias; it includes none of
        /// the nested records' columns.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => ProdutoVariante__Ide, alias)},
                {SqlField.get(() => ProdutoFilho__Ide, alias)},
                {SqlField.get(() => Variacao1__Ide, alias)},
                {SqlField.get(() => Variacao2__Ide, alias)},
                {SqlField.get(() => Variacao3__Ide, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
