/*
 * Maps Movimento_Financeiro entities to and from the Movimento_Financeiro table by building SQL
 * text, SqlParameter values and reader reads from one set of fields. Each public int field stands
 * for one column and holds that column's ordinal in the current SqlDataReader. buildIndex sets
 * these ordinals, and fill then uses them to copy each column into a new entity. Writing runs the
 * other way: getParameters turns an entity into parameters, while allInsert, allInsertValues and
 * allUpdateValues supply the matching column and placeholder lists, all keyed by the same lambdas
 * over these fields. For joined reads, buildIndexJoin and fillJoin pass the same reader to the
 * nested record objects declared at the end, so that buildIndex or buildIndexJoin runs on a reader
 * before fill or fillJoin reads from it.
 */
using DALCore.Databases.SqlRecords;
using Entity;


using System.Data;
using System.Data.SqlClient;
using System;
using Util;
using DALCore.Databases;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// The fields do two jobs. Every helper call here names a column by a lambda over a field, such
    /// as () =&gt; Ide, and the same fields store reader ordinals. An instance therefore carries
    /// state from its last buildIndex call, and that state only fits readers with the same column
    /// layout.
    /// </summary>
    public class Movimento_FinanceiroCoreDR : DataRecord<Movimento_Financeiro>
    {
        #region Indices
        /// <summary>
        /// Ordinal of the Ide column, which is also the column PK uses and the first parameter
        /// sent. Like every index field it stays 0 until buildIndex assigns it.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Ordinal of Id. buildIndex, fill and allFields use this column, but getParameters,
        /// allInsert, allInsertValues and allUpdateValues do not, so this class never writes it.
        /// </summary>
        public int Id;
        public int Movimento__Ide;
        public int Filial;
        public int Sequencia;
        public int Tipo;
        public int Banco__Codigo;
        public int Linha;
        public int Vencimento;
        /// <summary>
        /// Ordinal of Valor, which is sent as SqlDbType.Decimal and read back with toDecimal, the
        /// same pairing as FormaPagamentoJuros and FormaPagamentoDesconto.
        /// </summary>
        public int Valor;
        public int Cheque_Numero;
        public int Cheque_Terceiro;
        public int Cheque_Agencia;
        public int Cheque_Conta;
        public int Cartao_Numero;
        public int Cartao_Qtde;
        public int Tipo_Parcelamento;
        public int Forma_Pagamento__Ide;
        public int Parcelamento_Numero;
        public int Conta_Corrente__Ide;
        public int Conta_Corrente_Carteira__Ide;
        public int Save_Machine_Name;
        public int Save_Versao;
        /// <summary>
        /// Ordinal of Data_Alteracao. Besides being read and written like the other columns, it is
        /// the column DataAlteracaoForSave builds its condition on.
        /// </summary>
        public int Data_Alteracao;
        public int Save_Machine_Mac;
        public int Machine_Name_Alteracao;
        public int Machine_Mac_Alteracao;
        public int Liberar_Movimento;
        public int Status;
        public int Movimento_TEF__Ide;
        public int Finalidade;
        public int Descricao;
        /// <summary>
        /// This field is declared late, but in every column list, parameter list and in fill the
        /// column sits right after Vencimento. The lists name columns through lambdas, so the order
        /// in which these fields are declared does not change any generated SQL.
        /// </summary>
        public int DataCompetencia;
        public int TokenBridge;
        public int FormaPagamentoParcela__Ide;
        public int FormaPagamentoJuros;
        public int FormaPagamentoDesconto;
        public int AdministradoraCartao__Ide;
        /// <summary>
        /// Ordinal of SaveWeb, the only column sent as SqlDbType.Bit and read back with toBool.
        /// </summary>
        public int SaveWeb;
        public int MovimentoGeradoPorRecebimento__Ide;
        #endregion

        /// <summary>
        /// Key condition for this table, built with equalOnlyField over Ide. allUpdateValues uses
        /// the same helper for each of its entries, so the key and an update entry share one form.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField(() => Ide); } }

        /// <summary>
        /// Built with lessOnlyField over Data_Alteracao rather than equalOnlyField, so the base
        /// class gets a condition on the change date in that form instead of an equality.
        /// </summary>
        public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField(() => Data_Alteracao); } }

        /// <summary>
        /// Builds one SqlParameter per written column. Each is named by SqlFilter.get over the
        /// field, the same call allInsertValues uses for its placeholders, so a parameter and its
        /// placeholder share a name. Each SqlDbType matches how fill reads the column back: Ide,
        /// TokenBridge and every __Ide column go as UniqueIdentifier and are read with toGuid,
        /// DateTime columns with toDateTime, and VarChar columns with toString.
        /// </summary>
        public override SqlParameter[] getParameters(Movimento_Financeiro obj)
        {
            // Id is left out of this array, so an entity's Id never reaches the database through
            // this method. The trailing comma after the last entry is legal in a C# array
            // initializer, so a column can be appended without editing the line before it.
            SqlParameter[] arrayToCreate = new SqlParameter[] {

                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier,obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), SqlDbType.UniqueIdentifier,obj.Movimento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial), SqlDbType.Int,obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => Sequencia), SqlDbType.Int,obj.Sequencia),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.VarChar,obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => Banco__Codigo), SqlDbType.Int,obj.Banco__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Linha), SqlDbType.Int,obj.Linha),
                SqlDbParameter.create(SqlFilter.get(() => Vencimento), SqlDbType.DateTime,obj.Vencimento),
                SqlDbParameter.create(SqlFilter.get(() => DataCompetencia), SqlDbType.DateTime,obj.DataCompetencia),
                SqlDbParameter.create(SqlFilter.get(() => Valor), SqlDbType.Decimal,obj.Valor),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Numero), SqlDbType.VarChar,obj.Cheque_Numero),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Terceiro), SqlDbType.VarChar,obj.Cheque_Terceiro),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Agencia), SqlDbType.VarChar,obj.Cheque_Agencia),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Conta), SqlDbType.VarChar,obj.Cheque_Conta),
                SqlDbParameter.create(SqlFilter.get(() => Cartao_Numero), SqlDbType.VarChar,obj.Cartao_Numero),
                SqlDbParameter.create(SqlFilter.get(() => Cartao_Qtde), SqlDbType.Int,obj.Cartao_Qtde),
                SqlDbParameter.create(SqlFilter.get(() => Tipo_Parcelamento), SqlDbType.VarChar,obj.Tipo_Parcelamento),
                SqlDbParameter.create(SqlFilter.get(() => Forma_Pagamento__Ide), SqlDbType.UniqueIdentifier,obj.Forma_Pagamento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Parcelamento_Numero), SqlDbType.VarChar,obj.Parcelamento_Numero),
                SqlDbParameter.create(SqlFilter.get(() => Conta_Corrente__Ide), SqlDbType.UniqueIdentifier,obj.Conta_Corrente__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Conta_Corrente_Carteira__Ide), SqlDbType.UniqueIdentifier,obj.Conta_Corrente_Carteira__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Save_Machine_Name), SqlDbType.VarChar,obj.Save_Machine_Name),
                SqlDbParameter.create(SqlFilter.get(() => Save_Versao), SqlDbType.VarChar,obj.Save_Versao),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime,obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Save_Machine_Mac), SqlDbType.VarChar,obj.Save_Machine_Mac),
                SqlDbParameter.create(SqlFilter.get(() => Machine_Name_Alteracao), SqlDbType.VarChar,obj.Machine_Name_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Machine_Mac_Alteracao), SqlDbType.VarChar,obj.Machine_Mac_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Liberar_Movimento), SqlDbType.Int,obj.Liberar_Movimento),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int,obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Movimento_TEF__Ide), SqlDbType.UniqueIdentifier,obj.Movimento_TEF__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Finalidade), SqlDbType.Int,obj.Finalidade),
                SqlDbParameter.create(SqlFilter.get(() => Descricao), SqlDbType.VarChar,obj.Descricao),
                SqlDbParameter.create(SqlFilter.get(() => TokenBridge), SqlDbType.UniqueIdentifier,obj.TokenBridge),
                SqlDbParameter.create(SqlFilter.get(() => FormaPagamentoParcela__Ide), SqlDbType.UniqueIdentifier,obj.FormaPagamentoParcela__Ide),
                SqlDbParameter.create(SqlFilter.get(() => FormaPagamentoJuros), SqlDbType.Decimal,obj.FormaPagamentoJuros),
                SqlDbParameter.create(SqlFilter.get(() => FormaPagamentoDesconto), SqlDbType.Decimal,obj.FormaPagamentoDesconto),
                SqlDbParameter.create(SqlFilter.get(() => AdministradoraCartao__Ide), SqlDbType.UniqueIdentifier,obj.AdministradoraCartao__Ide),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit,obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => MovimentoGeradoPorRecebimento__Ide), SqlDbType.UniqueIdentifier,obj.MovimentoGeradoPorRecebimento__Ide),

            };
            // A new array is built on every call, so parameters returned for one entity are
            // separate objects from those returned for the next.
            return arrayToCreate;
        }

        /// <summary>
        /// Returns the comma-separated column list for an insert, with one SqlField.onlyField entry
        /// per written column. The entries follow the same order as allInsertValues and
        /// getParameters, and Id is not among them.
        /// </summary>
        public override string allInsert()
        {
            // Unlike the array in getParameters, the last entry here has no trailing comma.
            // Appending a column therefore means adding a comma to the current last line as well,
            // or the two names end up separated only by whitespace.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Movimento__Ide) + @",
                    " + SqlField.onlyField(() => Filial) + @",
                    " + SqlField.onlyField(() => Sequencia) + @",
                    " + SqlField.onlyField(() => Tipo) + @",
                    " + SqlField.onlyField(() => Banco__Codigo) + @",
                    " + SqlField.onlyField(() => Linha) + @",
                    " + SqlField.onlyField(() => Vencimento) + @",
                    " + SqlField.onlyField(() => DataCompetencia) + @",
                    " + SqlField.onlyField(() => Valor) + @",
                    " + SqlField.onlyField(() => Cheque_Numero) + @",
                    " + SqlField.onlyField(() => Cheque_Terceiro) + @",
                    " + SqlField.onlyField(() => Cheque_Agencia) + @",
                    " + SqlField.onlyField(() => Cheque_Conta) + @",
                    " + SqlField.onlyField(() => Cartao_Numero) + @",
                    " + SqlField.onlyField(() => Cartao_Qtde) + @",
                    " + SqlField.onlyField(() => Tipo_Parcelamento) + @",
                    " + SqlField.onlyField(() => Forma_Pagamento__Ide) + @",
                    " + SqlField.onlyField(() => Parcelamento_Numero) + @",
                    " + SqlField.onlyField(() => Conta_Corrente__Ide) + @",
                    " + SqlField.onlyField(() => Conta_Corrente_Carteira__Ide) + @",
                    " + SqlField.onlyField(() => Save_Machine_Name) + @",
                    " + SqlField.onlyField(() => Save_Versao) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => Save_Machine_Mac) + @",
                    " + SqlField.onlyField(() => Machine_Name_Alteracao) + @",
                    " + SqlField.onlyField(() => Machine_Mac_Alteracao) + @",
                    " + SqlField.onlyField(() => Liberar_Movimento) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => Movimento_TEF__Ide) + @",
                    " + SqlField.onlyField(() => Finalidade) + @",
                    " + SqlField.onlyField(() => Descricao) + @",
                    " + SqlField.onlyField(() => TokenBridge) + @",
                    " + SqlField.onlyField(() => FormaPagamentoParcela__Ide) + @",
                    " + SqlField.onlyField(() => FormaPagamentoJuros) + @",
                    " + SqlField.onlyField(() => FormaPagamentoDesconto) + @",
                    " + SqlField.onlyField(() => AdministradoraCartao__Ide) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => MovimentoGeradoPorRecebimento__Ide) + @"
                    ";
        }

        /// <summary>
        /// Returns the placeholders that go with allInsert, built by the same SqlFilter.get calls
        /// that name the parameters in getParameters. The two lists pair up by position: the ninth
        /// column, DataCompetencia, takes the ninth placeholder. Moving an entry in one list but
        /// not the other would put values in the wrong columns or fail on a type mismatch.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Movimento__Ide) + @",
                    " + SqlFilter.get(() => Filial) + @",
                    " + SqlFilter.get(() => Sequencia) + @",
                    " + SqlFilter.get(() => Tipo) + @",
                    " + SqlFilter.get(() => Banco__Codigo) + @",
                    " + SqlFilter.get(() => Linha) + @",
                    " + SqlFilter.get(() => Vencimento) + @",
                    " + SqlFilter.get(() => DataCompetencia) + @",
                    " + SqlFilter.get(() => Valor) + @",
                    " + SqlFilter.get(() => Cheque_Numero) + @",
                    " + SqlFilter.get(() => Cheque_Terceiro) + @",
                    " + SqlFilter.get(() => Cheque_Agencia) + @",
                    " + SqlFilter.get(() => Cheque_Conta) + @",
                    " + SqlFilter.get(() => Cartao_Numero) + @",
                    " + SqlFilter.get(() => Cartao_Qtde) + @",
                    " + SqlFilter.get(() => Tipo_Parcelamento) + @",
                    " + SqlFilter.get(() => Forma_Pagamento__Ide) + @",
                    " + SqlFilter.get(() => Parcelamento_Numero) + @",
                    " + SqlFilter.get(() => Conta_Corrente__Ide) + @",
                    " + SqlFilter.get(() => Conta_Corrente_Carteira__Ide) + @",
                    " + SqlFilter.get(() => Save_Machine_Name) + @",
                    " + SqlFilter.get(() => Save_Versao) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => Save_Machine_Mac) + @",
                    " + SqlFilter.get(() => Machine_Name_Alteracao) + @",
                    " + SqlFilter.get(() => Machine_Mac_Alteracao) + @",
                    " + SqlFilter.get(() => Liberar_Movimento) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => Movimento_TEF__Ide) + @",
                    " + SqlFilter.get(() => Finalidade) + @",
                    " + SqlFilter.get(() => Descricao) + @",
                    " + SqlFilter.get(() => TokenBridge) + @",
                    " + SqlFilter.get(() => FormaPagamentoParcela__Ide) + @",
                    " + SqlFilter.get(() => FormaPagamentoJuros) + @",
                    " + SqlFilter.get(() => FormaPagamentoDesconto) + @",
                    " + SqlFilter.get(() => AdministradoraCartao__Ide) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => MovimentoGeradoPorRecebimento__Ide) + @"
                    ";
        }

        /// <summary>
        /// Returns the assignment list for an update, one equalOnlyField entry per written column,
        /// in the same form PK uses for the key. Ide is listed along with the other 38 written
        /// columns; Id is not.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Movimento__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Filial) + @",
                    " + SqlFilter.equalOnlyField(() => Sequencia) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo) + @",
                    " + SqlFilter.equalOnlyField(() => Banco__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Linha) + @",
                    " + SqlFilter.equalOnlyField(() => Vencimento) + @",
                    " + SqlFilter.equalOnlyField(() => DataCompetencia) + @",
                    " + SqlFilter.equalOnlyField(() => Valor) + @",
                    " + SqlFilter.equalOnlyField(() => Cheque_Numero) + @",
                    " + SqlFilter.equalOnlyField(() => Cheque_Terceiro) + @",
                    " + SqlFilter.equalOnlyField(() => Cheque_Agencia) + @",
                    " + SqlFilter.equalOnlyField(() => Cheque_Conta) + @",
                    " + SqlFilter.equalOnlyField(() => Cartao_Numero) + @",
                    " + SqlFilter.equalOnlyField(() => Cartao_Qtde) + @",
                    " + SqlFilter.equalOnlyField(() => Tipo_Parcelamento) + @",
                    " + SqlFilter.equalOnlyField(() => Forma_Pagamento__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Parcelamento_Numero) + @",
                    " + SqlFilter.equalOnlyField(() => Conta_Corrente__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Conta_Corrente_Carteira__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Save_Machine_Name) + @",
                    " + SqlFilter.equalOnlyField(() => Save_Versao) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Save_Machine_Mac) + @",
                    " + SqlFilter.equalOnlyField(() => Machine_Name_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Machine_Mac_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Liberar_Movimento) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => Movimento_TEF__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Finalidade) + @",
                    " + SqlFilter.equalOnlyField(() => Descricao) + @",
                    " + SqlFilter.equalOnlyField(() => TokenBridge) + @",
                    " + SqlFilter.equalOnlyField(() => FormaPagamentoParcela__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => FormaPagamentoJuros) + @",
                    " + SqlFilter.equalOnlyField(() => FormaPagamentoDesconto) + @",
                    " + SqlFilter.equalOnlyField(() => AdministradoraCartao__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => MovimentoGeradoPorRecebimento__Ide) + @"
                    ";
        }

        /// <summary>
        /// Builds a new entity from the current row of dr. Each column is read at the ordinal
        /// buildIndex stored in the matching field and converted by an extension helper chosen for
        /// the column's type. Because the fields default to 0, calling this before buildIndex would
        /// make every read hit column 0. In a joined result where Ide was found at ordinal 12, the
        /// Ide field holds 12 and dr.toGuid(12) supplies obj.Ide.
        /// </summary>
        public override Movimento_Financeiro fill(SqlDataReader dr)
        {
            // Each call creates its own entity. Apart from the ordinals, nothing read here is kept
            // on this record object.
            Movimento_Financeiro obj = new Movimento_Financeiro();

            // The left side is the entity's property and the argument on the right is this class's
            // ordinal field of the same name, so the two uses of Ide here are different things.
            obj.Ide = dr.toGuid(Ide);
            // Id is read back here even though this class never writes it.
            obj.Id = dr.toInt(Id);
            obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
            obj.Filial = dr.toInt(Filial);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.Tipo = dr.toString(Tipo);
            obj.Banco__Codigo = dr.toInt(Banco__Codigo);
            obj.Linha = dr.toInt(Linha);
            obj.Vencimento = dr.toDateTime(Vencimento);
            // Read as DateTime, matching the SqlDbType.DateTime parameter for this column in
            // getParameters.
            obj.DataCompetencia = dr.toDateTime(DataCompetencia);
            obj.Valor = dr.toDecimal(Valor);
            obj.Cheque_Numero = dr.toString(Cheque_Numero);
            obj.Cheque_Terceiro = dr.toString(Cheque_Terceiro);
            obj.Cheque_Agencia = dr.toString(Cheque_Agencia);
            obj.Cheque_Conta = dr.toString(Cheque_Conta);
            obj.Cartao_Numero = dr.toString(Cartao_Numero);
            obj.Cartao_Qtde = dr.toInt(Cartao_Qtde);
            obj.Tipo_Parcelamento = dr.toString(Tipo_Parcelamento);
            obj.Forma_Pagamento__Ide = dr.toGuid(Forma_Pagamento__Ide);
            obj.Parcelamento_Numero = dr.toString(Parcelamento_Numero);
            obj.Conta_Corrente__Ide = dr.toGuid(Conta_Corrente__Ide);
            obj.Conta_Corrente_Carteira__Ide = dr.toGuid(Conta_Corrente_Carteira__Ide);
            obj.Save_Machine_Name = dr.toString(Save_Machine_Name);
            obj.Save_Versao = dr.toString(Save_Versao);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
            obj.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            obj.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
            obj.Liberar_Movimento = dr.toInt(Liberar_Movimento);
            obj.Status = dr.toInt(Status);
            obj.Movimento_TEF__Ide = dr.toGuid(Movimento_TEF__Ide);
            obj.Finalidade = dr.toInt(Finalidade);
            obj.Descricao = dr.toString(Descricao);
            obj.TokenBridge = dr.toGuid(TokenBridge);
            obj.FormaPagamentoParcela__Ide = dr.toGuid(FormaPagamentoParcela__Ide);
            obj.FormaPagamentoJuros = dr.toDecimal(FormaPagamentoJuros);
            obj.FormaPagamentoDesconto = dr.toDecimal(FormaPagamentoDesconto);
            obj.AdministradoraCartao__Ide = dr.toGuid(AdministradoraCartao__Ide);
            // Pairs with the Bit parameter for SaveWeb in getParameters.
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.MovimentoGeradoPorRecebimento__Ide = dr.toGuid(MovimentoGeradoPorRecebimento__Ide);

            return obj;
        }

        /// <summary>
        /// Builds the entity with fill, then fills each related object from the same row through
        /// the nested record objects. buildIndexJoin must first have set their ordinals on a reader
        /// with the same layout.
        /// </summary>
        public override Movimento_Financeiro fillJoin(SqlDataReader dr)
        {
            // fill creates the entity that the following lines attach related objects to.
            Movimento_Financeiro obj = fill(dr);
            obj.Banco = BancoDR.fill(dr);
            // Uses fillJoin rather than fill, matching the buildIndexJoin call made on this nested
            // record, so AdministradoraCartao comes back with whatever its own fillJoin attaches.
            obj.AdministradoraCartao = AdministradoraCartaoDR.fillJoin(dr);
            obj.Forma_Pagamento = Forma_PagamentoDR.fill(dr);
            // The property Conta_Corrente is filled by ContaBancariaDR, and the next line fills
            // ContaBancariaCarteira from ContaBancariaCarteiraDR. Property and record names
            // differ, so pair them by these lines rather than by name.
            obj.Conta_Corrente = ContaBancariaDR.fill(dr);
            obj.ContaBancariaCarteira = ContaBancariaCarteiraDR.fill(dr);
            obj.Movimento_TEF = Movimento_TEFDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up and stores the reader ordinal of each column, passing alias through so the
        /// lookup matches columns selected by allFields with the same alias. Every column in
        /// allFields has a line here, Id included, so the two lists must grow together.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // SqlFunction.getIndex receives the reader itself, so the stored value depends on dr's
            // actual column layout, not only on the order of allFields.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            // Id gets an ordinal like every other column, since fill reads it.
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr, alias);
            Filial = SqlFunction.getIndex(() => Filial, dr, alias);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Banco__Codigo = SqlFunction.getIndex(() => Banco__Codigo, dr, alias);
            Linha = SqlFunction.getIndex(() => Linha, dr, alias);
            Vencimento = SqlFunction.getIndex(() => Vencimento, dr, alias);
            DataCompetencia = SqlFunction.getIndex(() => DataCompetencia, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Cheque_Numero = SqlFunction.getIndex(() => Cheque_Numero, dr, alias);
            Cheque_Terceiro = SqlFunction.getIndex(() => Cheque_Terceiro, dr, alias);
            Cheque_Agencia = SqlFunction.getIndex(() => Cheque_Agencia, dr, alias);
            Cheque_Conta = SqlFunction.getIndex(() => Cheque_Conta, dr, alias);
            Cartao_Numero = SqlFunction.getIndex(() => Cartao_Numero, dr, alias);
            Cartao_Qtde = SqlFunction.getIndex(() => Cartao_Qtde, dr, alias);
            Tipo_Parcelamento = SqlFunction.getIndex(() => Tipo_Parcelamento, dr, alias);
            Forma_Pagamento__Ide = SqlFunction.getIndex(() => Forma_Pagamento__Ide, dr, alias);
            Parcelamento_Numero = SqlFunction.getIndex(() => Parcelamento_Numero, dr, alias);
            Conta_Corrente__Ide = SqlFunction.getIndex(() => Conta_Corrente__Ide, dr, alias);
            Conta_Corrente_Carteira__Ide = SqlFunction.getIndex(() => Conta_Corrente_Carteira__Ide, dr, alias);
            Save_Machine_Name = SqlFunction.getIndex(() => Save_Machine_Name, dr, alias);
            Save_Versao = SqlFunction.getIndex(() => Save_Versao, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Save_Machine_Mac = SqlFunction.getIndex(() => Save_Machine_Mac, dr, alias);
            Machine_Name_Alteracao = SqlFunction.getIndex(() => Machine_Name_Alteracao, dr, alias);
            Machine_Mac_Alteracao = SqlFunction.getIndex(() => Machine_Mac_Alteracao, dr, alias);
            Liberar_Movimento = SqlFunction.getIndex(() => Liberar_Movimento, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Movimento_TEF__Ide = SqlFunction.getIndex(() => Movimento_TEF__Ide, dr, alias);
            Finalidade = SqlFunction.getIndex(() => Finalidade, dr, alias);
            Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);
            TokenBridge = SqlFunction.getIndex(() => TokenBridge, dr, alias);
            FormaPagamentoParcela__Ide = SqlFunction.getIndex(() => FormaPagamentoParcela__Ide, dr, alias);
            FormaPagamentoJuros = SqlFunction.getIndex(() => FormaPagamentoJuros, dr, alias);
            FormaPagamentoDesconto = SqlFunction.getIndex(() => FormaPagamentoDesconto, dr, alias);
            AdministradoraCartao__Ide = SqlFunction.getIndex(() => AdministradoraCartao__Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            MovimentoGeradoPorRecebimento__Ide = SqlFunction.getIndex(() => MovimentoGeradoPorRecebimento__Ide, dr, alias);
        }

        /// <summary>
        /// Prepares the ordinals that fillJoin needs: this table's columns with the given alias
        /// first, then each nested record on the same reader. It must run on a reader before
        /// fillJoin reads from it.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // This table's own ordinals come first and are the only ones that use the alias
            // argument.
            buildIndex(dr, alias);
            // The nested records are indexed with alias left null even when one is given for this
            // table, so their columns are looked up without a table alias.
            BancoDR.buildIndex(dr);
            // AdministradoraCartaoDR gets buildIndexJoin, unlike the other nested records, to
            // match the fillJoin call fillJoin makes on it.
            AdministradoraCartaoDR.buildIndexJoin(dr);
            Forma_PagamentoDR.buildIndex(dr);
            ContaBancariaDR.buildIndex(dr);
            ContaBancariaCarteiraDR.buildIndex(dr);
            Movimento_TEFDR.buildIndex(dr);
        }

        /// <summary>
        /// Returns the SELECT column list, each entry produced by SqlField.get with the optional
        /// alias. It holds the 39 written columns plus Id, and buildIndex should get the same alias
        /// the query used here.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // Ide and Id come first, then the remaining columns in the same order as the write
            // lists.
            return $@"
                {SqlField.get(() => Ide, alias)},                
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Movimento__Ide, alias)},
                {SqlField.get(() => Filial, alias)},
                {SqlField.get(() => Sequencia, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Banco__Codigo, alias)},
                {SqlField.get(() => Linha, alias)},
                {SqlField.get(() => Vencimento, alias)},
                {SqlField.get(() => DataCompetencia, alias)},
                {SqlField.get(() => Valor, alias)},
                {SqlField.get(() => Cheque_Numero, alias)},
                {SqlField.get(() => Cheque_Terceiro, alias)},
                {SqlField.get(() => Cheque_Agencia, alias)},
                {SqlField.get(() => Cheque_Conta, alias)},
                {SqlField.get(() => Cartao_Numero, alias)},
                {SqlField.get(() => Cartao_Qtde, alias)},
                {SqlField.get(() => Tipo_Parcelamento, alias)},
                {SqlField.get(() => Forma_Pagamento__Ide, alias)},
                {SqlField.get(() => Parcelamento_Numero, alias)},
                {SqlField.get(() => Conta_Corrente__Ide, alias)},
                {SqlField.get(() => Conta_Corrente_Carteira__Ide, alias)},
                {SqlField.get(() => Save_Machine_Name, alias)},
                {SqlField.get(() => Save_Versao, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Save_Machine_Mac, alias)},
                {SqlField.get(() => Machine_Name_Alteracao, alias)},
                {SqlField.get(() => Machine_Mac_Alteracao, alias)},
                {SqlField.get(() => Liberar_Movimento, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Movimento_TEF__Ide, alias)},
                {SqlField.get(() => Finalidade, alias)},
                {SqlField.get(() => Descricao, alias)},
                {SqlField.get(() => TokenBridge, alias)},
                {SqlField.get(() => FormaPagamentoParcela__Ide, alias)},
                {SqlField.get(() => FormaPagamentoJuros, alias)},
                {SqlField.get(() => FormaPagamentoDesconto, alias)},
                {SqlField.get(() => AdministradoraCartao__Ide, alias)},
                {SqlField.get(() => SaveWeb, alias)},
                {SqlField.get(() => MovimentoGeradoPorRecebimento__Ide, alias)}
                ";
        }

        /// <summary>
        /// Table name for the base class, set once by the auto-property initializer and read-only
        /// afterwards.
        /// </summary>
        public override String TABLE_NAME { get; } = "Movimento_Financeiro";
        /// <summary>
        /// Names the table together with the SQL alias Movimento_FinanceiroCoreDR, the same text as
        /// this class's name.
        /// </summary>
        public override String TABLE_ALIAS { get; } = "Movimento_Financeiro AS Movimento_FinanceiroCoreDR";

        #region DRs
        /// <summary>
        /// Nested record objects used here by buildIndexJoin and fillJoin. Their field initializers
        /// run when this instance is constructed, even though they are declared after the methods.
        /// Each keeps its own ordinals, so every Movimento_FinanceiroCoreDR carries a separate set.
        /// </summary>
        public AdministradoraCartaoCoreDR AdministradoraCartaoDR = new AdministradoraCartaoCoreDR();
        public ContaBancariaCarteiraCoreDR ContaBancariaCarteiraDR = new ContaBancariaCarteiraCoreDR();
        public BancoCoreDR BancoDR = new BancoCoreDR();
        public FormaPagamentoCoreDR Forma_PagamentoDR = new FormaPagamentoCoreDR();
        public ContaBancariaCoreDR ContaBancariaDR = new ContaBancariaCoreDR();
        /// <summary>
        /// Movimento_TEFDR is indexed and filled last, with the plain buildIndex and fill, like the
        /// other nested records except AdministradoraCartaoDR.
        /// </summary>
        public Movimento_TEFCoreDR Movimento_TEFDR = new Movimento_TEFCoreDR();
        #endregion
    }
}
