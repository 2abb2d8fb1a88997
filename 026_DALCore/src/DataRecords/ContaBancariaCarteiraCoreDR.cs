/*
 * Maps ContaBancariaCarteira entities to and from a SQL table by supplying the column lists,
 * parameter sets and row readers that the DataRecord base works with. Its int fields do double
 * duty: lambdas over them give each helper a column name, while their values hold column ordinals
 * that buildIndex or buildIndexJoin stores from a SqlDataReader. Reading therefore takes two steps
 * in order: build the index for a reader, then call fill or fillJoin for each row. Writing pairs
 * getParameters with allInsert and allInsertValues, or with allUpdateValues; these lists have 21
 * entries and cover every column except Id.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using Util.Extensions;
using Entity;
using System.Linq.Expressions;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    /// <summary>
    /// An instance keeps per-reader state in its fields, so its ordinals match only the reader last
    /// passed to buildIndex. A reader with a different column layout needs buildIndex to run again
    /// before fill.
    /// </summary>
    public class ContaBancariaCarteiraCoreDR : DataRecord<ContaBancariaCarteira>
    {
        /// <summary>
        /// Like every other field, this starts at 0. Until buildIndex sets it, fill would pass
        /// ordinal 0 for this column and for each of the others.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id appears in allFields, buildIndex and fill, but in none of the insert, update or
        /// parameter lists, so this class reads it from the table and never writes it.
        /// </summary>
        public int Id;
        public int Codigo;
        /// <summary>
        /// This key is written as a UniqueIdentifier and read with toGuid. fillJoin reads the
        /// ContaBancaria side of the same row through ContaBancariaDR.
        /// </summary>
        public int ContaBancaria__Ide;
        public int Carteira;
        public int CarteiraVariacao;
        public int CarteiraRemessa;
        public int CodTransmissao;
        public int Convenio;
        public int ConvenioDigito;
        public int Cedente;
        public int UltimaRemessa;
        public int NossoNumero;
        public int CCM;
        public int MensagemBoleto1;
        public int MensagemBoleto2;
        public int MensagemBoleto3;
        public int Inativo;
        public int Status;
        public int DataAlteracao;
        public int LayoutCnab;
        public int SaveWeb;

        public override string TABLE_NAME { get; } = "ContaBancariaCarteira";
        /// <summary>
        /// The alias names the table after this class.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ContaBancariaCarteira AS ContaBancariaCarteiraCoreDR";

        public override string PK
        {
            // The key fragment is built from Ide with equalOnlyField, the same helper that forms
            // each entry of allUpdateValues.
            get { return SqlFilter.equalOnlyField(() => Ide); }
        }
        public override string DataAlteracaoForSave
        {
            // This is the DataAlteracao fragment, built with lessOnlyField instead of the
            // equalOnlyField used for PK.
            get { return SqlFilter.lessOnlyField(() => DataAlteracao); }
        }

        /// <summary>
        /// This nested record handles the joined ContaBancaria columns. It keeps its own ordinals,
        /// which only buildIndexJoin sets, and fillJoin reads through it.
        /// </summary>
        public ContaBancariaCoreDR ContaBancariaDR = new ContaBancariaCoreDR();

        /// <summary>
        /// Parameter names come from SqlFilter.get, the same helper allInsertValues uses for its
        /// placeholders, so each placeholder there has a parameter here with a matching name.
        /// Values are taken from obj, not from this class's fields, which hold ordinals.
        /// </summary>
        public override SqlParameter[] getParameters(ContaBancariaCarteira obj)
        {
            // Ide and ContaBancaria__Ide are UniqueIdentifier; Codigo, UltimaRemessa, Status and
            // LayoutCnab are Int; Inativo and SaveWeb are Bit; DataAlteracao is DateTime; the rest
            // are VarChar. These match the reader extension each column uses in fill, so a type
            // change here needs the matching fill line changed too.
            SqlParameter[] parms = {
                    SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.ContaBancaria__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Carteira), System.Data.SqlDbType.VarChar, obj.Carteira),
                    SqlDbParameter.create(SqlFilter.get(() => CarteiraVariacao), System.Data.SqlDbType.VarChar, obj.CarteiraVariacao),
                    SqlDbParameter.create(SqlFilter.get(() => CarteiraRemessa), System.Data.SqlDbType.VarChar, obj.CarteiraRemessa),
                    SqlDbParameter.create(SqlFilter.get(() => CodTransmissao), System.Data.SqlDbType.VarChar, obj.CodTransmissao),
                    SqlDbParameter.create(SqlFilter.get(() => Convenio), System.Data.SqlDbType.VarChar, obj.Convenio),
                    SqlDbParameter.create(SqlFilter.get(() => ConvenioDigito), System.Data.SqlDbType.VarChar, obj.ConvenioDigito),
                    SqlDbParameter.create(SqlFilter.get(() => Cedente), System.Data.SqlDbType.VarChar, obj.Cedente),
                    SqlDbParameter.create(SqlFilter.get(() => UltimaRemessa), System.Data.SqlDbType.Int, obj.UltimaRemessa),
                    SqlDbParameter.create(SqlFilter.get(() => NossoNumero), System.Data.SqlDbType.VarChar, obj.NossoNumero),
                    SqlDbParameter.create(SqlFilter.get(() => CCM), System.Data.SqlDbType.VarChar, obj.CCM),
                    SqlDbParameter.create(SqlFilter.get(() => MensagemBoleto1), System.Data.SqlDbType.VarChar, obj.MensagemBoleto1),
                    SqlDbParameter.create(SqlFilter.get(() => MensagemBoleto2), System.Data.SqlDbType.VarChar, obj.MensagemBoleto2),
                    SqlDbParameter.create(SqlFilter.get(() => MensagemBoleto3), System.Data.SqlDbType.VarChar, obj.MensagemBoleto3),
                    SqlDbParameter.create(SqlFilter.get(() => Inativo), System.Data.SqlDbType.Bit, obj.Inativo),
                    SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get(() => LayoutCnab), System.Data.SqlDbType.Int, obj.LayoutCnab),
                    SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
            };
            return parms;
        }

        /// <summary>
        /// This column list holds 21 names in the same order as allInsertValues, so when the two
        /// are used as a column list and a values list, entry k of one pairs with entry k of the
        /// other. Id is left out.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => ContaBancaria__Ide) + @",
                    " + SqlField.onlyField(() => Carteira) + @",
                    " + SqlField.onlyField(() => CarteiraVariacao) + @",
                    " + SqlField.onlyField(() => CarteiraRemessa) + @",
                    " + SqlField.onlyField(() => CodTransmissao) + @",
                    " + SqlField.onlyField(() => Convenio) + @",
                    " + SqlField.onlyField(() => ConvenioDigito) + @",
                    " + SqlField.onlyField(() => Cedente) + @",
                    " + SqlField.onlyField(() => UltimaRemessa) + @",
                    " + SqlField.onlyField(() => NossoNumero) + @",
                    " + SqlField.onlyField(() => CCM) + @",
                    " + SqlField.onlyField(() => MensagemBoleto1) + @",
                    " + SqlField.onlyField(() => MensagemBoleto2) + @",
                    " + SqlField.onlyField(() => MensagemBoleto3) + @",
                    " + SqlField.onlyField(() => Inativo) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => LayoutCnab) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// The placeholders are built with SqlFilter.get, which also names the parameters in
        /// getParameters, and they follow the order of allInsert.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => ContaBancaria__Ide) + @",
                    " + SqlFilter.get(() => Carteira) + @",
                    " + SqlFilter.get(() => CarteiraVariacao) + @",
                    " + SqlFilter.get(() => CarteiraRemessa) + @",
                    " + SqlFilter.get(() => CodTransmissao) + @",
                    " + SqlFilter.get(() => Convenio) + @",
                    " + SqlFilter.get(() => ConvenioDigito) + @",
                    " + SqlFilter.get(() => Cedente) + @",
                    " + SqlFilter.get(() => UltimaRemessa) + @",
                    " + SqlFilter.get(() => NossoNumero) + @",
                    " + SqlFilter.get(() => CCM) + @",
                    " + SqlFilter.get(() => MensagemBoleto1) + @",
                    " + SqlFilter.get(() => MensagemBoleto2) + @",
                    " + SqlFilter.get(() => MensagemBoleto3) + @",
                    " + SqlFilter.get(() => Inativo) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => LayoutCnab) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// This list has one equalOnlyField entry for each of the 21 written columns. Ide is among
        /// them, in addition to its use in PK, and Id is left out.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => ContaBancaria__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Carteira) + @",
                    " + SqlFilter.equalOnlyField(() => CarteiraVariacao) + @",
                    " + SqlFilter.equalOnlyField(() => CarteiraRemessa) + @",
                    " + SqlFilter.equalOnlyField(() => CodTransmissao) + @",
                    " + SqlFilter.equalOnlyField(() => Convenio) + @",
                    " + SqlFilter.equalOnlyField(() => ConvenioDigito) + @",
                    " + SqlFilter.equalOnlyField(() => Cedente) + @",
                    " + SqlFilter.equalOnlyField(() => UltimaRemessa) + @",
                    " + SqlFilter.equalOnlyField(() => NossoNumero) + @",
                    " + SqlFilter.equalOnlyField(() => CCM) + @",
                    " + SqlFilter.equalOnlyField(() => MensagemBoleto1) + @",
                    " + SqlFilter.equalOnlyField(() => MensagemBoleto2) + @",
                    " + SqlFilter.equalOnlyField(() => MensagemBoleto3) + @",
                    " + SqlFilter.equalOnlyField(() => Inativo) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => LayoutCnab) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// A new entity is built from the current row by passing each field, now a column ordinal,
        /// to the reader extension for that column's type. buildIndex must already have run on this
        /// reader. For example, if buildIndex found Codigo at ordinal 2, dr.toInt(Codigo) reads
        /// column 2 into reg.Codigo.
        /// </summary>
        public override ContaBancariaCarteira fill(SqlDataReader dr)
        {
            ContaBancariaCarteira reg = new ContaBancariaCarteira();
            // Ide and ContaBancaria__Ide are read with toGuid, matching their UniqueIdentifier
            // parameters.
            reg.Ide = dr.toGuid(Ide);
            reg.Id = dr.toInt(Id);
            reg.Codigo = dr.toInt(Codigo);
            reg.ContaBancaria__Ide = dr.toGuid(ContaBancaria__Ide);
            reg.Carteira = dr.toString(Carteira);
            reg.CarteiraVariacao = dr.toString(CarteiraVariacao);
            reg.CarteiraRemessa = dr.toString(CarteiraRemessa);
            reg.CodTransmissao = dr.toString(CodTransmissao);
            reg.Convenio = dr.toString(Convenio);
            reg.ConvenioDigito = dr.toString(ConvenioDigito);
            reg.Cedente = dr.toString(Cedente);
            reg.UltimaRemessa = dr.toInt(UltimaRemessa);
            reg.NossoNumero = dr.toString(NossoNumero);
            reg.CCM = dr.toString(CCM);
            reg.MensagemBoleto1 = dr.toString(MensagemBoleto1);
            reg.MensagemBoleto2 = dr.toString(MensagemBoleto2);
            reg.MensagemBoleto3 = dr.toString(MensagemBoleto3);
            // Inativo and SaveWeb are read with toBool, matching their Bit parameters.
            reg.Inativo = dr.toBool(Inativo);
            reg.Status = dr.toInt(Status);
            // The value read here is the same DataAlteracao that getParameters sends back as
            // DateTime.
            reg.DataAlteracao = dr.toDateTime(DataAlteracao);
            reg.LayoutCnab = dr.toInt(LayoutCnab);
            reg.SaveWeb = dr.toBool(SaveWeb);

            return reg;
        }

        /// <summary>
        /// Reads the carteira columns and then the ContaBancaria columns from the same row, and
        /// attaches the second set as reg.ContaBancaria.
        /// </summary>
        public override ContaBancariaCarteira fillJoin(SqlDataReader dr)
        {
            ContaBancariaCarteira reg = fill(dr);
            // ContaBancariaDR's ordinals are set only by buildIndexJoin. After a plain buildIndex
            // they stay at their earlier values, 0 on a new instance.
            reg.ContaBancaria = ContaBancariaDR.fill(dr);
            return reg;
        }

        /// <summary>
        /// Each column's ordinal is stored in its field by passing getIndex the field as an
        /// expression, together with the reader and the optional alias. The int type argument
        /// matches the int fields that hold the result.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Every one of the 22 fields listed in allFields gets an ordinal here, Id included, so
            // fill can read all of them.
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Id = SqlFunction.getIndex<int>(() => Id, dr, alias);
            Codigo = SqlFunction.getIndex<int>(() => Codigo, dr, alias);
            ContaBancaria__Ide = SqlFunction.getIndex<int>(() => ContaBancaria__Ide, dr, alias);
            Carteira = SqlFunction.getIndex<int>(() => Carteira, dr, alias);
            CarteiraVariacao = SqlFunction.getIndex<int>(() => CarteiraVariacao, dr, alias);
            CarteiraRemessa = SqlFunction.getIndex<int>(() => CarteiraRemessa, dr, alias);
            CodTransmissao = SqlFunction.getIndex<int>(() => CodTransmissao, dr, alias);
            Convenio = SqlFunction.getIndex<int>(() => Convenio, dr, alias);
            ConvenioDigito = SqlFunction.getIndex<int>(() => ConvenioDigito, dr, alias);
            Cedente = SqlFunction.getIndex<int>(() => Cedente, dr, alias);
            UltimaRemessa = SqlFunction.getIndex<int>(() => UltimaRemessa, dr, alias);
            NossoNumero = SqlFunction.getIndex<int>(() => NossoNumero, dr, alias);
            CCM = SqlFunction.getIndex<int>(() => CCM, dr, alias);
            MensagemBoleto1 = SqlFunction.getIndex<int>(() => MensagemBoleto1, dr, alias);
            MensagemBoleto2 = SqlFunction.getIndex<int>(() => MensagemBoleto2, dr, alias);
            MensagemBoleto3 = SqlFunction.getIndex<int>(() => MensagemBoleto3, dr, alias);
            Inativo = SqlFunction.getIndex<int>(() => Inativo, dr, alias);
            Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);
            LayoutCnab = SqlFunction.getIndex<int>(() => LayoutCnab, dr, alias);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// Resolves ordinals for both records so that fillJoin can read both from the same row.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // This record's own lookups use the alias passed in.
            buildIndex(dr, alias);
            // The nested record is indexed without an alias, so its lookups use buildIndex's
            // default of null whatever alias was given to this method.
            ContaBancariaDR.buildIndex(dr);
        }

        /// <summary>
        /// Builds the select list of all 22 columns, Id included, each made by SqlField.get with
        /// the optional alias. buildIndex takes the same optional alias for its lookups.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => ContaBancaria__Ide, alias) + @",
                " + SqlField.get(() => Carteira, alias) + @",
                " + SqlField.get(() => CarteiraVariacao, alias) + @",
                " + SqlField.get(() => CarteiraRemessa, alias) + @",
                " + SqlField.get(() => CodTransmissao, alias) + @",
                " + SqlField.get(() => Convenio, alias) + @",
                " + SqlField.get(() => ConvenioDigito, alias) + @",
                " + SqlField.get(() => Cedente, alias) + @",
                " + SqlField.get(() => UltimaRemessa, alias) + @",
                " + SqlField.get(() => NossoNumero, alias) + @",
                " + SqlField.get(() => CCM, alias) + @",
                " + SqlField.get(() => MensagemBoleto1, alias) + @",
                " + SqlField.get(() => MensagemBoleto2, alias) + @",
                " + SqlField.get(() => MensagemBoleto3, alias) + @",
                " + SqlField.get(() => Inativo, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => LayoutCnab, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }

    }
}
