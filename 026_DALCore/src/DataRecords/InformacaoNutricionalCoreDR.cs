/*
 * Maps InformacaoNutricional rows to entities and back across 38 ordinal fields. The write side
 * (getParameters, allInsert, allInsertValues and allUpdateValues) covers 37 columns in one fixed
 * order, and PK matches on Ide. The read side (allFields, buildIndex and fill) covers all 38 by
 * adding Id. buildIndex stores each column's ordinal from the current reader in the same-named
 * field and fill reads through those ordinals, so buildIndex must run first for each reader. Each
 * column's type appears twice, as the SqlDbType in getParameters and as the reader call in fill,
 * and the two have to agree.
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
    /// Maps the InformacaoNutricional table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class InformacaoNutricionalCoreDR : DataRecord<Entity.InformacaoNutricional>
    {
        /// <summary>
        /// Ide is the key: PK matches on it, it leads every column list, and it is bound as
        /// UniqueIdentifier and read with toGuid.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id has an ordinal and a read in fill but no parameter, so 38 columns are read while only
        /// 37 are written.
        /// </summary>
        public int Id;
        /// <summary>
        /// Porcao is an Int while most quantity columns below are Decimal; its parameter type and
        /// the toInt read in fill must change together.
        /// </summary>
        public int Porcao;
        /// <summary>
        /// UnidadePorcao is VarChar and read with toString, so it is held as text beside the Int
        /// Porcao.
        /// </summary>
        public int UnidadePorcao;
        /// <summary>
        /// The three MedidaCaseira columns mix types: MedidaCaseiraInteira is Int, while
        /// MedidaCaseiraDecimal and MedidaCaseira are VarChar and read with toString.
        /// </summary>
        public int MedidaCaseiraInteira;
        public int MedidaCaseiraDecimal;
        public int MedidaCaseira;
        /// <summary>
        /// ValorCalorico is Int but its partner ValorCaloricoVd is Decimal. From Carboidrato to
        /// SodioVd the columns come as value and Vd pairs, all Decimal except Colesterol.
        /// </summary>
        public int ValorCalorico;
        public int ValorCaloricoVd;
        public int Carboidrato;
        public int CarboidratoVd;
        public int Proteina;
        public int ProteinaVd;
        /// <summary>
        /// GorduraTotal, GorduraSaturada and GorduraTrans each keep a Vd partner next to them, and
        /// every list in the class keeps them in that order.
        /// </summary>
        public int GorduraTotal;
        public int GorduraTotalVd;
        public int GorduraSaturada;
        public int GorduraSaturadaVd;
        public int GorduraTrans;
        public int GorduraTransVd;
        /// <summary>
        /// Colesterol is the one Int among the paired values and is read with toInt; its
        /// ColesterolVd is Decimal like the other Vd columns.
        /// </summary>
        public int Colesterol;
        public int ColesterolVd;
        public int Fibra;
        public int FibraVd;
        /// <summary>
        /// Calcio, Ferro and Sodio follow Fibra as Decimal value and Vd pairs, bound and read the
        /// same way as the Gordura columns.
        /// </summary>
        public int Calcio;
        public int CalcioVd;
        public int Ferro;
        public int FerroVd;
        public int Sodio;
        public int SodioVd;
        /// <summary>
        /// PorcaoPorEmbalagem is Int and sits between the Vd pairs and the sugar columns in every
        /// list, an order the insert lists rely on.
        /// </summary>
        public int PorcaoPorEmbalagem;
        /// <summary>
        /// AcucarTotal, AcucarAdicionado, Lactose and Galactose are Decimal and have no Vd partner.
        /// </summary>
        public int AcucarTotal;
        public int AcucarAdicionado;
        public int Lactose;
        public int Galactose;
        /// <summary>
        /// ObservacaoInformacaoExtra and LinhaInformacaoExtra are VarChar parameters read with
        /// toString.
        /// </summary>
        public int ObservacaoInformacaoExtra;
        public int LinhaInformacaoExtra;
        /// <summary>
        /// DataAlteracao and Status close every list in this order, matching FuncionarioSetorCoreDR
        /// but not HorarioFuncionamentoCoreDR.
        /// </summary>
        public int DataAlteracao;
        public int Status;

        /// <summary>
        /// Because allUpdateValues also includes Ide, an update sets Ide from the same parameter
        /// that PK compares against.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds 37 parameters named by SqlFilter.get, the same names that allInsertValues and
        /// allUpdateValues embed, and Id has no entry. A name that appears in those strings without
        /// a parameter here, or a parameter with no matching name there, leaves the statement and
        /// its parameters out of step.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.InformacaoNutricional obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Porcao), SqlDbType.Int, obj.Porcao),
            SqlDbParameter.create(SqlFilter.get(() => UnidadePorcao), SqlDbType.VarChar, obj.UnidadePorcao),
            SqlDbParameter.create(SqlFilter.get(() => MedidaCaseiraInteira), SqlDbType.Int, obj.MedidaCaseiraInteira),
            SqlDbParameter.create(SqlFilter.get(() => MedidaCaseiraDecimal), SqlDbType.VarChar, obj.MedidaCaseiraDecimal),
            SqlDbParameter.create(SqlFilter.get(() => MedidaCaseira), SqlDbType.VarChar, obj.MedidaCaseira),
            SqlDbParameter.create(SqlFilter.get(() => ValorCalorico), SqlDbType.Int, obj.ValorCalorico),
            SqlDbParameter.create(SqlFilter.get(() => ValorCaloricoVd), SqlDbType.Decimal, obj.ValorCaloricoVd),
            SqlDbParameter.create(SqlFilter.get(() => Carboidrato), SqlDbType.Decimal, obj.Carboidrato),
            SqlDbParameter.create(SqlFilter.get(() => CarboidratoVd), SqlDbType.Decimal, obj.CarboidratoVd),
            SqlDbParameter.create(SqlFilter.get(() => Proteina), SqlDbType.Decimal, obj.Proteina),
            SqlDbParameter.create(SqlFilter.get(() => ProteinaVd), SqlDbType.Decimal, obj.ProteinaVd),
            SqlDbParameter.create(SqlFilter.get(() => GorduraTotal), SqlDbType.Decimal, obj.GorduraTotal),
            SqlDbParameter.create(SqlFilter.get(() => GorduraTotalVd), SqlDbType.Decimal, obj.GorduraTotalVd),
            SqlDbParameter.create(SqlFilter.get(() => GorduraSaturada), SqlDbType.Decimal, obj.GorduraSaturada),
            SqlDbParameter.create(SqlFilter.get(() => GorduraSaturadaVd), SqlDbType.Decimal, obj.GorduraSaturadaVd),
            SqlDbParameter.create(SqlFilter.get(() => GorduraTrans), SqlDbType.Decimal, obj.GorduraTrans),
            SqlDbParameter.create(SqlFilter.get(() => GorduraTransVd), SqlDbType.Decimal, obj.GorduraTransVd),
            SqlDbParameter.create(SqlFilter.get(() => Colesterol), SqlDbType.Int, obj.Colesterol),
            SqlDbParameter.create(SqlFilter.get(() => ColesterolVd), SqlDbType.Decimal, obj.ColesterolVd),
            SqlDbParameter.create(SqlFilter.get(() => Fibra), SqlDbType.Decimal, obj.Fibra),
            SqlDbParameter.create(SqlFilter.get(() => FibraVd), SqlDbType.Decimal, obj.FibraVd),
            SqlDbParameter.create(SqlFilter.get(() => Calcio), SqlDbType.Decimal, obj.Calcio),
            SqlDbParameter.create(SqlFilter.get(() => CalcioVd), SqlDbType.Decimal, obj.CalcioVd),
            SqlDbParameter.create(SqlFilter.get(() => Ferro), SqlDbType.Decimal, obj.Ferro),
            SqlDbParameter.create(SqlFilter.get(() => FerroVd), SqlDbType.Decimal, obj.FerroVd),
            SqlDbParameter.create(SqlFilter.get(() => Sodio), SqlDbType.Decimal, obj.Sodio),
            SqlDbParameter.create(SqlFilter.get(() => SodioVd), SqlDbType.Decimal, obj.SodioVd),
            SqlDbParameter.create(SqlFilter.get(() => PorcaoPorEmbalagem), SqlDbType.Int, obj.PorcaoPorEmbalagem),
            SqlDbParameter.create(SqlFilter.get(() => AcucarTotal), SqlDbType.Decimal, obj.AcucarTotal),
            SqlDbParameter.create(SqlFilter.get(() => AcucarAdicionado), SqlDbType.Decimal, obj.AcucarAdicionado),
            SqlDbParameter.create(SqlFilter.get(() => Lactose), SqlDbType.Decimal, obj.Lactose),
            SqlDbParameter.create(SqlFilter.get(() => Galactose), SqlDbType.Decimal, obj.Galactose),
            SqlDbParameter.create(SqlFilter.get(() => ObservacaoInformacaoExtra), SqlDbType.VarChar, obj.ObservacaoInformacaoExtra),
            SqlDbParameter.create(SqlFilter.get(() => LinhaInformacaoExtra), SqlDbType.VarChar, obj.LinhaInformacaoExtra),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Names the 37 write columns, with Ide first and Status last. The n-th entry pairs with
        /// the n-th placeholder in allInsertValues, so swapping Lactose and Galactose here alone
        /// would store each value in the other column.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Porcao)},
                    {SqlField.onlyField(() => UnidadePorcao)},
                    {SqlField.onlyField(() => MedidaCaseiraInteira)},
                    {SqlField.onlyField(() => MedidaCaseiraDecimal)},
                    {SqlField.onlyField(() => MedidaCaseira)},
                    {SqlField.onlyField(() => ValorCalorico)},
                    {SqlField.onlyField(() => ValorCaloricoVd)},
                    {SqlField.onlyField(() => Carboidrato)},
                    {SqlField.onlyField(() => CarboidratoVd)},
                    {SqlField.onlyField(() => Proteina)},
                    {SqlField.onlyField(() => ProteinaVd)},
                    {SqlField.onlyField(() => GorduraTotal)},
                    {SqlField.onlyField(() => GorduraTotalVd)},
                    {SqlField.onlyField(() => GorduraSaturada)},
                    {SqlField.onlyField(() => GorduraSaturadaVd)},
                    {SqlField.onlyField(() => GorduraTrans)},
                    {SqlField.onlyField(() => GorduraTransVd)},
                    {SqlField.onlyField(() => Colesterol)},
                    {SqlField.onlyField(() => ColesterolVd)},
                    {SqlField.onlyField(() => Fibra)},
                    {SqlField.onlyField(() => FibraVd)},
                    {SqlField.onlyField(() => Calcio)},
                    {SqlField.onlyField(() => CalcioVd)},
                    {SqlField.onlyField(() => Ferro)},
                    {SqlField.onlyField(() => FerroVd)},
                    {SqlField.onlyField(() => Sodio)},
                    {SqlField.onlyField(() => SodioVd)},
                    {SqlField.onlyField(() => PorcaoPorEmbalagem)},
                    {SqlField.onlyField(() => AcucarTotal)},
                    {SqlField.onlyField(() => AcucarAdicionado)},
                    {SqlField.onlyField(() => Lactose)},
                    {SqlField.onlyField(() => Galactose)},
                    {SqlField.onlyField(() => ObservacaoInformacaoExtra)},
                    {SqlField.onlyField(() => LinhaInformacaoExtra)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Emits the placeholder for each column in the allInsert order, using the same
        /// SqlFilter.get names that getParameters gives its parameters.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Porcao)},
                    {SqlFilter.get(() => UnidadePorcao)},
                    {SqlFilter.get(() => MedidaCaseiraInteira)},
                    {SqlFilter.get(() => MedidaCaseiraDecimal)},
                    {SqlFilter.get(() => MedidaCaseira)},
                    {SqlFilter.get(() => ValorCalorico)},
                    {SqlFilter.get(() => ValorCaloricoVd)},
                    {SqlFilter.get(() => Carboidrato)},
                    {SqlFilter.get(() => CarboidratoVd)},
                    {SqlFilter.get(() => Proteina)},
                    {SqlFilter.get(() => ProteinaVd)},
                    {SqlFilter.get(() => GorduraTotal)},
                    {SqlFilter.get(() => GorduraTotalVd)},
                    {SqlFilter.get(() => GorduraSaturada)},
                    {SqlFilter.get(() => GorduraSaturadaVd)},
                    {SqlFilter.get(() => GorduraTrans)},
                    {SqlFilter.get(() => GorduraTransVd)},
                    {SqlFilter.get(() => Colesterol)},
                    {SqlFilter.get(() => ColesterolVd)},
                    {SqlFilter.get(() => Fibra)},
                    {SqlFilter.get(() => FibraVd)},
                    {SqlFilter.get(() => Calcio)},
                    {SqlFilter.get(() => CalcioVd)},
                    {SqlFilter.get(() => Ferro)},
                    {SqlFilter.get(() => FerroVd)},
                    {SqlFilter.get(() => Sodio)},
                    {SqlFilter.get(() => SodioVd)},
                    {SqlFilter.get(() => PorcaoPorEmbalagem)},
                    {SqlFilter.get(() => AcucarTotal)},
                    {SqlFilter.get(() => AcucarAdicionado)},
                    {SqlFilter.get(() => Lactose)},
                    {SqlFilter.get(() => Galactose)},
                    {SqlFilter.get(() => ObservacaoInformacaoExtra)},
                    {SqlFilter.get(() => LinhaInformacaoExtra)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Uses equalOnlyField for each of the 37 write columns, the same form PK uses for Ide, so
        /// every written column, Ide included, is reassigned on update.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Porcao)},
                    {SqlFilter.equalOnlyField(() => UnidadePorcao)},
                    {SqlFilter.equalOnlyField(() => MedidaCaseiraInteira)},
                    {SqlFilter.equalOnlyField(() => MedidaCaseiraDecimal)},
                    {SqlFilter.equalOnlyField(() => MedidaCaseira)},
                    {SqlFilter.equalOnlyField(() => ValorCalorico)},
                    {SqlFilter.equalOnlyField(() => ValorCaloricoVd)},
                    {SqlFilter.equalOnlyField(() => Carboidrato)},
                    {SqlFilter.equalOnlyField(() => CarboidratoVd)},
                    {SqlFilter.equalOnlyField(() => Proteina)},
                    {SqlFilter.equalOnlyField(() => ProteinaVd)},
                    {SqlFilter.equalOnlyField(() => GorduraTotal)},
                    {SqlFilter.equalOnlyField(() => GorduraTotalVd)},
                    {SqlFilter.equalOnlyField(() => GorduraSaturada)},
                    {SqlFilter.equalOnlyField(() => GorduraSaturadaVd)},
                    {SqlFilter.equalOnlyField(() => GorduraTrans)},
                    {SqlFilter.equalOnlyField(() => GorduraTransVd)},
                    {SqlFilter.equalOnlyField(() => Colesterol)},
                    {SqlFilter.equalOnlyField(() => ColesterolVd)},
                    {SqlFilter.equalOnlyField(() => Fibra)},
                    {SqlFilter.equalOnlyField(() => FibraVd)},
                    {SqlFilter.equalOnlyField(() => Calcio)},
                    {SqlFilter.equalOnlyField(() => CalcioVd)},
                    {SqlFilter.equalOnlyField(() => Ferro)},
                    {SqlFilter.equalOnlyField(() => FerroVd)},
                    {SqlFilter.equalOnlyField(() => Sodio)},
                    {SqlFilter.equalOnlyField(() => SodioVd)},
                    {SqlFilter.equalOnlyField(() => PorcaoPorEmbalagem)},
                    {SqlFilter.equalOnlyField(() => AcucarTotal)},
                    {SqlFilter.equalOnlyField(() => AcucarAdicionado)},
                    {SqlFilter.equalOnlyField(() => Lactose)},
                    {SqlFilter.equalOnlyField(() => Galactose)},
                    {SqlFilter.equalOnlyField(() => ObservacaoInformacaoExtra)},
                    {SqlFilter.equalOnlyField(() => LinhaInformacaoExtra)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        /// <summary>
        /// TABLE_NAME is the bare table name, while TABLE_ALIAS adds the class name as the alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "InformacaoNutricional";
        public override string TABLE_ALIAS { get; } = "InformacaoNutricional AS InformacaoNutricionalCoreDR";

        /// <summary>
        /// Builds the entity from 38 reads, one per ordinal field. The reader call chosen for each
        /// must fit the column type, e.g. toDecimal for ValorCaloricoVd against toInt for
        /// ValorCalorico.
        /// </summary>
        public override Entity.InformacaoNutricional fill(SqlDataReader dr)
        {
            Entity.InformacaoNutricional __entity = new Entity.InformacaoNutricional();
            // If the ordinal fields were left at their declared 0, this read and every later one
            // would target the first column, which is why buildIndex comes first.
            __entity.Ide = dr.toGuid(Ide);
            // Id is read back here even though no write sets it.
            __entity.Id = dr.toInt(Id);
            __entity.Porcao = dr.toInt(Porcao);
            __entity.UnidadePorcao = dr.toString(UnidadePorcao);
            __entity.MedidaCaseiraInteira = dr.toInt(MedidaCaseiraInteira);
            // MedidaCaseiraDecimal arrives as a string through toString, matching its VarChar
            // parameter.
            __entity.MedidaCaseiraDecimal = dr.toString(MedidaCaseiraDecimal);
            __entity.MedidaCaseira = dr.toString(MedidaCaseira);
            __entity.ValorCalorico = dr.toInt(ValorCalorico);
            // ValorCalorico above is read as int and its Vd here as decimal, mirroring the Int and
            // Decimal bindings in getParameters.
            __entity.ValorCaloricoVd = dr.toDecimal(ValorCaloricoVd);
            // Carboidrato opens the run of Decimal reads that lasts to SodioVd, broken only by
            // Colesterol.
            __entity.Carboidrato = dr.toDecimal(Carboidrato);
            __entity.CarboidratoVd = dr.toDecimal(CarboidratoVd);
            __entity.Proteina = dr.toDecimal(Proteina);
            __entity.ProteinaVd = dr.toDecimal(ProteinaVd);
            __entity.GorduraTotal = dr.toDecimal(GorduraTotal);
            __entity.GorduraTotalVd = dr.toDecimal(GorduraTotalVd);
            __entity.GorduraSaturada = dr.toDecimal(GorduraSaturada);
            __entity.GorduraSaturadaVd = dr.toDecimal(GorduraSaturadaVd);
            __entity.GorduraTrans = dr.toDecimal(GorduraTrans);
            __entity.GorduraTransVd = dr.toDecimal(GorduraTransVd);
            // Colesterol is read with toInt, the only toInt between ValorCalorico and
            // PorcaoPorEmbalagem.
            __entity.Colesterol = dr.toInt(Colesterol);
            __entity.ColesterolVd = dr.toDecimal(ColesterolVd);
            __entity.Fibra = dr.toDecimal(Fibra);
            __entity.FibraVd = dr.toDecimal(FibraVd);
            __entity.Calcio = dr.toDecimal(Calcio);
            __entity.CalcioVd = dr.toDecimal(CalcioVd);
            __entity.Ferro = dr.toDecimal(Ferro);
            __entity.FerroVd = dr.toDecimal(FerroVd);
            // Sodio and SodioVd close the paired block. Changing either to a different reader call
            // needs the SqlDbType in getParameters changed too.
            __entity.Sodio = dr.toDecimal(Sodio);
            __entity.SodioVd = dr.toDecimal(SodioVd);
            // PorcaoPorEmbalagem is read with toInt, matching its Int parameter.
            __entity.PorcaoPorEmbalagem = dr.toInt(PorcaoPorEmbalagem);
            __entity.AcucarTotal = dr.toDecimal(AcucarTotal);
            __entity.AcucarAdicionado = dr.toDecimal(AcucarAdicionado);
            __entity.Lactose = dr.toDecimal(Lactose);
            // Galactose is the last decimal read; the string and date-time reads follow.
            __entity.Galactose = dr.toDecimal(Galactose);
            // Both extra-information columns come back as strings.
            __entity.ObservacaoInformacaoExtra = dr.toString(ObservacaoInformacaoExtra);
            __entity.LinhaInformacaoExtra = dr.toString(LinhaInformacaoExtra);
            // DataAlteracao and Status end the read list, as they end every write list.
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            // Status is read with toInt, matching its Int binding in getParameters, and the filled
            // entity is returned without further checks.
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// Join reads reuse fill unchanged, so the same 38 columns must be present under the alias
        /// given to buildIndexJoin.
        /// </summary>
        public override Entity.InformacaoNutricional fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Makes 38 getIndex calls, one per ordinal field. Each passes the field as a lambda rather
        /// than as a string, together with the reader and the optional alias, and stores the result
        /// back into that field.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each assignment overwrites the ordinal from any earlier reader, so one instance
            // tracks only the reader it was last indexed against.
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Porcao = SqlFunction.getIndex(() => this.Porcao, dr, alias);
            this.UnidadePorcao = SqlFunction.getIndex(() => this.UnidadePorcao, dr, alias);
            this.MedidaCaseiraInteira = SqlFunction.getIndex(() => this.MedidaCaseiraInteira, dr, alias);
            this.MedidaCaseiraDecimal = SqlFunction.getIndex(() => this.MedidaCaseiraDecimal, dr, alias);
            this.MedidaCaseira = SqlFunction.getIndex(() => this.MedidaCaseira, dr, alias);
            this.ValorCalorico = SqlFunction.getIndex(() => this.ValorCalorico, dr, alias);
            this.ValorCaloricoVd = SqlFunction.getIndex(() => this.ValorCaloricoVd, dr, alias);
            this.Carboidrato = SqlFunction.getIndex(() => this.Carboidrato, dr, alias);
            this.CarboidratoVd = SqlFunction.getIndex(() => this.CarboidratoVd, dr, alias);
            this.Proteina = SqlFunction.getIndex(() => this.Proteina, dr, alias);
            this.ProteinaVd = SqlFunction.getIndex(() => this.ProteinaVd, dr, alias);
            this.GorduraTotal = SqlFunction.getIndex(() => this.GorduraTotal, dr, alias);
            this.GorduraTotalVd = SqlFunction.getIndex(() => this.GorduraTotalVd, dr, alias);
            this.GorduraSaturada = SqlFunction.getIndex(() => this.GorduraSaturada, dr, alias);
            this.GorduraSaturadaVd = SqlFunction.getIndex(() => this.GorduraSaturadaVd, dr, alias);
            this.GorduraTrans = SqlFunction.getIndex(() => this.GorduraTrans, dr, alias);
            this.GorduraTransVd = SqlFunction.getIndex(() => this.GorduraTransVd, dr, alias);
            // Colesterol gets its ordinal the same way as the Decimal columns; the column type
            // matters only to the reader call in fill.
            this.Colesterol = SqlFunction.getIndex(() => this.Colesterol, dr, alias);
            this.ColesterolVd = SqlFunction.getIndex(() => this.ColesterolVd, dr, alias);
            this.Fibra = SqlFunction.getIndex(() => this.Fibra, dr, alias);
            this.FibraVd = SqlFunction.getIndex(() => this.FibraVd, dr, alias);
            this.Calcio = SqlFunction.getIndex(() => this.Calcio, dr, alias);
            this.CalcioVd = SqlFunction.getIndex(() => this.CalcioVd, dr, alias);
            this.Ferro = SqlFunction.getIndex(() => this.Ferro, dr, alias);
            this.FerroVd = SqlFunction.getIndex(() => this.FerroVd, dr, alias);
            this.Sodio = SqlFunction.getIndex(() => this.Sodio, dr, alias);
            this.SodioVd = SqlFunction.getIndex(() => this.SodioVd, dr, alias);
            // Every field read in fill needs its assignment here. A field left out would keep its
            // previous ordinal or the declared 0.
            this.PorcaoPorEmbalagem = SqlFunction.getIndex(() => this.PorcaoPorEmbalagem, dr, alias);
            this.AcucarTotal = SqlFunction.getIndex(() => this.AcucarTotal, dr, alias);
            this.AcucarAdicionado = SqlFunction.getIndex(() => this.AcucarAdicionado, dr, alias);
            this.Lactose = SqlFunction.getIndex(() => this.Lactose, dr, alias);
            this.Galactose = SqlFunction.getIndex(() => this.Galactose, dr, alias);
            this.ObservacaoInformacaoExtra = SqlFunction.getIndex(() => this.ObservacaoInformacaoExtra, dr, alias);
            this.LinhaInformacaoExtra = SqlFunction.getIndex(() => this.LinhaInformacaoExtra, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// The alias is passed through unchanged, so buildIndexJoin behaves exactly like
        /// buildIndex.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Selects the 38 read columns, one more than allInsert names, the extra one being Id, and
        /// passes the optional alias to SqlField.get for each. The order matches fill, but fill
        /// reads by the stored ordinals, not by position.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Porcao, alias)},
                {SqlField.get(() => UnidadePorcao, alias)},
                {SqlField.get(() => MedidaCaseiraInteira, alias)},
                {SqlField.get(() => MedidaCaseiraDecimal, alias)},
                {SqlField.get(() => MedidaCaseira, alias)},
                {SqlField.get(() => ValorCalorico, alias)},
                {SqlField.get(() => ValorCaloricoVd, alias)},
                {SqlField.get(() => Carboidrato, alias)},
                {SqlField.get(() => CarboidratoVd, alias)},
                {SqlField.get(() => Proteina, alias)},
                {SqlField.get(() => ProteinaVd, alias)},
                {SqlField.get(() => GorduraTotal, alias)},
                {SqlField.get(() => GorduraTotalVd, alias)},
                {SqlField.get(() => GorduraSaturada, alias)},
                {SqlField.get(() => GorduraSaturadaVd, alias)},
                {SqlField.get(() => GorduraTrans, alias)},
                {SqlField.get(() => GorduraTransVd, alias)},
                {SqlField.get(() => Colesterol, alias)},
                {SqlField.get(() => ColesterolVd, alias)},
                {SqlField.get(() => Fibra, alias)},
                {SqlField.get(() => FibraVd, alias)},
                {SqlField.get(() => Calcio, alias)},
                {SqlField.get(() => CalcioVd, alias)},
                {SqlField.get(() => Ferro, alias)},
                {SqlField.get(() => FerroVd, alias)},
                {SqlField.get(() => Sodio, alias)},
                {SqlField.get(() => SodioVd, alias)},
                {SqlField.get(() => PorcaoPorEmbalagem, alias)},
                {SqlField.get(() => AcucarTotal, alias)},
                {SqlField.get(() => AcucarAdicionado, alias)},
                {SqlField.get(() => Lactose, alias)},
                {SqlField.get(() => Galactose, alias)},
                {SqlField.get(() => ObservacaoInformacaoExtra, alias)},
                {SqlField.get(() => LinhaInformacaoExtra, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
