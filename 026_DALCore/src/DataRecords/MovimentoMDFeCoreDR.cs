/*
 * Maps MovimentoMDFe entities to and from the MovimentoMDFe table for the generic DataRecord base.
 * Each int field plays two roles: it is passed to the SQL helpers through a lambda to stand for a
 * column, and it holds that column's ordinal in the current reader. buildIndex, or buildIndexJoin
 * for joined queries, stores those ordinals, and fill or fillJoin then reads a row into a new
 * entity. The ordinals stay on the instance, so they remain valid for later rows of the same
 * reader. For writes, allInsert, allInsertValues and allUpdateValues build the column lists and
 * placeholders, and getParameters supplies the matching values from an entity.
 */
using Entity;
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data;
using Util.Extensions;
using System.Linq.Expressions;

namespace DALCore.DataRecords
{
    public class MovimentoMDFeCoreDR : DataRecord<MovimentoMDFe>
    {
        /// <summary>
        /// TABLE_NAME is the bare table name, while TABLE_ALIAS adds an AS clause that names the
        /// table after this class; both are exposed to the base class.
        /// </summary>
        override public string TABLE_NAME { get; } = "MovimentoMDFe";
        override public string TABLE_ALIAS { get; } = "MovimentoMDFe AS MovimentoMDFeCoreDR";

        /// <summary>
        /// Each int field from here to infANTT starts at 0 and holds a column ordinal only after
        /// buildIndex runs. Before that, every read in fill would target column 0. There are 25
        /// such fields in all.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is selected, indexed and read in fill, but it is absent from getParameters and from
        /// the insert and update lists, so this record never writes it. The written set is the
        /// other 24 fields.
        /// </summary>
        public int Id;
        public int Movimento__Ide;
        public int Tipo;
        public int UFCarregamento;
        public int CidadeNomeCarregamento;
        public int UFPercurso;
        public int InicioViagem;
        public int UFDescarregamento;
        public int CidadeNomeDescarregamento;
        public int MovimentoRelacionado__Ide;
        public int ChaveNFe;
        public int SegundoCodigoBarras;
        public int IndicadorReentrega;
        public int CondutorNome;
        public int CondutorCPF;
        public int CondutorPendente;
        public int ValorCarga;
        public int PesoTotalCarga;
        public int SaveMachineName;
        public int SaveMachineMac;
        public int SaveVersao;
        public int DataAlteracao;
        public int Status;
        public int infANTT;

        /// <summary>
        /// Created with the record so buildIndexJoin and fillJoin can call them directly. Their
        /// ordinals are kept apart from this record's own fields and from each other.
        /// </summary>
        public CidadesCoreDR CidadeCarregamentoDR = new CidadesCoreDR();
        public CidadesCoreDR CidadeDescarregamentoDR = new CidadesCoreDR();
        /// <summary>
        /// Used only by the join methods to read the related movement's columns from the same row.
        /// </summary>
        public MovimentoCoreDR MovimentoRelacionadoDR = new MovimentoCoreDR();

        /// <summary>
        /// The key is Ide alone, built by the same helper that produces each assignment in
        /// allUpdateValues.
        /// </summary>
        override public string PK { get { return SqlFilter.equalOnlyField(() => Ide); } }

