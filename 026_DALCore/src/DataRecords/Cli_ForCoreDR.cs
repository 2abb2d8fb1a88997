/*
 * Maps the Cli_For table to the Cli_For entity for the DataRecord base class. It builds the SQL
 * column lists, parameter placeholders and SqlParameter values for insert and update statements,
 * and turns a SqlDataReader row back into a Cli_For. Each public int field stands for one column:
 * buildIndex or buildIndexJoin fills those ints from a reader, and fill or fillJoin then passes
 * them to the reader extension methods, so a reader must be indexed before any row is filled from
 * it. The save members list the same 121 members in one shared order, while allFields selects all
 * 122. The child record fields keep separate index state for the joined parts of a row.
 */
using System;
using System.Linq.Expressions;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data;
using Entity;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Instances hold state. buildIndex writes into the int fields below, so the indexes describe
    /// the last reader that was passed in. Indexing the same instance against a reader with a
    /// different column layout replaces the indexes for the earlier reader while rows may still be
    /// read from it.
    /// </summary>
    public class Cli_ForCoreDR : DataRecord<Cli_For>
    {
        /// <summary>
        /// Row key. PK filters on it, and it is the first entry in every column list. It is sent as
        /// SqlDbType.UniqueIdentifier and read back with toGuid. allUpdateValues also lists it as
        /// an assignment, besides PK using it as the filter.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is only read. It appears in fill, buildIndex and allFields, but not in getParameters
        /// or any insert or update list. A value set on the entity's Id therefore never reaches the
        /// database through this class. fill reads it with toInt.
        /// </summary>
        public int Id;
        /// <summary>
        /// Sent as SqlDbType.BigInt and read with toLong. The entity value is 64-bit, even though
        /// this index field, like all the others here, is an int.
        /// </summary>
        public int Codigo;
        /// <summary>
        /// Starts the first run of text columns. Each of these is sent as SqlDbType.VarChar and
        /// read with toString, so the entity side is a string.
        /// </summary>
        public int Nome;
        /// <summary>
        /// Text column, sent as VarChar and read with toString, in the fourth slot of every save
        /// list.
        /// </summary>
        public int Tipo;
        /// <summary>
        /// Text column, VarChar on save and toString on read.
        /// </summary>
        public int Fantasia;
        /// <summary>
        /// Text column. Numero after it is also text, so house numbers are kept exactly as entered
        /// rather than parsed.
        /// </summary>
        public int Endereco;
        /// <summary>
        /// Sent as VarChar rather than a numeric type, so values with letters or punctuation
        /// round-trip unchanged.
        /// </summary>
        public int Numero;
        public int Complemento;
        public int Bairro;
        /// <summary>
        /// Plain text column read with toString. It is separate from the Cidades object that
        /// fillJoin fills through CidadesDR: this field never goes through the child record.
        /// </summary>
        public int Cidade;
        /// <summary>
        /// Text column, VarChar on save and toString on read.
        /// </summary>
        public int UF;
        /// <summary>
        /// Sent as VarChar, so any punctuation or leading zeros in the value are stored as given.
        /// </summary>
        public int CEP;
        /// <summary>
        /// Text column, not a Bit, even though it separates two kinds of record. Any code comparing
        /// it has to compare strings.
        /// </summary>
        public int FisicaJuridica;
        /// <summary>
        /// Sent as VarChar and read with toString, so formatting characters and leading zeros
        /// survive the round trip.
        /// </summary>
        public int CNPJ;
        public int Inscricao;
        /// <summary>
        /// Free-text column, VarChar on save and toString on read.
        /// </summary>
        public int Obs;
        /// <summary>
        /// Fone1, Fone2 and Fax are all VarChar text columns read with toString.
        /// </summary>
        public int Fone1;
        public int Fone2;
        public int Fax;
        /// <summary>
        /// Email and EmailNFe are two separate VarChar columns, each saved and read on its own.
        /// </summary>
        public int Email;
        public int EmailNFe;
        public int Contato;
        /// <summary>
        /// First date column. It is sent as SqlDbType.DateTime and read with toDateTime, as are
        /// DataCadastro, DataAlteracao, DataLembrete and the other date members.
        /// </summary>
        public int Nascimento;
        /// <summary>
        /// Flag column, sent as SqlDbType.Bit and read with toBool. Bloqueado below is handled the
        /// same way.
        /// </summary>
        public int Inativo;
        public int Bloqueado;
        /// <summary>
        /// DateTime column that is included in the insert and update lists. Its value is therefore
        /// taken from the entity on every save and not set separately by this class.
        /// </summary>
        public int DataCadastro;
        /// <summary>
        /// DateTime column that is saved from the entity like the others. It is also the member
        /// DataAlteracaoForSave builds its filter string from.
        /// </summary>
        public int DataAlteracao;
        /// <summary>
        /// Text column, VarChar and toString.
        /// </summary>
        public int Tipo_IE;
        /// <summary>
        /// Bit flag read with toBool.
        /// </summary>
        public int Nao_Mala_Direta;
        /// <summary>
        /// DateTime column read with toDateTime.
        /// </summary>
        public int DataLembrete;
        /// <summary>
        /// Money-like value sent as SqlDbType.Decimal and read with toDecimal.
        /// </summary>
        public int Limite_Credito;
        /// <summary>
        /// Sent as SqlDbType.Int and read with toInt.
        /// </summary>
        public int Dia_Base;
        /// <summary>
        /// Decimal column, like Limite_Credito.
        /// </summary>
        public int Desc_Percentual;
        /// <summary>
        /// NomeContador, EmailContador, PontoReferencia and Passaporte are VarChar text columns
        /// read with toString.
        /// </summary>
        public int NomeContador;
        public int EmailContador;
        public int PontoReferencia;
        public int Passaporte;
        /// <summary>
        /// Int column, read with toInt. The two freight members after it are Decimal.
        /// </summary>
        public int Frete_Conta;
        /// <summary>
        /// Decimal on both sides.
        /// </summary>
        public int Frete_Valor;
        /// <summary>
        /// Decimal on both sides.
        /// </summary>
        public int Frete_Perc;
        /// <summary>
        /// Guid link column, sent as SqlDbType.UniqueIdentifier and read with toGuid. Every member
        /// ending in __Ide is handled this way.
        /// </summary>
        public int Pais__Ide;
        /// <summary>
        /// Guid column saved with the row. fillJoin fills the separate obj.Veiculo object through
        /// VeiculoDR; this field stays the plain Guid read by fill.
        /// </summary>
        public int Veiculo__Ide;
        /// <summary>
        /// Guid column, UniqueIdentifier and toGuid.
        /// </summary>
        public int Tabela_Obrigatoria__Ide;
        /// <summary>
        /// CadastradoPor (Int) and Cadastrado_Por__Ide (Guid) are two separate columns, both
        /// written on every save from the entity.
        /// </summary>
        public int CadastradoPor;
        public int Cadastrado_Por__Ide;
        /// <summary>
        /// AlteradoPor (Int) and Alterado_Por__Ide (Guid) mirror the two Cadastrado columns, with
        /// one int and one Guid column saved side by side.
        /// </summary>
        public int AlteradoPor;
        public int Alterado_Por__Ide;
        /// <summary>
        /// Guid column. fillJoin fills obj.Vendedor_Obrigatorio through Vendedor_ObrigatorioDR,
        /// which is a FuncionarioCoreDR.
        /// </summary>
        public int Vendedor_Obrigatorio__Ide;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int TipoArredondamento;
        /// <summary>
        /// Int, not Decimal, on both the save and the read side, so only whole numbers are stored.
        /// </summary>
        public int ValorArredondamento;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int SituacaoSpc;
        /// <summary>
        /// Text column, VarChar and toString.
        /// </summary>
        public int CodigoConsultaSpc;
        /// <summary>
        /// DataConsultaSpc and DataValidadeConsultaSpc are both DateTime columns read with
        /// toDateTime.
        /// </summary>
        public int DataConsultaSpc;
        public int DataValidadeConsultaSpc;
        /// <summary>
        /// Decimal column read with toDecimal.
        /// </summary>
        public int Salario;
        /// <summary>
        /// Classe, Subclasse, Grupo and Familia are Int columns. The three members after them are
        /// UniqueIdentifier columns read with toGuid.
        /// </summary>
        public int Classe;
        public int Subclasse;
        public int Grupo;
        public int Familia;
        /// <summary>
        /// Guid column, UniqueIdentifier and toGuid, even though its name does not end in __Ide.
        /// </summary>
        public int Marca;
        /// <summary>
        /// Guid column, UniqueIdentifier and toGuid.
        /// </summary>
        public int Area_Impressao;
        /// <summary>
        /// Guid column, UniqueIdentifier and toGuid.
        /// </summary>
        public int Classificacao_Mercadologica;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int Classe_Imposto;
        /// <summary>
        /// Text column, VarChar and toString.
        /// </summary>
        public int Indicador_Escala;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int Status;
        /// <summary>
        /// Text column, VarChar and toString.
        /// </summary>
        public int InscricaoEstadualPf;
        /// <summary>
        /// Text column, separate from Obs.
        /// </summary>
        public int ObsFinanceiro;
        /// <summary>
        /// Int column read with toInt. IdIfood after it is a Guid and CodigoCcmPedido an Int, so
        /// the three external-looking identifiers use different types.
        /// </summary>
        public int IdMercos;
        /// <summary>
        /// Guid column, UniqueIdentifier and toGuid.
        /// </summary>
        public int IdIfood;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int CodigoCcmPedido;
        /// <summary>
        /// Text column, VarChar and toString.
        /// </summary>
        public int InscricaoMunicipal;
        /// <summary>
        /// Decimal column read with toDecimal.
        /// </summary>
        public int Comissao;
        /// <summary>
        /// FiliacaoPai and FiliacaoMae are VarChar text columns.
        /// </summary>
        public int FiliacaoPai;
        public int FiliacaoMae;
        /// <summary>
        /// Declared apart from OsIdentificador2 to OsIdentificador10. Every list follows
        /// declaration order, so this one sits between FiliacaoMae and Sexo while the other nine
        /// come after CtpsUf. All ten are VarChar.
        /// </summary>
        public int OsIdentificador1;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int Sexo;
        /// <summary>
        /// Profissao, EmpresaTrabalho and Cargo are VarChar text columns.
        /// </summary>
        public int Profissao;
        public int EmpresaTrabalho;
        public int Cargo;
        /// <summary>
        /// DateTime column read with toDateTime.
        /// </summary>
        public int Admissao;
        /// <summary>
        /// Guid column, UniqueIdentifier and toGuid.
        /// </summary>
        public int Foto__RelacionadoIde;
        public int Raca;
        public int GrauInstrucao;
        public int SituacaoEstadoCivil;
        public int RegimeComunhao;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int NumeroDependentes;
        /// <summary>
        /// RgOrgaoExpeditor and RgUfExpeditor are text columns. RgEmissao is a DateTime.
        /// </summary>
        public int RgOrgaoExpeditor;
        public int RgUfExpeditor;
        public int RgEmissao;
        /// <summary>
        /// CNH number and issuer are text. CnhEmissao and CnhValidade are DateTime columns, and
        /// CnhCategoria is text.
        /// </summary>
        public int CnhNumero;
        public int CnhOrgaoExpeditor;
        public int CnhEmissao;
        public int CnhValidade;
        public int CnhCategoria;
        /// <summary>
        /// CtpsNumero, CtpsSerie and CtpsUf are all VarChar. Numbers and series are therefore
        /// stored as text.
        /// </summary>
        public int CtpsNumero;
        public int CtpsSerie;
        public int CtpsUf;
        /// <summary>
        /// Continues the OsIdentificador run that OsIdentificador1 began. All nine are VarChar and
        /// read with toString, and each holds its own slot in every list.
        /// </summary>
        public int OsIdentificador2;
        public int OsIdentificador3;
        public int OsIdentificador4;
        public int OsIdentificador5;
        public int OsIdentificador6;
        public int OsIdentificador7;
        public int OsIdentificador8;
        public int OsIdentificador9;
        public int OsIdentificador10;
        /// <summary>
        /// Decimal column read with toDecimal.
        /// </summary>
        public int AcrescimoPercentual;
        /// <summary>
        /// Guid column. fillJoin fills obj.Funcao through FuncaoDR, separately from this value.
        /// </summary>
        public int Funcao__Ide;
        /// <summary>
        /// Sent as BigInt and read with toLong, like Codigo. It is one of only two 64-bit members.
        /// </summary>
        public int IdNuvemShop;
        /// <summary>
        /// Bit flag read with toBool.
        /// </summary>
        public int SolicitaContatoSaida;
        /// <summary>
        /// TipoFator is Int and ValorFator is Decimal.
        /// </summary>
        public int TipoFator;
        public int ValorFator;
        /// <summary>
        /// Text column, VarChar and toString.
        /// </summary>
        public int ClienteFilialCodigo;
        /// <summary>
        /// Bit flag read with toBool. It is saved with the rest of the row like any other column.
        /// </summary>
        public int SaveWeb;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int TipoRegimeTributario;
        /// <summary>
        /// Decimal column read with toDecimal.
        /// </summary>
        public int PercAproveitamentoCreditoIcms;
        /// <summary>
        /// Int column read with toInt.
        /// </summary>
        public int CodigoTelriBex;
        /// <summary>
        /// Guid column, UniqueIdentifier and toGuid.
        /// </summary>
        public int ClienteComissionadoPadrao__Ide;
        /// <summary>
        /// Text column, sent as VarChar and read back with toString.
        /// </summary>
        public int SenhaVenda;
        /// <summary>
        /// Text column, VarChar and toString.
        /// </summary>
        public int Suframa;
        /// <summary>
        /// Last member and the last entry of every list. In each concatenated list string it is the
        /// only entry without a trailing comma. A column added after it needs a comma inserted
        /// after FormasPagamento in allInsert, allInsertValues, allUpdateValues and allFields.
        /// </summary>
        public int FormasPagamento;

        /// <summary>
        /// The key string comes from SqlFilter.equalOnlyField over Ide alone. Neither Id nor Codigo
        /// takes part in identifying the row. It is rebuilt on each read of the property.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Built the same way as PK, but with SqlFilter.lessOnlyField instead of equalOnlyField,
        /// and over DataAlteracao instead of Ide.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get
            {
                // A new string is built on every access. Nothing here stores it between calls.
                return SqlFilter.lessOnlyField(() => DataAlteracao);
            }
        }

        /// <summary>
        /// Builds one SqlParameter per saved member from obj: 121 in all, because Id is left out of
        /// the 122 fields. Each is named through SqlFilter.get over its member, the same helper and
        /// member that allInsertValues uses for its placeholders. The names therefore match the
        /// placeholders entry by entry.
        /// </summary>
        public override SqlParameter[] getParameters(Cli_For obj)
        {
            // Entries follow declaration order. Each call to SqlDbParameter.create gets an
            // explicit SqlDbType chosen here next to the value, so the column type is decided in
            // this list. For example, Codigo goes out as BigInt and Ide as UniqueIdentifier.
            SqlParameter[] parameters = new SqlParameter[] {
                    SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.BigInt, obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                    SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.VarChar, obj.Tipo),
                    SqlDbParameter.create(SqlFilter.get(() => Fantasia), SqlDbType.VarChar, obj.Fantasia),
                    SqlDbParameter.create(SqlFilter.get(() => Endereco), SqlDbType.VarChar, obj.Endereco),
                    SqlDbParameter.create(SqlFilter.get(() => Numero), SqlDbType.VarChar, obj.Numero),
                    SqlDbParameter.create(SqlFilter.get(() => Complemento), SqlDbType.VarChar, obj.Complemento),
                    SqlDbParameter.create(SqlFilter.get(() => Bairro), SqlDbType.VarChar, obj.Bairro),
                    SqlDbParameter.create(SqlFilter.get(() => Cidade), SqlDbType.VarChar, obj.Cidade),
                    SqlDbParameter.create(SqlFilter.get(() => UF), SqlDbType.VarChar, obj.UF),
                    SqlDbParameter.create(SqlFilter.get(() => CEP), SqlDbType.VarChar, obj.CEP),
                    SqlDbParameter.create(SqlFilter.get(() => FisicaJuridica), SqlDbType.VarChar, obj.FisicaJuridica),
                    SqlDbParameter.create(SqlFilter.get(() => CNPJ), SqlDbType.VarChar, obj.CNPJ),
                    SqlDbParameter.create(SqlFilter.get(() => Inscricao), SqlDbType.VarChar, obj.Inscricao),
                    SqlDbParameter.create(SqlFilter.get(() => Obs), SqlDbType.VarChar, obj.Obs),
                    SqlDbParameter.create(SqlFilter.get(() => Fone1), SqlDbType.VarChar, obj.Fone1),
                    SqlDbParameter.create(SqlFilter.get(() => Fone2), SqlDbType.VarChar, obj.Fone2),
                    SqlDbParameter.create(SqlFilter.get(() => Fax), SqlDbType.VarChar, obj.Fax),
                    SqlDbParameter.create(SqlFilter.get(() => Email), SqlDbType.VarChar, obj.Email),
                    SqlDbParameter.create(SqlFilter.get(() => EmailNFe), SqlDbType.VarChar, obj.EmailNFe),
                    SqlDbParameter.create(SqlFilter.get(() => Contato), SqlDbType.VarChar, obj.Contato),
                    SqlDbParameter.create(SqlFilter.get(() => Nascimento), SqlDbType.DateTime, obj.Nascimento),
                    SqlDbParameter.create(SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo),
                    SqlDbParameter.create(SqlFilter.get(() => Bloqueado), SqlDbType.Bit, obj.Bloqueado),
                    SqlDbParameter.create(SqlFilter.get(() => DataCadastro), SqlDbType.DateTime, obj.DataCadastro),
                    SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get(() => Tipo_IE), SqlDbType.VarChar, obj.Tipo_IE),
                    SqlDbParameter.create(SqlFilter.get(() => Nao_Mala_Direta), SqlDbType.Bit, obj.Nao_Mala_Direta),
                    SqlDbParameter.create(SqlFilter.get(() => DataLembrete), SqlDbType.DateTime, obj.DataLembrete),
                    SqlDbParameter.create(SqlFilter.get(() => Limite_Credito), SqlDbType.Decimal, obj.Limite_Credito),
                    SqlDbParameter.create(SqlFilter.get(() => Dia_Base), SqlDbType.Int, obj.Dia_Base),
                    SqlDbParameter.create(SqlFilter.get(() => Desc_Percentual), SqlDbType.Decimal, obj.Desc_Percentual),
                    SqlDbParameter.create(SqlFilter.get(() => NomeContador), SqlDbType.VarChar, obj.NomeContador),
                    SqlDbParameter.create(SqlFilter.get(() => EmailContador), SqlDbType.VarChar, obj.EmailContador),
                    SqlDbParameter.create(SqlFilter.get(() => PontoReferencia), SqlDbType.VarChar, obj.PontoReferencia),
                    SqlDbParameter.create(SqlFilter.get(() => Passaporte), SqlDbType.VarChar, obj.Passaporte),
                    SqlDbParameter.create(SqlFilter.get(() => Frete_Conta), SqlDbType.Int, obj.Frete_Conta),
                    SqlDbParameter.create(SqlFilter.get(() => Frete_Valor), SqlDbType.Decimal, obj.Frete_Valor),
                    SqlDbParameter.create(SqlFilter.get(() => Frete_Perc), SqlDbType.Decimal, obj.Frete_Perc),
                    SqlDbParameter.create(SqlFilter.get(() => Pais__Ide), SqlDbType.UniqueIdentifier, obj.Pais__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Veiculo__Ide), SqlDbType.UniqueIdentifier, obj.Veiculo__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Tabela_Obrigatoria__Ide), SqlDbType.UniqueIdentifier, obj.Tabela_Obrigatoria__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => CadastradoPor), SqlDbType.Int, obj.CadastradoPor),
                    SqlDbParameter.create(SqlFilter.get(() => Cadastrado_Por__Ide), SqlDbType.UniqueIdentifier, obj.Cadastrado_Por__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => AlteradoPor), SqlDbType.Int, obj.AlteradoPor),
                    SqlDbParameter.create(SqlFilter.get(() => Alterado_Por__Ide), SqlDbType.UniqueIdentifier, obj.Alterado_Por__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Vendedor_Obrigatorio__Ide), SqlDbType.UniqueIdentifier, obj.Vendedor_Obrigatorio__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => TipoArredondamento), SqlDbType.Int, obj.TipoArredondamento),
                    SqlDbParameter.create(SqlFilter.get(() => ValorArredondamento), SqlDbType.Int, obj.ValorArredondamento),
                    SqlDbParameter.create(SqlFilter.get(() => SituacaoSpc), SqlDbType.Int, obj.SituacaoSpc),
                    SqlDbParameter.create(SqlFilter.get(() => CodigoConsultaSpc), SqlDbType.VarChar, obj.CodigoConsultaSpc),
                    SqlDbParameter.create(SqlFilter.get(() => DataConsultaSpc), SqlDbType.DateTime, obj.DataConsultaSpc),
                    SqlDbParameter.create(SqlFilter.get(() => DataValidadeConsultaSpc), SqlDbType.DateTime, obj.DataValidadeConsultaSpc),
                    SqlDbParameter.create(SqlFilter.get(() => Salario), SqlDbType.Decimal, obj.Salario),
                    SqlDbParameter.create(SqlFilter.get(() => Classe), SqlDbType.Int, obj.Classe),
                    SqlDbParameter.create(SqlFilter.get(() => Subclasse), SqlDbType.Int, obj.Subclasse),
                    SqlDbParameter.create(SqlFilter.get(() => Grupo), SqlDbType.Int, obj.Grupo),
                    SqlDbParameter.create(SqlFilter.get(() => Familia), SqlDbType.Int, obj.Familia),
                    SqlDbParameter.create(SqlFilter.get(() => Marca), SqlDbType.UniqueIdentifier, obj.Marca),
                    SqlDbParameter.create(SqlFilter.get(() => Area_Impressao), SqlDbType.UniqueIdentifier, obj.Area_Impressao),
                    SqlDbParameter.create(SqlFilter.get(() => Classificacao_Mercadologica), SqlDbType.UniqueIdentifier, obj.Classificacao_Mercadologica),
                    SqlDbParameter.create(SqlFilter.get(() => Classe_Imposto), SqlDbType.Int, obj.Classe_Imposto),
                    SqlDbParameter.create(SqlFilter.get(() => Indicador_Escala), SqlDbType.VarChar, obj.Indicador_Escala),
                    SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get(() => InscricaoEstadualPf), SqlDbType.VarChar, obj.InscricaoEstadualPf),
                    SqlDbParameter.create(SqlFilter.get(() => ObsFinanceiro), SqlDbType.VarChar, obj.ObsFinanceiro),
                    SqlDbParameter.create(SqlFilter.get(() => IdMercos), SqlDbType.Int, obj.IdMercos),
                    SqlDbParameter.create(SqlFilter.get(() => IdIfood), SqlDbType.UniqueIdentifier, obj.IdIfood),
                    SqlDbParameter.create(SqlFilter.get(() => CodigoCcmPedido), SqlDbType.Int, obj.CodigoCcmPedido),
                    SqlDbParameter.create(SqlFilter.get(() => InscricaoMunicipal), SqlDbType.VarChar, obj.InscricaoMunicipal),
                    SqlDbParameter.create(SqlFilter.get(() => Comissao), SqlDbType.Decimal, obj.Comissao),
                    SqlDbParameter.create(SqlFilter.get(() => FiliacaoPai), SqlDbType.VarChar, obj.FiliacaoPai),
                    SqlDbParameter.create(SqlFilter.get(() => FiliacaoMae), SqlDbType.VarChar, obj.FiliacaoMae),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador1), SqlDbType.VarChar, obj.OsIdentificador1),
                    SqlDbParameter.create(SqlFilter.get(() => Sexo), SqlDbType.Int, obj.Sexo),
                    SqlDbParameter.create(SqlFilter.get(() => Profissao), SqlDbType.VarChar, obj.Profissao),
                    SqlDbParameter.create(SqlFilter.get(() => EmpresaTrabalho), SqlDbType.VarChar, obj.EmpresaTrabalho),
                    SqlDbParameter.create(SqlFilter.get(() => Cargo), SqlDbType.VarChar, obj.Cargo),
                    SqlDbParameter.create(SqlFilter.get(() => Admissao), SqlDbType.DateTime, obj.Admissao),
                    SqlDbParameter.create(SqlFilter.get(() => Foto__RelacionadoIde), SqlDbType.UniqueIdentifier, obj.Foto__RelacionadoIde),
                    SqlDbParameter.create(SqlFilter.get(() => Raca), SqlDbType.VarChar, obj.Raca),
                    SqlDbParameter.create(SqlFilter.get(() => GrauInstrucao), SqlDbType.VarChar, obj.GrauInstrucao),
                    SqlDbParameter.create(SqlFilter.get(() => SituacaoEstadoCivil), SqlDbType.VarChar, obj.SituacaoEstadoCivil),
                    SqlDbParameter.create(SqlFilter.get(() => RegimeComunhao), SqlDbType.VarChar, obj.RegimeComunhao),
                    SqlDbParameter.create(SqlFilter.get(() => NumeroDependentes), SqlDbType.Int, obj.NumeroDependentes),
                    SqlDbParameter.create(SqlFilter.get(() => RgOrgaoExpeditor), SqlDbType.VarChar, obj.RgOrgaoExpeditor),
                    SqlDbParameter.create(SqlFilter.get(() => RgUfExpeditor), SqlDbType.VarChar, obj.RgUfExpeditor),
                    SqlDbParameter.create(SqlFilter.get(() => RgEmissao), SqlDbType.DateTime, obj.RgEmissao),
                    SqlDbParameter.create(SqlFilter.get(() => CnhNumero), SqlDbType.VarChar, obj.CnhNumero),
                    SqlDbParameter.create(SqlFilter.get(() => CnhOrgaoExpeditor), SqlDbType.VarChar, obj.CnhOrgaoExpeditor),
                    SqlDbParameter.create(SqlFilter.get(() => CnhEmissao), SqlDbType.DateTime, obj.CnhEmissao),
                    SqlDbParameter.create(SqlFilter.get(() => CnhValidade), SqlDbType.DateTime, obj.CnhValidade),
                    SqlDbParameter.create(SqlFilter.get(() => CnhCategoria), SqlDbType.VarChar, obj.CnhCategoria),
                    SqlDbParameter.create(SqlFilter.get(() => CtpsNumero), SqlDbType.VarChar, obj.CtpsNumero),
                    SqlDbParameter.create(SqlFilter.get(() => CtpsSerie), SqlDbType.VarChar, obj.CtpsSerie),
                    SqlDbParameter.create(SqlFilter.get(() => CtpsUf), SqlDbType.VarChar, obj.CtpsUf),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador2), SqlDbType.VarChar, obj.OsIdentificador2),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador3), SqlDbType.VarChar, obj.OsIdentificador3),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador4), SqlDbType.VarChar, obj.OsIdentificador4),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador5), SqlDbType.VarChar, obj.OsIdentificador5),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador6), SqlDbType.VarChar, obj.OsIdentificador6),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador7), SqlDbType.VarChar, obj.OsIdentificador7),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador8), SqlDbType.VarChar, obj.OsIdentificador8),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador9), SqlDbType.VarChar, obj.OsIdentificador9),
                    SqlDbParameter.create(SqlFilter.get(() => OsIdentificador10), SqlDbType.VarChar, obj.OsIdentificador10),
                    SqlDbParameter.create(SqlFilter.get(() => AcrescimoPercentual), SqlDbType.Decimal, obj.AcrescimoPercentual),
                    SqlDbParameter.create(SqlFilter.get(() => Funcao__Ide), SqlDbType.UniqueIdentifier, obj.Funcao__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => IdNuvemShop), SqlDbType.BigInt, obj.IdNuvemShop),
                    SqlDbParameter.create(SqlFilter.get(() => SolicitaContatoSaida), SqlDbType.Bit, obj.SolicitaContatoSaida),
                    SqlDbParameter.create(SqlFilter.get(() => TipoFator), SqlDbType.Int, obj.TipoFator),
                    SqlDbParameter.create(SqlFilter.get(() => ValorFator), SqlDbType.Decimal, obj.ValorFator),
                    SqlDbParameter.create(SqlFilter.get(() => ClienteFilialCodigo), SqlDbType.VarChar, obj.ClienteFilialCodigo),
                    SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                    SqlDbParameter.create(SqlFilter.get(() => TipoRegimeTributario), SqlDbType.Int, obj.TipoRegimeTributario),
                    SqlDbParameter.create(SqlFilter.get(() => PercAproveitamentoCreditoIcms), SqlDbType.Decimal, obj.PercAproveitamentoCreditoIcms),
                    SqlDbParameter.create(SqlFilter.get(() => CodigoTelriBex), SqlDbType.Int, obj.CodigoTelriBex),
                    SqlDbParameter.create(SqlFilter.get(() => ClienteComissionadoPadrao__Ide), SqlDbType.UniqueIdentifier, obj.ClienteComissionadoPadrao__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => SenhaVenda), SqlDbType.VarChar, obj.SenhaVenda),
                    SqlDbParameter.create(SqlFilter.get(() => Suframa), SqlDbType.VarChar, obj.Suframa),
                    SqlDbParameter.create(SqlFilter.get(() => FormasPagamento), SqlDbType.VarChar, obj.FormasPagamento)
        };
            // A fresh array is built on every call and nothing keeps a reference to it.
            return parameters;
        }

        /// <summary>
        /// Returns the insert column list: SqlField.onlyField over each saved member, comma
        /// separated. It uses the same order as allInsertValues, so the Nth column receives the Nth
        /// value. Id is absent, so an insert supplies no value for it.
        /// </summary>
        public override string allInsert()
        {
            // The verbatim string keeps newlines and indentation between entries. SQL ignores
            // them; only the commas separate the columns.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => Tipo) + @",
                    " + SqlField.onlyField(() => Fantasia) + @",
                    " + SqlField.onlyField(() => Endereco) + @",
                    " + SqlField.onlyField(() => Numero) + @",
                    " + SqlField.onlyField(() => Complemento) + @",
                    " + SqlField.onlyField(() => Bairro) + @",
                    " + SqlField.onlyField(() => Cidade) + @",
                    " + SqlField.onlyField(() => UF) + @",
                    " + SqlField.onlyField(() => CEP) + @",
                    " + SqlField.onlyField(() => FisicaJuridica) + @",
                    " + SqlField.onlyField(() => CNPJ) + @",
                    " + SqlField.onlyField(() => Inscricao) + @",
                    " + SqlField.onlyField(() => Obs) + @",
                    " + SqlField.onlyField(() => Fone1) + @",
                    " + SqlField.onlyField(() => Fone2) + @",
                    " + SqlField.onlyField(() => Fax) + @",
                    " + SqlField.onlyField(() => Email) + @",
                    " + SqlField.onlyField(() => EmailNFe) + @",
                    " + SqlField.onlyField(() => Contato) + @",
                    " + SqlField.onlyField(() => Nascimento) + @",
                    " + SqlField.onlyField(() => Inativo) + @",
                    " + SqlField.onlyField(() => Bloqueado) + @",
                    " + SqlField.onlyField(() => DataCadastro) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Tipo_IE) + @",
                    " + SqlField.onlyField(() => Nao_Mala_Direta) + @",
                    " + SqlField.onlyField(() => DataLembrete) + @",
                    " + SqlField.onlyField(() => Limite_Credito) + @",
                    " + SqlField.onlyField(() => Dia_Base) + @",
                    " + SqlField.onlyField(() => Desc_Percentual) + @",
                    " + SqlField.onlyField(() => NomeContador) + @",
                    " + SqlField.onlyField(() => EmailContador) + @",
                    " + SqlField.onlyField(() => PontoReferencia) + @",
                    " + SqlField.onlyField(() => Passaporte) + @",
                    " + SqlField.onlyField(() => Frete_Conta) + @",
                    " + SqlField.onlyField(() => Frete_Valor) + @",
                    " + SqlField.onlyField(() => Frete_Perc) + @",
                    " + SqlField.onlyField(() => Pais__Ide) + @",
                    " + SqlField.onlyField(() => Veiculo__Ide) + @",
                    " + SqlField.onlyField(() => Tabela_Obrigatoria__Ide) + @",
                    " + SqlField.onlyField(() => CadastradoPor) + @",
                    " + SqlField.onlyField(() => Cadastrado_Por__Ide) + @",
                    " + SqlField.onlyField(() => AlteradoPor) + @",
                    " + SqlField.onlyField(() => Alterado_Por__Ide) + @",
                    " + SqlField.onlyField(() => Vendedor_Obrigatorio__Ide) + @",
                    " + SqlField.onlyField(() => TipoArredondamento) + @",
                    " + SqlField.onlyField(() => ValorArredondamento) + @",
                    " + SqlField.onlyField(() => SituacaoSpc) + @",
                    " + SqlField.onlyField(() => CodigoConsultaSpc) + @",
                    " + SqlField.onlyField(() => DataConsultaSpc) + @",
                    " + SqlField.onlyField(() => DataValidadeConsultaSpc) + @",
                    " + SqlField.onlyField(() => Salario) + @",
                    " + SqlField.onlyField(() => Classe) + @",
                    " + SqlField.onlyField(() => Subclasse) + @",
                    " + SqlField.onlyField(() => Grupo) + @",
                    " + SqlField.onlyField(() => Familia) + @",
                    " + SqlField.onlyField(() => Marca) + @",
                    " + SqlField.onlyField(() => Area_Impressao) + @",
                    " + SqlField.onlyField(() => Classificacao_Mercadologica) + @",
                    " + SqlField.onlyField(() => Classe_Imposto) + @",
                    " + SqlField.onlyField(() => Indicador_Escala) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => InscricaoEstadualPf) + @",
                    " + SqlField.onlyField(() => ObsFinanceiro) + @",
                    " + SqlField.onlyField(() => IdMercos) + @",
                    " + SqlField.onlyField(() => IdIfood) + @",
                    " + SqlField.onlyField(() => CodigoCcmPedido) + @",
                    " + SqlField.onlyField(() => InscricaoMunicipal) + @",
                    " + SqlField.onlyField(() => Comissao) + @",
                    " + SqlField.onlyField(() => FiliacaoPai) + @",
                    " + SqlField.onlyField(() => FiliacaoMae) + @",
                    " + SqlField.onlyField(() => OsIdentificador1) + @",
                    " + SqlField.onlyField(() => Sexo) + @",
                    " + SqlField.onlyField(() => Profissao) + @",
                    " + SqlField.onlyField(() => EmpresaTrabalho) + @",
                    " + SqlField.onlyField(() => Cargo) + @",
                    " + SqlField.onlyField(() => Admissao) + @",
                    " + SqlField.onlyField(() => Foto__RelacionadoIde) + @",
                    " + SqlField.onlyField(() => Raca) + @",
                    " + SqlField.onlyField(() => GrauInstrucao) + @",
                    " + SqlField.onlyField(() => SituacaoEstadoCivil) + @",
                    " + SqlField.onlyField(() => RegimeComunhao) + @",
                    " + SqlField.onlyField(() => NumeroDependentes) + @",
                    " + SqlField.onlyField(() => RgOrgaoExpeditor) + @",
                    " + SqlField.onlyField(() => RgUfExpeditor) + @",
                    " + SqlField.onlyField(() => RgEmissao) + @",
                    " + SqlField.onlyField(() => CnhNumero) + @",
                    " + SqlField.onlyField(() => CnhOrgaoExpeditor) + @",
                    " + SqlField.onlyField(() => CnhEmissao) + @",
                    " + SqlField.onlyField(() => CnhValidade) + @",
                    " + SqlField.onlyField(() => CnhCategoria) + @",
                    " + SqlField.onlyField(() => CtpsNumero) + @",
                    " + SqlField.onlyField(() => CtpsSerie) + @",
                    " + SqlField.onlyField(() => CtpsUf) + @",
                    " + SqlField.onlyField(() => OsIdentificador2) + @",
                    " + SqlField.onlyField(() => OsIdentificador3) + @",
                    " + SqlField.onlyField(() => OsIdentificador4) + @",
                    " + SqlField.onlyField(() => OsIdentificador5) + @",
                    " + SqlField.onlyField(() => OsIdentificador6) + @",
                    " + SqlField.onlyField(() => OsIdentificador7) + @",
                    " + SqlField.onlyField(() => OsIdentificador8) + @",
                    " + SqlField.onlyField(() => OsIdentificador9) + @",
                    " + SqlField.onlyField(() => OsIdentificador10) + @",
                    " + SqlField.onlyField(() => AcrescimoPercentual) + @",
                    " + SqlField.onlyField(() => Funcao__Ide) + @",
                    " + SqlField.onlyField(() => IdNuvemShop) + @",
                    " + SqlField.onlyField(() => SolicitaContatoSaida) + @",
                    " + SqlField.onlyField(() => TipoFator) + @",
                    " + SqlField.onlyField(() => ValorFator) + @",
                    " + SqlField.onlyField(() => ClienteFilialCodigo) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => TipoRegimeTributario) + @",
                    " + SqlField.onlyField(() => PercAproveitamentoCreditoIcms) + @",
                    " + SqlField.onlyField(() => CodigoTelriBex) + @",
                    " + SqlField.onlyField(() => ClienteComissionadoPadrao__Ide) + @",
                    " + SqlField.onlyField(() => SenhaVenda) + @",
                    " + SqlField.onlyField(() => Suframa) + @",
                    " + SqlField.onlyField(() => FormasPagamento) + @"
                    ";
        }

        /// <summary>
        /// Returns the insert value list, with one SqlFilter.get placeholder per saved member, the
        /// same helper getParameters uses for its names. For example, the third entry is
        /// SqlFilter.get over Nome, matching the third column in allInsert and the third parameter
        /// from getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            // The order must match allInsert exactly. Dropping Tipo here but not there would put
            // Fantasia's placeholder under the Tipo column and shift every later value one column
            // over.
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => Tipo) + @",
                    " + SqlFilter.get(() => Fantasia) + @",
                    " + SqlFilter.get(() => Endereco) + @",
                    " + SqlFilter.get(() => Numero) + @",
                    " + SqlFilter.get(() => Complemento) + @",
                    " + SqlFilter.get(() => Bairro) + @",
                    " + SqlFilter.get(() => Cidade) + @",
                    " + SqlFilter.get(() => UF) + @",
                    " + SqlFilter.get(() => CEP) + @",
                    " + SqlFilter.get(() => FisicaJuridica) + @",
                    " + SqlFilter.get(() => CNPJ) + @",
                    " + SqlFilter.get(() => Inscricao) + @",
                    " + SqlFilter.get(() => Obs) + @",
                    " + SqlFilter.get(() => Fone1) + @",
                    " + SqlFilter.get(() => Fone2) + @",
                    " + SqlFilter.get(() => Fax) + @",
                    " + SqlFilter.get(() => Email) + @",
                    " + SqlFilter.get(() => EmailNFe) + @",
                    " + SqlFilter.get(() => Contato) + @",
                    " + SqlFilter.get(() => Nascimento) + @",
                    " + SqlFilter.get(() => Inativo) + @",
                    " + SqlFilter.get(() => Bloqueado) + @",
                    " + SqlFilter.get(() => DataCadastro) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Tipo_IE) + @",
                    " + SqlFilter.get(() => Nao_Mala_Direta) + @",
                    " + SqlFilter.get(() => DataLembrete) + @",
                    " + SqlFilter.get(() => Limite_Credito) + @",
                    " + SqlFilter.get(() => Dia_Base) + @",
                    " + SqlFilter.get(() => Desc_Percentual) + @",
                    " + SqlFilter.get(() => NomeContador) + @",
                    " + SqlFilter.get(() => EmailContador) + @",
                    " + SqlFilter.get(() => PontoReferencia) + @",
                    " + SqlFilter.get(() => Passaporte) + @",
                    " + SqlFilter.get(() => Frete_Conta) + @",
                    " + SqlFilter.get(() => Frete_Valor) + @",
                    " + SqlFilter.get(() => Frete_Perc) + @",
                    " + SqlFilter.get(() => Pais__Ide) + @",
                    " + SqlFilter.get(() => Veiculo__Ide) + @",
                    " + SqlFilter.get(() => Tabela_Obrigatoria__Ide) + @",
                    " + SqlFilter.get(() => CadastradoPor) + @",
                    " + SqlFilter.get(() => Cadastrado_Por__Ide) + @",
                    " + SqlFilter.get(() => AlteradoPor) + @",
                    " + SqlFilter.get(() => Alterado_Por__Ide) + @",
                    " + SqlFilter.get(() => Vendedor_Obrigatorio__Ide) + @",
                    " + SqlFilter.get(() => TipoArredondamento) + @",
                    " + SqlFilter.get(() => ValorArredondamento) + @",
                    " + SqlFilter.get(() => SituacaoSpc) + @",
                    " + SqlFilter.get(() => CodigoConsultaSpc) + @",
                    " + SqlFilter.get(() => DataConsultaSpc) + @",
                    " + SqlFilter.get(() => DataValidadeConsultaSpc) + @",
                    " + SqlFilter.get(() => Salario) + @",
                    " + SqlFilter.get(() => Classe) + @",
                    " + SqlFilter.get(() => Subclasse) + @",
                    " + SqlFilter.get(() => Grupo) + @",
                    " + SqlFilter.get(() => Familia) + @",
                    " + SqlFilter.get(() => Marca) + @",
                    " + SqlFilter.get(() => Area_Impressao) + @",
                    " + SqlFilter.get(() => Classificacao_Mercadologica) + @",
                    " + SqlFilter.get(() => Classe_Imposto) + @",
                    " + SqlFilter.get(() => Indicador_Escala) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => InscricaoEstadualPf) + @",
                    " + SqlFilter.get(() => ObsFinanceiro) + @",
                    " + SqlFilter.get(() => IdMercos) + @",
                    " + SqlFilter.get(() => IdIfood) + @",
                    " + SqlFilter.get(() => CodigoCcmPedido) + @",
                    " + SqlFilter.get(() => InscricaoMunicipal) + @",
                    " + SqlFilter.get(() => Comissao) + @",
                    " + SqlFilter.get(() => FiliacaoPai) + @",
                    " + SqlFilter.get(() => FiliacaoMae) + @",
                    " + SqlFilter.get(() => OsIdentificador1) + @",
                    " + SqlFilter.get(() => Sexo) + @",
                    " + SqlFilter.get(() => Profissao) + @",
                    " + SqlFilter.get(() => EmpresaTrabalho) + @",
                    " + SqlFilter.get(() => Cargo) + @",
                    " + SqlFilter.get(() => Admissao) + @",
                    " + SqlFilter.get(() => Foto__RelacionadoIde) + @",
                    " + SqlFilter.get(() => Raca) + @",
                    " + SqlFilter.get(() => GrauInstrucao) + @",
                    " + SqlFilter.get(() => SituacaoEstadoCivil) + @",
                    " + SqlFilter.get(() => RegimeComunhao) + @",
                    " + SqlFilter.get(() => NumeroDependentes) + @",
                    " + SqlFilter.get(() => RgOrgaoExpeditor) + @",
                    " + SqlFilter.get(() => RgUfExpeditor) + @",
                    " + SqlFilter.get(() => RgEmissao) + @",
                    " + SqlFilter.get(() => CnhNumero) + @",
                    " + SqlFilter.get(() => CnhOrgaoExpeditor) + @",
                    " + SqlFilter.get(() => CnhEmissao) + @",
                    " + SqlFilter.get(() => CnhValidade) + @",
                    " + SqlFilter.get(() => CnhCategoria) + @",
                    " + SqlFilter.get(() => CtpsNumero) + @",
                    " + SqlFilter.get(() => CtpsSerie) + @",
                    " + SqlFilter.get(() => CtpsUf) + @",
                    " + SqlFilter.get(() => OsIdentificador2) + @",
                    " + SqlFilter.get(() => OsIdentificador3) + @",
                    " + SqlFilter.get(() => OsIdentificador4) + @",
                    " + SqlFilter.get(() => OsIdentificador5) + @",
                    " + SqlFilter.get(() => OsIdentificador6) + @",
                    " + SqlFilter.get(() => OsIdentificador7) + @",
                    " + SqlFilter.get(() => OsIdentificador8) + @",
                    " + SqlFilter.get(() => OsIdentificador9) + @",
                    " + SqlFilter.get(() => OsIdentificador10) + @",
                    " + SqlFilter.get(() => AcrescimoPercentual) + @",
                    " + SqlFilter.get(() => Funcao__Ide) + @",
                    " + SqlFilter.get(() => IdNuvemShop) + @",
                    " + SqlFilter.get(() => SolicitaContatoSaida) + @",
                    " + SqlFilter.get(() => TipoFator) + @",
                    " + SqlFilter.get(() => ValorFator) + @",
                    " + SqlFilter.get(() => ClienteFilialCodigo) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => TipoRegimeTributario) + @",
                    " + SqlFilter.get(() => PercAproveitamentoCreditoIcms) + @",
                    " + SqlFilter.get(() => CodigoTelriBex) + @",
                    " + SqlFilter.get(() => ClienteComissionadoPadrao__Ide) + @",
                    " + SqlFilter.get(() => SenhaVenda) + @",
                    " + SqlFilter.get(() => Suframa) + @",
                    " + SqlFilter.get(() => FormasPagamento) + @"
                    ";
        }

        /// <summary>
        /// Returns the update assignments, one SqlFilter.equalOnlyField per saved member; PK uses
        /// the same helper. The list includes Ide as well as the key filter and still omits Id, so
        /// an update covers the same 121 members as an insert.
        /// </summary>
        public override string allUpdateValues()
        {
            // Commas follow the same rule as in allInsert: one after every entry except
            // FormasPagamento.
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo) + @",
                    " + SqlFilter.equalOnlyField(() => Fantasia) + @",
                    " + SqlFilter.equalOnlyField(() => Endereco) + @",
                    " + SqlFilter.equalOnlyField(() => Numero) + @",
                    " + SqlFilter.equalOnlyField(() => Complemento) + @",
                    " + SqlFilter.equalOnlyField(() => Bairro) + @",
                    " + SqlFilter.equalOnlyField(() => Cidade) + @",
                    " + SqlFilter.equalOnlyField(() => UF) + @",
                    " + SqlFilter.equalOnlyField(() => CEP) + @",
                    " + SqlFilter.equalOnlyField(() => FisicaJuridica) + @",
                    " + SqlFilter.equalOnlyField(() => CNPJ) + @",
                    " + SqlFilter.equalOnlyField(() => Inscricao) + @",
                    " + SqlFilter.equalOnlyField(() => Obs) + @",
                    " + SqlFilter.equalOnlyField(() => Fone1) + @",
                    " + SqlFilter.equalOnlyField(() => Fone2) + @",
                    " + SqlFilter.equalOnlyField(() => Fax) + @",
                    " + SqlFilter.equalOnlyField(() => Email) + @",
                    " + SqlFilter.equalOnlyField(() => EmailNFe) + @",
                    " + SqlFilter.equalOnlyField(() => Contato) + @",
                    " + SqlFilter.equalOnlyField(() => Nascimento) + @",
                    " + SqlFilter.equalOnlyField(() => Inativo) + @",
                    " + SqlFilter.equalOnlyField(() => Bloqueado) + @",
                    " + SqlFilter.equalOnlyField(() => DataCadastro) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo_IE) + @",
                    " + SqlFilter.equalOnlyField(() => Nao_Mala_Direta) + @",
                    " + SqlFilter.equalOnlyField(() => DataLembrete) + @",
                    " + SqlFilter.equalOnlyField(() => Limite_Credito) + @",
                    " + SqlFilter.equalOnlyField(() => Dia_Base) + @",
                    " + SqlFilter.equalOnlyField(() => Desc_Percentual) + @",
                    " + SqlFilter.equalOnlyField(() => NomeContador) + @",
                    " + SqlFilter.equalOnlyField(() => EmailContador) + @",
                    " + SqlFilter.equalOnlyField(() => PontoReferencia) + @",
                    " + SqlFilter.equalOnlyField(() => Passaporte) + @",
                    " + SqlFilter.equalOnlyField(() => Frete_Conta) + @",
                    " + SqlFilter.equalOnlyField(() => Frete_Valor) + @",
                    " + SqlFilter.equalOnlyField(() => Frete_Perc) + @",
                    " + SqlFilter.equalOnlyField(() => Pais__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Veiculo__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Tabela_Obrigatoria__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => CadastradoPor) + @",
                    " + SqlFilter.equalOnlyField(() => Cadastrado_Por__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => AlteradoPor) + @",
                    " + SqlFilter.equalOnlyField(() => Alterado_Por__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Vendedor_Obrigatorio__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => TipoArredondamento) + @",
                    " + SqlFilter.equalOnlyField(() => ValorArredondamento) + @",
                    " + SqlFilter.equalOnlyField(() => SituacaoSpc) + @",
                    " + SqlFilter.equalOnlyField(() => CodigoConsultaSpc) + @",
                    " + SqlFilter.equalOnlyField(() => DataConsultaSpc) + @",
                    " + SqlFilter.equalOnlyField(() => DataValidadeConsultaSpc) + @",
                    " + SqlFilter.equalOnlyField(() => Salario) + @",
                    " + SqlFilter.equalOnlyField(() => Classe) + @",
                    " + SqlFilter.equalOnlyField(() => Subclasse) + @",
                    " + SqlFilter.equalOnlyField(() => Grupo) + @",
                    " + SqlFilter.equalOnlyField(() => Familia) + @",
                    " + SqlFilter.equalOnlyField(() => Marca) + @",
                    " + SqlFilter.equalOnlyField(() => Area_Impressao) + @",
                    " + SqlFilter.equalOnlyField(() => Classificacao_Mercadologica) + @",
                    " + SqlFilter.equalOnlyField(() => Classe_Imposto) + @",
                    " + SqlFilter.equalOnlyField(() => Indicador_Escala) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => InscricaoEstadualPf) + @",
                    " + SqlFilter.equalOnlyField(() => ObsFinanceiro) + @",
                    " + SqlFilter.equalOnlyField(() => IdMercos) + @",
                    " + SqlFilter.equalOnlyField(() => IdIfood) + @",
                    " + SqlFilter.equalOnlyField(() => CodigoCcmPedido) + @",
                    " + SqlFilter.equalOnlyField(() => InscricaoMunicipal) + @",
                    " + SqlFilter.equalOnlyField(() => Comissao) + @",
                    " + SqlFilter.equalOnlyField(() => FiliacaoPai) + @",
                    " + SqlFilter.equalOnlyField(() => FiliacaoMae) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador1) + @",
                    " + SqlFilter.equalOnlyField(() => Sexo) + @",
                    " + SqlFilter.equalOnlyField(() => Profissao) + @",
                    " + SqlFilter.equalOnlyField(() => EmpresaTrabalho) + @",
                    " + SqlFilter.equalOnlyField(() => Cargo) + @",
                    " + SqlFilter.equalOnlyField(() => Admissao) + @",
                    " + SqlFilter.equalOnlyField(() => Foto__RelacionadoIde) + @",
                    " + SqlFilter.equalOnlyField(() => Raca) + @",
                    " + SqlFilter.equalOnlyField(() => GrauInstrucao) + @",
                    " + SqlFilter.equalOnlyField(() => SituacaoEstadoCivil) + @",
                    " + SqlFilter.equalOnlyField(() => RegimeComunhao) + @",
                    " + SqlFilter.equalOnlyField(() => NumeroDependentes) + @",
                    " + SqlFilter.equalOnlyField(() => RgOrgaoExpeditor) + @",
                    " + SqlFilter.equalOnlyField(() => RgUfExpeditor) + @",
                    " + SqlFilter.equalOnlyField(() => RgEmissao) + @",
                    " + SqlFilter.equalOnlyField(() => CnhNumero) + @",
                    " + SqlFilter.equalOnlyField(() => CnhOrgaoExpeditor) + @",
                    " + SqlFilter.equalOnlyField(() => CnhEmissao) + @",
                    " + SqlFilter.equalOnlyField(() => CnhValidade) + @",
                    " + SqlFilter.equalOnlyField(() => CnhCategoria) + @",
                    " + SqlFilter.equalOnlyField(() => CtpsNumero) + @",
                    " + SqlFilter.equalOnlyField(() => CtpsSerie) + @",
                    " + SqlFilter.equalOnlyField(() => CtpsUf) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador2) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador3) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador4) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador5) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador6) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador7) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador8) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador9) + @",
                    " + SqlFilter.equalOnlyField(() => OsIdentificador10) + @",
                    " + SqlFilter.equalOnlyField(() => AcrescimoPercentual) + @",
                    " + SqlFilter.equalOnlyField(() => Funcao__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => IdNuvemShop) + @",
                    " + SqlFilter.equalOnlyField(() => SolicitaContatoSaida) + @",
                    " + SqlFilter.equalOnlyField(() => TipoFator) + @",
                    " + SqlFilter.equalOnlyField(() => ValorFator) + @",
                    " + SqlFilter.equalOnlyField(() => ClienteFilialCodigo) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => TipoRegimeTributario) + @",
                    " + SqlFilter.equalOnlyField(() => PercAproveitamentoCreditoIcms) + @",
                    " + SqlFilter.equalOnlyField(() => CodigoTelriBex) + @",
                    " + SqlFilter.equalOnlyField(() => ClienteComissionadoPadrao__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => SenhaVenda) + @",
                    " + SqlFilter.equalOnlyField(() => Suframa) + @",
                    " + SqlFilter.equalOnlyField(() => FormasPagamento) + @"
                    ";
        }

        /// <summary>
        /// Builds a Cli_For from the current row of dr using the index fields set by buildIndex. It
        /// does not call buildIndex itself. On an instance never indexed, every field still holds
        /// its default 0, so each column would be read with index 0.
        /// </summary>
        public override Cli_For fill(SqlDataReader dr)
        {
            // A new entity on each call. dr is not advanced here, so the caller positions the
            // reader on a row first.
            Cli_For obj = new Cli_For();
            // Assignments follow declaration order. The reader method is chosen per column to
            // match the SqlDbType used on save: toGuid for UniqueIdentifier, toLong for BigInt,
            // toBool for Bit, toDecimal for Decimal and toDateTime for DateTime.
            obj.Ide = dr.toGuid(Ide);
            // The only place Id reaches the entity. No save list writes it back.
            obj.Id = dr.toInt(Id);
            // toLong here pairs with the BigInt that getParameters sends for Codigo.
            obj.Codigo = dr.toLong(Codigo);
            // String columns are read with toString from here on, in the order the fields are
            // declared.
            obj.Nome = dr.toString(Nome);
            obj.Tipo = dr.toString(Tipo);
            obj.Fantasia = dr.toString(Fantasia);
            obj.Endereco = dr.toString(Endereco);
            obj.Numero = dr.toString(Numero);
            obj.Complemento = dr.toString(Complemento);
            obj.Bairro = dr.toString(Bairro);
            obj.Cidade = dr.toString(Cidade);
            obj.UF = dr.toString(UF);
            obj.CEP = dr.toString(CEP);
            obj.FisicaJuridica = dr.toString(FisicaJuridica);
            obj.CNPJ = dr.toString(CNPJ);
            obj.Inscricao = dr.toString(Inscricao);
            obj.Obs = dr.toString(Obs);
            obj.Fone1 = dr.toString(Fone1);
            obj.Fone2 = dr.toString(Fone2);
            obj.Fax = dr.toString(Fax);
            obj.Email = dr.toString(Email);
            obj.EmailNFe = dr.toString(EmailNFe);
            obj.Contato = dr.toString(Contato);
            // First date conversion. The same toDateTime call is used for every DateTime member
            // below.
            obj.Nascimento = dr.toDateTime(Nascimento);
            // Bit columns come back through toBool.
            obj.Inativo = dr.toBool(Inativo);
            obj.Bloqueado = dr.toBool(Bloqueado);
            obj.DataCadastro = dr.toDateTime(DataCadastro);
            // Same toDateTime read as the other dates. The value loaded here is what the next save
            // sends back for DataAlteracao.
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Tipo_IE = dr.toString(Tipo_IE);
            obj.Nao_Mala_Direta = dr.toBool(Nao_Mala_Direta);
            obj.DataLembrete = dr.toDateTime(DataLembrete);
            // Decimal columns come back through toDecimal.
            obj.Limite_Credito = dr.toDecimal(Limite_Credito);
            obj.Dia_Base = dr.toInt(Dia_Base);
            obj.Desc_Percentual = dr.toDecimal(Desc_Percentual);
            obj.NomeContador = dr.toString(NomeContador);
            obj.EmailContador = dr.toString(EmailContador);
            obj.PontoReferencia = dr.toString(PontoReferencia);
            obj.Passaporte = dr.toString(Passaporte);
            obj.Frete_Conta = dr.toInt(Frete_Conta);
            obj.Frete_Valor = dr.toDecimal(Frete_Valor);
            obj.Frete_Perc = dr.toDecimal(Frete_Perc);
            // First of the Guid link columns read with toGuid.
            obj.Pais__Ide = dr.toGuid(Pais__Ide);
            obj.Veiculo__Ide = dr.toGuid(Veiculo__Ide);
            obj.Tabela_Obrigatoria__Ide = dr.toGuid(Tabela_Obrigatoria__Ide);
            obj.CadastradoPor = dr.toInt(CadastradoPor);
            obj.Cadastrado_Por__Ide = dr.toGuid(Cadastrado_Por__Ide);
            obj.AlteradoPor = dr.toInt(AlteradoPor);
            obj.Alterado_Por__Ide = dr.toGuid(Alterado_Por__Ide);
            obj.Vendedor_Obrigatorio__Ide = dr.toGuid(Vendedor_Obrigatorio__Ide);
            obj.TipoArredondamento = dr.toInt(TipoArredondamento);
            obj.ValorArredondamento = dr.toInt(ValorArredondamento);
            obj.SituacaoSpc = dr.toInt(SituacaoSpc);
            obj.CodigoConsultaSpc = dr.toString(CodigoConsultaSpc);
            obj.DataConsultaSpc = dr.toDateTime(DataConsultaSpc);
            obj.DataValidadeConsultaSpc = dr.toDateTime(DataValidadeConsultaSpc);
            obj.Salario = dr.toDecimal(Salario);
            obj.Classe = dr.toInt(Classe);
            obj.Subclasse = dr.toInt(Subclasse);
            obj.Grupo = dr.toInt(Grupo);
            obj.Familia = dr.toInt(Familia);
            // toGuid, not toInt: Marca is a UniqueIdentifier column even though Classe, Subclasse,
            // Grupo and Familia before it are ints.
            obj.Marca = dr.toGuid(Marca);
            obj.Area_Impressao = dr.toGuid(Area_Impressao);
            obj.Classificacao_Mercadologica = dr.toGuid(Classificacao_Mercadologica);
            obj.Classe_Imposto = dr.toInt(Classe_Imposto);
            obj.Indicador_Escala = dr.toString(Indicador_Escala);
            obj.Status = dr.toInt(Status);
            obj.InscricaoEstadualPf = dr.toString(InscricaoEstadualPf);
            obj.ObsFinanceiro = dr.toString(ObsFinanceiro);
            obj.IdMercos = dr.toInt(IdMercos);
            obj.IdIfood = dr.toGuid(IdIfood);
            obj.CodigoCcmPedido = dr.toInt(CodigoCcmPedido);
            obj.InscricaoMunicipal = dr.toString(InscricaoMunicipal);
            obj.Comissao = dr.toDecimal(Comissao);
            obj.FiliacaoPai = dr.toString(FiliacaoPai);
            obj.FiliacaoMae = dr.toString(FiliacaoMae);
            // OsIdentificador1 is read here in declaration order, apart from the other nine
            // further down.
            obj.OsIdentificador1 = dr.toString(OsIdentificador1);
            obj.Sexo = dr.toInt(Sexo);
            obj.Profissao = dr.toString(Profissao);
            obj.EmpresaTrabalho = dr.toString(EmpresaTrabalho);
            obj.Cargo = dr.toString(Cargo);
            obj.Admissao = dr.toDateTime(Admissao);
            obj.Foto__RelacionadoIde = dr.toGuid(Foto__RelacionadoIde);
            obj.Raca = dr.toInt(Raca);
            obj.GrauInstrucao = dr.toInt(GrauInstrucao);
            obj.SituacaoEstadoCivil = dr.toInt(SituacaoEstadoCivil);
            obj.RegimeComunhao = dr.toInt(RegimeComunhao);
            obj.NumeroDependentes = dr.toInt(NumeroDependentes);
            obj.RgOrgaoExpeditor = dr.toString(RgOrgaoExpeditor);
            obj.RgUfExpeditor = dr.toString(RgUfExpeditor);
            obj.RgEmissao = dr.toDateTime(RgEmissao);
            obj.CnhNumero = dr.toString(CnhNumero);
            obj.CnhOrgaoExpeditor = dr.toString(CnhOrgaoExpeditor);
            obj.CnhEmissao = dr.toDateTime(CnhEmissao);
            obj.CnhValidade = dr.toDateTime(CnhValidade);
            obj.CnhCategoria = dr.toString(CnhCategoria);
            obj.CtpsNumero = dr.toString(CtpsNumero);
            obj.CtpsSerie = dr.toString(CtpsSerie);
            obj.CtpsUf = dr.toString(CtpsUf);
            obj.OsIdentificador2 = dr.toString(OsIdentificador2);
            obj.OsIdentificador3 = dr.toString(OsIdentificador3);
            obj.OsIdentificador4 = dr.toString(OsIdentificador4);
            obj.OsIdentificador5 = dr.toString(OsIdentificador5);
            obj.OsIdentificador6 = dr.toString(OsIdentificador6);
            obj.OsIdentificador7 = dr.toString(OsIdentificador7);
            obj.OsIdentificador8 = dr.toString(OsIdentificador8);
            obj.OsIdentificador9 = dr.toString(OsIdentificador9);
            obj.OsIdentificador10 = dr.toString(OsIdentificador10);
            obj.AcrescimoPercentual = dr.toDecimal(AcrescimoPercentual);
            // Only the Guid is read here. fillJoin fills the Funcao object separately.
            obj.Funcao__Ide = dr.toGuid(Funcao__Ide);
            // toLong pairs with the BigInt used for IdNuvemShop on save.
            obj.IdNuvemShop = dr.toLong(IdNuvemShop);
            obj.SolicitaContatoSaida = dr.toBool(SolicitaContatoSaida);
            obj.TipoFator = dr.toInt(TipoFator);
            obj.ValorFator = dr.toDecimal(ValorFator);
            obj.ClienteFilialCodigo = dr.toString(ClienteFilialCodigo);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.TipoRegimeTributario = dr.toInt(TipoRegimeTributario);
            obj.PercAproveitamentoCreditoIcms = dr.toDecimal(PercAproveitamentoCreditoIcms);
            obj.CodigoTelriBex = dr.toInt(CodigoTelriBex);
            // Last Guid member.
            obj.ClienteComissionadoPadrao__Ide = dr.toGuid(ClienteComissionadoPadrao__Ide);
            obj.SenhaVenda = dr.toString(SenhaVenda);
            obj.Suframa = dr.toString(Suframa);
            // Final column read. After this assignment every declared member has been read once.
            obj.FormasPagamento = dr.toString(FormasPagamento);
            // The entity comes back without its joined objects. fillJoin adds those.
            return obj;
        }

        /// <summary>
        /// Fills the base entity with fill, then has four child records read their parts of the
        /// same row into Veiculo, Vendedor_Obrigatorio, Cidades and Funcao. buildIndexJoin indexes
        /// exactly those four children, and it must have run on this reader first.
        /// </summary>
        public override Cli_For fillJoin(SqlDataReader dr)
        {
            // Own columns first, using the indexes buildIndex set with the caller's alias.
            Cli_For obj = fill(dr);
            // Each child fill reads from the same dr row. Nothing here moves the reader between
            // these calls.
            obj.Veiculo = VeiculoDR.fill(dr);
            obj.Vendedor_Obrigatorio = Vendedor_ObrigatorioDR.fill(dr);
            // obj.Cidades is the child object filled by CidadesDR. It is separate from the text
            // column Cidade that fill already set.
            obj.Cidades = CidadesDR.fill(dr);
            obj.Funcao = FuncaoDR.fill(dr);
            // The four child fills run in a different order from the buildIndex calls in
            // buildIndexJoin. Each child is a separate instance, so their order does not tie them
            // together.
            return obj;
        }

        /// <summary>
        /// Sets every index field from dr in one pass through SqlFunction.getIndex. Each call gets
        /// a lambda over the member, the reader and alias, which is null by default. Every field is
        /// overwritten, so the instance afterwards describes only this reader. Call it once per
        /// reader before fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The lambda refers to the same field that receives the result, so each lookup names
            // its own member.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            // Id is indexed like the rest because fill and allFields use it, even though no save
            // list does.
            Id = SqlFunction.getIndex(() => Id, dr, alias);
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
            Email = SqlFunction.getIndex(() => Email, dr, alias);
            EmailNFe = SqlFunction.getIndex(() => EmailNFe, dr, alias);
            Contato = SqlFunction.getIndex(() => Contato, dr, alias);
            Nascimento = SqlFunction.getIndex(() => Nascimento, dr, alias);
            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
            Bloqueado = SqlFunction.getIndex(() => Bloqueado, dr, alias);
            DataCadastro = SqlFunction.getIndex(() => DataCadastro, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Tipo_IE = SqlFunction.getIndex(() => Tipo_IE, dr, alias);
            Nao_Mala_Direta = SqlFunction.getIndex(() => Nao_Mala_Direta, dr, alias);
            DataLembrete = SqlFunction.getIndex(() => DataLembrete, dr, alias);
            Limite_Credito = SqlFunction.getIndex(() => Limite_Credito, dr, alias);
            Dia_Base = SqlFunction.getIndex(() => Dia_Base, dr, alias);
            Desc_Percentual = SqlFunction.getIndex(() => Desc_Percentual, dr, alias);
            NomeContador = SqlFunction.getIndex(() => NomeContador, dr, alias);
            EmailContador = SqlFunction.getIndex(() => EmailContador, dr, alias);
            PontoReferencia = SqlFunction.getIndex(() => PontoReferencia, dr, alias);
            Passaporte = SqlFunction.getIndex(() => Passaporte, dr, alias);
            Frete_Conta = SqlFunction.getIndex(() => Frete_Conta, dr, alias);
            Frete_Valor = SqlFunction.getIndex(() => Frete_Valor, dr, alias);
            Frete_Perc = SqlFunction.getIndex(() => Frete_Perc, dr, alias);
            Pais__Ide = SqlFunction.getIndex(() => Pais__Ide, dr, alias);
            // Guid link columns are indexed here like plain columns. The joined objects get their
            // indexes from the child records in buildIndexJoin.
            Veiculo__Ide = SqlFunction.getIndex(() => Veiculo__Ide, dr, alias);
            Tabela_Obrigatoria__Ide = SqlFunction.getIndex(() => Tabela_Obrigatoria__Ide, dr, alias);
            CadastradoPor = SqlFunction.getIndex(() => CadastradoPor, dr, alias);
            Cadastrado_Por__Ide = SqlFunction.getIndex(() => Cadastrado_Por__Ide, dr, alias);
            AlteradoPor = SqlFunction.getIndex(() => AlteradoPor, dr, alias);
            Alterado_Por__Ide = SqlFunction.getIndex(() => Alterado_Por__Ide, dr, alias);
            Vendedor_Obrigatorio__Ide = SqlFunction.getIndex(() => Vendedor_Obrigatorio__Ide, dr, alias);
            TipoArredondamento = SqlFunction.getIndex(() => TipoArredondamento, dr, alias);
            ValorArredondamento = SqlFunction.getIndex(() => ValorArredondamento, dr, alias);
            SituacaoSpc = SqlFunction.getIndex(() => SituacaoSpc, dr, alias);
            CodigoConsultaSpc = SqlFunction.getIndex(() => CodigoConsultaSpc, dr, alias);
            DataConsultaSpc = SqlFunction.getIndex(() => DataConsultaSpc, dr, alias);
            DataValidadeConsultaSpc = SqlFunction.getIndex(() => DataValidadeConsultaSpc, dr, alias);
            Salario = SqlFunction.getIndex(() => Salario, dr, alias);
            Classe = SqlFunction.getIndex(() => Classe, dr, alias);
            Subclasse = SqlFunction.getIndex(() => Subclasse, dr, alias);
            Grupo = SqlFunction.getIndex(() => Grupo, dr, alias);
            Familia = SqlFunction.getIndex(() => Familia, dr, alias);
            Marca = SqlFunction.getIndex(() => Marca, dr, alias);
            Area_Impressao = SqlFunction.getIndex(() => Area_Impressao, dr, alias);
            Classificacao_Mercadologica = SqlFunction.getIndex(() => Classificacao_Mercadologica, dr, alias);
            Classe_Imposto = SqlFunction.getIndex(() => Classe_Imposto, dr, alias);
            Indicador_Escala = SqlFunction.getIndex(() => Indicador_Escala, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            InscricaoEstadualPf = SqlFunction.getIndex(() => InscricaoEstadualPf, dr, alias);
            ObsFinanceiro = SqlFunction.getIndex(() => ObsFinanceiro, dr, alias);
            IdMercos = SqlFunction.getIndex(() => IdMercos, dr, alias);
            IdIfood = SqlFunction.getIndex(() => IdIfood, dr, alias);
            CodigoCcmPedido = SqlFunction.getIndex(() => CodigoCcmPedido, dr, alias);
            InscricaoMunicipal = SqlFunction.getIndex(() => InscricaoMunicipal, dr, alias);
            Comissao = SqlFunction.getIndex(() => Comissao, dr, alias);
            FiliacaoPai = SqlFunction.getIndex(() => FiliacaoPai, dr, alias);
            FiliacaoMae = SqlFunction.getIndex(() => FiliacaoMae, dr, alias);
            // Indexed in declaration order, so this comes before Sexo and not with
            // OsIdentificador2 to OsIdentificador10.
            OsIdentificador1 = SqlFunction.getIndex(() => OsIdentificador1, dr, alias);
            Sexo = SqlFunction.getIndex(() => Sexo, dr, alias);
            Profissao = SqlFunction.getIndex(() => Profissao, dr, alias);
            EmpresaTrabalho = SqlFunction.getIndex(() => EmpresaTrabalho, dr, alias);
            Cargo = SqlFunction.getIndex(() => Cargo, dr, alias);
            Admissao = SqlFunction.getIndex(() => Admissao, dr, alias);
            Foto__RelacionadoIde = SqlFunction.getIndex(() => Foto__RelacionadoIde, dr, alias);
            Raca = SqlFunction.getIndex(() => Raca, dr, alias);
            GrauInstrucao = SqlFunction.getIndex(() => GrauInstrucao, dr, alias);
            SituacaoEstadoCivil = SqlFunction.getIndex(() => SituacaoEstadoCivil, dr, alias);
            RegimeComunhao = SqlFunction.getIndex(() => RegimeComunhao, dr, alias);
            NumeroDependentes = SqlFunction.getIndex(() => NumeroDependentes, dr, alias);
            RgOrgaoExpeditor = SqlFunction.getIndex(() => RgOrgaoExpeditor, dr, alias);
            RgUfExpeditor = SqlFunction.getIndex(() => RgUfExpeditor, dr, alias);
            RgEmissao = SqlFunction.getIndex(() => RgEmissao, dr, alias);
            CnhNumero = SqlFunction.getIndex(() => CnhNumero, dr, alias);
            CnhOrgaoExpeditor = SqlFunction.getIndex(() => CnhOrgaoExpeditor, dr, alias);
            CnhEmissao = SqlFunction.getIndex(() => CnhEmissao, dr, alias);
            CnhValidade = SqlFunction.getIndex(() => CnhValidade, dr, alias);
            CnhCategoria = SqlFunction.getIndex(() => CnhCategoria, dr, alias);
            CtpsNumero = SqlFunction.getIndex(() => CtpsNumero, dr, alias);
            CtpsSerie = SqlFunction.getIndex(() => CtpsSerie, dr, alias);
            CtpsUf = SqlFunction.getIndex(() => CtpsUf, dr, alias);
            OsIdentificador2 = SqlFunction.getIndex(() => OsIdentificador2, dr, alias);
            OsIdentificador3 = SqlFunction.getIndex(() => OsIdentificador3, dr, alias);
            OsIdentificador4 = SqlFunction.getIndex(() => OsIdentificador4, dr, alias);
            OsIdentificador5 = SqlFunction.getIndex(() => OsIdentificador5, dr, alias);
            OsIdentificador6 = SqlFunction.getIndex(() => OsIdentificador6, dr, alias);
            OsIdentificador7 = SqlFunction.getIndex(() => OsIdentificador7, dr, alias);
            OsIdentificador8 = SqlFunction.getIndex(() => OsIdentificador8, dr, alias);
            OsIdentificador9 = SqlFunction.getIndex(() => OsIdentificador9, dr, alias);
            OsIdentificador10 = SqlFunction.getIndex(() => OsIdentificador10, dr, alias);
            AcrescimoPercentual = SqlFunction.getIndex(() => AcrescimoPercentual, dr, alias);
            Funcao__Ide = SqlFunction.getIndex(() => Funcao__Ide, dr, alias);
            IdNuvemShop = SqlFunction.getIndex(() => IdNuvemShop, dr, alias);
            SolicitaContatoSaida = SqlFunction.getIndex(() => SolicitaContatoSaida, dr, alias);
            TipoFator = SqlFunction.getIndex(() => TipoFator, dr, alias);
            ValorFator = SqlFunction.getIndex(() => ValorFator, dr, alias);
            ClienteFilialCodigo = SqlFunction.getIndex(() => ClienteFilialCodigo, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            TipoRegimeTributario = SqlFunction.getIndex(() => TipoRegimeTributario, dr, alias);
            PercAproveitamentoCreditoIcms = SqlFunction.getIndex(() => PercAproveitamentoCreditoIcms, dr, alias);
            CodigoTelriBex = SqlFunction.getIndex(() => CodigoTelriBex, dr, alias);
            ClienteComissionadoPadrao__Ide = SqlFunction.getIndex(() => ClienteComissionadoPadrao__Ide, dr, alias);
            SenhaVenda = SqlFunction.getIndex(() => SenhaVenda, dr, alias);
            Suframa = SqlFunction.getIndex(() => Suframa, dr, alias);
            // Last lookup. A new column needs an entry here as well as in fill, allFields and the
            // save lists. Otherwise its index field keeps 0 or a stale value, and fill reads the
            // wrong column.
            FormasPagamento = SqlFunction.getIndex(() => FormasPagamento, dr, alias);
        }

        /// <summary>
        /// Indexes this record with the caller's alias, then the four child records with no alias.
        /// These four are the same children that fillJoin reads, so a join query has to expose
        /// their columns where their own buildIndex finds them without an alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Own columns first, with alias passed through.
            buildIndex(dr, alias);
            // The children get no alias argument, unlike the call above.
            CidadesDR.buildIndex(dr);
            VeiculoDR.buildIndex(dr);
            Vendedor_ObrigatorioDR.buildIndex(dr);
            FuncaoDR.buildIndex(dr);
        }

        /// <summary>
        /// Returns the select list of all 122 members, each through SqlField.get with the optional
        /// alias. Unlike the insert and update lists, it includes Id, so the columns selected are a
        /// superset of those saved.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // Comma after every entry but FormasPagamento, the same layout as the save lists.
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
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
                " + SqlField.get(() => Email, alias) + @",
                " + SqlField.get(() => EmailNFe, alias) + @",
                " + SqlField.get(() => Contato, alias) + @",
                " + SqlField.get(() => Nascimento, alias) + @",
                " + SqlField.get(() => Inativo, alias) + @",
                " + SqlField.get(() => Bloqueado, alias) + @",
                " + SqlField.get(() => DataCadastro, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Tipo_IE, alias) + @",
                " + SqlField.get(() => Nao_Mala_Direta, alias) + @",
                " + SqlField.get(() => DataLembrete, alias) + @",
                " + SqlField.get(() => Limite_Credito, alias) + @",
                " + SqlField.get(() => Dia_Base, alias) + @",
                " + SqlField.get(() => Desc_Percentual, alias) + @",
                " + SqlField.get(() => NomeContador, alias) + @",
                " + SqlField.get(() => EmailContador, alias) + @",
                " + SqlField.get(() => PontoReferencia, alias) + @",
                " + SqlField.get(() => Passaporte, alias) + @",
                " + SqlField.get(() => Frete_Conta, alias) + @",
                " + SqlField.get(() => Frete_Valor, alias) + @",
                " + SqlField.get(() => Frete_Perc, alias) + @",
                " + SqlField.get(() => Pais__Ide, alias) + @",
                " + SqlField.get(() => Veiculo__Ide, alias) + @",
                " + SqlField.get(() => Tabela_Obrigatoria__Ide, alias) + @",
                " + SqlField.get(() => CadastradoPor, alias) + @",
                " + SqlField.get(() => Cadastrado_Por__Ide, alias) + @",
                " + SqlField.get(() => AlteradoPor, alias) + @",
                " + SqlField.get(() => Alterado_Por__Ide, alias) + @",
                " + SqlField.get(() => Vendedor_Obrigatorio__Ide, alias) + @",
                " + SqlField.get(() => TipoArredondamento, alias) + @",
                " + SqlField.get(() => ValorArredondamento, alias) + @",
                " + SqlField.get(() => SituacaoSpc, alias) + @",
                " + SqlField.get(() => CodigoConsultaSpc, alias) + @",
                " + SqlField.get(() => DataConsultaSpc, alias) + @",
                " + SqlField.get(() => DataValidadeConsultaSpc, alias) + @",
                " + SqlField.get(() => Salario, alias) + @",
                " + SqlField.get(() => Classe, alias) + @",
                " + SqlField.get(() => Subclasse, alias) + @",
                " + SqlField.get(() => Grupo, alias) + @",
                " + SqlField.get(() => Familia, alias) + @",
                " + SqlField.get(() => Marca, alias) + @",
                " + SqlField.get(() => Area_Impressao, alias) + @",
                " + SqlField.get(() => Classificacao_Mercadologica, alias) + @",
                " + SqlField.get(() => Classe_Imposto, alias) + @",
                " + SqlField.get(() => Indicador_Escala, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => InscricaoEstadualPf, alias) + @",
                " + SqlField.get(() => ObsFinanceiro, alias) + @",
                " + SqlField.get(() => IdMercos, alias) + @",
                " + SqlField.get(() => IdIfood, alias) + @",
                " + SqlField.get(() => CodigoCcmPedido, alias) + @",
                " + SqlField.get(() => InscricaoMunicipal, alias) + @",
                " + SqlField.get(() => Comissao, alias) + @",
                " + SqlField.get(() => FiliacaoPai, alias) + @",
                " + SqlField.get(() => FiliacaoMae, alias) + @",
                " + SqlField.get(() => OsIdentificador1, alias) + @",
                " + SqlField.get(() => Sexo, alias) + @",
                " + SqlField.get(() => Profissao, alias) + @",
                " + SqlField.get(() => EmpresaTrabalho, alias) + @",
                " + SqlField.get(() => Cargo, alias) + @",
                " + SqlField.get(() => Admissao, alias) + @",
                " + SqlField.get(() => Foto__RelacionadoIde, alias) + @",
                " + SqlField.get(() => Raca, alias) + @",
                " + SqlField.get(() => GrauInstrucao, alias) + @",
                " + SqlField.get(() => SituacaoEstadoCivil, alias) + @",
                " + SqlField.get(() => RegimeComunhao, alias) + @",
                " + SqlField.get(() => NumeroDependentes, alias) + @",
                " + SqlField.get(() => RgOrgaoExpeditor, alias) + @",
                " + SqlField.get(() => RgUfExpeditor, alias) + @",
                " + SqlField.get(() => RgEmissao, alias) + @",
                " + SqlField.get(() => CnhNumero, alias) + @",
                " + SqlField.get(() => CnhOrgaoExpeditor, alias) + @",
                " + SqlField.get(() => CnhEmissao, alias) + @",
                " + SqlField.get(() => CnhValidade, alias) + @",
                " + SqlField.get(() => CnhCategoria, alias) + @",
                " + SqlField.get(() => CtpsNumero, alias) + @",
                " + SqlField.get(() => CtpsSerie, alias) + @",
                " + SqlField.get(() => CtpsUf, alias) + @",
                " + SqlField.get(() => OsIdentificador2, alias) + @",
                " + SqlField.get(() => OsIdentificador3, alias) + @",
                " + SqlField.get(() => OsIdentificador4, alias) + @",
                " + SqlField.get(() => OsIdentificador5, alias) + @",
                " + SqlField.get(() => OsIdentificador6, alias) + @",
                " + SqlField.get(() => OsIdentificador7, alias) + @",
                " + SqlField.get(() => OsIdentificador8, alias) + @",
                " + SqlField.get(() => OsIdentificador9, alias) + @",
                " + SqlField.get(() => OsIdentificador10, alias) + @",
                " + SqlField.get(() => AcrescimoPercentual, alias) + @",
                " + SqlField.get(() => Funcao__Ide, alias) + @",
                " + SqlField.get(() => IdNuvemShop, alias) + @",
                " + SqlField.get(() => SolicitaContatoSaida, alias) + @",
                " + SqlField.get(() => TipoFator, alias) + @",
                " + SqlField.get(() => ValorFator, alias) + @",
                " + SqlField.get(() => ClienteFilialCodigo, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @",
                " + SqlField.get(() => TipoRegimeTributario, alias) + @",
                " + SqlField.get(() => PercAproveitamentoCreditoIcms, alias) + @",
                " + SqlField.get(() => CodigoTelriBex, alias) + @",
                " + SqlField.get(() => ClienteComissionadoPadrao__Ide, alias) + @",
                " + SqlField.get(() => SenhaVenda, alias) + @",
                " + SqlField.get(() => Suframa, alias) + @",
                " + SqlField.get(() => FormasPagamento, alias) + @"
                ";
        }

        /// <summary>
        /// Auto-property with an initializer and no setter, so the table name is fixed when the
        /// object is built.
        /// </summary>
        public override string TABLE_NAME
        {
            get;
        } = "Cli_For";

        /// <summary>
        /// Holds the table name followed by AS and an alias spelled like this class's name, ready
        /// to use as a FROM item. The alias is a literal, so renaming the class leaves it
        /// unchanged.
        /// </summary>
        public override string TABLE_ALIAS
        {
            get;
        } = "Cli_For AS Cli_ForCoreDR";

        /// <summary>
        /// Child record created by the field initializer, so each Cli_ForCoreDR has its own.
        /// buildIndexJoin indexes it, and fillJoin uses it to fill obj.Cidades.
        /// </summary>
        public CidadesCoreDR CidadesDR = new CidadesCoreDR();
        /// <summary>
        /// Own child instance. buildIndexJoin indexes it, and fillJoin uses it to fill obj.Veiculo.
        /// </summary>
        public VeiculoCoreDR VeiculoDR = new VeiculoCoreDR();
        /// <summary>
        /// Typed FuncionarioCoreDR, not a record named after the field. buildIndexJoin indexes it,
        /// and fillJoin uses it to fill obj.Vendedor_Obrigatorio.
        /// </summary>
        public FuncionarioCoreDR Vendedor_ObrigatorioDR = new FuncionarioCoreDR();
        /// <summary>
        /// Public child record field, created new with each Cli_ForCoreDR, like the ones around it.
        /// </summary>
        public Cli_For_Grupo_Mala_DiretaCoreDR GruposMalaDiretaDR = new Cli_For_Grupo_Mala_DiretaCoreDR();
        public Cli_For_ContatoCoreDR ContatosDR = new Cli_For_ContatoCoreDR();
        public TabelaPrecoCoreDR Tabela_ObrigatoriaDR = new TabelaPrecoCoreDR();
        public PaisCoreDR PaisDR = new PaisCoreDR();
        public FotoCoreDR FotoDR = new FotoCoreDR();
        /// <summary>
        /// Typed FuncionarioFuncaoCoreDR. It is the last of the four children that buildIndexJoin
        /// indexes and that fillJoin uses, here to fill obj.Funcao.
        /// </summary>
        public FuncionarioFuncaoCoreDR FuncaoDR = new FuncionarioFuncaoCoreDR();
    }
}
