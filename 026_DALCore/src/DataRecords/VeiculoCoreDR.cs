/*
 * Maps the Veiculo entity to the Veiculo table. It produces the SQL column lists, value
 * placeholders, update assignments and typed SqlParameters used to write a row, and it turns
 * SqlDataReader rows back into Veiculo objects. Each public int field does two jobs: it is named
 * through a lambda to the base helpers that build SQL text, and its value holds that column's
 * position in the current reader. buildIndex must run on a reader before fill reads from it,
 * because fill looks up columns by those stored positions. The join variants only forward to the
 * plain ones.
 */
using DALCore.Databases;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFunction;
using Entity;

namespace DALCore.DataRecords {
    public class VeiculoCoreDR : DataRecord<Veiculo> {
        /// <summary>
        /// There is one field per column, and all are int because they hold reader column positions
        /// set by buildIndex, not column values. To add a column, add it here and in getParameters,
        /// allInsert, allInsertValues, allUpdateValues, fill, buildIndex and allFields, using the
        /// same member name in each place.
        /// </summary>
        public int Ide; public int Id; public int Codigo; public int Tipo; public int Marca; public int Modelo; public int Ano_Modelo; public int Ano_Fabricacao; public int Placa; public int Placa_UF; public int RNTC; public int Combustivel; public int Data_Alteracao; public int Status; public int Modalidade; public int CodigoInternoVeiculo; public int Renavam; public int Tara; public int CapacidadeKG; public int CapacidadeM3; public int TipoRodado; public int TipoCarroceria; public int SaveWeb; public int CategoriaVeicular; public int ReboquesRelacionados; 

