/*
 * Maps rows of the Movimento_NFe table to and from the Movimento_NFe entity through the overrides
 * of its DataRecord base. Each int field holds a column position in an open SqlDataReader, not a
 * column value: buildIndex stores those positions, then fill reads one row through them, so
 * indexing has to run on a reader before any fill on it. For writing, allInsert, allInsertValues
 * and allUpdateValues build column and placeholder lists, and getParameters supplies the
 * SqlParameter values they refer to. All of these are driven by the same field lambdas.
 */
using System;
using System.Linq.Expressions;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Classe CoreDR para a tabela Movimento_NFe
    /// </summary>
    public class Movimento_NFeCoreDR : DataRecord<Movimento_NFe>
    {
        #region <| Fields |>
    
        /// <summary>
        /// Like every int field below, Ide holds the reader position of its column, as set by
        /// buildIndex. It is zero on a fresh instance until buildIndex runs. Ide is the key: PK is
        /// built from it alone, it is written as UniqueIdentifier and read back with toGuid. The
        /// fields hold no row data, so one instance can fill any number of rows from the same
        /// indexed reader.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Written as VarChar and read with toString.
        /// </summary>
        public int Chave_Acesso;
        public int Filial;
        /// <summary>
        /// Written as UniqueIdentifier and read with toGuid, like Ide, TokenBridge and
        /// NfseProtocolo. The double underscore is used the same way in every list and in the
        /// entity property names.
        /// </summary>
        public int Movimento__Ide;
        public int Sequencia;
        public int Tipo_Documento;
        public int Tipo_Emissao;
        public int Modelo;
        public int Serie;
        public int Numero_Nota;
        public int Lote;
        /// <summary>
        /// One of the DateTime columns. getParameters writes it as SqlDbType.DateTime and fill
        /// reads it with toDateTime; when a column's type changes, these two places have to change
        /// together.
        /// </summary>
        public int Data_Emissao;
        public int Numero_Recibo;
        public int Tipo_Ambiente;
        public int Protocolo_Autorizacao;
        public int Protocolo_Denegado;
        public int Codigo_Status;
        public int Descricao_Status;
        /// <summary>
        /// Carried as a number, not as a flag: written as Int and read with toInt, while
        /// neighbouring flags such as Email_Enviado use Bit and toBool.
        /// </summary>
        public int Exportada;
        /// <summary>
        /// Written as Bit and read with toBool. All flag columns in this class follow the same Bit
        /// and toBool pairing.
        /// </summary>
        public int Email_Enviado;
        public int XML_Documento;
        public int XML_Autorizacao;
        public int XML_Recibo;
        public int Data_Autorizacao;
        public int Data_Saida;
        /// <summary>
        /// A Bit flag kept next to the Data_Saida DateTime column; the two are written and read
        /// independently of each other.
        /// </summary>
        public int Data_Saida_Branco;
        public int Digest_Value;
        public int Cancelado;
        public int Data_Cancelamento;
        /// <summary>
        /// Kept as text: written as VarChar and read with toString, while Data_Cancelamento beside
        /// it is a DateTime.
        /// </summary>
        public int Hora_Cancelamento;
        public int Protocolo_Cancelamento;
        public int XML_Canc;
        public int XML_Retorno_Canc;
        public int Finalidade;
        public int Inutilizada;
        public int Data_Inutilizada;
        public int Protocolo_Inutilizada;
        public int XML_Inutilizada;
        public int XML_Retorno_Inutilizada;
        /// <summary>
        /// Id is in allFields, buildIndex and fill, but in none of getParameters, allInsert,
        /// allInsertValues or allUpdateValues. This mapping therefore reads the column and never
        /// writes it. Of the 74 fields, this is the only one left out of the write lists, which
        /// have 73 entries each.
        /// </summary>
        public int Id;
        /// <summary>
        /// Data_Alteracao is written and read like the other DateTime columns. It is also the only
        /// field used by DataAlteracaoForSave.
        /// </summary>
        public int Data_Alteracao;
        public int Liberar_Movimento;
        /// <summary>
        /// The four machine columns from here on are all written as VarChar and read with toString.
        /// </summary>
        public int Save_Machine_Name;
        public int Save_Machine_Mac;
        public int Machine_Name_Alteracao;
        public int Machine_Mac_Alteracao;
        /// <summary>
        /// Written as Int and read with toInt.
        /// </summary>
        public int UltimaSequenciaEvento;
        public int Encerrado;
        public int DataEncerramento;
        public int ProtocoloEncerramento;
        public int XMLEncerramento;
        public int XMLRetornoEncerramento;
        public int NumeroCupomCancelamento;
        public int NumeroSerieSatEmissao;
        public int NumeroSerieSatCancelamento;
        public int ChaveAcessoCancelamento;
        public int DigestValueCFeCancelamento;
        public int AssinaturaQRCodeCupom;
        public int AssinaturaQRCodeCupomCancelado;
        /// <summary>
        /// Written as UniqueIdentifier and read with toGuid.
        /// </summary>
        public int TokenBridge;
        public int PendenteMultiNf;
        /// <summary>
        /// cMsg is written as Int and read with toInt. xMsg, on the next line, is written as
        /// VarChar and read with toString.
        /// </summary>
        public int cMsg;
        public int xMsg;
        /// <summary>
        /// Written as UniqueIdentifier and read with toGuid, while NfseId below is VarChar and
        /// toString.
        /// </summary>
        public int NfseProtocolo;
        public int NfseId;
        public int RpsTipo;
        public int RpsSerie;
        public int RpsLote;
        public int RpsNumero;
        public int Status;
        public int SaveWeb;
        public int ImpressoData;
        public int DadoIntegracao;
        /// <summary>
        /// Last field, and the last entry in every list. In the SQL string builders it is the only
        /// entry without a trailing comma, so a column appended after it needs a comma added here.
        /// </summary>
        public int NfseDps;
        #endregion

        #region <| Properties |>
        #region Auxiliares
        /// <summary>
        /// Text for the key, built from Ide only through equalOnlyField. allUpdateValues uses the
        /// same helper for each of its items, so the key text and the Ide item of the update list
        /// come out in the same form.
        /// </summary>
        public override string PK
        {
            get { return SqlFilter.equalOnlyField<int>(() => Ide); }
        }
        
        /// <summary>
        /// Text built on Data_Alteracao with lessOnlyField, where PK uses equalOnlyField. It is
        /// computed on each get from the field lambda, so it does not depend on any earlier
        /// buildIndex call.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get { return SqlFilter.lessOnlyField<int>(() => Data_Alteracao); }
        }
        #endregion
        #endregion

        #region <| Methods |>
        /// <summary>
        /// Builds one SqlParameter for each of the 73 written columns, taking the value from obj
        /// and the name from SqlFilter.get. allInsertValues uses that same helper for its
        /// placeholders, so the two match as long as both lists hold the same fields. Id has no
        /// entry here. A null obj throws at the first member access. The SqlDbType given for each
        /// column pairs with the reader conversion that fill uses for it.
        /// </summary>
        public override SqlParameter[] getParameters(Movimento_NFe obj)
        {
            // The entry order follows the field order. That is not needed for name-bound
            // parameters, but it keeps this list easy to check against allInsert and
            // allInsertValues. The comma after the last entry is allowed by C# and adds no
            // element.
            SqlParameter[] parameters =
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => Chave_Acesso), System.Data.SqlDbType.VarChar, obj.Chave_Acesso),
                SqlDbParameter.create(SqlFilter.get<int>(() => Filial), System.Data.SqlDbType.Int, obj.Filial),
                SqlDbParameter.create(SqlFilter.get<int>(() => Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => Sequencia), System.Data.SqlDbType.Int, obj.Sequencia),
                SqlDbParameter.create(SqlFilter.get<int>(() => Tipo_Documento), System.Data.SqlDbType.Int, obj.Tipo_Documento),
                SqlDbParameter.create(SqlFilter.get<int>(() => Tipo_Emissao), System.Data.SqlDbType.Int, obj.Tipo_Emissao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Modelo), System.Data.SqlDbType.Int, obj.Modelo),
                SqlDbParameter.create(SqlFilter.get<int>(() => Serie), System.Data.SqlDbType.Int, obj.Serie),
                SqlDbParameter.create(SqlFilter.get<int>(() => Numero_Nota), System.Data.SqlDbType.Int, obj.Numero_Nota),
                SqlDbParameter.create(SqlFilter.get<int>(() => Lote), System.Data.SqlDbType.VarChar, obj.Lote),
                SqlDbParameter.create(SqlFilter.get<int>(() => Data_Emissao), System.Data.SqlDbType.DateTime, obj.Data_Emissao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Numero_Recibo), System.Data.SqlDbType.VarChar, obj.Numero_Recibo),
                SqlDbParameter.create(SqlFilter.get<int>(() => Tipo_Ambiente), System.Data.SqlDbType.Int, obj.Tipo_Ambiente),
                SqlDbParameter.create(SqlFilter.get<int>(() => Protocolo_Autorizacao), System.Data.SqlDbType.VarChar, obj.Protocolo_Autorizacao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Protocolo_Denegado), System.Data.SqlDbType.VarChar, obj.Protocolo_Denegado),
                SqlDbParameter.create(SqlFilter.get<int>(() => Codigo_Status), System.Data.SqlDbType.Int, obj.Codigo_Status),
                SqlDbParameter.create(SqlFilter.get<int>(() => Descricao_Status), System.Data.SqlDbType.VarChar, obj.Descricao_Status),
                SqlDbParameter.create(SqlFilter.get<int>(() => Exportada), System.Data.SqlDbType.Int, obj.Exportada),
                SqlDbParameter.create(SqlFilter.get<int>(() => Email_Enviado), System.Data.SqlDbType.Bit, obj.Email_Enviado),
                SqlDbParameter.create(SqlFilter.get<int>(() => XML_Documento), System.Data.SqlDbType.VarChar, obj.XML_Documento),
                SqlDbParameter.create(SqlFilter.get<int>(() => XML_Autorizacao), System.Data.SqlDbType.VarChar, obj.XML_Autorizacao),
                SqlDbParameter.create(SqlFilter.get<int>(() => XML_Recibo), System.Data.SqlDbType.VarChar, obj.XML_Recibo),
                SqlDbParameter.create(SqlFilter.get<int>(() => Data_Autorizacao), System.Data.SqlDbType.DateTime, obj.Data_Autorizacao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Data_Saida), System.Data.SqlDbType.DateTime, obj.Data_Saida),
                SqlDbParameter.create(SqlFilter.get<int>(() => Data_Saida_Branco), System.Data.SqlDbType.Bit, obj.Data_Saida_Branco),
                SqlDbParameter.create(SqlFilter.get<int>(() => Digest_Value), System.Data.SqlDbType.VarChar, obj.Digest_Value),
                SqlDbParameter.create(SqlFilter.get<int>(() => Cancelado), System.Data.SqlDbType.Bit, obj.Cancelado),
                SqlDbParameter.create(SqlFilter.get<int>(() => Data_Cancelamento), System.Data.SqlDbType.DateTime, obj.Data_Cancelamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => Hora_Cancelamento), System.Data.SqlDbType.VarChar, obj.Hora_Cancelamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => Protocolo_Cancelamento), System.Data.SqlDbType.VarChar, obj.Protocolo_Cancelamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => XML_Canc), System.Data.SqlDbType.VarChar, obj.XML_Canc),
                SqlDbParameter.create(SqlFilter.get<int>(() => XML_Retorno_Canc), System.Data.SqlDbType.VarChar, obj.XML_Retorno_Canc),
                SqlDbParameter.create(SqlFilter.get<int>(() => Finalidade), System.Data.SqlDbType.Int, obj.Finalidade),
                SqlDbParameter.create(SqlFilter.get<int>(() => Inutilizada), System.Data.SqlDbType.Bit, obj.Inutilizada),
                SqlDbParameter.create(SqlFilter.get<int>(() => Data_Inutilizada), System.Data.SqlDbType.DateTime, obj.Data_Inutilizada),
                SqlDbParameter.create(SqlFilter.get<int>(() => Protocolo_Inutilizada), System.Data.SqlDbType.VarChar, obj.Protocolo_Inutilizada),
                SqlDbParameter.create(SqlFilter.get<int>(() => XML_Inutilizada), System.Data.SqlDbType.VarChar, obj.XML_Inutilizada),
                SqlDbParameter.create(SqlFilter.get<int>(() => XML_Retorno_Inutilizada), System.Data.SqlDbType.VarChar, obj.XML_Retorno_Inutilizada),
                SqlDbParameter.create(SqlFilter.get<int>(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Liberar_Movimento), System.Data.SqlDbType.Int, obj.Liberar_Movimento),
                SqlDbParameter.create(SqlFilter.get<int>(() => Save_Machine_Name), System.Data.SqlDbType.VarChar, obj.Save_Machine_Name),
                SqlDbParameter.create(SqlFilter.get<int>(() => Save_Machine_Mac), System.Data.SqlDbType.VarChar, obj.Save_Machine_Mac),
                SqlDbParameter.create(SqlFilter.get<int>(() => Machine_Name_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Name_Alteracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Machine_Mac_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Mac_Alteracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => UltimaSequenciaEvento), System.Data.SqlDbType.Int, obj.UltimaSequenciaEvento),
                SqlDbParameter.create(SqlFilter.get<int>(() => Encerrado), System.Data.SqlDbType.Bit, obj.Encerrado),
                SqlDbParameter.create(SqlFilter.get<int>(() => DataEncerramento), System.Data.SqlDbType.DateTime, obj.DataEncerramento),
                SqlDbParameter.create(SqlFilter.get<int>(() => ProtocoloEncerramento), System.Data.SqlDbType.VarChar, obj.ProtocoloEncerramento),
                SqlDbParameter.create(SqlFilter.get<int>(() => XMLEncerramento), System.Data.SqlDbType.VarChar, obj.XMLEncerramento),
                SqlDbParameter.create(SqlFilter.get<int>(() => XMLRetornoEncerramento), System.Data.SqlDbType.VarChar, obj.XMLRetornoEncerramento),
                SqlDbParameter.create(SqlFilter.get<int>(() => NumeroCupomCancelamento), System.Data.SqlDbType.Int, obj.NumeroCupomCancelamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => NumeroSerieSatEmissao), System.Data.SqlDbType.Int, obj.NumeroSerieSatEmissao),
                SqlDbParameter.create(SqlFilter.get<int>(() => NumeroSerieSatCancelamento), System.Data.SqlDbType.Int, obj.NumeroSerieSatCancelamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => ChaveAcessoCancelamento), System.Data.SqlDbType.VarChar, obj.ChaveAcessoCancelamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => DigestValueCFeCancelamento), System.Data.SqlDbType.VarChar, obj.DigestValueCFeCancelamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => AssinaturaQRCodeCupom), System.Data.SqlDbType.VarChar, obj.AssinaturaQRCodeCupom),
                SqlDbParameter.create(SqlFilter.get<int>(() => AssinaturaQRCodeCupomCancelado), System.Data.SqlDbType.VarChar, obj.AssinaturaQRCodeCupomCancelado),
                SqlDbParameter.create(SqlFilter.get<int>(() => TokenBridge), System.Data.SqlDbType.UniqueIdentifier, obj.TokenBridge),
                SqlDbParameter.create(SqlFilter.get<int>(() => PendenteMultiNf), System.Data.SqlDbType.Bit, obj.PendenteMultiNf),
                SqlDbParameter.create(SqlFilter.get<int>(() => cMsg), System.Data.SqlDbType.Int, obj.cMsg),
                SqlDbParameter.create(SqlFilter.get<int>(() => xMsg), System.Data.SqlDbType.VarChar, obj.xMsg),
                SqlDbParameter.create(SqlFilter.get<int>(() => NfseProtocolo), System.Data.SqlDbType.UniqueIdentifier, obj.NfseProtocolo),
                SqlDbParameter.create(SqlFilter.get<int>(() => NfseId), System.Data.SqlDbType.VarChar, obj.NfseId),
                SqlDbParameter.create(SqlFilter.get<int>(() => RpsTipo), System.Data.SqlDbType.VarChar, obj.RpsTipo),
                SqlDbParameter.create(SqlFilter.get<int>(() => RpsSerie), System.Data.SqlDbType.VarChar, obj.RpsSerie),
                SqlDbParameter.create(SqlFilter.get<int>(() => RpsLote), System.Data.SqlDbType.Int, obj.RpsLote),
                SqlDbParameter.create(SqlFilter.get<int>(() => RpsNumero), System.Data.SqlDbType.Int, obj.RpsNumero),
                SqlDbParameter.create(SqlFilter.get<int>(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get<int>(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get<int>(() => ImpressoData), System.Data.SqlDbType.DateTime, obj.ImpressoData),
                SqlDbParameter.create(SqlFilter.get<int>(() => DadoIntegracao), System.Data.SqlDbType.VarChar, obj.DadoIntegracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => NfseDps), System.Data.SqlDbType.Int, obj.NfseDps),
            };
            
            // A new array is built on each call, so callers can attach it to a command without
            // sharing it with other calls.
            return parameters;
        }
        
        /// <summary>
        /// Column list for an INSERT, one SqlField.onlyField name per written column, with no table
        /// alias. It has the same 73 fields, in the same order, as allInsertValues. SQL pairs the
        /// column list with the VALUES list by position, so both must change together.
        /// </summary>
        public override string allInsert()
        {
            // A verbatim string with line breaks and indentation between items. SQL ignores that
            // whitespace, so only the commas between items matter.
            return @"
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => Chave_Acesso) + @",
                    " + SqlField.onlyField<int>(() => Filial) + @",
                    " + SqlField.onlyField<int>(() => Movimento__Ide) + @",
                    " + SqlField.onlyField<int>(() => Sequencia) + @",
                    " + SqlField.onlyField<int>(() => Tipo_Documento) + @",
                    " + SqlField.onlyField<int>(() => Tipo_Emissao) + @",
                    " + SqlField.onlyField<int>(() => Modelo) + @",
                    " + SqlField.onlyField<int>(() => Serie) + @",
                    " + SqlField.onlyField<int>(() => Numero_Nota) + @",
                    " + SqlField.onlyField<int>(() => Lote) + @",
                    " + SqlField.onlyField<int>(() => Data_Emissao) + @",
                    " + SqlField.onlyField<int>(() => Numero_Recibo) + @",
                    " + SqlField.onlyField<int>(() => Tipo_Ambiente) + @",
                    " + SqlField.onlyField<int>(() => Protocolo_Autorizacao) + @",
                    " + SqlField.onlyField<int>(() => Protocolo_Denegado) + @",
                    " + SqlField.onlyField<int>(() => Codigo_Status) + @",
                    " + SqlField.onlyField<int>(() => Descricao_Status) + @",
                    " + SqlField.onlyField<int>(() => Exportada) + @",
                    " + SqlField.onlyField<int>(() => Email_Enviado) + @",
                    " + SqlField.onlyField<int>(() => XML_Documento) + @",
                    " + SqlField.onlyField<int>(() => XML_Autorizacao) + @",
                    " + SqlField.onlyField<int>(() => XML_Recibo) + @",
                    " + SqlField.onlyField<int>(() => Data_Autorizacao) + @",
                    " + SqlField.onlyField<int>(() => Data_Saida) + @",
                    " + SqlField.onlyField<int>(() => Data_Saida_Branco) + @",
                    " + SqlField.onlyField<int>(() => Digest_Value) + @",
                    " + SqlField.onlyField<int>(() => Cancelado) + @",
                    " + SqlField.onlyField<int>(() => Data_Cancelamento) + @",
                    " + SqlField.onlyField<int>(() => Hora_Cancelamento) + @",
                    " + SqlField.onlyField<int>(() => Protocolo_Cancelamento) + @",
                    " + SqlField.onlyField<int>(() => XML_Canc) + @",
                    " + SqlField.onlyField<int>(() => XML_Retorno_Canc) + @",
                    " + SqlField.onlyField<int>(() => Finalidade) + @",
                    " + SqlField.onlyField<int>(() => Inutilizada) + @",
                    " + SqlField.onlyField<int>(() => Data_Inutilizada) + @",
                    " + SqlField.onlyField<int>(() => Protocolo_Inutilizada) + @",
                    " + SqlField.onlyField<int>(() => XML_Inutilizada) + @",
                    " + SqlField.onlyField<int>(() => XML_Retorno_Inutilizada) + @",
                    " + SqlField.onlyField<int>(() => Data_Alteracao) + @",
                    " + SqlField.onlyField<int>(() => Liberar_Movimento) + @",
                    " + SqlField.onlyField<int>(() => Save_Machine_Name) + @",
                    " + SqlField.onlyField<int>(() => Save_Machine_Mac) + @",
                    " + SqlField.onlyField<int>(() => Machine_Name_Alteracao) + @",
                    " + SqlField.onlyField<int>(() => Machine_Mac_Alteracao) + @",
                    " + SqlField.onlyField<int>(() => UltimaSequenciaEvento) + @",
                    " + SqlField.onlyField<int>(() => Encerrado) + @",
                    " + SqlField.onlyField<int>(() => DataEncerramento) + @",
                    " + SqlField.onlyField<int>(() => ProtocoloEncerramento) + @",
                    " + SqlField.onlyField<int>(() => XMLEncerramento) + @",
                    " + SqlField.onlyField<int>(() => XMLRetornoEncerramento) + @",
                    " + SqlField.onlyField<int>(() => NumeroCupomCancelamento) + @",
                    " + SqlField.onlyField<int>(() => NumeroSerieSatEmissao) + @",
                    " + SqlField.onlyField<int>(() => NumeroSerieSatCancelamento) + @",
                    " + SqlField.onlyField<int>(() => ChaveAcessoCancelamento) + @",
                    " + SqlField.onlyField<int>(() => DigestValueCFeCancelamento) + @",
                    " + SqlField.onlyField<int>(() => AssinaturaQRCodeCupom) + @",
                    " + SqlField.onlyField<int>(() => AssinaturaQRCodeCupomCancelado) + @",
                    " + SqlField.onlyField<int>(() => TokenBridge) + @",
                    " + SqlField.onlyField<int>(() => PendenteMultiNf) + @",
                    " + SqlField.onlyField<int>(() => cMsg) + @",
                    " + SqlField.onlyField<int>(() => xMsg) + @",
                    " + SqlField.onlyField<int>(() => NfseProtocolo) + @",
                    " + SqlField.onlyField<int>(() => NfseId) + @",
                    " + SqlField.onlyField<int>(() => RpsTipo) + @",
                    " + SqlField.onlyField<int>(() => RpsSerie) + @",
                    " + SqlField.onlyField<int>(() => RpsLote) + @",
                    " + SqlField.onlyField<int>(() => RpsNumero) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => SaveWeb) + @",
                    " + SqlField.onlyField<int>(() => ImpressoData) + @",
                    " + SqlField.onlyField<int>(() => DadoIntegracao) + @",
                    " + SqlField.onlyField<int>(() => NfseDps) + @"
                    ";
        }
        
        /// <summary>
        /// Placeholder list for the VALUES part of an INSERT, built with SqlFilter.get, the same
        /// helper that names the parameters in getParameters. Each placeholder then finds its
        /// SqlParameter by name.
        /// </summary>
        public override string allInsertValues()
        {
            // Pairing is by position with allInsert. The first column there, Ide, meets the first
            // placeholder here, Ide. If one list had Lote and Data_Emissao swapped, the Lote value
            // would be sent to the Data_Emissao column.
            return @"
                    " + SqlFilter.get<int>(() => Ide) + @",
                    " + SqlFilter.get<int>(() => Chave_Acesso) + @",
                    " + SqlFilter.get<int>(() => Filial) + @",
                    " + SqlFilter.get<int>(() => Movimento__Ide) + @",
                    " + SqlFilter.get<int>(() => Sequencia) + @",
                    " + SqlFilter.get<int>(() => Tipo_Documento) + @",
                    " + SqlFilter.get<int>(() => Tipo_Emissao) + @",
                    " + SqlFilter.get<int>(() => Modelo) + @",
                    " + SqlFilter.get<int>(() => Serie) + @",
                    " + SqlFilter.get<int>(() => Numero_Nota) + @",
                    " + SqlFilter.get<int>(() => Lote) + @",
                    " + SqlFilter.get<int>(() => Data_Emissao) + @",
                    " + SqlFilter.get<int>(() => Numero_Recibo) + @",
                    " + SqlFilter.get<int>(() => Tipo_Ambiente) + @",
                    " + SqlFilter.get<int>(() => Protocolo_Autorizacao) + @",
                    " + SqlFilter.get<int>(() => Protocolo_Denegado) + @",
                    " + SqlFilter.get<int>(() => Codigo_Status) + @",
                    " + SqlFilter.get<int>(() => Descricao_Status) + @",
                    " + SqlFilter.get<int>(() => Exportada) + @",
                    " + SqlFilter.get<int>(() => Email_Enviado) + @",
                    " + SqlFilter.get<int>(() => XML_Documento) + @",
                    " + SqlFilter.get<int>(() => XML_Autorizacao) + @",
                    " + SqlFilter.get<int>(() => XML_Recibo) + @",
                    " + SqlFilter.get<int>(() => Data_Autorizacao) + @",
                    " + SqlFilter.get<int>(() => Data_Saida) + @",
                    " + SqlFilter.get<int>(() => Data_Saida_Branco) + @",
                    " + SqlFilter.get<int>(() => Digest_Value) + @",
                    " + SqlFilter.get<int>(() => Cancelado) + @",
                    " + SqlFilter.get<int>(() => Data_Cancelamento) + @",
                    " + SqlFilter.get<int>(() => Hora_Cancelamento) + @",
                    " + SqlFilter.get<int>(() => Protocolo_Cancelamento) + @",
                    " + SqlFilter.get<int>(() => XML_Canc) + @",
                    " + SqlFilter.get<int>(() => XML_Retorno_Canc) + @",
                    " + SqlFilter.get<int>(() => Finalidade) + @",
                    " + SqlFilter.get<int>(() => Inutilizada) + @",
                    " + SqlFilter.get<int>(() => Data_Inutilizada) + @",
                    " + SqlFilter.get<int>(() => Protocolo_Inutilizada) + @",
                    " + SqlFilter.get<int>(() => XML_Inutilizada) + @",
                    " + SqlFilter.get<int>(() => XML_Retorno_Inutilizada) + @",
                    " + SqlFilter.get<int>(() => Data_Alteracao) + @",
                    " + SqlFilter.get<int>(() => Liberar_Movimento) + @",
                    " + SqlFilter.get<int>(() => Save_Machine_Name) + @",
                    " + SqlFilter.get<int>(() => Save_Machine_Mac) + @",
                    " + SqlFilter.get<int>(() => Machine_Name_Alteracao) + @",
                    " + SqlFilter.get<int>(() => Machine_Mac_Alteracao) + @",
                    " + SqlFilter.get<int>(() => UltimaSequenciaEvento) + @",
                    " + SqlFilter.get<int>(() => Encerrado) + @",
                    " + SqlFilter.get<int>(() => DataEncerramento) + @",
                    " + SqlFilter.get<int>(() => ProtocoloEncerramento) + @",
                    " + SqlFilter.get<int>(() => XMLEncerramento) + @",
                    " + SqlFilter.get<int>(() => XMLRetornoEncerramento) + @",
                    " + SqlFilter.get<int>(() => NumeroCupomCancelamento) + @",
                    " + SqlFilter.get<int>(() => NumeroSerieSatEmissao) + @",
                    " + SqlFilter.get<int>(() => NumeroSerieSatCancelamento) + @",
                    " + SqlFilter.get<int>(() => ChaveAcessoCancelamento) + @",
                    " + SqlFilter.get<int>(() => DigestValueCFeCancelamento) + @",
                    " + SqlFilter.get<int>(() => AssinaturaQRCodeCupom) + @",
                    " + SqlFilter.get<int>(() => AssinaturaQRCodeCupomCancelado) + @",
                    " + SqlFilter.get<int>(() => TokenBridge) + @",
                    " + SqlFilter.get<int>(() => PendenteMultiNf) + @",
                    " + SqlFilter.get<int>(() => cMsg) + @",
                    " + SqlFilter.get<int>(() => xMsg) + @",
                    " + SqlFilter.get<int>(() => NfseProtocolo) + @",
                    " + SqlFilter.get<int>(() => NfseId) + @",
                    " + SqlFilter.get<int>(() => RpsTipo) + @",
                    " + SqlFilter.get<int>(() => RpsSerie) + @",
                    " + SqlFilter.get<int>(() => RpsLote) + @",
                    " + SqlFilter.get<int>(() => RpsNumero) + @",
                    " + SqlFilter.get<int>(() => Status) + @",
                    " + SqlFilter.get<int>(() => SaveWeb) + @",
                    " + SqlFilter.get<int>(() => ImpressoData) + @",
                    " + SqlFilter.get<int>(() => DadoIntegracao) + @",
                    " + SqlFilter.get<int>(() => NfseDps) + @"
                    ";
        }
        
        /// <summary>
        /// Assignment list for an UPDATE, one equalOnlyField item per written column. It includes
        /// Ide itself, and it includes Data_Alteracao, which DataAlteracaoForSave is also built on.
        /// Id has no item here.
        /// </summary>
        public override string allUpdateValues()
        {
            // Every written column is assigned on each update, so a property left at its default
            // on the entity is written with that default, not skipped.
            return @"
                    " + SqlFilter.equalOnlyField<int>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Chave_Acesso) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Filial) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Movimento__Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Sequencia) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Tipo_Documento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Tipo_Emissao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Modelo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Serie) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Numero_Nota) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Lote) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Emissao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Numero_Recibo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Tipo_Ambiente) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Protocolo_Autorizacao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Protocolo_Denegado) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Codigo_Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Descricao_Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Exportada) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Email_Enviado) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XML_Documento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XML_Autorizacao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XML_Recibo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Autorizacao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Saida) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Saida_Branco) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Digest_Value) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Cancelado) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Cancelamento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Hora_Cancelamento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Protocolo_Cancelamento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XML_Canc) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XML_Retorno_Canc) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Finalidade) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Inutilizada) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Inutilizada) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Protocolo_Inutilizada) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XML_Inutilizada) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XML_Retorno_Inutilizada) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Liberar_Movimento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Save_Machine_Name) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Save_Machine_Mac) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Machine_Name_Alteracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Machine_Mac_Alteracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => UltimaSequenciaEvento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Encerrado) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataEncerramento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => ProtocoloEncerramento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XMLEncerramento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => XMLRetornoEncerramento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => NumeroCupomCancelamento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => NumeroSerieSatEmissao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => NumeroSerieSatCancelamento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => ChaveAcessoCancelamento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DigestValueCFeCancelamento) + @",
                    " + SqlFilter.equalOnlyField<int>(() => AssinaturaQRCodeCupom) + @",
                    " + SqlFilter.equalOnlyField<int>(() => AssinaturaQRCodeCupomCancelado) + @",
                    " + SqlFilter.equalOnlyField<int>(() => TokenBridge) + @",
                    " + SqlFilter.equalOnlyField<int>(() => PendenteMultiNf) + @",
                    " + SqlFilter.equalOnlyField<int>(() => cMsg) + @",
                    " + SqlFilter.equalOnlyField<int>(() => xMsg) + @",
                    " + SqlFilter.equalOnlyField<int>(() => NfseProtocolo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => NfseId) + @",
                    " + SqlFilter.equalOnlyField<int>(() => RpsTipo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => RpsSerie) + @",
                    " + SqlFilter.equalOnlyField<int>(() => RpsLote) + @",
                    " + SqlFilter.equalOnlyField<int>(() => RpsNumero) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField<int>(() => ImpressoData) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DadoIntegracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => NfseDps) + @"
                    ";
        }
        
        /// <summary>
        /// Reads the current row of dr into a new Movimento_NFe. Each column is read at the
        /// position stored in its field, with the conversion that matches the type used in
        /// getParameters. buildIndex must have run on a reader with the same column set: on a fresh
        /// instance every field is 0, and every read below would hit column 0.
        /// </summary>
        public override Movimento_NFe fill(SqlDataReader dr)
        {
            // A new entity for each call, so rows read one after another do not share an instance.
            Movimento_NFe movimento__NFe = new Movimento_NFe();
            
            // The field value picks the column. If buildIndex stored 3 in Ide, this line reads
            // column 3 of the current row as a Guid.
            movimento__NFe.Ide = dr.toGuid(Ide);
            movimento__NFe.Chave_Acesso = dr.toString(Chave_Acesso);
            movimento__NFe.Filial = dr.toInt(Filial);
            movimento__NFe.Movimento__Ide = dr.toGuid(Movimento__Ide);
            movimento__NFe.Sequencia = dr.toInt(Sequencia);
            movimento__NFe.Tipo_Documento = dr.toInt(Tipo_Documento);
            movimento__NFe.Tipo_Emissao = dr.toInt(Tipo_Emissao);
            movimento__NFe.Modelo = dr.toInt(Modelo);
            movimento__NFe.Serie = dr.toInt(Serie);
            movimento__NFe.Numero_Nota = dr.toInt(Numero_Nota);
            movimento__NFe.Lote = dr.toString(Lote);
            movimento__NFe.Data_Emissao = dr.toDateTime(Data_Emissao);
            movimento__NFe.Numero_Recibo = dr.toString(Numero_Recibo);
            movimento__NFe.Tipo_Ambiente = dr.toInt(Tipo_Ambiente);
            movimento__NFe.Protocolo_Autorizacao = dr.toString(Protocolo_Autorizacao);
            movimento__NFe.Protocolo_Denegado = dr.toString(Protocolo_Denegado);
            movimento__NFe.Codigo_Status = dr.toInt(Codigo_Status);
            movimento__NFe.Descricao_Status = dr.toString(Descricao_Status);
            movimento__NFe.Exportada = dr.toInt(Exportada);
            movimento__NFe.Email_Enviado = dr.toBool(Email_Enviado);
            movimento__NFe.XML_Documento = dr.toString(XML_Documento);
            movimento__NFe.XML_Autorizacao = dr.toString(XML_Autorizacao);
            movimento__NFe.XML_Recibo = dr.toString(XML_Recibo);
            movimento__NFe.Data_Autorizacao = dr.toDateTime(Data_Autorizacao);
            movimento__NFe.Data_Saida = dr.toDateTime(Data_Saida);
            movimento__NFe.Data_Saida_Branco = dr.toBool(Data_Saida_Branco);
            movimento__NFe.Digest_Value = dr.toString(Digest_Value);
            movimento__NFe.Cancelado = dr.toBool(Cancelado);
            movimento__NFe.Data_Cancelamento = dr.toDateTime(Data_Cancelamento);
            movimento__NFe.Hora_Cancelamento = dr.toString(Hora_Cancelamento);
            movimento__NFe.Protocolo_Cancelamento = dr.toString(Protocolo_Cancelamento);
            movimento__NFe.XML_Canc = dr.toString(XML_Canc);
            movimento__NFe.XML_Retorno_Canc = dr.toString(XML_Retorno_Canc);
            movimento__NFe.Finalidade = dr.toInt(Finalidade);
            movimento__NFe.Inutilizada = dr.toBool(Inutilizada);
            movimento__NFe.Data_Inutilizada = dr.toDateTime(Data_Inutilizada);
            movimento__NFe.Protocolo_Inutilizada = dr.toString(Protocolo_Inutilizada);
            movimento__NFe.XML_Inutilizada = dr.toString(XML_Inutilizada);
            movimento__NFe.XML_Retorno_Inutilizada = dr.toString(XML_Retorno_Inutilizada);
            // Id is read here even though no write list in this class contains it.
            movimento__NFe.Id = dr.toInt(Id);
            movimento__NFe.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            movimento__NFe.Liberar_Movimento = dr.toInt(Liberar_Movimento);
            movimento__NFe.Save_Machine_Name = dr.toString(Save_Machine_Name);
            movimento__NFe.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
            movimento__NFe.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            movimento__NFe.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
            movimento__NFe.UltimaSequenciaEvento = dr.toInt(UltimaSequenciaEvento);
            movimento__NFe.Encerrado = dr.toBool(Encerrado);
            movimento__NFe.DataEncerramento = dr.toDateTime(DataEncerramento);
            movimento__NFe.ProtocoloEncerramento = dr.toString(ProtocoloEncerramento);
            movimento__NFe.XMLEncerramento = dr.toString(XMLEncerramento);
            movimento__NFe.XMLRetornoEncerramento = dr.toString(XMLRetornoEncerramento);
            movimento__NFe.NumeroCupomCancelamento = dr.toInt(NumeroCupomCancelamento);
            movimento__NFe.NumeroSerieSatEmissao = dr.toInt(NumeroSerieSatEmissao);
            movimento__NFe.NumeroSerieSatCancelamento = dr.toInt(NumeroSerieSatCancelamento);
            movimento__NFe.ChaveAcessoCancelamento = dr.toString(ChaveAcessoCancelamento);
            movimento__NFe.DigestValueCFeCancelamento = dr.toString(DigestValueCFeCancelamento);
            movimento__NFe.AssinaturaQRCodeCupom = dr.toString(AssinaturaQRCodeCupom);
            movimento__NFe.AssinaturaQRCodeCupomCancelado = dr.toString(AssinaturaQRCodeCupomCancelado);
            movimento__NFe.TokenBridge = dr.toGuid(TokenBridge);
            movimento__NFe.PendenteMultiNf = dr.toBool(PendenteMultiNf);
            movimento__NFe.cMsg = dr.toInt(cMsg);
            movimento__NFe.xMsg = dr.toString(xMsg);
            movimento__NFe.NfseProtocolo = dr.toGuid(NfseProtocolo);
            movimento__NFe.NfseId = dr.toString(NfseId);
            movimento__NFe.RpsTipo = dr.toString(RpsTipo);
            movimento__NFe.RpsSerie = dr.toString(RpsSerie);
            movimento__NFe.RpsLote = dr.toInt(RpsLote);
            movimento__NFe.RpsNumero = dr.toInt(RpsNumero);
            movimento__NFe.Status = dr.toInt(Status);
            movimento__NFe.SaveWeb = dr.toBool(SaveWeb);
            movimento__NFe.ImpressoData = dr.toDateTime(ImpressoData);
            movimento__NFe.DadoIntegracao = dr.toString(DadoIntegracao);
            movimento__NFe.NfseDps = dr.toInt(NfseDps);
            
            // Every property this mapping knows is assigned before return, Id included.
            return movimento__NFe;
        }
        
        /// <summary>
        /// A join gets exactly the same reading as a plain select. Columns that come from other
        /// tables in the join are not read by this record.
        /// </summary>
        public override Movimento_NFe fillJoin(SqlDataReader dr)
        {
            // Relies on the positions left by buildIndexJoin, which in turn calls buildIndex.
            Movimento_NFe movimento__NFe = fill(dr);

            return movimento__NFe;
        }
        
        /// <summary>
        /// Reduced reader that assigns only six properties: Tipo_Documento, Serie, Numero_Nota,
        /// Codigo_Status, Cancelado and Modelo. It pairs with buildIndexJoinForRelatorio, which
        /// sets only those six positions. The other properties of the returned entity are not
        /// assigned here.
        /// </summary>
        public Movimento_NFe fillJoinForRelatorio(SqlDataReader dr)
        {
            // A fresh entity for each row, as in fill. Properties outside the six keep whatever
            // Movimento_NFe gives them on construction.
            Movimento_NFe movimento__NFe = new Movimento_NFe();
            
            movimento__NFe.Tipo_Documento = dr.toInt(Tipo_Documento);
            movimento__NFe.Serie = dr.toInt(Serie);
            movimento__NFe.Numero_Nota = dr.toInt(Numero_Nota);
            movimento__NFe.Codigo_Status = dr.toInt(Codigo_Status);
            movimento__NFe.Cancelado = dr.toBool(Cancelado);
            // Uses the same conversions as fill for these six columns, so a type change in fill
            // has to be repeated here.
            movimento__NFe.Modelo = dr.toInt(Modelo);
            
            return movimento__NFe;
        }
                
        /// <summary>
        /// Looks up the reader position of all 74 columns and stores each in its field, using the
        /// alias given. This overwrites positions left by any earlier call, which ties the instance
        /// to the shape of the last reader indexed. allFields takes the same optional alias and
        /// passes it to its own helper.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The lambda hands the field itself to getIndex, not only its current int, and the
            // result is then stored back into that same field.
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Chave_Acesso = SqlFunction.getIndex<int>(() => Chave_Acesso, dr, alias);
            Filial = SqlFunction.getIndex<int>(() => Filial, dr, alias);
            Movimento__Ide = SqlFunction.getIndex<int>(() => Movimento__Ide, dr, alias);
            Sequencia = SqlFunction.getIndex<int>(() => Sequencia, dr, alias);
            Tipo_Documento = SqlFunction.getIndex<int>(() => Tipo_Documento, dr, alias);
            Tipo_Emissao = SqlFunction.getIndex<int>(() => Tipo_Emissao, dr, alias);
            Modelo = SqlFunction.getIndex<int>(() => Modelo, dr, alias);
            Serie = SqlFunction.getIndex<int>(() => Serie, dr, alias);
            Numero_Nota = SqlFunction.getIndex<int>(() => Numero_Nota, dr, alias);
            Lote = SqlFunction.getIndex<int>(() => Lote, dr, alias);
            Data_Emissao = SqlFunction.getIndex<int>(() => Data_Emissao, dr, alias);
            Numero_Recibo = SqlFunction.getIndex<int>(() => Numero_Recibo, dr, alias);
            Tipo_Ambiente = SqlFunction.getIndex<int>(() => Tipo_Ambiente, dr, alias);
            Protocolo_Autorizacao = SqlFunction.getIndex<int>(() => Protocolo_Autorizacao, dr, alias);
            Protocolo_Denegado = SqlFunction.getIndex<int>(() => Protocolo_Denegado, dr, alias);
            Codigo_Status = SqlFunction.getIndex<int>(() => Codigo_Status, dr, alias);
            Descricao_Status = SqlFunction.getIndex<int>(() => Descricao_Status, dr, alias);
            Exportada = SqlFunction.getIndex<int>(() => Exportada, dr, alias);
            Email_Enviado = SqlFunction.getIndex<int>(() => Email_Enviado, dr, alias);
            XML_Documento = SqlFunction.getIndex<int>(() => XML_Documento, dr, alias);
            XML_Autorizacao = SqlFunction.getIndex<int>(() => XML_Autorizacao, dr, alias);
            XML_Recibo = SqlFunction.getIndex<int>(() => XML_Recibo, dr, alias);
            Data_Autorizacao = SqlFunction.getIndex<int>(() => Data_Autorizacao, dr, alias);
            Data_Saida = SqlFunction.getIndex<int>(() => Data_Saida, dr, alias);
            Data_Saida_Branco = SqlFunction.getIndex<int>(() => Data_Saida_Branco, dr, alias);
            Digest_Value = SqlFunction.getIndex<int>(() => Digest_Value, dr, alias);
            Cancelado = SqlFunction.getIndex<int>(() => Cancelado, dr, alias);
            Data_Cancelamento = SqlFunction.getIndex<int>(() => Data_Cancelamento, dr, alias);
            Hora_Cancelamento = SqlFunction.getIndex<int>(() => Hora_Cancelamento, dr, alias);
            Protocolo_Cancelamento = SqlFunction.getIndex<int>(() => Protocolo_Cancelamento, dr, alias);
            XML_Canc = SqlFunction.getIndex<int>(() => XML_Canc, dr, alias);
            XML_Retorno_Canc = SqlFunction.getIndex<int>(() => XML_Retorno_Canc, dr, alias);
            Finalidade = SqlFunction.getIndex<int>(() => Finalidade, dr, alias);
            Inutilizada = SqlFunction.getIndex<int>(() => Inutilizada, dr, alias);
            Data_Inutilizada = SqlFunction.getIndex<int>(() => Data_Inutilizada, dr, alias);
            Protocolo_Inutilizada = SqlFunction.getIndex<int>(() => Protocolo_Inutilizada, dr, alias);
            XML_Inutilizada = SqlFunction.getIndex<int>(() => XML_Inutilizada, dr, alias);
            XML_Retorno_Inutilizada = SqlFunction.getIndex<int>(() => XML_Retorno_Inutilizada, dr, alias);
            // Id is indexed like every other column, so the reader has to contain it for fill to
            // read it.
            Id = SqlFunction.getIndex<int>(() => Id, dr, alias);
            Data_Alteracao = SqlFunction.getIndex<int>(() => Data_Alteracao, dr, alias);
            Liberar_Movimento = SqlFunction.getIndex<int>(() => Liberar_Movimento, dr, alias);
            Save_Machine_Name = SqlFunction.getIndex<int>(() => Save_Machine_Name, dr, alias);
            Save_Machine_Mac = SqlFunction.getIndex<int>(() => Save_Machine_Mac, dr, alias);
            Machine_Name_Alteracao = SqlFunction.getIndex<int>(() => Machine_Name_Alteracao, dr, alias);
            Machine_Mac_Alteracao = SqlFunction.getIndex<int>(() => Machine_Mac_Alteracao, dr, alias);
            UltimaSequenciaEvento = SqlFunction.getIndex<int>(() => UltimaSequenciaEvento, dr, alias);
            Encerrado = SqlFunction.getIndex<int>(() => Encerrado, dr, alias);
            DataEncerramento = SqlFunction.getIndex<int>(() => DataEncerramento, dr, alias);
            ProtocoloEncerramento = SqlFunction.getIndex<int>(() => ProtocoloEncerramento, dr, alias);
            XMLEncerramento = SqlFunction.getIndex<int>(() => XMLEncerramento, dr, alias);
            XMLRetornoEncerramento = SqlFunction.getIndex<int>(() => XMLRetornoEncerramento, dr, alias);
            NumeroCupomCancelamento = SqlFunction.getIndex<int>(() => NumeroCupomCancelamento, dr, alias);
            NumeroSerieSatEmissao = SqlFunction.getIndex<int>(() => NumeroSerieSatEmissao, dr, alias);
            NumeroSerieSatCancelamento = SqlFunction.getIndex<int>(() => NumeroSerieSatCancelamento, dr, alias);
            ChaveAcessoCancelamento = SqlFunction.getIndex<int>(() => ChaveAcessoCancelamento, dr, alias);
            DigestValueCFeCancelamento = SqlFunction.getIndex<int>(() => DigestValueCFeCancelamento, dr, alias);
            AssinaturaQRCodeCupom = SqlFunction.getIndex<int>(() => AssinaturaQRCodeCupom, dr, alias);
            AssinaturaQRCodeCupomCancelado = SqlFunction.getIndex<int>(() => AssinaturaQRCodeCupomCancelado, dr, alias);
            TokenBridge = SqlFunction.getIndex<int>(() => TokenBridge, dr, alias);
            PendenteMultiNf = SqlFunction.getIndex<int>(() => PendenteMultiNf, dr, alias);
            cMsg = SqlFunction.getIndex<int>(() => cMsg, dr, alias);
            xMsg = SqlFunction.getIndex<int>(() => xMsg, dr, alias);
            NfseProtocolo = SqlFunction.getIndex<int>(() => NfseProtocolo, dr, alias);
            NfseId = SqlFunction.getIndex<int>(() => NfseId, dr, alias);
            RpsTipo = SqlFunction.getIndex<int>(() => RpsTipo, dr, alias);
            RpsSerie = SqlFunction.getIndex<int>(() => RpsSerie, dr, alias);
            RpsLote = SqlFunction.getIndex<int>(() => RpsLote, dr, alias);
            RpsNumero = SqlFunction.getIndex<int>(() => RpsNumero, dr, alias);
            Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
            ImpressoData = SqlFunction.getIndex<int>(() => ImpressoData, dr, alias);
            DadoIntegracao = SqlFunction.getIndex<int>(() => DadoIntegracao, dr, alias);
            NfseDps = SqlFunction.getIndex<int>(() => NfseDps, dr, alias);
        }

        /// <summary>
        /// Joins index the same columns, with the same alias handling, as a plain select. fillJoin
        /// relies on the positions set here.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Passes the alias through unchanged, so a join query can qualify this table under its
            // own alias.
            buildIndex(dr, alias);
        }
        
        /// <summary>
        /// Indexes only the six columns that fillJoinForRelatorio reads. The other fields keep
        /// their earlier values, which is zero on a fresh instance or the positions from an earlier
        /// buildIndex. A plain fill after this call would read those columns from stale positions.
        /// </summary>
        public void buildIndexJoinForRelatorio(SqlDataReader dr, string alias = null)
        {
            // The same getIndex call as buildIndex, limited to Tipo_Documento, Serie, Numero_Nota,
            // Codigo_Status, Cancelado and Modelo.
            Tipo_Documento = SqlFunction.getIndex<int>(() => Tipo_Documento, dr, alias);
            Serie = SqlFunction.getIndex<int>(() => Serie, dr, alias);
            Numero_Nota = SqlFunction.getIndex<int>(() => Numero_Nota, dr, alias);
            Codigo_Status = SqlFunction.getIndex<int>(() => Codigo_Status, dr, alias);
            Cancelado = SqlFunction.getIndex<int>(() => Cancelado, dr, alias);
            Modelo = SqlFunction.getIndex<int>(() => Modelo, dr, alias);
        }
        
        /// <summary>
        /// Select list of all 74 columns, each built by SqlField.get with the optional alias.
        /// Unlike allInsert, it includes Id. Its column set matches the one buildIndex looks up, so
        /// a query built from this list gives buildIndex and fill every column they need.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // A verbatim string with line breaks and indentation between items. Only the commas
            // between entries are part of the SQL list.
            return @"
                " + SqlField.get<int>(() => Ide, alias) + @",
                " + SqlField.get<int>(() => Chave_Acesso, alias) + @",
                " + SqlField.get<int>(() => Filial, alias) + @",
                " + SqlField.get<int>(() => Movimento__Ide, alias) + @",
                " + SqlField.get<int>(() => Sequencia, alias) + @",
                " + SqlField.get<int>(() => Tipo_Documento, alias) + @",
                " + SqlField.get<int>(() => Tipo_Emissao, alias) + @",
                " + SqlField.get<int>(() => Modelo, alias) + @",
                " + SqlField.get<int>(() => Serie, alias) + @",
                " + SqlField.get<int>(() => Numero_Nota, alias) + @",
                " + SqlField.get<int>(() => Lote, alias) + @",
                " + SqlField.get<int>(() => Data_Emissao, alias) + @",
                " + SqlField.get<int>(() => Numero_Recibo, alias) + @",
                " + SqlField.get<int>(() => Tipo_Ambiente, alias) + @",
                " + SqlField.get<int>(() => Protocolo_Autorizacao, alias) + @",
                " + SqlField.get<int>(() => Protocolo_Denegado, alias) + @",
                " + SqlField.get<int>(() => Codigo_Status, alias) + @",
                " + SqlField.get<int>(() => Descricao_Status, alias) + @",
                " + SqlField.get<int>(() => Exportada, alias) + @",
                " + SqlField.get<int>(() => Email_Enviado, alias) + @",
                " + SqlField.get<int>(() => XML_Documento, alias) + @",
                " + SqlField.get<int>(() => XML_Autorizacao, alias) + @",
                " + SqlField.get<int>(() => XML_Recibo, alias) + @",
                " + SqlField.get<int>(() => Data_Autorizacao, alias) + @",
                " + SqlField.get<int>(() => Data_Saida, alias) + @",
                " + SqlField.get<int>(() => Data_Saida_Branco, alias) + @",
                " + SqlField.get<int>(() => Digest_Value, alias) + @",
                " + SqlField.get<int>(() => Cancelado, alias) + @",
                " + SqlField.get<int>(() => Data_Cancelamento, alias) + @",
                " + SqlField.get<int>(() => Hora_Cancelamento, alias) + @",
                " + SqlField.get<int>(() => Protocolo_Cancelamento, alias) + @",
                " + SqlField.get<int>(() => XML_Canc, alias) + @",
                " + SqlField.get<int>(() => XML_Retorno_Canc, alias) + @",
                " + SqlField.get<int>(() => Finalidade, alias) + @",
                " + SqlField.get<int>(() => Inutilizada, alias) + @",
                " + SqlField.get<int>(() => Data_Inutilizada, alias) + @",
                " + SqlField.get<int>(() => Protocolo_Inutilizada, alias) + @",
                " + SqlField.get<int>(() => XML_Inutilizada, alias) + @",
                " + SqlField.get<int>(() => XML_Retorno_Inutilizada, alias) + @",
                " + SqlField.get<int>(() => Id, alias) + @",
                " + SqlField.get<int>(() => Data_Alteracao, alias) + @",
                " + SqlField.get<int>(() => Liberar_Movimento, alias) + @",
                " + SqlField.get<int>(() => Save_Machine_Name, alias) + @",
                " + SqlField.get<int>(() => Save_Machine_Mac, alias) + @",
                " + SqlField.get<int>(() => Machine_Name_Alteracao, alias) + @",
                " + SqlField.get<int>(() => Machine_Mac_Alteracao, alias) + @",
                " + SqlField.get<int>(() => UltimaSequenciaEvento, alias) + @",
                " + SqlField.get<int>(() => Encerrado, alias) + @",
                " + SqlField.get<int>(() => DataEncerramento, alias) + @",
                " + SqlField.get<int>(() => ProtocoloEncerramento, alias) + @",
                " + SqlField.get<int>(() => XMLEncerramento, alias) + @",
                " + SqlField.get<int>(() => XMLRetornoEncerramento, alias) + @",
                " + SqlField.get<int>(() => NumeroCupomCancelamento, alias) + @",
                " + SqlField.get<int>(() => NumeroSerieSatEmissao, alias) + @",
                " + SqlField.get<int>(() => NumeroSerieSatCancelamento, alias) + @",
                " + SqlField.get<int>(() => ChaveAcessoCancelamento, alias) + @",
                " + SqlField.get<int>(() => DigestValueCFeCancelamento, alias) + @",
                " + SqlField.get<int>(() => AssinaturaQRCodeCupom, alias) + @",
                " + SqlField.get<int>(() => AssinaturaQRCodeCupomCancelado, alias) + @",
                " + SqlField.get<int>(() => TokenBridge, alias) + @",
                " + SqlField.get<int>(() => PendenteMultiNf, alias) + @",
                " + SqlField.get<int>(() => cMsg, alias) + @",
                " + SqlField.get<int>(() => xMsg, alias) + @",
                " + SqlField.get<int>(() => NfseProtocolo, alias) + @",
                " + SqlField.get<int>(() => NfseId, alias) + @",
                " + SqlField.get<int>(() => RpsTipo, alias) + @",
                " + SqlField.get<int>(() => RpsSerie, alias) + @",
                " + SqlField.get<int>(() => RpsLote, alias) + @",
                " + SqlField.get<int>(() => RpsNumero, alias) + @",
                " + SqlField.get<int>(() => Status, alias) + @",
                " + SqlField.get<int>(() => SaveWeb, alias) + @",
                " + SqlField.get<int>(() => ImpressoData, alias) + @",
                " + SqlField.get<int>(() => DadoIntegracao, alias) + @",
                " + SqlField.get<int>(() => NfseDps, alias) + @"
                ";
        }
        #endregion
        #region <| Fields Tables |>
            /// <summary>
            /// Bare table name, with no alias.
            /// </summary>
            public override string TABLE_NAME
            {
                // A fixed string that does not depend on any instance state.
                get { return "Movimento_NFe"; }
            }
            
            /// <summary>
            /// Table name followed by an SQL table alias that is the class name, in the form used
            /// in a FROM clause.
            /// </summary>
            public override string TABLE_ALIAS
            {
                // Fixed text. The part after AS is the name other SQL in the query would use to
                // qualify this table's columns.
                get { return "Movimento_NFe AS Movimento_NFeCoreDR"; }
            }
        #endregion
    }
}
