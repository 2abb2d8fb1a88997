/*
 * Maps the Partner table onto the Partner entity through a generic data-record base class. Each
 * int field does two jobs. It stores the ordinal of one column in the current SqlDataReader, which
 * buildIndex sets and fill reads. It is also the target of the lambdas passed to the SqlField,
 * SqlFilter and SqlFunction helpers, which build the column text. getParameters supplies values
 * for the placeholders that allInsertValues and allUpdateValues emit, so these lists must stay in
 * step whenever a column is added or removed. Id is selected and read back, but no insert, update
 * or parameter list includes it.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Ties the Partner entity to its column ordinals and SQL fragments; the base class decides
    /// when each member is called.
    /// </summary>
    public class PartnerCoreDR : Databases.DataRecord<Partner>
    {
        /// <summary>
        /// Column ordinals, all 0 until buildIndex runs, so fill depends on buildIndex having been
        /// called for the same reader first.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Read by buildIndex, fill and allFields only; no parameter, insert column or update
        /// assignment uses it, matching the note in allInsert.
        /// </summary>
        public int Id;
        public int Nome;
        public int Endereco;
        public int Numero;
        public int Complemento;
        public int Bairro;
        public int Cidade;
        public int UF;
        public int CEP;
        public int CNPJ;
        public int Fone1;
        public int Email;
        public int Logo;
        public int Data_Alteracao;
        public int Status;
        public int Bloquear_Boleto;
        public int SaveWeb;
        public int OcultarBanner;
        public int AtivarMeuBanner;

        /// <summary>
        /// Plain table name, kept separate from the aliased form below.
        /// </summary>
        public override string TABLE_NAME { get; } = "Partner";
        /// <summary>
        /// Gives the table the alias PartnerCoreDR, so aliased column references must use that
        /// name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Partner AS PartnerCoreDR";

        /// <summary>
        /// The key condition uses Ide, the uniqueidentifier column, not the integer Id.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// Built with the less-than helper on Data_Alteracao instead of the equality helper that PK
        /// uses.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);

        public override SqlParameter[] getParameters(Partner obj)
        {
 		// Holds 19 parameters, one for every column in allInsertValues and allUpdateValues, with
 		// Id left out. Each name comes from the same SqlFilter.get call that writes the matching
 		// placeholder, so they agree by construction. The SqlDbType values match the readers used
 		// in fill: UniqueIdentifier for the Guid Ide, VarBinary for the byte-array Logo, DateTime,
 		// Int, and Bit for the four bool flags.
 		var parameters = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),

                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),

                SqlDbParameter.create(SqlFilter.get(() => Endereco), SqlDbType.VarChar, obj.Endereco),

                SqlDbParameter.create(SqlFilter.get(() => Numero), SqlDbType.VarChar, obj.Numero),

                SqlDbParameter.create(SqlFilter.get(() => Complemento), SqlDbType.VarChar, obj.Complemento),

                SqlDbParameter.create(SqlFilter.get(() => Bairro), SqlDbType.VarChar, obj.Bairro),

                SqlDbParameter.create(SqlFilter.get(() => Cidade), SqlDbType.VarChar, obj.Cidade),

                SqlDbParameter.create(SqlFilter.get(() => UF), SqlDbType.VarChar, obj.UF),

                SqlDbParameter.create(SqlFilter.get(() => CEP), SqlDbType.VarChar, obj.CEP),

                SqlDbParameter.create(SqlFilter.get(() => CNPJ), SqlDbType.VarChar, obj.CNPJ),

                SqlDbParameter.create(SqlFilter.get(() => Fone1), SqlDbType.VarChar, obj.Fone1),

                SqlDbParameter.create(SqlFilter.get(() => Email), SqlDbType.VarChar, obj.Email),

                SqlDbParameter.create(SqlFilter.get(() => Logo), SqlDbType.VarBinary, obj.Logo),

                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),

                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),

                SqlDbParameter.create(SqlFilter.get(() => Bloquear_Boleto), SqlDbType.Bit, obj.Bloquear_Boleto),

                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),

                SqlDbParameter.create(SqlFilter.get(() => OcultarBanner), SqlDbType.Bit, obj.OcultarBanner),

                SqlDbParameter.create(SqlFilter.get(() => AtivarMeuBanner), SqlDbType.Bit, obj.AtivarMeuBanner)
            };
            // Returns a new array on each call, built from the values in obj at that moment.
            return parameters;
        }

        /// <summary>
        /// Column list for the INSERT. It must name the same 19 columns, in the same order, as
        /// allInsertValues, since SQL pairs columns and values by position.
        /// </summary>
        public override string allInsert()
        {
            // not use field Id, is increment in banco de dados
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => Endereco) + @",
                    " + SqlField.onlyField(() => Numero) + @",
                    " + SqlField.onlyField(() => Complemento) + @",
                    " + SqlField.onlyField(() => Bairro) + @",
                    " + SqlField.onlyField(() => Cidade) + @",
                    " + SqlField.onlyField(() => UF) + @",
                    " + SqlField.onlyField(() => CEP) + @",
                    " + SqlField.onlyField(() => CNPJ) + @",
                    " + SqlField.onlyField(() => Fone1) + @",
                    " + SqlField.onlyField(() => Email) + @",
                    " + SqlField.onlyField(() => Logo) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => Bloquear_Boleto) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => OcultarBanner) + @",
                    " + SqlField.onlyField(() => AtivarMeuBanner) + @"
                    ";
        }

        /// <summary>
        /// Placeholders for the INSERT VALUES list, in the same order as allInsert. The names match
        /// those in getParameters because both come from SqlFilter.get for the same field.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => Endereco) + @",
                    " + SqlFilter.get(() => Numero) + @",
                    " + SqlFilter.get(() => Complemento) + @",
                    " + SqlFilter.get(() => Bairro) + @",
                    " + SqlFilter.get(() => Cidade) + @",
                    " + SqlFilter.get(() => UF) + @",
                    " + SqlFilter.get(() => CEP) + @",
                    " + SqlFilter.get(() => CNPJ) + @",
                    " + SqlFilter.get(() => Fone1) + @",
                    " + SqlFilter.get(() => Email) + @",
                    " + SqlFilter.get(() => Logo) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => Bloquear_Boleto) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => OcultarBanner) + @",
                    " + SqlFilter.get(() => AtivarMeuBanner) + @"
                    ";
        }

        /// <summary>
        /// SET list for the UPDATE, one assignment per parameterised column. Ide is among them, so
        /// an update writes the key column back with the parameter value.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => Endereco) + @",
                    " + SqlFilter.equalOnlyField(() => Numero) + @",
                    " + SqlFilter.equalOnlyField(() => Complemento) + @",
                    " + SqlFilter.equalOnlyField(() => Bairro) + @",
                    " + SqlFilter.equalOnlyField(() => Cidade) + @",
                    " + SqlFilter.equalOnlyField(() => UF) + @",
                    " + SqlFilter.equalOnlyField(() => CEP) + @",
                    " + SqlFilter.equalOnlyField(() => CNPJ) + @",
                    " + SqlFilter.equalOnlyField(() => Fone1) + @",
                    " + SqlFilter.equalOnlyField(() => Email) + @",
                    " + SqlFilter.equalOnlyField(() => Logo) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => Bloquear_Boleto) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => OcultarBanner) + @",
                    " + SqlFilter.equalOnlyField(() => AtivarMeuBanner) + @"
                    ";
        }
        /// <summary>
        /// Builds a new Partner from the current reader row. Each property is read at the ordinal
        /// that buildIndex stored, using the typed extension readers from Util.Extensions. The
        /// reader kind must fit the column: toGuid for Ide, toByteArray for Logo, toDateTime for
        /// Data_Alteracao, toBool for the flags.
        /// </summary>
        public override Partner fill(SqlDataReader dr)
        {
            var obj = new Partner();
            // Ide and Id are both filled, so the entity carries the database-generated Id after a
            // read even though saves never send it.
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Nome = dr.toString(Nome);
            obj.Endereco = dr.toString(Endereco);
            obj.Numero = dr.toString(Numero);
            obj.Complemento = dr.toString(Complemento);
            obj.Bairro = dr.toString(Bairro);
            obj.Cidade = dr.toString(Cidade);
            obj.UF = dr.toString(UF);
            obj.CEP = dr.toString(CEP);
            obj.CNPJ = dr.toString(CNPJ);
            obj.Fone1 = dr.toString(Fone1);
            obj.Email = dr.toString(Email);
            obj.Logo = dr.toByteArray(Logo);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Status = dr.toInt(Status);
            obj.Bloquear_Boleto = dr.toBool(Bloquear_Boleto);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.OcultarBanner = dr.toBool(OcultarBanner);
            obj.AtivarMeuBanner = dr.toBool(AtivarMeuBanner);

            return obj;
        }

        /// <summary>
        /// Partner has no joined records here, so the join variant returns the same object as fill.
        /// </summary>
        public override Partner fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);

            return obj;
        }

        /// <summary>
        /// Looks up all 20 column ordinals once per reader so fill can read by index on each row.
        /// The alias is passed to every lookup. It should be the same alias given to allFields, so
        /// that the selected column names and the lookup names agree.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Ide and Id are resolved separately; fill reads both.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Endereco = SqlFunction.getIndex(() => Endereco, dr, alias);
            Numero = SqlFunction.getIndex(() => Numero, dr, alias);
            Complemento = SqlFunction.getIndex(() => Complemento, dr, alias);
            Bairro = SqlFunction.getIndex(() => Bairro, dr, alias);
            Cidade = SqlFunction.getIndex(() => Cidade, dr, alias);
            UF = SqlFunction.getIndex(() => UF, dr, alias);
            CEP = SqlFunction.getIndex(() => CEP, dr, alias);
            CNPJ = SqlFunction.getIndex(() => CNPJ, dr, alias);
            Fone1 = SqlFunction.getIndex(() => Fone1, dr, alias);
            Email = SqlFunction.getIndex(() => Email, dr, alias);
            Logo = SqlFunction.getIndex(() => Logo, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Bloquear_Boleto = SqlFunction.getIndex(() => Bloquear_Boleto, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            OcultarBanner = SqlFunction.getIndex(() => OcultarBanner, dr, alias);
            AtivarMeuBanner = SqlFunction.getIndex(() => AtivarMeuBanner, dr, alias);
        }

        /// <summary>
        /// No joined columns to resolve, so this only repeats buildIndex with the same alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// SELECT list of all 20 columns, including Id, each passed through SqlField.get with the
        /// optional alias. fill reads by the ordinals that buildIndex finds, not by position in
        /// this list. Adding a column means updating this list, buildIndex and fill together, and
        /// also getParameters and the insert and update lists if the column is saved.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => Endereco, alias) + @",
                " + SqlField.get(() => Numero, alias) + @",
                " + SqlField.get(() => Complemento, alias) + @",
                " + SqlField.get(() => Bairro, alias) + @",
                " + SqlField.get(() => Cidade, alias) + @",
                " + SqlField.get(() => UF, alias) + @",
                " + SqlField.get(() => CEP, alias) + @",
                " + SqlField.get(() => CNPJ, alias) + @",
                " + SqlField.get(() => Fone1, alias) + @",
                " + SqlField.get(() => Email, alias) + @",
                " + SqlField.get(() => Logo, alias) + @",
                " + SqlField.get(() => Data_Alteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => Bloquear_Boleto, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @",
                " + SqlField.get(() => OcultarBanner, alias) + @",
                " + SqlField.get(() => AtivarMeuBanner, alias) + @"
                ";
        }
    }
}
