/*
 * Maps rows of the PessoaReceituario table to Entity.PessoaReceituario and back across nineteen
 * columns. The table has no Id column, so every mapped column is both written and read.
 * getParameters, allInsert, allInsertValues and allUpdateValues drive writes. allFields,
 * buildIndex and fill drive reads, in that order, with fill relying on the ordinals buildIndex
 * stored.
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
    /// Maps the PessoaReceituario table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class PessoaReceituarioCoreDR : DataRecord<Entity.PessoaReceituario>
    {
        /// <summary>
        /// Each field is referenced through a lambda in every helper call, so renaming one changes
        /// the column it maps in all nine places: getParameters, allInsert, allInsertValues,
        /// allUpdateValues, fill, buildIndex, allFields, and PK for Ide.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Guid link to the person record, sent as UniqueIdentifier and read back with toGuid.
        /// </summary>
        public int Pessoa__Ide;
        public int Num;
        public int Data;
        public int DataEntrega;
        public int Obs;
        /// <summary>
        /// The columns from Obs through LenteDetalhe, plus DependenteNome and Adicao, are VarChar
        /// and read with toString, including the Aro, MaiorDiagonalEd and Ponte values.
        /// </summary>
        public int MedicoNome;
        public int AroHorizontal;
        public int AroVertical;
        public int MaiorDiagonalEd;
        public int Ponte;
        public int ArmacaoDetalhe;
        public int LenteDetalhe;
        public int DependenteNome;
        /// <summary>
        /// An Int column, sent as SqlDbType.Int and read with toInt.
        /// </summary>
        public int DependenteTipo;
        public int Adicao;
        /// <summary>
        /// A Bit column, sent as SqlDbType.Bit and read with toBool.
        /// </summary>
        public int Imprimir;
        public int DataAlteracao;
        public int Status;

        /// <summary>
        /// Rows are identified by Ide alone.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Nineteen parameters, one for every field, each named by the same SqlFilter.get call that
        /// allInsertValues uses as its placeholder. Each SqlDbType matches the reader helper in
        /// fill: UniqueIdentifier with toGuid, Int with toInt, DateTime with toDateTime, VarChar
        /// with toString and Bit with toBool.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.PessoaReceituario obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Pessoa__Ide), SqlDbType.UniqueIdentifier, obj.Pessoa__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Num), SqlDbType.Int, obj.Num),
            SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
            SqlDbParameter.create(SqlFilter.get(() => DataEntrega), SqlDbType.DateTime, obj.DataEntrega),
            SqlDbParameter.create(SqlFilter.get(() => Obs), SqlDbType.VarChar, obj.Obs),
            SqlDbParameter.create(SqlFilter.get(() => MedicoNome), SqlDbType.VarChar, obj.MedicoNome),
            SqlDbParameter.create(SqlFilter.get(() => AroHorizontal), SqlDbType.VarChar, obj.AroHorizontal),
            SqlDbParameter.create(SqlFilter.get(() => AroVertical), SqlDbType.VarChar, obj.AroVertical),
            SqlDbParameter.create(SqlFilter.get(() => MaiorDiagonalEd), SqlDbType.VarChar, obj.MaiorDiagonalEd),
            SqlDbParameter.create(SqlFilter.get(() => Ponte), SqlDbType.VarChar, obj.Ponte),
            SqlDbParameter.create(SqlFilter.get(() => ArmacaoDetalhe), SqlDbType.VarChar, obj.ArmacaoDetalhe),
            SqlDbParameter.create(SqlFilter.get(() => LenteDetalhe), SqlDbType.VarChar, obj.LenteDetalhe),
            SqlDbParameter.create(SqlFilter.get(() => DependenteNome), SqlDbType.VarChar, obj.DependenteNome),
            SqlDbParameter.create(SqlFilter.get(() => DependenteTipo), SqlDbType.Int, obj.DependenteTipo),
            SqlDbParameter.create(SqlFilter.get(() => Adicao), SqlDbType.VarChar, obj.Adicao),
            SqlDbParameter.create(SqlFilter.get(() => Imprimir), SqlDbType.Bit, obj.Imprimir),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Column list for INSERT. Its nineteen entries pair with allInsertValues by position, so
        /// adding, removing or reordering a column here needs the same change there.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Pessoa__Ide)},
                    {SqlField.onlyField(() => Num)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => DataEntrega)},
                    {SqlField.onlyField(() => Obs)},
                    {SqlField.onlyField(() => MedicoNome)},
                    {SqlField.onlyField(() => AroHorizontal)},
                    {SqlField.onlyField(() => AroVertical)},
                    {SqlField.onlyField(() => MaiorDiagonalEd)},
                    {SqlField.onlyField(() => Ponte)},
                    {SqlField.onlyField(() => ArmacaoDetalhe)},
                    {SqlField.onlyField(() => LenteDetalhe)},
                    {SqlField.onlyField(() => DependenteNome)},
                    {SqlField.onlyField(() => DependenteTipo)},
                    {SqlField.onlyField(() => Adicao)},
                    {SqlField.onlyField(() => Imprimir)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Placeholder list in the same order as allInsert. The trailing entry has no comma, so a
        /// column added at the end needs a comma on the line before it.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Pessoa__Ide)},
                    {SqlFilter.get(() => Num)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => DataEntrega)},
                    {SqlFilter.get(() => Obs)},
                    {SqlFilter.get(() => MedicoNome)},
                    {SqlFilter.get(() => AroHorizontal)},
                    {SqlFilter.get(() => AroVertical)},
                    {SqlFilter.get(() => MaiorDiagonalEd)},
                    {SqlFilter.get(() => Ponte)},
                    {SqlFilter.get(() => ArmacaoDetalhe)},
                    {SqlFilter.get(() => LenteDetalhe)},
                    {SqlFilter.get(() => DependenteNome)},
                    {SqlFilter.get(() => DependenteTipo)},
                    {SqlFilter.get(() => Adicao)},
                    {SqlFilter.get(() => Imprimir)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Assigns all nineteen columns, Ide included, in the same equality form PK uses.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Pessoa__Ide)},
                    {SqlFilter.equalOnlyField(() => Num)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => DataEntrega)},
                    {SqlFilter.equalOnlyField(() => Obs)},
                    {SqlFilter.equalOnlyField(() => MedicoNome)},
                    {SqlFilter.equalOnlyField(() => AroHorizontal)},
                    {SqlFilter.equalOnlyField(() => AroVertical)},
                    {SqlFilter.equalOnlyField(() => MaiorDiagonalEd)},
                    {SqlFilter.equalOnlyField(() => Ponte)},
                    {SqlFilter.equalOnlyField(() => ArmacaoDetalhe)},
                    {SqlFilter.equalOnlyField(() => LenteDetalhe)},
                    {SqlFilter.equalOnlyField(() => DependenteNome)},
                    {SqlFilter.equalOnlyField(() => DependenteTipo)},
                    {SqlFilter.equalOnlyField(() => Adicao)},
                    {SqlFilter.equalOnlyField(() => Imprimir)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "PessoaReceituario";
        /// <summary>
        /// The text before AS must stay equal to TABLE_NAME.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "PessoaReceituario AS PessoaReceituarioCoreDR";

        /// <summary>
        /// Reads all nineteen properties through the stored ordinals. For example, if buildIndex
        /// set Obs to 5, Obs comes from column 5 of the current row. If buildIndex never ran, every
        /// ordinal is 0 and every property would read column 0.
        /// </summary>
        public override Entity.PessoaReceituario fill(SqlDataReader dr)
        {
            Entity.PessoaReceituario __entity = new Entity.PessoaReceituario();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Pessoa__Ide = dr.toGuid(Pessoa__Ide);
            __entity.Num = dr.toInt(Num);
            __entity.Data = dr.toDateTime(Data);
            __entity.DataEntrega = dr.toDateTime(DataEntrega);
            // Free-text and measurement-detail columns are all read as strings here, so any
            // numeric handling of them happens outside this record.
            __entity.Obs = dr.toString(Obs);
            __entity.MedicoNome = dr.toString(MedicoNome);
            __entity.AroHorizontal = dr.toString(AroHorizontal);
            __entity.AroVertical = dr.toString(AroVertical);
            __entity.MaiorDiagonalEd = dr.toString(MaiorDiagonalEd);
            __entity.Ponte = dr.toString(Ponte);
            __entity.ArmacaoDetalhe = dr.toString(ArmacaoDetalhe);
            __entity.LenteDetalhe = dr.toString(LenteDetalhe);
            __entity.DependenteNome = dr.toString(DependenteNome);
            // DependenteTipo is the only Int among the dependent's details, and the only Int in
            // the table besides Num and Status.
            __entity.DependenteTipo = dr.toInt(DependenteTipo);
            __entity.Adicao = dr.toString(Adicao);
            // Read as a bool to match the Bit parameter type.
            __entity.Imprimir = dr.toBool(Imprimir);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// Joined reads use the same mapping as plain reads.
        /// </summary>
        public override Entity.PessoaReceituario fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Call this before fill on each reader. It passes the optional alias to getIndex for every
        /// one of the nineteen columns.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Pessoa__Ide = SqlFunction.getIndex(() => this.Pessoa__Ide, dr, alias);
            this.Num = SqlFunction.getIndex(() => this.Num, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.DataEntrega = SqlFunction.getIndex(() => this.DataEntrega, dr, alias);
            this.Obs = SqlFunction.getIndex(() => this.Obs, dr, alias);
            this.MedicoNome = SqlFunction.getIndex(() => this.MedicoNome, dr, alias);
            this.AroHorizontal = SqlFunction.getIndex(() => this.AroHorizontal, dr, alias);
            this.AroVertical = SqlFunction.getIndex(() => this.AroVertical, dr, alias);
            this.MaiorDiagonalEd = SqlFunction.getIndex(() => this.MaiorDiagonalEd, dr, alias);
            this.Ponte = SqlFunction.getIndex(() => this.Ponte, dr, alias);
            this.ArmacaoDetalhe = SqlFunction.getIndex(() => this.ArmacaoDetalhe, dr, alias);
            this.LenteDetalhe = SqlFunction.getIndex(() => this.LenteDetalhe, dr, alias);
            this.DependenteNome = SqlFunction.getIndex(() => this.DependenteNome, dr, alias);
            this.DependenteTipo = SqlFunction.getIndex(() => this.DependenteTipo, dr, alias);
            this.Adicao = SqlFunction.getIndex(() => this.Adicao, dr, alias);
            this.Imprimir = SqlFunction.getIndex(() => this.Imprimir, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// Joined index building delegates unchanged, alias included.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list of the same nineteen columns in the same order as the other lists. Each
        /// SqlField.get call receives the optional alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Pessoa__Ide, alias)},
                {SqlField.get(() => Num, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => DataEntrega, alias)},
                {SqlField.get(() => Obs, alias)},
                {SqlField.get(() => MedicoNome, alias)},
                {SqlField.get(() => AroHorizontal, alias)},
                {SqlField.get(() => AroVertical, alias)},
                {SqlField.get(() => MaiorDiagonalEd, alias)},
                {SqlField.get(() => Ponte, alias)},
                {SqlField.get(() => ArmacaoDetalhe, alias)},
                {SqlField.get(() => LenteDetalhe, alias)},
                {SqlField.get(() => DependenteNome, alias)},
                {SqlField.get(() => DependenteTipo, alias)},
                {SqlField.get(() => Adicao, alias)},
                {SqlField.get(() => Imprimir, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