        public override String PK {
            // The key condition uses Ide alone, so Id plays no part in matching the row.
            get { return equalOnlyField<int>(()=> Ide); }
        }
        public override String DataAlteracaoForSave {
            // Built on Data_Alteracao with the less-than helper, not the equality helper that PK
            // uses.
            get { return lessOnlyField<int>(()=> Data_Alteracao); }
        }
        /// <summary>
        /// Each parameter name comes from get(()=&gt; X), the same call that writes the
        /// placeholders in allInsertValues, so a renamed field changes both together. Id gets no
        /// parameter, which matches its absence from the insert and update lists. The SqlDbType for
        /// each column has to agree with the entity property it carries; for example, Ide as
        /// UniqueIdentifier pairs with the Guid that fill reads back.
        /// </summary>
        public override SqlParameter[] getParameters(Veiculo obj) {
            SqlParameter[] parameters = new SqlParameter[] {
                SqlDbParameter.create(get(()=> Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(get(()=> Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(get(()=> Tipo), SqlDbType.Int, obj.Tipo),
                SqlDbParameter.create(get(()=> Marca), SqlDbType.VarChar, obj.Marca),
                SqlDbParameter.create(get(()=> Modelo), SqlDbType.VarChar, obj.Modelo),
                SqlDbParameter.create(get(()=> Ano_Modelo), SqlDbType.VarChar, obj.Ano_Modelo),
                SqlDbParameter.create(get(()=> Ano_Fabricacao), SqlDbType.VarChar, obj.Ano_Fabricacao),
                SqlDbParameter.create(get(()=> Placa), SqlDbType.VarChar, obj.Placa),
                SqlDbParameter.create(get(()=> Placa_UF), SqlDbType.VarChar, obj.Placa_UF),
                SqlDbParameter.create(get(()=> RNTC), SqlDbType.VarChar, obj.RNTC),
                SqlDbParameter.create(get(()=> Combustivel), SqlDbType.Int, obj.Combustivel),
                SqlDbParameter.create(get(()=> Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(get(()=> Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(get(()=> Modalidade), SqlDbType.Int, obj.Modalidade),
                SqlDbParameter.create(get(()=> CodigoInternoVeiculo), SqlDbType.VarChar, obj.CodigoInternoVeiculo),
                SqlDbParameter.create(get(()=> Renavam), SqlDbType.VarChar, obj.Renavam),
                SqlDbParameter.create(get(()=> Tara), SqlDbType.Decimal, obj.Tara),
                SqlDbParameter.create(get(()=> CapacidadeKG), SqlDbType.Decimal, obj.CapacidadeKG),
                SqlDbParameter.create(get(()=> CapacidadeM3), SqlDbType.Decimal, obj.CapacidadeM3),
                SqlDbParameter.create(get(()=> TipoRodado), SqlDbType.Int, obj.TipoRodado),
                SqlDbParameter.create(get(()=> TipoCarroceria), SqlDbType.Int, obj.TipoCarroceria),
                SqlDbParameter.create(get(()=> SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(get(()=> CategoriaVeicular), SqlDbType.Int, obj.CategoriaVeicular),
                SqlDbParameter.create(get(()=> ReboquesRelacionados), SqlDbType.VarChar, obj.ReboquesRelacionados),

            };
            return parameters;
        }
#region ALL
        /// <summary>
        /// Column list for an INSERT. Its order must match allInsertValues position by position,
        /// because SQL pairs the columns and values of an INSERT by position. Id is left out of
        /// both lists.
        /// </summary>
        public override String allInsert() {
            return $@"
                    {onlyField<int>(()=> Ide)},
                    {onlyField<int>(()=> Codigo)},
                    {onlyField<int>(()=> Tipo)},
                    {onlyField<int>(()=> Marca)},
                    {onlyField<int>(()=> Modelo)},
                    {onlyField<int>(()=> Ano_Modelo)},
                    {onlyField<int>(()=> Ano_Fabricacao)},
                    {onlyField<int>(()=> Placa)},
                    {onlyField<int>(()=> Placa_UF)},
                    {onlyField<int>(()=> RNTC)},
                    {onlyField<int>(()=> Combustivel)},
                    {onlyField<int>(()=> Data_Alteracao)},
                    {onlyField<int>(()=> Status)},
                    {onlyField<int>(()=> Modalidade)},
                    {onlyField<int>(()=> CodigoInternoVeiculo)},
                    {onlyField<int>(()=> Renavam)},
                    {onlyField<int>(()=> Tara)},
                    {onlyField<int>(()=> CapacidadeKG)},
                    {onlyField<int>(()=> CapacidadeM3)},
                    {onlyField<int>(()=> TipoRodado)},
                    {onlyField<int>(()=> TipoCarroceria)},
                    {onlyField<int>(()=> SaveWeb)},
                    {onlyField<int>(()=> CategoriaVeicular)},
                    {onlyField<int>(()=> ReboquesRelacionados)}
                    ";
        }

        /// <summary>
        /// Value list for the INSERT, built from the same get strings that name the parameters in
        /// getParameters, so each placeholder has a parameter with matching text.
        /// </summary>
        public override String allInsertValues() {
            return $@"
                    {get(()=> Ide)},
                    {get(()=> Codigo)},
                    {get(()=> Tipo)},
                    {get(()=> Marca)},
                    {get(()=> Modelo)},
                    {get(()=> Ano_Modelo)},
                    {get(()=> Ano_Fabricacao)},
                    {get(()=> Placa)},
                    {get(()=> Placa_UF)},
                    {get(()=> RNTC)},
                    {get(()=> Combustivel)},
                    {get(()=> Data_Alteracao)},
                    {get(()=> Status)},
                    {get(()=> Modalidade)},
                    {get(()=> CodigoInternoVeiculo)},
                    {get(()=> Renavam)},
                    {get(()=> Tara)},
                    {get(()=> CapacidadeKG)},
                    {get(()=> CapacidadeM3)},
                    {get(()=> TipoRodado)},
                    {get(()=> TipoCarroceria)},
                    {get(()=> SaveWeb)},
                    {get(()=> CategoriaVeicular)},
                    {get(()=> ReboquesRelacionados)}
                    ";
        }

        /// <summary>
        /// Assignment list for an UPDATE, with one equality expression for each written column. Ide
        /// is included and Id is again left out.
        /// </summary>
        public override String allUpdateValues() {
            return $@"
                    {equalOnlyField<int>(()=> Ide)},
                    {equalOnlyField<int>(()=> Codigo)},
                    {equalOnlyField<int>(()=> Tipo)},
                    {equalOnlyField<int>(()=> Marca)},
                    {equalOnlyField<int>(()=> Modelo)},
                    {equalOnlyField<int>(()=> Ano_Modelo)},
                    {equalOnlyField<int>(()=> Ano_Fabricacao)},
                    {equalOnlyField<int>(()=> Placa)},
                    {equalOnlyField<int>(()=> Placa_UF)},
                    {equalOnlyField<int>(()=> RNTC)},
                    {equalOnlyField<int>(()=> Combustivel)},
                    {equalOnlyField<int>(()=> Data_Alteracao)},
                    {equalOnlyField<int>(()=> Status)},
                    {equalOnlyField<int>(()=> Modalidade)},
                    {equalOnlyField<int>(()=> CodigoInternoVeiculo)},
                    {equalOnlyField<int>(()=> Renavam)},
                    {equalOnlyField<int>(()=> Tara)},
                    {equalOnlyField<int>(()=> CapacidadeKG)},
                    {equalOnlyField<int>(()=> CapacidadeM3)},
                    {equalOnlyField<int>(()=> TipoRodado)},
                    {equalOnlyField<int>(()=> TipoCarroceria)},
                    {equalOnlyField<int>(()=> SaveWeb)},
                    {equalOnlyField<int>(()=> CategoriaVeicular)},
                    {equalOnlyField<int>(()=> ReboquesRelacionados)}
                    ";
        }
        /// <summary>
        /// Builds a Veiculo from the current reader row by reading each column at the position that
        /// buildIndex stored in the matching field. The reader method used for each column (toGuid,
        /// toInt, toString, toDecimal, toDateTime, toBool) must agree with the SqlDbType given to
        /// that column in getParameters.
        /// </summary>
        public override Veiculo fill(SqlDataReader dr) {
            Veiculo obj = new Veiculo();
            obj.Ide= dr.toGuid(Ide);
            // Id is read here even though no save method writes it, so the entity gets its Id only
            // from the database.
            obj.Id= dr.toInt(Id);
            obj.Codigo= dr.toInt(Codigo);
            obj.Tipo= dr.toInt(Tipo);
            obj.Marca= dr.toString(Marca);
            obj.Modelo= dr.toString(Modelo);
            obj.Ano_Modelo= dr.toString(Ano_Modelo);
            obj.Ano_Fabricacao= dr.toString(Ano_Fabricacao);
            obj.Placa= dr.toString(Placa);
            obj.Placa_UF= dr.toString(Placa_UF);
            obj.RNTC= dr.toString(RNTC);
            obj.Combustivel= dr.toInt(Combustivel);
            obj.Data_Alteracao= dr.toDateTime(Data_Alteracao);
            obj.Status= dr.toInt(Status);
            obj.Modalidade= dr.toInt(Modalidade);
            obj.CodigoInternoVeiculo= dr.toString(CodigoInternoVeiculo);
            obj.Renavam= dr.toString(Renavam);
            obj.Tara= dr.toDecimal(Tara);
            obj.CapacidadeKG= dr.toDecimal(CapacidadeKG);
            obj.CapacidadeM3= dr.toDecimal(CapacidadeM3);
            obj.TipoRodado= dr.toInt(TipoRodado);
            obj.TipoCarroceria= dr.toInt(TipoCarroceria);
            // SaveWeb is read as a bool, matching the Bit type it is written with.
            obj.SaveWeb= dr.toBool(SaveWeb);
            obj.CategoriaVeicular= dr.toInt(CategoriaVeicular);
            obj.ReboquesRelacionados= dr.toString(ReboquesRelacionados);

            return obj;
        }

        /// <summary>
        /// No related records are loaded, so a join read yields the same object as fill.
        /// </summary>
        public override Veiculo fillJoin(SqlDataReader dr) {
            Veiculo obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Stores each column's position in this reader into the matching field, overwriting any
        /// positions stored for an earlier reader. The optional alias lets the same lookup work
        /// against a select list built by allFields with that alias. Positions can differ between
        /// queries, so this must be called for each new reader before fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, String alias = null) {
            Ide = getIndex(() => Ide, dr, alias);
            Id = getIndex(() => Id, dr, alias);
            Codigo = getIndex(() => Codigo, dr, alias);
            Tipo = getIndex(() => Tipo, dr, alias);
            Marca = getIndex(() => Marca, dr, alias);
            Modelo = getIndex(() => Modelo, dr, alias);
            Ano_Modelo = getIndex(() => Ano_Modelo, dr, alias);
            Ano_Fabricacao = getIndex(() => Ano_Fabricacao, dr, alias);
            Placa = getIndex(() => Placa, dr, alias);
            Placa_UF = getIndex(() => Placa_UF, dr, alias);
            RNTC = getIndex(() => RNTC, dr, alias);
            Combustivel = getIndex(() => Combustivel, dr, alias);
            Data_Alteracao = getIndex(() => Data_Alteracao, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            Modalidade = getIndex(() => Modalidade, dr, alias);
            CodigoInternoVeiculo = getIndex(() => CodigoInternoVeiculo, dr, alias);
            Renavam = getIndex(() => Renavam, dr, alias);
            Tara = getIndex(() => Tara, dr, alias);
            CapacidadeKG = getIndex(() => CapacidadeKG, dr, alias);
            CapacidadeM3 = getIndex(() => CapacidadeM3, dr, alias);
            TipoRodado = getIndex(() => TipoRodado, dr, alias);
            TipoCarroceria = getIndex(() => TipoCarroceria, dr, alias);
            SaveWeb = getIndex(() => SaveWeb, dr, alias);
            CategoriaVeicular = getIndex(() => CategoriaVeicular, dr, alias);
            ReboquesRelacionados = getIndex(() => ReboquesRelacionados, dr, alias);
        }
        /// <summary>
        /// A join read resolves the same columns as a plain read, with the same alias handling.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, String alias = null) {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// Select list for reads, with each column optionally qualified by alias. Unlike the insert
        /// and update lists, it includes Id, which fill and buildIndex expect to find in the
        /// reader.
        /// </summary>
        public override String allFields(String alias = null) {
            return $@"
                {get(()=> Ide, alias)},
                {get(()=> Id, alias)},
                {get(()=> Codigo, alias)},
                {get(()=> Tipo, alias)},
                {get(()=> Marca, alias)},
                {get(()=> Modelo, alias)},
                {get(()=> Ano_Modelo, alias)},
                {get(()=> Ano_Fabricacao, alias)},
                {get(()=> Placa, alias)},
                {get(()=> Placa_UF, alias)},
                {get(()=> RNTC, alias)},
                {get(()=> Combustivel, alias)},
                {get(()=> Data_Alteracao, alias)},
                {get(()=> Status, alias)},
                {get(()=> Modalidade, alias)},
                {get(()=> CodigoInternoVeiculo, alias)},
                {get(()=> Renavam, alias)},
                {get(()=> Tara, alias)},
                {get(()=> CapacidadeKG, alias)},
                {get(()=> CapacidadeM3, alias)},
                {get(()=> TipoRodado, alias)},
                {get(()=> TipoCarroceria, alias)},
                {get(()=> SaveWeb, alias)},
                {get(()=> CategoriaVeicular, alias)},
                {get(()=> ReboquesRelacionados, alias)}
                ";
        }
#endregion
        public override String TABLE_NAME { get; } = "Veiculo";
        /// <summary>
        /// The table is given an alias equal to this class's name.
        /// </summary>
        public override String TABLE_ALIAS { get; } = "Veiculo AS VeiculoCoreDR";
    }
}
