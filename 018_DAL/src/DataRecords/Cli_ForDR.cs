/*
 * Maps SQL Server result rows for the Cli_For entity into entity and view-model objects, with a
 * build/fill method pair for each query shape. Each build method calls SqlFunction.getIndex for
 * every column it needs and stores the result in the field of the same name. The matching fill
 * method then passes those fields to the reader's to* extensions for each row, so build must run
 * on a reader before fill is called on it. The fields are shared state: each build overwrites only
 * its own subset, so a fill must follow the build of its own shape. Select, group-by and join
 * methods produce the SQL text whose columns these pairs read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// TABLE_ALIAS, buildIndex, fill and the PaisDR, CidadesDR and ContatosDR records used below
    /// are not declared in this class and come from Cli_ForCoreDR.
    /// </summary>
    public class Cli_ForDR : Cli_ForCoreDR
    {
        #region Relatórios
        /// <summary>
        /// Indexes the 21 report columns. It passes alias to SqlFunction.getIndex so it can match
        /// the alias given to selectForRelatorioCliente. Call it once per reader before
        /// fillForRelatorioCliente.
        /// </summary>
        public void buildForRelatorioCliente(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Fantasia = SqlFunction.getIndex(() => Fantasia, dr, alias);
            Endereco = SqlFunction.getIndex(() => Endereco, dr, alias);
            Numero = SqlFunction.getIndex(() => Numero, dr, alias);
            Complemento = SqlFunction.getIndex(() => Complemento, dr, alias);
            Bairro = SqlFunction.getIndex(() => Bairro, dr, alias);
            Cidade = SqlFunction.getIndex(() => Cidade, dr, alias);
            UF = SqlFunction.getIndex(() => UF, dr, alias);
            CEP = SqlFunction.getIndex(() => CEP, dr, alias);
            FisicaJuridica = SqlFunction.getIndex(() => FisicaJuridica, dr, alias);
            CNPJ = SqlFunction.getIndex(() => CNPJ, dr, alias);
            Inscricao = SqlFunction.getIndex(() => Inscricao, dr, alias);
            Obs = SqlFunction.getIndex(() => Obs, dr, alias);
            Fone1 = SqlFunction.getIndex(() => Fone1, dr, alias);
            Fone2 = SqlFunction.getIndex(() => Fone2, dr, alias);
            Fax = SqlFunction.getIndex(() => Fax, dr, alias);
            Contato = SqlFunction.getIndex(() => Contato, dr, alias);
            Nascimento = SqlFunction.getIndex(() => Nascimento, dr, alias);
        }
        /// <summary>
        /// Reads one row into a new Cli_For. Ide, Codigo and Nascimento go through toGuid, toLong
        /// and toDateTime, and the rest through toString. Every field read here must have been set
        /// by buildForRelatorioCliente on the same reader.
        /// </summary>
        public Cli_For fillForRelatorioCliente(SqlDataReader dr)
        {
            var fillObj = new Cli_For();
            fillObj.Ide = dr.toGuid(Ide);
            fillObj.Codigo = dr.toLong(Codigo);
            fillObj.Nome = dr.toString(Nome);
            fillObj.Tipo = dr.toString(Tipo);
            fillObj.Fantasia = dr.toString(Fantasia);
            fillObj.Endereco = dr.toString(Endereco);
            fillObj.Numero = dr.toString(Numero);
            fillObj.Complemento = dr.toString(Complemento);
            fillObj.Bairro = dr.toString(Bairro);
            fillObj.Cidade = dr.toString(Cidade);
            fillObj.UF = dr.toString(UF);
            fillObj.CEP = dr.toString(CEP);
            fillObj.FisicaJuridica = dr.toString(FisicaJuridica);
            fillObj.CNPJ = dr.toString(CNPJ);
            fillObj.Inscricao = dr.toString(Inscricao);
            fillObj.Obs = dr.toString(Obs);
            fillObj.Fone1 = dr.toString(Fone1);
            fillObj.Fone2 = dr.toString(Fone2);
            fillObj.Fax = dr.toString(Fax);
            fillObj.Contato = dr.toString(Contato);
            fillObj.Nascimento = dr.toDateTime(Nascimento);
            return fillObj;
        }
        /// <summary>
        /// Lists the same 21 columns, in the same order, as groupByForRelatorioCliente, but builds
        /// each with SqlField.get where the group-by uses SqlField.tableAndField. Adding a report
        /// column means changing this method, the group-by, build and fill together.
        /// </summary>
        public string selectForRelatorioCliente(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => Tipo, alias) + @",
                " + SqlField.get(() => Fantasia, alias) + @",
                " + SqlField.get(() => Endereco, alias) + @",
                " + SqlField.get(() => Numero, alias) + @",
                " + SqlField.get(() => Complemento, alias) + @",
                " + SqlField.get(() => Bairro, alias) + @",
                " + SqlField.get(() => Cidade, alias) + @",
                " + SqlField.get(() => UF, alias) + @",
                " + SqlField.get(() => CEP, alias) + @",
                " + SqlField.get(() => FisicaJuridica, alias) + @",
                " + SqlField.get(() => CNPJ, alias) + @",
                " + SqlField.get(() => Inscricao, alias) + @",
                " + SqlField.get(() => Obs, alias) + @",
                " + SqlField.get(() => Fone1, alias) + @",
                " + SqlField.get(() => Fone2, alias) + @",
                " + SqlField.get(() => Fax, alias) + @",
                " + SqlField.get(() => Contato, alias) + @",
                " + SqlField.get(() => Nascimento, alias) + @"
                ";
        }
        /// <summary>
        /// A GROUP BY must name every non-aggregated selected column, so this list mirrors
        /// selectForRelatorioCliente column for column, with the same alias.
        /// </summary>
        public string groupByForRelatorioCliente(string alias = null)
        {
            return @"
                " + SqlField.tableAndField(() => Ide, alias) + @",
                " + SqlField.tableAndField(() => Codigo, alias) + @",
                " + SqlField.tableAndField(() => Nome, alias) + @",
                " + SqlField.tableAndField(() => Tipo, alias) + @",
                " + SqlField.tableAndField(() => Fantasia, alias) + @",
                " + SqlField.tableAndField(() => Endereco, alias) + @",
                " + SqlField.tableAndField(() => Numero, alias) + @",
                " + SqlField.tableAndField(() => Complemento, alias) + @",
                " + SqlField.tableAndField(() => Bairro, alias) + @",
                " + SqlField.tableAndField(() => Cidade, alias) + @",
                " + SqlField.tableAndField(() => UF, alias) + @",
                " + SqlField.tableAndField(() => CEP, alias) + @",
                " + SqlField.tableAndField(() => FisicaJuridica, alias) + @",
                " + SqlField.tableAndField(() => CNPJ, alias) + @",
                " + SqlField.tableAndField(() => Inscricao, alias) + @",
                " + SqlField.tableAndField(() => Obs, alias) + @",
                " + SqlField.tableAndField(() => Fone1, alias) + @",
                " + SqlField.tableAndField(() => Fone2, alias) + @",
                " + SqlField.tableAndField(() => Fax, alias) + @",
                " + SqlField.tableAndField(() => Contato, alias) + @",
                " + SqlField.tableAndField(() => Nascimento, alias) + @"
                ";
        }
        #endregion

        #region Area de Entrega
        /// <summary>
        /// Indexes only Bairro, Cidade and UF. The other fields keep whatever an earlier build
        /// left, so only fillAreaEntrega should follow this call.
        /// </summary>
        public void buildIndexAreaEntrega(SqlDataReader dr, string alias = null)
        {
            Bairro = SqlFunction.getIndex(() => Bairro, dr, alias);
            Cidade = SqlFunction.getIndex(() => Cidade, dr, alias);
            UF = SqlFunction.getIndex(() => UF, dr, alias);
        }
        /// <summary>
        /// Copies just the three location columns into an AreaEntrega.
        /// </summary>
        public AreaEntrega fillAreaEntrega(SqlDataReader dr)
        {
            var fillObj = new AreaEntrega();
            fillObj.Bairro = dr.toString(Bairro);
            fillObj.Cidade = dr.toString(Cidade);
            fillObj.UF = dr.toString(UF);
            return fillObj;

        }
        #endregion

        /// <summary>
        /// Indexes Nome alone. fillOnlyNome then returns a Cli_For with every other property left
        /// at its default.
        /// </summary>
        public void buildIndexOnlyNome(SqlDataReader dr, string alias = null)
        {
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
        }
        public Cli_For fillOnlyNome(SqlDataReader dr)
        {
            var fillObj = new Cli_For();
            fillObj.Nome = dr.toString(Nome);
            return fillObj;
        }

        #region join pais cidades
        /// <summary>
        /// Indexes this record through buildIndex, then the PaisDR and CidadesDR records on the
        /// same reader, so fillWithPaisCidade can read all three from one joined row. The alias
        /// parameter is not forwarded; each call receives null.
        /// </summary>
        public void buildIndexWithPaisCidade(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, null);
            PaisDR.buildIndex(dr, null);
            CidadesDR.buildIndex(dr, null);
        }
        #endregion
        #region
        /// <summary>
        /// Indexes, with no alias, the same 13 columns that selectForSped emits.
        /// </summary>
        public void buildIndexForSped(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            CNPJ = SqlFunction.getIndex(() => CNPJ, dr);
            Inscricao = SqlFunction.getIndex(() => Inscricao, dr);
            Endereco = SqlFunction.getIndex(() => Endereco, dr);
            Numero = SqlFunction.getIndex(() => Numero, dr);
            Complemento = SqlFunction.getIndex(() => Complemento, dr);
            Bairro = SqlFunction.getIndex(() => Bairro, dr);
            FisicaJuridica = SqlFunction.getIndex(() => FisicaJuridica, dr);
            Tipo_IE = SqlFunction.getIndex(() => Tipo_IE, dr);
            InscricaoEstadualPf = SqlFunction.getIndex(() => InscricaoEstadualPf, dr);
            UF = SqlFunction.getIndex(() => UF, dr);
        }
        /// <summary>
        /// Counterpart of selectCompleteForSped. It indexes this record and the separate SPED
        /// country and city records, and must run before fillJoinForSped.
        /// </summary>
        public void buildIndexJoinForSped(SqlDataReader dr)
        {
            buildIndexForSped(dr);
            PaisSpedDR.buildIndexForSped(dr);
            CidadesSpedDR.buildIndexForSped(dr);
        }
        /// <summary>
        /// The result is the Cli_For returned by fill, with Pais and Cidades then filled from the
        /// nested records reading the same row.
        /// </summary>
        public Cli_For fillWithPaisCidade(SqlDataReader dr)
        {
            var fillObj = new Cli_For();
            fillObj = fill(dr);
            fillObj.Pais = PaisDR.fill(dr);
            fillObj.Cidades = CidadesDR.fill(dr);
            return fillObj;
        }
        /// <summary>
        /// Copies the SPED columns into a CliForSpedViewModel. Several property names differ from
        /// the field names: CNPJ becomes Cnpj, Tipo_IE becomes TipoIE and UF becomes Uf.
        /// </summary>
        public Entity.Sped.ViewModel.CliForSpedViewModel fillForSped(SqlDataReader dr)
        {
            var fillObj = new Entity.Sped.ViewModel.CliForSpedViewModel();
            fillObj.Ide = dr.toGuid(Ide);
            fillObj.Codigo = dr.toLong(Codigo);
            fillObj.Nome = dr.toString(Nome);
            fillObj.Cnpj = dr.toString(CNPJ);
            fillObj.Inscricao = dr.toString(Inscricao);
            fillObj.Endereco = dr.toString(Endereco);
            fillObj.Numero = dr.toString(Numero);
            fillObj.Complemento = dr.toString(Complemento);
            fillObj.Bairro = dr.toString(Bairro);
            fillObj.FisicaJuridica = dr.toString(FisicaJuridica);
            fillObj.TipoIE = dr.toString(Tipo_IE);
            fillObj.InscricaoEstadualPf = dr.toString(InscricaoEstadualPf);
            fillObj.Uf = dr.toString(UF);
            return fillObj;
        }
        /// <summary>
        /// Starts from fillForSped and adds country and city from PaisSpedDR and CidadesSpedDR,
        /// which buildIndexJoinForSped must have indexed.
        /// </summary>
        public Entity.Sped.ViewModel.CliForSpedViewModel fillJoinForSped(SqlDataReader dr)
        {
            var fillObj = fillForSped(dr);
            fillObj.Pais = PaisSpedDR.fillForSped(dr);
            fillObj.Cidades = CidadesSpedDR.fillForSped(dr);
            return fillObj;
        }
        #endregion

        #region joins
        /// <summary>
        /// These are separate instances from PaisDR and CidadesDR, so the values set by the SPED
        /// build methods do not overwrite those used by buildIndexWithPaisCidade and
        /// fillWithPaisCidade.
        /// </summary>
        public PaisDR PaisSpedDR = new PaisDR();
        public CidadesDR CidadesSpedDR = new CidadesDR();
        #endregion

        #region Mercos
        /// <summary>
        /// Indexes only Ide and IdMercos, which fillClienteForMercos reads as a Guid and an int.
        /// </summary>
        public void buildIndexClienteForMercos(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            IdMercos = SqlFunction.getIndex(() => IdMercos, dr, alias);
        }
        public Cli_For fillClienteForMercos(SqlDataReader dr)
        {
            var fillObj = new Cli_For();
            fillObj.Ide = dr.toGuid(Ide);
            fillObj.IdMercos = dr.toInt(IdMercos);
            return fillObj;
        }
        #endregion

        #region SPED
        /// <summary>
        /// Emits, unaliased, the same 13 columns buildIndexForSped indexes. The result has no
        /// leading or trailing comma, so callers append their own separator, as
        /// selectCompleteForSped does.
        /// </summary>
        public string selectForSped()
        {
            return SqlField.get(() => Ide) + @", 
                      " + SqlField.get(() => Codigo) + @",
                      " + SqlField.get(() => Nome) + @",
                      " + SqlField.get(() => CNPJ) + @",
                      " + SqlField.get(() => Inscricao) + @",
                      " + SqlField.get(() => Endereco) + @",
                      " + SqlField.get(() => Numero) + @",
                      " + SqlField.get(() => Complemento) + @",
                      " + SqlField.get(() => Bairro) + @",
                      " + SqlField.get(() => FisicaJuridica) + @",
                      " + SqlField.get(() => Tipo_IE) + @",
                      " + SqlField.get(() => InscricaoEstadualPf) + @",
                      " + SqlField.get(() => UF);
        }
        public string selectCompleteForSped()
        {
            // Appends the country and city SPED columns, which only resolve when the query also
            // contains the joins from joinForSped.
            return selectForSped() + @",
                      " + PaisSpedDR.selectForSped() + @", 
                      " + CidadesSpedDR.selectForSped();
        }
        /// <summary>
        /// Cities are joined on the pair (UF, Cidade), not a single key, and the country on
        /// Pais__Ide; both joins are LEFT, as a customer or supplier may be saved without them.
        /// </summary>
        public string joinForSped()
        {
            // The two key lists are paired in order: UF with CidadesSpedDR.UF, and Cidade with
            // CidadesSpedDR.Cidade. Reordering one list alone would pair the wrong columns. The
            // two join strings are concatenated with a line break into one fragment.
            return SqlJoin.join(
                                SqlJoin.TIPO_JOIN.LEFT_JOIN,
                                CidadesSpedDR.TABLE_ALIAS,
                                new List<Expression<Func<int>>> { () => UF, () => Cidade },
                                new List<Expression<Func<int>>> { () => CidadesSpedDR.UF, () => CidadesSpedDR.Cidade },
                                TABLE_ALIAS,
                                null,
                                null,
                                true) + @"
                         " + SqlJoin.join(
                                SqlJoin.TIPO_JOIN.LEFT_JOIN,
                                PaisSpedDR.TABLE_ALIAS,
                                () => Pais__Ide,
                                () => PaisSpedDR.Ide);
        }
        #endregion
        #region AniversarianteViewModel
        /// <summary>
        /// Indexes, with no alias, the four columns that fillAniversarianteViewModel reads.
        /// </summary>
        public void buildIndexAniversarianteViewModel(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Nascimento = SqlFunction.getIndex(() => Nascimento, dr);
        }
        public Entity.Models.View.CliForViewModels.CliForAniversarianteViewModel fillAniversarianteViewModel(SqlDataReader dr)
        {
            var fillObj = new Entity.Models.View.CliForViewModels.CliForAniversarianteViewModel();
            fillObj.Ide = dr.toGuid(Ide);
            fillObj.Codigo = dr.toLong(Codigo);
            fillObj.Nome = dr.toString(Nome);
            fillObj.Nascimento = dr.toDateTime(Nascimento);
            return fillObj;
        }
        /// <summary>
        /// This record's Nascimento is not indexed here. The birth date comes from the contact's
        /// NascimentoDependente, alongside the contact's Nome and Parentesco.
        /// </summary>
        public void buildIndexAniversarianteContatoViewModel(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            ContatosDR.Nome = SqlFunction.getIndex(() => ContatosDR.Nome, dr);
            ContatosDR.NascimentoDependente = SqlFunction.getIndex(() => ContatosDR.NascimentoDependente, dr);
            ContatosDR.Parentesco = SqlFunction.getIndex(() => ContatosDR.Parentesco, dr);
        }
        /// <summary>
        /// Describes a contact of the record rather than the record itself. Ide and Codigo identify
        /// the owning record, while Nascimento, Tipo and Nome come from the contact.
        /// </summary>
        public Entity.Models.View.CliForViewModels.CliForAniversarianteViewModel fillAniversarianteContatoViewModel(SqlDataReader dr)
        {
            var fillObj = new Entity.Models.View.CliForViewModels.CliForAniversarianteViewModel();
            fillObj.Ide = dr.toGuid(Ide);
            fillObj.Codigo = dr.toLong(Codigo);
            fillObj.Nascimento = dr.toDateTime(ContatosDR.NascimentoDependente);
            // Parentesco is stored as an int, converted to TipoParentesco and then to its
            // description text. Tipo must be set here because the next line reads it.
            fillObj.Tipo = dr.toInt(ContatosDR.Parentesco).toEnum<Util.Enumerators.TipoParentesco>().toStringDescription();
            // Builds the display name from the contact's name, a comma, the lowercased relation, "
            // de " and this record's Nome. For example, contact "A", description "X" and Nome "C"
            // give "A, x de C".
            fillObj.Nome = dr.toString(ContatosDR.Nome) + ", " + fillObj.Tipo.ToLower() + " de " + dr.toString(Nome);
            return fillObj;
        }
        #endregion
    }
}
