/*
 * Converts between Entity.JornadaTrabalho and rows of the JornadaTrabalho table in the same way as
 * JazigoCoreDR. When SQL text and parameters are built, each field is passed to the helpers inside
 * a lambda, and when rows are read, its int value serves as a stored ordinal. The columns form a
 * head (Ide, Id, Codigo, Descricao), then seven identical six-column blocks suffixed Domingo
 * through Sabado, then a tail (Periodicidade, TipoIntervalo, JornadaTipo__Ide, DataAlteracao,
 * Status). The write paths cover fifty columns and the read paths fifty-one, the extra one being
 * Id. buildIndex has to run on a reader before fill reads any of its rows.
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
    /// Maps the JornadaTrabalho table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class JornadaTrabalhoCoreDR : DataRecord<Entity.JornadaTrabalho>
    {
        /// <summary>
        /// PK builds its condition from Ide alone, so Ide is the only column here that picks out a
        /// row. It is sent as UniqueIdentifier and read back with toGuid.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is the one column this class reads but never writes. It has a buildIndex step, a fill
        /// step and an allFields entry, but no parameter and no entry in the insert or update
        /// lists, so a value set on the entity's Id is not sent by getParameters.
        /// </summary>
        public int Id;
        /// <summary>
        /// Codigo is an Int column here, sent as SqlDbType.Int and read with toInt, while
        /// JazigoCoreDR treats its Codigo as VarChar. Code copied between the two classes has to
        /// keep each table's own type.
        /// </summary>
        public int Codigo;
        /// <summary>
        /// Descricao is the only VarChar column in this record and is read back with toString.
        /// </summary>
        public int Descricao;
        /// <summary>
        /// Each day block has six columns in this fixed order: Entrada, Saida, IntervaloInicio and
        /// IntervaloFim as DateTime, then TotalHoras and TotalIntervalo as Decimal. The order and
        /// the types repeat unchanged in getParameters, fill and buildIndex and, with the same
        /// column order, in every column list. The seven blocks differ only in their suffix.
        /// </summary>
        public int EntradaDomingo;
        public int SaidaDomingo;
        public int IntervaloInicioDomingo;
        public int IntervaloFimDomingo;
        /// <summary>
        /// The two Total columns are stored Decimals in their own right. Nothing in this class
        /// derives them from the four DateTime columns of the day, so getParameters sends whatever
        /// the entity holds.
        /// </summary>
        public int TotalHorasDomingo;
        public int TotalIntervaloDomingo;
        public int EntradaSegunda;
        public int SaidaSegunda;
        public int IntervaloInicioSegunda;
        public int IntervaloFimSegunda;
        public int TotalHorasSegunda;
        public int TotalIntervaloSegunda;
        public int EntradaTerca;
        public int SaidaTerca;
        public int IntervaloInicioTerca;
        public int IntervaloFimTerca;
        public int TotalHorasTerca;
        public int TotalIntervaloTerca;
        public int EntradaQuarta;
        public int SaidaQuarta;
        public int IntervaloInicioQuarta;
        public int IntervaloFimQuarta;
        public int TotalHorasQuarta;
        public int TotalIntervaloQuarta;
        public int EntradaQuinta;
        public int SaidaQuinta;
        public int IntervaloInicioQuinta;
        public int IntervaloFimQuinta;
        public int TotalHorasQuinta;
        public int TotalIntervaloQuinta;
        public int EntradaSexta;
        public int SaidaSexta;
        public int IntervaloInicioSexta;
        public int IntervaloFimSexta;
        public int TotalHorasSexta;
        public int TotalIntervaloSexta;
        public int EntradaSabado;
        public int SaidaSabado;
        public int IntervaloInicioSabado;
        public int IntervaloFimSabado;
        public int TotalHorasSabado;
        public int TotalIntervaloSabado;
        /// <summary>
        /// Periodicidade and TipoIntervalo are plain integers here, sent as SqlDbType.Int and read
        /// with toInt. No mapping to named values happens in this class.
        /// </summary>
        public int Periodicidade;
        public int TipoIntervalo;
        /// <summary>
        /// JornadaTipo__Ide is the second UniqueIdentifier column besides Ide and is read with
        /// toGuid.
        /// </summary>
        public int JornadaTipo__Ide;
        /// <summary>
        /// DataAlteracao is sent as whatever DateTime the entity carries, because nothing in this
        /// class sets it.
        /// </summary>
        public int DataAlteracao;
        /// <summary>
        /// Status comes last in every list, and its entry in each of the column strings has no
        /// trailing comma. A column appended after Status needs a comma added to Status's entry in
        /// each string, or the joined text loses its separator.
        /// </summary>
        public int Status;

        /// <summary>
        /// Built with the equalOnlyField helper that also produces each allUpdateValues entry, so
        /// the key condition and the Ide entry of the update list share one form. Only Ide
        /// contributes to it.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Creates fifty parameters, one for each written column, with Id left out. Each name comes
        /// from the same SqlFilter.get call that allInsertValues makes for that field, so each name
        /// in that text has a parameter. The SqlDbType on each entry has to agree with the entity
        /// property passed beside it, and the trailing comma after the last element adds no
        /// element.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.JornadaTrabalho obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
            SqlDbParameter.create(SqlFilter.get(() => EntradaDomingo), SqlDbType.DateTime, obj.EntradaDomingo),
            SqlDbParameter.create(SqlFilter.get(() => SaidaDomingo), SqlDbType.DateTime, obj.SaidaDomingo),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloInicioDomingo), SqlDbType.DateTime, obj.IntervaloInicioDomingo),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloFimDomingo), SqlDbType.DateTime, obj.IntervaloFimDomingo),
            SqlDbParameter.create(SqlFilter.get(() => TotalHorasDomingo), SqlDbType.Decimal, obj.TotalHorasDomingo),
            SqlDbParameter.create(SqlFilter.get(() => TotalIntervaloDomingo), SqlDbType.Decimal, obj.TotalIntervaloDomingo),
            SqlDbParameter.create(SqlFilter.get(() => EntradaSegunda), SqlDbType.DateTime, obj.EntradaSegunda),
            SqlDbParameter.create(SqlFilter.get(() => SaidaSegunda), SqlDbType.DateTime, obj.SaidaSegunda),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloInicioSegunda), SqlDbType.DateTime, obj.IntervaloInicioSegunda),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloFimSegunda), SqlDbType.DateTime, obj.IntervaloFimSegunda),
            SqlDbParameter.create(SqlFilter.get(() => TotalHorasSegunda), SqlDbType.Decimal, obj.TotalHorasSegunda),
            SqlDbParameter.create(SqlFilter.get(() => TotalIntervaloSegunda), SqlDbType.Decimal, obj.TotalIntervaloSegunda),
            SqlDbParameter.create(SqlFilter.get(() => EntradaTerca), SqlDbType.DateTime, obj.EntradaTerca),
            SqlDbParameter.create(SqlFilter.get(() => SaidaTerca), SqlDbType.DateTime, obj.SaidaTerca),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloInicioTerca), SqlDbType.DateTime, obj.IntervaloInicioTerca),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloFimTerca), SqlDbType.DateTime, obj.IntervaloFimTerca),
            SqlDbParameter.create(SqlFilter.get(() => TotalHorasTerca), SqlDbType.Decimal, obj.TotalHorasTerca),
            SqlDbParameter.create(SqlFilter.get(() => TotalIntervaloTerca), SqlDbType.Decimal, obj.TotalIntervaloTerca),
            SqlDbParameter.create(SqlFilter.get(() => EntradaQuarta), SqlDbType.DateTime, obj.EntradaQuarta),
            SqlDbParameter.create(SqlFilter.get(() => SaidaQuarta), SqlDbType.DateTime, obj.SaidaQuarta),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloInicioQuarta), SqlDbType.DateTime, obj.IntervaloInicioQuarta),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloFimQuarta), SqlDbType.DateTime, obj.IntervaloFimQuarta),
            SqlDbParameter.create(SqlFilter.get(() => TotalHorasQuarta), SqlDbType.Decimal, obj.TotalHorasQuarta),
            SqlDbParameter.create(SqlFilter.get(() => TotalIntervaloQuarta), SqlDbType.Decimal, obj.TotalIntervaloQuarta),
            SqlDbParameter.create(SqlFilter.get(() => EntradaQuinta), SqlDbType.DateTime, obj.EntradaQuinta),
            SqlDbParameter.create(SqlFilter.get(() => SaidaQuinta), SqlDbType.DateTime, obj.SaidaQuinta),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloInicioQuinta), SqlDbType.DateTime, obj.IntervaloInicioQuinta),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloFimQuinta), SqlDbType.DateTime, obj.IntervaloFimQuinta),
            SqlDbParameter.create(SqlFilter.get(() => TotalHorasQuinta), SqlDbType.Decimal, obj.TotalHorasQuinta),
            SqlDbParameter.create(SqlFilter.get(() => TotalIntervaloQuinta), SqlDbType.Decimal, obj.TotalIntervaloQuinta),
            SqlDbParameter.create(SqlFilter.get(() => EntradaSexta), SqlDbType.DateTime, obj.EntradaSexta),
            SqlDbParameter.create(SqlFilter.get(() => SaidaSexta), SqlDbType.DateTime, obj.SaidaSexta),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloInicioSexta), SqlDbType.DateTime, obj.IntervaloInicioSexta),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloFimSexta), SqlDbType.DateTime, obj.IntervaloFimSexta),
            SqlDbParameter.create(SqlFilter.get(() => TotalHorasSexta), SqlDbType.Decimal, obj.TotalHorasSexta),
            SqlDbParameter.create(SqlFilter.get(() => TotalIntervaloSexta), SqlDbType.Decimal, obj.TotalIntervaloSexta),
            SqlDbParameter.create(SqlFilter.get(() => EntradaSabado), SqlDbType.DateTime, obj.EntradaSabado),
            SqlDbParameter.create(SqlFilter.get(() => SaidaSabado), SqlDbType.DateTime, obj.SaidaSabado),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloInicioSabado), SqlDbType.DateTime, obj.IntervaloInicioSabado),
            SqlDbParameter.create(SqlFilter.get(() => IntervaloFimSabado), SqlDbType.DateTime, obj.IntervaloFimSabado),
            SqlDbParameter.create(SqlFilter.get(() => TotalHorasSabado), SqlDbType.Decimal, obj.TotalHorasSabado),
            SqlDbParameter.create(SqlFilter.get(() => TotalIntervaloSabado), SqlDbType.Decimal, obj.TotalIntervaloSabado),
            SqlDbParameter.create(SqlFilter.get(() => Periodicidade), SqlDbType.Int, obj.Periodicidade),
            SqlDbParameter.create(SqlFilter.get(() => TipoIntervalo), SqlDbType.Int, obj.TipoIntervalo),
            SqlDbParameter.create(SqlFilter.get(() => JornadaTipo__Ide), SqlDbType.UniqueIdentifier, obj.JornadaTipo__Ide),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Lists the fifty written columns through SqlField.onlyField without an alias, in the same
        /// order as allInsertValues. Moving a column in one of these lists but not the other would
        /// pair a value with the wrong column wherever the two strings are used together.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Descricao)},
                    {SqlField.onlyField(() => EntradaDomingo)},
                    {SqlField.onlyField(() => SaidaDomingo)},
                    {SqlField.onlyField(() => IntervaloInicioDomingo)},
                    {SqlField.onlyField(() => IntervaloFimDomingo)},
                    {SqlField.onlyField(() => TotalHorasDomingo)},
                    {SqlField.onlyField(() => TotalIntervaloDomingo)},
                    {SqlField.onlyField(() => EntradaSegunda)},
                    {SqlField.onlyField(() => SaidaSegunda)},
                    {SqlField.onlyField(() => IntervaloInicioSegunda)},
                    {SqlField.onlyField(() => IntervaloFimSegunda)},
                    {SqlField.onlyField(() => TotalHorasSegunda)},
                    {SqlField.onlyField(() => TotalIntervaloSegunda)},
                    {SqlField.onlyField(() => EntradaTerca)},
                    {SqlField.onlyField(() => SaidaTerca)},
                    {SqlField.onlyField(() => IntervaloInicioTerca)},
                    {SqlField.onlyField(() => IntervaloFimTerca)},
                    {SqlField.onlyField(() => TotalHorasTerca)},
                    {SqlField.onlyField(() => TotalIntervaloTerca)},
                    {SqlField.onlyField(() => EntradaQuarta)},
                    {SqlField.onlyField(() => SaidaQuarta)},
                    {SqlField.onlyField(() => IntervaloInicioQuarta)},
                    {SqlField.onlyField(() => IntervaloFimQuarta)},
                    {SqlField.onlyField(() => TotalHorasQuarta)},
                    {SqlField.onlyField(() => TotalIntervaloQuarta)},
                    {SqlField.onlyField(() => EntradaQuinta)},
                    {SqlField.onlyField(() => SaidaQuinta)},
                    {SqlField.onlyField(() => IntervaloInicioQuinta)},
                    {SqlField.onlyField(() => IntervaloFimQuinta)},
                    {SqlField.onlyField(() => TotalHorasQuinta)},
                    {SqlField.onlyField(() => TotalIntervaloQuinta)},
                    {SqlField.onlyField(() => EntradaSexta)},
                    {SqlField.onlyField(() => SaidaSexta)},
                    {SqlField.onlyField(() => IntervaloInicioSexta)},
                    {SqlField.onlyField(() => IntervaloFimSexta)},
                    {SqlField.onlyField(() => TotalHorasSexta)},
                    {SqlField.onlyField(() => TotalIntervaloSexta)},
                    {SqlField.onlyField(() => EntradaSabado)},
                    {SqlField.onlyField(() => SaidaSabado)},
                    {SqlField.onlyField(() => IntervaloInicioSabado)},
                    {SqlField.onlyField(() => IntervaloFimSabado)},
                    {SqlField.onlyField(() => TotalHorasSabado)},
                    {SqlField.onlyField(() => TotalIntervaloSabado)},
                    {SqlField.onlyField(() => Periodicidade)},
                    {SqlField.onlyField(() => TipoIntervalo)},
                    {SqlField.onlyField(() => JornadaTipo__Ide)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Each entry comes from SqlFilter.get, the call getParameters uses for that parameter's
        /// name. For example, adding a column Foo takes one SqlFilter.get(() =&gt; Foo) line here
        /// and one SqlDbParameter.create(SqlFilter.get(() =&gt; Foo), ...) entry in getParameters.
        /// Leaving out either one leaves a name with no counterpart.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Descricao)},
                    {SqlFilter.get(() => EntradaDomingo)},
                    {SqlFilter.get(() => SaidaDomingo)},
                    {SqlFilter.get(() => IntervaloInicioDomingo)},
                    {SqlFilter.get(() => IntervaloFimDomingo)},
                    {SqlFilter.get(() => TotalHorasDomingo)},
                    {SqlFilter.get(() => TotalIntervaloDomingo)},
                    {SqlFilter.get(() => EntradaSegunda)},
                    {SqlFilter.get(() => SaidaSegunda)},
                    {SqlFilter.get(() => IntervaloInicioSegunda)},
                    {SqlFilter.get(() => IntervaloFimSegunda)},
                    {SqlFilter.get(() => TotalHorasSegunda)},
                    {SqlFilter.get(() => TotalIntervaloSegunda)},
                    {SqlFilter.get(() => EntradaTerca)},
                    {SqlFilter.get(() => SaidaTerca)},
                    {SqlFilter.get(() => IntervaloInicioTerca)},
                    {SqlFilter.get(() => IntervaloFimTerca)},
                    {SqlFilter.get(() => TotalHorasTerca)},
                    {SqlFilter.get(() => TotalIntervaloTerca)},
                    {SqlFilter.get(() => EntradaQuarta)},
                    {SqlFilter.get(() => SaidaQuarta)},
                    {SqlFilter.get(() => IntervaloInicioQuarta)},
                    {SqlFilter.get(() => IntervaloFimQuarta)},
                    {SqlFilter.get(() => TotalHorasQuarta)},
                    {SqlFilter.get(() => TotalIntervaloQuarta)},
                    {SqlFilter.get(() => EntradaQuinta)},
                    {SqlFilter.get(() => SaidaQuinta)},
                    {SqlFilter.get(() => IntervaloInicioQuinta)},
                    {SqlFilter.get(() => IntervaloFimQuinta)},
                    {SqlFilter.get(() => TotalHorasQuinta)},
                    {SqlFilter.get(() => TotalIntervaloQuinta)},
                    {SqlFilter.get(() => EntradaSexta)},
                    {SqlFilter.get(() => SaidaSexta)},
                    {SqlFilter.get(() => IntervaloInicioSexta)},
                    {SqlFilter.get(() => IntervaloFimSexta)},
                    {SqlFilter.get(() => TotalHorasSexta)},
                    {SqlFilter.get(() => TotalIntervaloSexta)},
                    {SqlFilter.get(() => EntradaSabado)},
                    {SqlFilter.get(() => SaidaSabado)},
                    {SqlFilter.get(() => IntervaloInicioSabado)},
                    {SqlFilter.get(() => IntervaloFimSabado)},
                    {SqlFilter.get(() => TotalHorasSabado)},
                    {SqlFilter.get(() => TotalIntervaloSabado)},
                    {SqlFilter.get(() => Periodicidade)},
                    {SqlFilter.get(() => TipoIntervalo)},
                    {SqlFilter.get(() => JornadaTipo__Ide)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Holds one equalOnlyField entry for each of the fifty written columns, including Ide, the
        /// column PK filters on. Id is left out here as it is in the insert lists. Because every
        /// written column is listed, this text always covers all of them and cannot leave out one
        /// that did not change.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Descricao)},
                    {SqlFilter.equalOnlyField(() => EntradaDomingo)},
                    {SqlFilter.equalOnlyField(() => SaidaDomingo)},
                    {SqlFilter.equalOnlyField(() => IntervaloInicioDomingo)},
                    {SqlFilter.equalOnlyField(() => IntervaloFimDomingo)},
                    {SqlFilter.equalOnlyField(() => TotalHorasDomingo)},
                    {SqlFilter.equalOnlyField(() => TotalIntervaloDomingo)},
                    {SqlFilter.equalOnlyField(() => EntradaSegunda)},
                    {SqlFilter.equalOnlyField(() => SaidaSegunda)},
                    {SqlFilter.equalOnlyField(() => IntervaloInicioSegunda)},
                    {SqlFilter.equalOnlyField(() => IntervaloFimSegunda)},
                    {SqlFilter.equalOnlyField(() => TotalHorasSegunda)},
                    {SqlFilter.equalOnlyField(() => TotalIntervaloSegunda)},
                    {SqlFilter.equalOnlyField(() => EntradaTerca)},
                    {SqlFilter.equalOnlyField(() => SaidaTerca)},
                    {SqlFilter.equalOnlyField(() => IntervaloInicioTerca)},
                    {SqlFilter.equalOnlyField(() => IntervaloFimTerca)},
                    {SqlFilter.equalOnlyField(() => TotalHorasTerca)},
                    {SqlFilter.equalOnlyField(() => TotalIntervaloTerca)},
                    {SqlFilter.equalOnlyField(() => EntradaQuarta)},
                    {SqlFilter.equalOnlyField(() => SaidaQuarta)},
                    {SqlFilter.equalOnlyField(() => IntervaloInicioQuarta)},
                    {SqlFilter.equalOnlyField(() => IntervaloFimQuarta)},
                    {SqlFilter.equalOnlyField(() => TotalHorasQuarta)},
                    {SqlFilter.equalOnlyField(() => TotalIntervaloQuarta)},
                    {SqlFilter.equalOnlyField(() => EntradaQuinta)},
                    {SqlFilter.equalOnlyField(() => SaidaQuinta)},
                    {SqlFilter.equalOnlyField(() => IntervaloInicioQuinta)},
                    {SqlFilter.equalOnlyField(() => IntervaloFimQuinta)},
                    {SqlFilter.equalOnlyField(() => TotalHorasQuinta)},
                    {SqlFilter.equalOnlyField(() => TotalIntervaloQuinta)},
                    {SqlFilter.equalOnlyField(() => EntradaSexta)},
                    {SqlFilter.equalOnlyField(() => SaidaSexta)},
                    {SqlFilter.equalOnlyField(() => IntervaloInicioSexta)},
                    {SqlFilter.equalOnlyField(() => IntervaloFimSexta)},
                    {SqlFilter.equalOnlyField(() => TotalHorasSexta)},
                    {SqlFilter.equalOnlyField(() => TotalIntervaloSexta)},
                    {SqlFilter.equalOnlyField(() => EntradaSabado)},
                    {SqlFilter.equalOnlyField(() => SaidaSabado)},
                    {SqlFilter.equalOnlyField(() => IntervaloInicioSabado)},
                    {SqlFilter.equalOnlyField(() => IntervaloFimSabado)},
                    {SqlFilter.equalOnlyField(() => TotalHorasSabado)},
                    {SqlFilter.equalOnlyField(() => TotalIntervaloSabado)},
                    {SqlFilter.equalOnlyField(() => Periodicidade)},
                    {SqlFilter.equalOnlyField(() => TipoIntervalo)},
                    {SqlFilter.equalOnlyField(() => JornadaTipo__Ide)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        /// <summary>
        /// TABLE_NAME is the bare table name, while TABLE_ALIAS below adds the class name as the
        /// SQL alias. Both are get-only auto-properties set once when the instance is created.
        /// </summary>
        public override string TABLE_NAME { get; } = "JornadaTrabalho";
        public override string TABLE_ALIAS { get; } = "JornadaTrabalho AS JornadaTrabalhoCoreDR";

        /// <summary>
        /// Fills one entity from the reader's current row, taking each of the fifty-one columns at
        /// the ordinal stored by buildIndex. Each value goes through the extension that matches its
        /// type in getParameters. If buildIndex has not run on this instance, every field is still
        /// 0, so each of the fifty-one steps reads column 0.
        /// </summary>
        public override Entity.JornadaTrabalho fill(SqlDataReader dr)
        {
            // Creates a new entity on every call, so entities returned for successive rows share
            // no state. Only the ordinals held by this record carry over from row to row.
            Entity.JornadaTrabalho __entity = new Entity.JornadaTrabalho();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Codigo = dr.toInt(Codigo);
            __entity.Descricao = dr.toString(Descricao);
            // In each day block the four DateTime columns go through toDateTime and the two Total
            // columns through toDecimal. How a database NULL turns into a value is decided by
            // those extensions.
            __entity.EntradaDomingo = dr.toDateTime(EntradaDomingo);
            __entity.SaidaDomingo = dr.toDateTime(SaidaDomingo);
            __entity.IntervaloInicioDomingo = dr.toDateTime(IntervaloInicioDomingo);
            __entity.IntervaloFimDomingo = dr.toDateTime(IntervaloFimDomingo);
            __entity.TotalHorasDomingo = dr.toDecimal(TotalHorasDomingo);
            __entity.TotalIntervaloDomingo = dr.toDecimal(TotalIntervaloDomingo);
            __entity.EntradaSegunda = dr.toDateTime(EntradaSegunda);
            __entity.SaidaSegunda = dr.toDateTime(SaidaSegunda);
            __entity.IntervaloInicioSegunda = dr.toDateTime(IntervaloInicioSegunda);
            __entity.IntervaloFimSegunda = dr.toDateTime(IntervaloFimSegunda);
            __entity.TotalHorasSegunda = dr.toDecimal(TotalHorasSegunda);
            __entity.TotalIntervaloSegunda = dr.toDecimal(TotalIntervaloSegunda);
            __entity.EntradaTerca = dr.toDateTime(EntradaTerca);
            __entity.SaidaTerca = dr.toDateTime(SaidaTerca);
            __entity.IntervaloInicioTerca = dr.toDateTime(IntervaloInicioTerca);
            __entity.IntervaloFimTerca = dr.toDateTime(IntervaloFimTerca);
            __entity.TotalHorasTerca = dr.toDecimal(TotalHorasTerca);
            __entity.TotalIntervaloTerca = dr.toDecimal(TotalIntervaloTerca);
            __entity.EntradaQuarta = dr.toDateTime(EntradaQuarta);
            __entity.SaidaQuarta = dr.toDateTime(SaidaQuarta);
            __entity.IntervaloInicioQuarta = dr.toDateTime(IntervaloInicioQuarta);
            __entity.IntervaloFimQuarta = dr.toDateTime(IntervaloFimQuarta);
            __entity.TotalHorasQuarta = dr.toDecimal(TotalHorasQuarta);
            __entity.TotalIntervaloQuarta = dr.toDecimal(TotalIntervaloQuarta);
            __entity.EntradaQuinta = dr.toDateTime(EntradaQuinta);
            __entity.SaidaQuinta = dr.toDateTime(SaidaQuinta);
            __entity.IntervaloInicioQuinta = dr.toDateTime(IntervaloInicioQuinta);
            __entity.IntervaloFimQuinta = dr.toDateTime(IntervaloFimQuinta);
            __entity.TotalHorasQuinta = dr.toDecimal(TotalHorasQuinta);
            __entity.TotalIntervaloQuinta = dr.toDecimal(TotalIntervaloQuinta);
            __entity.EntradaSexta = dr.toDateTime(EntradaSexta);
            __entity.SaidaSexta = dr.toDateTime(SaidaSexta);
            __entity.IntervaloInicioSexta = dr.toDateTime(IntervaloInicioSexta);
            __entity.IntervaloFimSexta = dr.toDateTime(IntervaloFimSexta);
            __entity.TotalHorasSexta = dr.toDecimal(TotalHorasSexta);
            __entity.TotalIntervaloSexta = dr.toDecimal(TotalIntervaloSexta);
            __entity.EntradaSabado = dr.toDateTime(EntradaSabado);
            __entity.SaidaSabado = dr.toDateTime(SaidaSabado);
            __entity.IntervaloInicioSabado = dr.toDateTime(IntervaloInicioSabado);
            __entity.IntervaloFimSabado = dr.toDateTime(IntervaloFimSabado);
            __entity.TotalHorasSabado = dr.toDecimal(TotalHorasSabado);
            __entity.TotalIntervaloSabado = dr.toDecimal(TotalIntervaloSabado);
            // The two Int tail columns are read with toInt, matching the SqlDbType.Int they are
            // sent with.
            __entity.Periodicidade = dr.toInt(Periodicidade);
            __entity.TipoIntervalo = dr.toInt(TipoIntervalo);
            __entity.JornadaTipo__Ide = dr.toGuid(JornadaTipo__Ide);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            // Status is the last column read before the entity is returned; no step after it
            // checks or adjusts the filled values.
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// A joined read produces the same entity as a plain read. Reading JornadaTipo__Ide here
        /// gives only its Guid value, and no other record is filled.
        /// </summary>
        public override Entity.JornadaTrabalho fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Stores the ordinal of each of the fifty-one columns and passes alias unchanged to every
        /// getIndex call. It must run once for each reader before fill, and again whenever this
        /// instance is used with a reader whose columns sit in other positions. The ordinals live
        /// in instance fields, so two readers with different layouts cannot share one instance at
        /// the same time.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each line hands its own field to getIndex inside a lambda and then overwrites that
            // field with the result. Every field is touched only by its own line, so the order of
            // these lines does not affect the outcome.
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            // Id is indexed here and listed in allFields, which keeps the read side at fifty-one
            // columns while the write side stays at fifty.
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Codigo = SqlFunction.getIndex(() => this.Codigo, dr, alias);
            this.Descricao = SqlFunction.getIndex(() => this.Descricao, dr, alias);
            // The day blocks follow the same order as fill and allFields. A column added to fill
            // but not here would make fill read a field that still holds 0, or an ordinal left
            // over from an earlier reader.
            this.EntradaDomingo = SqlFunction.getIndex(() => this.EntradaDomingo, dr, alias);
            this.SaidaDomingo = SqlFunction.getIndex(() => this.SaidaDomingo, dr, alias);
            this.IntervaloInicioDomingo = SqlFunction.getIndex(() => this.IntervaloInicioDomingo, dr, alias);
            this.IntervaloFimDomingo = SqlFunction.getIndex(() => this.IntervaloFimDomingo, dr, alias);
            this.TotalHorasDomingo = SqlFunction.getIndex(() => this.TotalHorasDomingo, dr, alias);
            this.TotalIntervaloDomingo = SqlFunction.getIndex(() => this.TotalIntervaloDomingo, dr, alias);
            this.EntradaSegunda = SqlFunction.getIndex(() => this.EntradaSegunda, dr, alias);
            this.SaidaSegunda = SqlFunction.getIndex(() => this.SaidaSegunda, dr, alias);
            this.IntervaloInicioSegunda = SqlFunction.getIndex(() => this.IntervaloInicioSegunda, dr, alias);
            this.IntervaloFimSegunda = SqlFunction.getIndex(() => this.IntervaloFimSegunda, dr, alias);
            this.TotalHorasSegunda = SqlFunction.getIndex(() => this.TotalHorasSegunda, dr, alias);
            this.TotalIntervaloSegunda = SqlFunction.getIndex(() => this.TotalIntervaloSegunda, dr, alias);
            this.EntradaTerca = SqlFunction.getIndex(() => this.EntradaTerca, dr, alias);
            this.SaidaTerca = SqlFunction.getIndex(() => this.SaidaTerca, dr, alias);
            this.IntervaloInicioTerca = SqlFunction.getIndex(() => this.IntervaloInicioTerca, dr, alias);
            this.IntervaloFimTerca = SqlFunction.getIndex(() => this.IntervaloFimTerca, dr, alias);
            this.TotalHorasTerca = SqlFunction.getIndex(() => this.TotalHorasTerca, dr, alias);
            this.TotalIntervaloTerca = SqlFunction.getIndex(() => this.TotalIntervaloTerca, dr, alias);
            this.EntradaQuarta = SqlFunction.getIndex(() => this.EntradaQuarta, dr, alias);
            this.SaidaQuarta = SqlFunction.getIndex(() => this.SaidaQuarta, dr, alias);
            this.IntervaloInicioQuarta = SqlFunction.getIndex(() => this.IntervaloInicioQuarta, dr, alias);
            this.IntervaloFimQuarta = SqlFunction.getIndex(() => this.IntervaloFimQuarta, dr, alias);
            this.TotalHorasQuarta = SqlFunction.getIndex(() => this.TotalHorasQuarta, dr, alias);
            this.TotalIntervaloQuarta = SqlFunction.getIndex(() => this.TotalIntervaloQuarta, dr, alias);
            this.EntradaQuinta = SqlFunction.getIndex(() => this.EntradaQuinta, dr, alias);
            this.SaidaQuinta = SqlFunction.getIndex(() => this.SaidaQuinta, dr, alias);
            this.IntervaloInicioQuinta = SqlFunction.getIndex(() => this.IntervaloInicioQuinta, dr, alias);
            this.IntervaloFimQuinta = SqlFunction.getIndex(() => this.IntervaloFimQuinta, dr, alias);
            this.TotalHorasQuinta = SqlFunction.getIndex(() => this.TotalHorasQuinta, dr, alias);
            this.TotalIntervaloQuinta = SqlFunction.getIndex(() => this.TotalIntervaloQuinta, dr, alias);
            this.EntradaSexta = SqlFunction.getIndex(() => this.EntradaSexta, dr, alias);
            this.SaidaSexta = SqlFunction.getIndex(() => this.SaidaSexta, dr, alias);
            this.IntervaloInicioSexta = SqlFunction.getIndex(() => this.IntervaloInicioSexta, dr, alias);
            this.IntervaloFimSexta = SqlFunction.getIndex(() => this.IntervaloFimSexta, dr, alias);
            this.TotalHorasSexta = SqlFunction.getIndex(() => this.TotalHorasSexta, dr, alias);
            this.TotalIntervaloSexta = SqlFunction.getIndex(() => this.TotalIntervaloSexta, dr, alias);
            this.EntradaSabado = SqlFunction.getIndex(() => this.EntradaSabado, dr, alias);
            this.SaidaSabado = SqlFunction.getIndex(() => this.SaidaSabado, dr, alias);
            this.IntervaloInicioSabado = SqlFunction.getIndex(() => this.IntervaloInicioSabado, dr, alias);
            this.IntervaloFimSabado = SqlFunction.getIndex(() => this.IntervaloFimSabado, dr, alias);
            this.TotalHorasSabado = SqlFunction.getIndex(() => this.TotalHorasSabado, dr, alias);
            this.TotalIntervaloSabado = SqlFunction.getIndex(() => this.TotalIntervaloSabado, dr, alias);
            // The tail columns are indexed in the same order as the properties in fill, ending
            // with Status.
            this.Periodicidade = SqlFunction.getIndex(() => this.Periodicidade, dr, alias);
            this.TipoIntervalo = SqlFunction.getIndex(() => this.TipoIntervalo, dr, alias);
            this.JornadaTipo__Ide = SqlFunction.getIndex(() => this.JornadaTipo__Ide, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// Joined reads use the same ordinal lookup, with alias passed through unchanged.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Lists all fifty-one columns, Id included, each through SqlField.get with the given
        /// alias. With the default null alias, the form of each entry is decided by SqlField.get.
        /// The order matches buildIndex and fill, so the three read-side lists can be checked
        /// against each other line by line.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Descricao, alias)},
                {SqlField.get(() => EntradaDomingo, alias)},
                {SqlField.get(() => SaidaDomingo, alias)},
                {SqlField.get(() => IntervaloInicioDomingo, alias)},
                {SqlField.get(() => IntervaloFimDomingo, alias)},
                {SqlField.get(() => TotalHorasDomingo, alias)},
                {SqlField.get(() => TotalIntervaloDomingo, alias)},
                {SqlField.get(() => EntradaSegunda, alias)},
                {SqlField.get(() => SaidaSegunda, alias)},
                {SqlField.get(() => IntervaloInicioSegunda, alias)},
                {SqlField.get(() => IntervaloFimSegunda, alias)},
                {SqlField.get(() => TotalHorasSegunda, alias)},
                {SqlField.get(() => TotalIntervaloSegunda, alias)},
                {SqlField.get(() => EntradaTerca, alias)},
                {SqlField.get(() => SaidaTerca, alias)},
                {SqlField.get(() => IntervaloInicioTerca, alias)},
                {SqlField.get(() => IntervaloFimTerca, alias)},
                {SqlField.get(() => TotalHorasTerca, alias)},
                {SqlField.get(() => TotalIntervaloTerca, alias)},
                {SqlField.get(() => EntradaQuarta, alias)},
                {SqlField.get(() => SaidaQuarta, alias)},
                {SqlField.get(() => IntervaloInicioQuarta, alias)},
                {SqlField.get(() => IntervaloFimQuarta, alias)},
                {SqlField.get(() => TotalHorasQuarta, alias)},
                {SqlField.get(() => TotalIntervaloQuarta, alias)},
                {SqlField.get(() => EntradaQuinta, alias)},
                {SqlField.get(() => SaidaQuinta, alias)},
                {SqlField.get(() => IntervaloInicioQuinta, alias)},
                {SqlField.get(() => IntervaloFimQuinta, alias)},
                {SqlField.get(() => TotalHorasQuinta, alias)},
                {SqlField.get(() => TotalIntervaloQuinta, alias)},
                {SqlField.get(() => EntradaSexta, alias)},
                {SqlField.get(() => SaidaSexta, alias)},
                {SqlField.get(() => IntervaloInicioSexta, alias)},
                {SqlField.get(() => IntervaloFimSexta, alias)},
                {SqlField.get(() => TotalHorasSexta, alias)},
                {SqlField.get(() => TotalIntervaloSexta, alias)},
                {SqlField.get(() => EntradaSabado, alias)},
                {SqlField.get(() => SaidaSabado, alias)},
                {SqlField.get(() => IntervaloInicioSabado, alias)},
                {SqlField.get(() => IntervaloFimSabado, alias)},
                {SqlField.get(() => TotalHorasSabado, alias)},
                {SqlField.get(() => TotalIntervaloSabado, alias)},
                {SqlField.get(() => Periodicidade, alias)},
                {SqlField.get(() => TipoIntervalo, alias)},
                {SqlField.get(() => JornadaTipo__Ide, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