        /// <summary>
        /// Builds one parameter per written column, 24 in all. Parameter names come from
        /// SqlFilter.get, and the placeholders in allInsertValues come from the same calls, so they
        /// line up. Ide, Movimento__Ide and MovimentoRelacionado__Ide are sent as UniqueIdentifier,
        /// matching the toGuid reads in fill.
        /// </summary>
        override public SqlParameter[] getParameters(MovimentoMDFe obj)
        {
            // The loading and unloading UF and city name come from obj.CidadeCarregamento and
            // obj.CidadeDescarregamento rather than from flat properties. Both city objects must
            // be non-null, or building this array throws a NullReferenceException.
            SqlParameter[] listParameter = new SqlParameter[]{
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                            SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
                            SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
                            SqlDbParameter.create(SqlFilter.get(() => UFCarregamento), SqlDbType.VarChar, obj.CidadeCarregamento.UF),
                            SqlDbParameter.create(SqlFilter.get(() => CidadeNomeCarregamento), SqlDbType.VarChar, obj.CidadeCarregamento.Cidade),
                            SqlDbParameter.create(SqlFilter.get(() => UFPercurso), SqlDbType.Int, obj.UFPercurso),
                            SqlDbParameter.create(SqlFilter.get(() => InicioViagem), SqlDbType.DateTime, obj.InicioViagem),
                            SqlDbParameter.create(SqlFilter.get(() => UFDescarregamento), SqlDbType.VarChar, obj.CidadeDescarregamento.UF),
                            SqlDbParameter.create(SqlFilter.get(() => CidadeNomeDescarregamento), SqlDbType.VarChar, obj.CidadeDescarregamento.Cidade),
                            SqlDbParameter.create(SqlFilter.get(() => MovimentoRelacionado__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoRelacionado__Ide),
                            SqlDbParameter.create(SqlFilter.get(() => ChaveNFe), SqlDbType.VarChar, obj.ChaveNFe),
                            SqlDbParameter.create(SqlFilter.get(() => SegundoCodigoBarras), SqlDbType.VarChar, obj.SegundoCodigoBarras),
                            SqlDbParameter.create(SqlFilter.get(() => IndicadorReentrega), SqlDbType.Int, obj.IndicadorReentrega),
                            SqlDbParameter.create(SqlFilter.get(() => CondutorNome), SqlDbType.VarChar, obj.CondutorNome),
                            SqlDbParameter.create(SqlFilter.get(() => CondutorCPF), SqlDbType.VarChar, obj.CondutorCPF),
                            SqlDbParameter.create(SqlFilter.get(() => CondutorPendente), SqlDbType.Bit, obj.CondutorPendente),
                            SqlDbParameter.create(SqlFilter.get(() => ValorCarga), SqlDbType.Decimal, obj.ValorCarga),
                            SqlDbParameter.create(SqlFilter.get(() => PesoTotalCarga), SqlDbType.Decimal, obj.PesoTotalCarga),
                            SqlDbParameter.create(SqlFilter.get(() => SaveMachineName), SqlDbType.VarChar, obj.SaveMachineName),
                            SqlDbParameter.create(SqlFilter.get(() => SaveMachineMac), SqlDbType.VarChar, obj.SaveMachineMac),
                            SqlDbParameter.create(SqlFilter.get(() => SaveVersao), SqlDbType.VarChar, obj.SaveVersao),
                            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                            SqlDbParameter.create(SqlFilter.get(() => infANTT), SqlDbType.VarChar, obj.infANTT),
            };
            // The array order does not affect the SQL text; only the names tie each value to its
            // placeholder.
            return listParameter;
        }

        /// <summary>
        /// Column list for INSERT. Its order must match allInsertValues entry by entry, because an
        /// INSERT pairs columns with values by position, not by name. Id is left out.
        /// </summary>
        override public string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Movimento__Ide) + @",
                    " + SqlField.onlyField(() => Tipo) + @",
                    " + SqlField.onlyField(() => UFCarregamento) + @",
                    " + SqlField.onlyField(() => CidadeNomeCarregamento) + @",
                    " + SqlField.onlyField(() => UFPercurso) + @",
                    " + SqlField.onlyField(() => InicioViagem) + @",
                    " + SqlField.onlyField(() => UFDescarregamento) + @",
                    " + SqlField.onlyField(() => CidadeNomeDescarregamento) + @",
                    " + SqlField.onlyField(() => MovimentoRelacionado__Ide) + @",
                    " + SqlField.onlyField(() => ChaveNFe) + @",
                    " + SqlField.onlyField(() => SegundoCodigoBarras) + @",
                    " + SqlField.onlyField(() => IndicadorReentrega) + @",
                    " + SqlField.onlyField(() => CondutorNome) + @",
                    " + SqlField.onlyField(() => CondutorCPF) + @",
                    " + SqlField.onlyField(() => CondutorPendente) + @",
                    " + SqlField.onlyField(() => ValorCarga) + @",
                    " + SqlField.onlyField(() => PesoTotalCarga) + @",
                    " + SqlField.onlyField(() => SaveMachineName) + @",
                    " + SqlField.onlyField(() => SaveMachineMac) + @",
                    " + SqlField.onlyField(() => SaveVersao) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => infANTT) + @"
                    ";
        }

        /// <summary>
        /// Placeholder list in the same order as allInsert. Adding a column means updating
        /// allInsert, this list, getParameters, allUpdateValues, allFields, buildIndex and fill
        /// together, or the lists fall out of step.
        /// </summary>
        override public string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Movimento__Ide) + @",
                    " + SqlFilter.get(() => Tipo) + @",
                    " + SqlFilter.get(() => UFCarregamento) + @",
                    " + SqlFilter.get(() => CidadeNomeCarregamento) + @",
                    " + SqlFilter.get(() => UFPercurso) + @",
                    " + SqlFilter.get(() => InicioViagem) + @",
                    " + SqlFilter.get(() => UFDescarregamento) + @",
                    " + SqlFilter.get(() => CidadeNomeDescarregamento) + @",
                    " + SqlFilter.get(() => MovimentoRelacionado__Ide) + @",
                    " + SqlFilter.get(() => ChaveNFe) + @",
                    " + SqlFilter.get(() => SegundoCodigoBarras) + @",
                    " + SqlFilter.get(() => IndicadorReentrega) + @",
                    " + SqlFilter.get(() => CondutorNome) + @",
                    " + SqlFilter.get(() => CondutorCPF) + @",
                    " + SqlFilter.get(() => CondutorPendente) + @",
                    " + SqlFilter.get(() => ValorCarga) + @",
                    " + SqlFilter.get(() => PesoTotalCarga) + @",
                    " + SqlFilter.get(() => SaveMachineName) + @",
                    " + SqlFilter.get(() => SaveMachineMac) + @",
                    " + SqlFilter.get(() => SaveVersao) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => infANTT) + @"
                    ";
        }

        /// <summary>
        /// The 24 assignments cover the same fields as getParameters and leave out Id, matching the
        /// insert lists. Unlike the insert lists, order here carries no meaning, since each
        /// assignment names its own column.
        /// </summary>
        override public string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Movimento__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo) + @",
                    " + SqlFilter.equalOnlyField(() => UFCarregamento) + @",
                    " + SqlFilter.equalOnlyField(() => CidadeNomeCarregamento) + @",
                    " + SqlFilter.equalOnlyField(() => UFPercurso) + @",
                    " + SqlFilter.equalOnlyField(() => InicioViagem) + @",
                    " + SqlFilter.equalOnlyField(() => UFDescarregamento) + @",
                    " + SqlFilter.equalOnlyField(() => CidadeNomeDescarregamento) + @",
                    " + SqlFilter.equalOnlyField(() => MovimentoRelacionado__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => ChaveNFe) + @",
                    " + SqlFilter.equalOnlyField(() => SegundoCodigoBarras) + @",
                    " + SqlFilter.equalOnlyField(() => IndicadorReentrega) + @",
                    " + SqlFilter.equalOnlyField(() => CondutorNome) + @",
                    " + SqlFilter.equalOnlyField(() => CondutorCPF) + @",
                    " + SqlFilter.equalOnlyField(() => CondutorPendente) + @",                    
                    " + SqlFilter.equalOnlyField(() => ValorCarga) + @",
                    " + SqlFilter.equalOnlyField(() => PesoTotalCarga) + @",
                    " + SqlFilter.equalOnlyField(() => SaveMachineName) + @",
                    " + SqlFilter.equalOnlyField(() => SaveMachineMac) + @",
                    " + SqlFilter.equalOnlyField(() => SaveVersao) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => infANTT) + @"
                    ";
        }

        /// <summary>
        /// Reads one row through the ordinals stored by buildIndex, so buildIndex or buildIndexJoin
        /// must already have run for this reader. Each column goes through a type-specific helper:
        /// toGuid for the uniqueidentifier keys, toBool for the bit column and toDecimal for value
        /// and weight.
        /// </summary>
        override public MovimentoMDFe fill(SqlDataReader dr)
        {
            // A new entity is created per row, so rows never share state through the returned
            // object.
            MovimentoMDFe obj = new MovimentoMDFe();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
            obj.Tipo = dr.toInt(Tipo);
            // Writes straight into obj.CidadeCarregamento, so a newly constructed MovimentoMDFe
            // must already hold city objects; otherwise this line and the three similar ones below
            // throw.
            obj.CidadeCarregamento.UF = dr.toString(UFCarregamento);
            obj.CidadeCarregamento.Cidade = dr.toString(CidadeNomeCarregamento);
            // UFPercurso is stored and read as an int, unlike the loading and unloading UF, which
            // are strings.
            obj.UFPercurso = dr.toInt(UFPercurso);
            obj.InicioViagem = dr.toDateTime(InicioViagem);
            obj.CidadeDescarregamento.UF = dr.toString(UFDescarregamento);
            obj.CidadeDescarregamento.Cidade = dr.toString(CidadeNomeDescarregamento);
            obj.MovimentoRelacionado__Ide = dr.toGuid(MovimentoRelacionado__Ide);
            obj.ChaveNFe = dr.toString(ChaveNFe);
            obj.SegundoCodigoBarras = dr.toString(SegundoCodigoBarras);
            obj.IndicadorReentrega = dr.toInt(IndicadorReentrega);
            obj.CondutorNome = dr.toString(CondutorNome);
            obj.CondutorCPF = dr.toString(CondutorCPF);
            // CondutorPendente was sent as a bit parameter in getParameters and comes back through
            // toBool.
            obj.CondutorPendente = dr.toBool(CondutorPendente);
            obj.ValorCarga = dr.toDecimal(ValorCarga);
            obj.PesoTotalCarga = dr.toDecimal(PesoTotalCarga);
            obj.SaveMachineName = dr.toString(SaveMachineName);
            obj.SaveMachineMac = dr.toString(SaveMachineMac);
            obj.SaveVersao = dr.toString(SaveVersao);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.infANTT = dr.toString(infANTT);
            return obj;
        }

        /// <summary>
        /// Requires buildIndexJoin on this reader first, because the nested records read the joined
        /// columns through their own ordinals, which would otherwise all be 0.
        /// </summary>
        override public MovimentoMDFe fillJoin(SqlDataReader dr)
        {
            MovimentoMDFe obj = fill(dr);
            // Each nested record builds its own new object from the same row. The related movement
            // is attached as an object alongside the MovimentoRelacionado__Ide value that fill
            // already read.
            obj.MovimentoRelacionado = MovimentoRelacionadoDR.fill(dr);
            // Assigning new city objects discards the ones fill populated from this table's UF and
            // name columns. Afterward, the cities hold whatever the city record reads from its
            // aliased columns.
            obj.CidadeCarregamento = CidadeCarregamentoDR.fill(dr);
            obj.CidadeDescarregamento = CidadeDescarregamentoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Stores each column's ordinal for the given alias. The stored values reflect the column
        /// layout of this reader, so a query with a different column order needs a fresh call
        /// before fill.
        /// </summary>
        override public void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            UFCarregamento = SqlFunction.getIndex(() => UFCarregamento, dr, alias);
            CidadeNomeCarregamento = SqlFunction.getIndex(() => CidadeNomeCarregamento, dr, alias);
            UFPercurso = SqlFunction.getIndex(() => UFPercurso, dr, alias);
            InicioViagem = SqlFunction.getIndex(() => InicioViagem, dr, alias);
            UFDescarregamento = SqlFunction.getIndex(() => UFDescarregamento, dr, alias);
            CidadeNomeDescarregamento = SqlFunction.getIndex(() => CidadeNomeDescarregamento, dr, alias);
            MovimentoRelacionado__Ide = SqlFunction.getIndex(() => MovimentoRelacionado__Ide, dr, alias);
            ChaveNFe = SqlFunction.getIndex(() => ChaveNFe, dr, alias);
            SegundoCodigoBarras = SqlFunction.getIndex(() => SegundoCodigoBarras, dr, alias);
            IndicadorReentrega = SqlFunction.getIndex(() => IndicadorReentrega, dr, alias);
            CondutorNome = SqlFunction.getIndex(() => CondutorNome, dr, alias);
            CondutorCPF = SqlFunction.getIndex(() => CondutorCPF, dr, alias);
            CondutorPendente = SqlFunction.getIndex(() => CondutorPendente, dr, alias);
            ValorCarga = SqlFunction.getIndex(() => ValorCarga, dr, alias);
            PesoTotalCarga = SqlFunction.getIndex(() => PesoTotalCarga, dr, alias);
            SaveMachineName = SqlFunction.getIndex(() => SaveMachineName, dr, alias);
            SaveMachineMac = SqlFunction.getIndex(() => SaveMachineMac, dr, alias);
            SaveVersao = SqlFunction.getIndex(() => SaveVersao, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            infANTT = SqlFunction.getIndex(() => infANTT, dr, alias);
        }

        /// <summary>
        /// This record uses the caller's alias and the related movement none. Both cities use the
        /// same city record type, so each takes its field name as alias to tell their columns apart.
        /// </summary>
        override public void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The three nested calls fill separate sets of ordinals on separate instances, so
            // their order relative to this call does not matter. All of them must complete before
            // fillJoin runs.
            this.buildIndex(dr, alias);
            MovimentoRelacionadoDR.buildIndex(dr, null);
            CidadeCarregamentoDR.buildIndex(dr, SqlField.onlyField(() => CidadeCarregamentoDR));
            CidadeDescarregamentoDR.buildIndex(dr, SqlField.onlyField(() => CidadeDescarregamentoDR));
        }

        /// <summary>
        /// Select list of all 25 columns, each qualified by the optional alias; it is the only list
        /// here that includes Id. buildIndex takes the same alias argument, so a query built from
        /// this list should be indexed with that alias. For example, passing null to both reads the
        /// plain column names.
        /// </summary>
        override public string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Movimento__Ide, alias) + @",
                " + SqlField.get(() => Tipo, alias) + @",
                " + SqlField.get(() => UFCarregamento, alias) + @",
                " + SqlField.get(() => CidadeNomeCarregamento, alias) + @",
                " + SqlField.get(() => UFPercurso, alias) + @",
                " + SqlField.get(() => InicioViagem, alias) + @",
                " + SqlField.get(() => UFDescarregamento, alias) + @",
                " + SqlField.get(() => CidadeNomeDescarregamento, alias) + @",
                " + SqlField.get(() => MovimentoRelacionado__Ide, alias) + @",
                " + SqlField.get(() => ChaveNFe, alias) + @",
                " + SqlField.get(() => SegundoCodigoBarras, alias) + @",
                " + SqlField.get(() => IndicadorReentrega, alias) + @",
                " + SqlField.get(() => CondutorNome, alias) + @",
                " + SqlField.get(() => CondutorCPF, alias) + @",
                " + SqlField.get(() => CondutorPendente, alias) + @",
                " + SqlField.get(() => ValorCarga, alias) + @",
                " + SqlField.get(() => PesoTotalCarga, alias) + @",
                " + SqlField.get(() => SaveMachineName, alias) + @",
                " + SqlField.get(() => SaveMachineMac, alias) + @",
                " + SqlField.get(() => SaveVersao, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => infANTT, alias) + @"
                ";
        }
    }
}
