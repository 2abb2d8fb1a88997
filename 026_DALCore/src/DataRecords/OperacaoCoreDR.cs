/*
 * Maps rows of the Operacao table to and from Operacao entities through 54 int fields, one per
 * column, from which it builds SQL column lists, parameters and entity objects. Each helper call
 * takes a lambda over one of these fields, so the field names serve as column names. The int
 * values hold whatever buildIndex got for that column on the current reader. For a read,
 * buildIndex or buildIndexJoin must run on the reader before fill or fillJoin is called for its
 * rows, because fill looks every column up by those stored ints. Writes pair allInsert with
 * allInsertValues, or use allUpdateValues, and take their values from getParameters, with every
 * list in the same column order.
 */
using System;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlClient; 
using dnModel = DALCore.Databases.SqlRecords;
using static Util.Extensions.SqlDataReaderExtension;
using Util.Extensions;
using Entity;
  
namespace DALCore.DataRecords
{
    /// <summary>
    /// Record definition for Operacao on top of DataRecord&lt;Operacao&gt;. An instance keeps the
    /// per-column ints set by buildIndex between calls, so one instance prepared for a reader
    /// should only fill rows from readers with the same column layout.
    /// </summary>
    public class OperacaoCoreDR : DALCore.Databases.DataRecord<Operacao>
    {
        /// <summary>
        /// Plain table name. TABLE_ALIAS below names the same table under the alias OperacaoCoreDR.
        /// </summary>
        public override string TABLE_NAME { get; } = "Operacao";
        /// <summary>
        /// Same table under the alias OperacaoCoreDR, which matches this class's own name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Operacao AS OperacaoCoreDR";
        

        /// <summary>
        /// Each int field stands for the column of the same name. After buildIndex it holds the
        /// value getIndex returned for that column, and fill passes it to the reader extensions. A
        /// field is 0 until buildIndex runs. For example, if buildIndex stored 5 in Ide, fill calls
        /// dr.toGuid(5) for the key. Ide is written as UniqueIdentifier and is the column PK
        /// filters on.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Codigo is sent as Int by getParameters and read back with toInt.
        /// </summary>
        public int Codigo;
        /// <summary>
        /// Entrada_Saida is a text column: VarChar in getParameters, toString in fill.
        /// </summary>
        public int Entrada_Saida;
        /// <summary>
        /// Nome is VarChar when written and read with toString.
        /// </summary>
        public int Nome;
        /// <summary>
        /// Estoque is the first of the Bit flags, and is read back with toBool like every other Bit
        /// column here.
        /// </summary>
        public int Estoque;
        public int Financeiro;
        public int Comissao;
        public int TotalSomaComissao;
        public int Nota;
        public int CupomFiscal;
        /// <summary>
        /// Tipo is text (VarChar / toString), not a number, despite being a type selector by name.
        /// </summary>
        public int Tipo;
        public int PercAproveitamento;
        public int DetalheNFe;
        public int DetalheTicket;
        public int CalculaICMS;
        public int CalculaIPI;
        public int CalculaPIS;
        public int CalculaCOFINS;
        /// <summary>
        /// ObsFiscais and ObsNFCe are VarChar texts read with toString.
        /// </summary>
        public int ObsFiscais;
        public int ObsNFCe;
        public int Ticket;
        /// <summary>
        /// Data_Alteracao is the only DateTime column and the one DataAlteracaoForSave builds its
        /// filter on.
        /// </summary>
        public int Data_Alteracao;
        public int Solicitar_Ticket;
        public int Solicitar_Impressora;
        public int Imprime_Agrupado;
        /// <summary>
        /// Layout_Ticket__Ide is a UniqueIdentifier column read as Guid. fillJoin additionally
        /// loads a layout object into the entity's Layout_Ticket.
        /// </summary>
        public int Layout_Ticket__Ide;
        public int Solicita_Liberar_Movimento;
        /// <summary>
        /// Tipo_Baixa_Estoque is an Int column, read with toInt.
        /// </summary>
        public int Tipo_Baixa_Estoque;
        public int Permite_Baixa_Parcial_Estoque;
        public int Emitir_NF_Sem_Receb;
        public int Permite_Abertura_OS;
        /// <summary>
        /// Layout_Ticket_OS__Ide and the other __Ide columns below are UniqueIdentifier references
        /// kept as plain Guids by fill.
        /// </summary>
        public int Layout_Ticket_OS__Ide;
        public int PermiteEmitirCfe;
        public int CalculaISS;
        public int PermiteEmitirNFSe;
        public int LayoutTicketCozinha__Ide;
        public int LayoutTicketCozinhaCancelamento__Ide;
        public int Inativo;
        /// <summary>
        /// Descricao is VarChar text, read with toString.
        /// </summary>
        public int Descricao;
        public int ImprimeAgrupadoCozinha;
        public int LayoutNFe__Ide;
        public int LayoutCarne__Ide;
        public int LayoutNFeCancelamento__Ide;
        public int SaveWeb;
        /// <summary>
        /// Cashback is the only Decimal column, written as SqlDbType.Decimal and read with
        /// toDecimal.
        /// </summary>
        public int Cashback;
        /// <summary>
        /// ValidadeMesesCashback is an Int column read with toInt.
        /// </summary>
        public int ValidadeMesesCashback;
        public int LayoutTicketPosDroid__Ide;
        /// <summary>
        /// Status is an Int column read with toInt.
        /// </summary>
        public int Status;
        public int LayoutDav__Ide;
        public int NaoRecalcularPreco;
        public int CalculaIs;
        public int CalculaIbsCbs;
        /// <summary>
        /// infAdFisco keeps its lower-case first letter. Since the field name doubles as the column
        /// name in every helper call, renaming it changes the column referred to.
        /// </summary>
        public int infAdFisco;
        /// <summary>
        /// Last column in every list. A new column needs a field here plus an entry at the same
        /// position in getParameters, allInsert, allInsertValues, allUpdateValues, fill, buildIndex
        /// and allFields.
        /// </summary>
        public int LayoutDavNfse__Ide;
        
        /// <summary>
        /// Record definition for the joined layout table. buildIndexJoin sets its indexes and
        /// fillJoin reads Layout_Ticket through it, so both calls rely on this same instance. Each
        /// OperacaoCoreDR gets its own one at construction.
        /// </summary>
        public LayoutImpressaoCoreDR LayoutImpressaoDR = new LayoutImpressaoCoreDR(); 
        
        
        /// <summary>
        /// Retorna o filtro de chave igual o campo Ide, normalmente chave primária e automático preenchido na interface
        /// </summary>
        public override string PK { 
            // Built with equalOnlyField on Ide, the same helper allUpdateValues uses for every
            // column, so the key filter and the update entries refer to Ide the same way.
            // getParameters supplies Ide as UniqueIdentifier.
            get { return dnModel.SqlFilter.equalOnlyField(() => Ide); } 
        }
        /// <summary>
        /// Filtro automático para alterações, idealmente em todo documento que tiver controle de alteração de registro para atualizar GAP de alteração.
        /// </summary>
        public override string DataAlteracaoForSave { 
            // Built with lessOnlyField on Data_Alteracao. The matching value comes from
            // getParameters, which sends obj.Data_Alteracao as DateTime.
            get { return dnModel.SqlFilter.lessOnlyField(() => Data_Alteracao); }
        }
        /// <summary>
        /// Retorna o a lista de parametros juntos com valores see é passado a classe dentro parametro.
        /// </summary>
        public override SqlParameter[] getParameters(Operacao obj)
        {
            
            // One parameter per column, in allInsert's order. Each name comes from SqlFilter.get,
            // the same helper that writes the placeholders in allInsertValues, so placeholders and
            // parameter names agree. SQL types follow the entity's members: Guids as
            // UniqueIdentifier, flags as Bit, texts as VarChar, Cashback as Decimal,
            // Data_Alteracao as DateTime, and Codigo, Tipo_Baixa_Estoque, ValidadeMesesCashback
            // and Status as Int. Changing a type here without changing the matching read in fill
            // makes writes and reads disagree.
            SqlParameter[] parameters = 
            {
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Entrada_Saida), SqlDbType.VarChar, obj.Entrada_Saida),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Estoque), SqlDbType.Bit, obj.Estoque),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Financeiro), SqlDbType.Bit, obj.Financeiro),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Comissao), SqlDbType.Bit, obj.Comissao),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => TotalSomaComissao), SqlDbType.Bit, obj.TotalSomaComissao),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Nota), SqlDbType.Bit, obj.Nota),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => CupomFiscal), SqlDbType.Bit, obj.CupomFiscal),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Tipo), SqlDbType.VarChar, obj.Tipo),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => PercAproveitamento), SqlDbType.Bit, obj.PercAproveitamento),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => DetalheNFe), SqlDbType.Bit, obj.DetalheNFe),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => DetalheTicket), SqlDbType.Bit, obj.DetalheTicket),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => CalculaICMS), SqlDbType.Bit, obj.CalculaICMS),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => CalculaIPI), SqlDbType.Bit, obj.CalculaIPI),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => CalculaPIS), SqlDbType.Bit, obj.CalculaPIS),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => CalculaCOFINS), SqlDbType.Bit, obj.CalculaCOFINS),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => ObsFiscais), SqlDbType.VarChar, obj.ObsFiscais),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => ObsNFCe), SqlDbType.VarChar, obj.ObsNFCe),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Ticket), SqlDbType.Bit, obj.Ticket),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Solicitar_Ticket), SqlDbType.Bit, obj.Solicitar_Ticket),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Solicitar_Impressora), SqlDbType.Bit, obj.Solicitar_Impressora),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Imprime_Agrupado), SqlDbType.Bit, obj.Imprime_Agrupado),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Layout_Ticket__Ide), SqlDbType.UniqueIdentifier, obj.Layout_Ticket__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Solicita_Liberar_Movimento), SqlDbType.Bit, obj.Solicita_Liberar_Movimento),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Tipo_Baixa_Estoque), SqlDbType.Int, obj.Tipo_Baixa_Estoque),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Permite_Baixa_Parcial_Estoque), SqlDbType.Bit, obj.Permite_Baixa_Parcial_Estoque),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Emitir_NF_Sem_Receb), SqlDbType.Bit, obj.Emitir_NF_Sem_Receb),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Permite_Abertura_OS), SqlDbType.Bit, obj.Permite_Abertura_OS),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Layout_Ticket_OS__Ide), SqlDbType.UniqueIdentifier, obj.Layout_Ticket_OS__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => PermiteEmitirCfe), SqlDbType.Bit, obj.PermiteEmitirCfe),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => CalculaISS), SqlDbType.Bit, obj.CalculaISS),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => PermiteEmitirNFSe), SqlDbType.Bit, obj.PermiteEmitirNFSe),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => LayoutTicketCozinha__Ide), SqlDbType.UniqueIdentifier, obj.LayoutTicketCozinha__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => LayoutTicketCozinhaCancelamento__Ide), SqlDbType.UniqueIdentifier, obj.LayoutTicketCozinhaCancelamento__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => ImprimeAgrupadoCozinha), SqlDbType.Bit, obj.ImprimeAgrupadoCozinha),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => LayoutNFe__Ide), SqlDbType.UniqueIdentifier, obj.LayoutNFe__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => LayoutCarne__Ide), SqlDbType.UniqueIdentifier, obj.LayoutCarne__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => LayoutNFeCancelamento__Ide), SqlDbType.UniqueIdentifier, obj.LayoutNFeCancelamento__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Cashback), SqlDbType.Decimal, obj.Cashback),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => ValidadeMesesCashback), SqlDbType.Int, obj.ValidadeMesesCashback),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => LayoutTicketPosDroid__Ide), SqlDbType.UniqueIdentifier, obj.LayoutTicketPosDroid__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => LayoutDav__Ide), SqlDbType.UniqueIdentifier, obj.LayoutDav__Ide),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => NaoRecalcularPreco), SqlDbType.Bit, obj.NaoRecalcularPreco),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => CalculaIs), SqlDbType.Bit, obj.CalculaIs),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => CalculaIbsCbs), SqlDbType.Bit, obj.CalculaIbsCbs),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => infAdFisco), SqlDbType.VarChar, obj.infAdFisco),
                dnModel.SqlDbParameter.create(dnModel.SqlFilter.get(() => LayoutDavNfse__Ide), SqlDbType.UniqueIdentifier, obj.LayoutDavNfse__Ide)
            };
            // A new array is built on every call, so a caller can change its elements without
            // affecting later calls.
            return parameters;
        }

        // -- ALL
        public override string allInsert() { return @"
                    " + dnModel.SqlField.onlyField(() => Ide) + @",
                    " + dnModel.SqlField.onlyField(() => Codigo) + @",
                    " + dnModel.SqlField.onlyField(() => Entrada_Saida) + @",
                    " + dnModel.SqlField.onlyField(() => Nome) + @",
                    " + dnModel.SqlField.onlyField(() => Estoque) + @",
                    " + dnModel.SqlField.onlyField(() => Financeiro) + @",
                    " + dnModel.SqlField.onlyField(() => Comissao) + @",
                    " + dnModel.SqlField.onlyField(() => TotalSomaComissao) + @",
                    " + dnModel.SqlField.onlyField(() => Nota) + @",
                    " + dnModel.SqlField.onlyField(() => CupomFiscal) + @",
                    " + dnModel.SqlField.onlyField(() => Tipo) + @",
                    " + dnModel.SqlField.onlyField(() => PercAproveitamento) + @",
                    " + dnModel.SqlField.onlyField(() => DetalheNFe) + @",
                    " + dnModel.SqlField.onlyField(() => DetalheTicket) + @",
                    " + dnModel.SqlField.onlyField(() => CalculaICMS) + @",
                    " + dnModel.SqlField.onlyField(() => CalculaIPI) + @",
                    " + dnModel.SqlField.onlyField(() => CalculaPIS) + @",
                    " + dnModel.SqlField.onlyField(() => CalculaCOFINS) + @",
                    " + dnModel.SqlField.onlyField(() => ObsFiscais) + @",
                    " + dnModel.SqlField.onlyField(() => ObsNFCe) + @",
                    " + dnModel.SqlField.onlyField(() => Ticket) + @",
                    " + dnModel.SqlField.onlyField(() => Data_Alteracao) + @",
                    " + dnModel.SqlField.onlyField(() => Solicitar_Ticket) + @",
                    " + dnModel.SqlField.onlyField(() => Solicitar_Impressora) + @",
                    " + dnModel.SqlField.onlyField(() => Imprime_Agrupado) + @",
                    " + dnModel.SqlField.onlyField(() => Layout_Ticket__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => Solicita_Liberar_Movimento) + @",
                    " + dnModel.SqlField.onlyField(() => Tipo_Baixa_Estoque) + @",
                    " + dnModel.SqlField.onlyField(() => Permite_Baixa_Parcial_Estoque) + @",
                    " + dnModel.SqlField.onlyField(() => Emitir_NF_Sem_Receb) + @",
                    " + dnModel.SqlField.onlyField(() => Permite_Abertura_OS) + @",
                    " + dnModel.SqlField.onlyField(() => Layout_Ticket_OS__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => PermiteEmitirCfe) + @",
                    " + dnModel.SqlField.onlyField(() => CalculaISS) + @",
                    " + dnModel.SqlField.onlyField(() => PermiteEmitirNFSe) + @",
                    " + dnModel.SqlField.onlyField(() => LayoutTicketCozinha__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => LayoutTicketCozinhaCancelamento__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => Inativo) + @",
                    " + dnModel.SqlField.onlyField(() => Descricao) + @",
                    " + dnModel.SqlField.onlyField(() => ImprimeAgrupadoCozinha) + @",
                    " + dnModel.SqlField.onlyField(() => LayoutNFe__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => LayoutCarne__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => LayoutNFeCancelamento__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => SaveWeb) + @",
                    " + dnModel.SqlField.onlyField(() => Cashback) + @",
                    " + dnModel.SqlField.onlyField(() => ValidadeMesesCashback) + @",
                    " + dnModel.SqlField.onlyField(() => LayoutTicketPosDroid__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => Status) + @",
                    " + dnModel.SqlField.onlyField(() => LayoutDav__Ide) + @",
                    " + dnModel.SqlField.onlyField(() => NaoRecalcularPreco) + @",
                    " + dnModel.SqlField.onlyField(() => CalculaIs) + @",
                    " + dnModel.SqlField.onlyField(() => CalculaIbsCbs) + @",
                    " + dnModel.SqlField.onlyField(() => infAdFisco) + @",
                    " + dnModel.SqlField.onlyField(() => LayoutDavNfse__Ide) + @"
                    "; }

        /// <summary>
        /// Placeholder list for the INSERT values. An INSERT pairs columns with values by position,
        /// so this list must match allInsert entry for entry. Moving one line here alone would, for
        /// example, put Nome's parameter into the Entrada_Saida column. Both lists hold 54 entries
        /// in the field order.
        /// </summary>
        public override string allInsertValues() { return @"
                    " + dnModel.SqlFilter.get(() => Ide) + @",
                    " + dnModel.SqlFilter.get(() => Codigo) + @",
                    " + dnModel.SqlFilter.get(() => Entrada_Saida) + @",
                    " + dnModel.SqlFilter.get(() => Nome) + @",
                    " + dnModel.SqlFilter.get(() => Estoque) + @",
                    " + dnModel.SqlFilter.get(() => Financeiro) + @",
                    " + dnModel.SqlFilter.get(() => Comissao) + @",
                    " + dnModel.SqlFilter.get(() => TotalSomaComissao) + @",
                    " + dnModel.SqlFilter.get(() => Nota) + @",
                    " + dnModel.SqlFilter.get(() => CupomFiscal) + @",
                    " + dnModel.SqlFilter.get(() => Tipo) + @",
                    " + dnModel.SqlFilter.get(() => PercAproveitamento) + @",
                    " + dnModel.SqlFilter.get(() => DetalheNFe) + @",
                    " + dnModel.SqlFilter.get(() => DetalheTicket) + @",
                    " + dnModel.SqlFilter.get(() => CalculaICMS) + @",
                    " + dnModel.SqlFilter.get(() => CalculaIPI) + @",
                    " + dnModel.SqlFilter.get(() => CalculaPIS) + @",
                    " + dnModel.SqlFilter.get(() => CalculaCOFINS) + @",
                    " + dnModel.SqlFilter.get(() => ObsFiscais) + @",
                    " + dnModel.SqlFilter.get(() => ObsNFCe) + @",
                    " + dnModel.SqlFilter.get(() => Ticket) + @",
                    " + dnModel.SqlFilter.get(() => Data_Alteracao) + @",
                    " + dnModel.SqlFilter.get(() => Solicitar_Ticket) + @",
                    " + dnModel.SqlFilter.get(() => Solicitar_Impressora) + @",
                    " + dnModel.SqlFilter.get(() => Imprime_Agrupado) + @",
                    " + dnModel.SqlFilter.get(() => Layout_Ticket__Ide) + @",
                    " + dnModel.SqlFilter.get(() => Solicita_Liberar_Movimento) + @",
                    " + dnModel.SqlFilter.get(() => Tipo_Baixa_Estoque) + @",
                    " + dnModel.SqlFilter.get(() => Permite_Baixa_Parcial_Estoque) + @",
                    " + dnModel.SqlFilter.get(() => Emitir_NF_Sem_Receb) + @",
                    " + dnModel.SqlFilter.get(() => Permite_Abertura_OS) + @",
                    " + dnModel.SqlFilter.get(() => Layout_Ticket_OS__Ide) + @",
                    " + dnModel.SqlFilter.get(() => PermiteEmitirCfe) + @",
                    " + dnModel.SqlFilter.get(() => CalculaISS) + @",
                    " + dnModel.SqlFilter.get(() => PermiteEmitirNFSe) + @",
                    " + dnModel.SqlFilter.get(() => LayoutTicketCozinha__Ide) + @",
                    " + dnModel.SqlFilter.get(() => LayoutTicketCozinhaCancelamento__Ide) + @",
                    " + dnModel.SqlFilter.get(() => Inativo) + @",
                    " + dnModel.SqlFilter.get(() => Descricao) + @",
                    " + dnModel.SqlFilter.get(() => ImprimeAgrupadoCozinha) + @",
                    " + dnModel.SqlFilter.get(() => LayoutNFe__Ide) + @",
                    " + dnModel.SqlFilter.get(() => LayoutCarne__Ide) + @",
                    " + dnModel.SqlFilter.get(() => LayoutNFeCancelamento__Ide) + @",
                    " + dnModel.SqlFilter.get(() => SaveWeb) + @",
                    " + dnModel.SqlFilter.get(() => Cashback) + @",
                    " + dnModel.SqlFilter.get(() => ValidadeMesesCashback) + @",
                    " + dnModel.SqlFilter.get(() => LayoutTicketPosDroid__Ide) + @",
                    " + dnModel.SqlFilter.get(() => Status) + @",
                    " + dnModel.SqlFilter.get(() => LayoutDav__Ide) + @",
                    " + dnModel.SqlFilter.get(() => NaoRecalcularPreco) + @",
                    " + dnModel.SqlFilter.get(() => CalculaIs) + @",
                    " + dnModel.SqlFilter.get(() => CalculaIbsCbs) + @",
                    " + dnModel.SqlFilter.get(() => infAdFisco) + @",
                    " + dnModel.SqlFilter.get(() => LayoutDavNfse__Ide) + @"
                    "; }

        /// <summary>
        /// Assignment list for an UPDATE, with one equalOnlyField entry per column, including Ide
        /// itself, which PK builds with the same helper. Every column, Data_Alteracao included, is
        /// set from getParameters, so an update writes the whole entity and not only changed
        /// members.
        /// </summary>
        public override string allUpdateValues() { return @"
                    " + dnModel.SqlFilter.equalOnlyField(() => Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Entrada_Saida) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Nome) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Estoque) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Financeiro) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Comissao) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => TotalSomaComissao) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Nota) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => CupomFiscal) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Tipo) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => PercAproveitamento) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => DetalheNFe) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => DetalheTicket) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => CalculaICMS) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => CalculaIPI) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => CalculaPIS) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => CalculaCOFINS) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => ObsFiscais) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => ObsNFCe) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Ticket) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Solicitar_Ticket) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Solicitar_Impressora) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Imprime_Agrupado) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Layout_Ticket__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Solicita_Liberar_Movimento) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Tipo_Baixa_Estoque) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Permite_Baixa_Parcial_Estoque) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Emitir_NF_Sem_Receb) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Permite_Abertura_OS) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Layout_Ticket_OS__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => PermiteEmitirCfe) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => CalculaISS) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => PermiteEmitirNFSe) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => LayoutTicketCozinha__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => LayoutTicketCozinhaCancelamento__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Inativo) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Descricao) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => ImprimeAgrupadoCozinha) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => LayoutNFe__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => LayoutCarne__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => LayoutNFeCancelamento__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Cashback) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => ValidadeMesesCashback) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => LayoutTicketPosDroid__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => Status) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => LayoutDav__Ide) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => NaoRecalcularPreco) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => CalculaIs) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => CalculaIbsCbs) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => infAdFisco) + @",
                    " + dnModel.SqlFilter.equalOnlyField(() => LayoutDavNfse__Ide) + @"
                    "; }

        /// <summary>
        /// Builds one entity from the reader's current row. It looks each column up by the int
        /// buildIndex stored, so buildIndex must already have run on a reader with the same
        /// columns. It never calls Read, so the caller moves the reader from row to row.
        /// </summary>
        public override Operacao fill(SqlDataReader dr)
        {
            // A new entity for each call, so every row yields its own object.
            Operacao t = new Operacao();   
            // Ide is read as Guid, matching the UniqueIdentifier type getParameters writes it
            // with.
            t.Ide = dr.toGuid(Ide);
            t.Codigo = dr.toInt(Codigo);
            // Entrada_Saida comes back as a string, matching its VarChar parameter.
            t.Entrada_Saida = dr.toString(Entrada_Saida);
            t.Nome = dr.toString(Nome);
            // Bit columns such as Estoque are read with toBool.
            t.Estoque = dr.toBool(Estoque);
            t.Financeiro = dr.toBool(Financeiro);
            t.Comissao = dr.toBool(Comissao);
            t.TotalSomaComissao = dr.toBool(TotalSomaComissao);
            t.Nota = dr.toBool(Nota);
            t.CupomFiscal = dr.toBool(CupomFiscal);
            // Tipo is read as a string, like the other VarChar columns.
            t.Tipo = dr.toString(Tipo);
            t.PercAproveitamento = dr.toBool(PercAproveitamento);
            t.DetalheNFe = dr.toBool(DetalheNFe);
            t.DetalheTicket = dr.toBool(DetalheTicket);
            t.CalculaICMS = dr.toBool(CalculaICMS);
            t.CalculaIPI = dr.toBool(CalculaIPI);
            t.CalculaPIS = dr.toBool(CalculaPIS);
            t.CalculaCOFINS = dr.toBool(CalculaCOFINS);
            t.ObsFiscais = dr.toString(ObsFiscais);
            t.ObsNFCe = dr.toString(ObsNFCe);
            t.Ticket = dr.toBool(Ticket);
            // Data_Alteracao is read as DateTime, the column DataAlteracaoForSave filters on.
            t.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            t.Solicitar_Ticket = dr.toBool(Solicitar_Ticket);
            t.Solicitar_Impressora = dr.toBool(Solicitar_Impressora);
            t.Imprime_Agrupado = dr.toBool(Imprime_Agrupado);
            // Only the Guid of the ticket layout is read here; the layout record itself is read by
            // fillJoin.
            t.Layout_Ticket__Ide = dr.toGuid(Layout_Ticket__Ide);
            t.Solicita_Liberar_Movimento = dr.toBool(Solicita_Liberar_Movimento);
            // Tipo_Baixa_Estoque is read with toInt, matching its Int parameter.
            t.Tipo_Baixa_Estoque = dr.toInt(Tipo_Baixa_Estoque);
            t.Permite_Baixa_Parcial_Estoque = dr.toBool(Permite_Baixa_Parcial_Estoque);
            t.Emitir_NF_Sem_Receb = dr.toBool(Emitir_NF_Sem_Receb);
            t.Permite_Abertura_OS = dr.toBool(Permite_Abertura_OS);
            t.Layout_Ticket_OS__Ide = dr.toGuid(Layout_Ticket_OS__Ide);
            t.PermiteEmitirCfe = dr.toBool(PermiteEmitirCfe);
            t.CalculaISS = dr.toBool(CalculaISS);
            t.PermiteEmitirNFSe = dr.toBool(PermiteEmitirNFSe);
            t.LayoutTicketCozinha__Ide = dr.toGuid(LayoutTicketCozinha__Ide);
            t.LayoutTicketCozinhaCancelamento__Ide = dr.toGuid(LayoutTicketCozinhaCancelamento__Ide);
            t.Inativo = dr.toBool(Inativo);
            t.Descricao = dr.toString(Descricao);
            t.ImprimeAgrupadoCozinha = dr.toBool(ImprimeAgrupadoCozinha);
            t.LayoutNFe__Ide = dr.toGuid(LayoutNFe__Ide);
            t.LayoutCarne__Ide = dr.toGuid(LayoutCarne__Ide);
            t.LayoutNFeCancelamento__Ide = dr.toGuid(LayoutNFeCancelamento__Ide);
            t.SaveWeb = dr.toBool(SaveWeb);
            // Cashback is the one column read with toDecimal.
            t.Cashback = dr.toDecimal(Cashback);
            t.ValidadeMesesCashback = dr.toInt(ValidadeMesesCashback);
            t.LayoutTicketPosDroid__Ide = dr.toGuid(LayoutTicketPosDroid__Ide);
            t.Status = dr.toInt(Status);
            t.LayoutDav__Ide = dr.toGuid(LayoutDav__Ide);
            t.NaoRecalcularPreco = dr.toBool(NaoRecalcularPreco);
            t.CalculaIs = dr.toBool(CalculaIs);
            t.CalculaIbsCbs = dr.toBool(CalculaIbsCbs);
            t.infAdFisco = dr.toString(infAdFisco);
            // Last column read. Its index comes from the last line of buildIndex, and the two
            // methods must cover the same columns so no field is read with a value buildIndex
            // never set.
            t.LayoutDavNfse__Ide = dr.toGuid(LayoutDavNfse__Ide);
            return t; 
        }
        /// <summary>
        /// Reads the Operacao columns and then the layout columns of the same row into
        /// Layout_Ticket. It needs buildIndexJoin beforehand, because buildIndex alone leaves
        /// LayoutImpressaoDR's indexes unset.
        /// </summary>
        public override Operacao fillJoin(SqlDataReader dr)
        {
            // Reuses fill so plain and joined reads fill the Operacao members the same way.
            var t = fill(dr);
            // Reads from the same reader and row. Only Layout_Ticket gets a nested object; the
            // other layout references stay as Guids.
            t. Layout_Ticket =  LayoutImpressaoDR.fill(dr); 
            return t;
        }
        /// <summary>
        /// Stores, for each column, the int getIndex returns for its field on this reader, with the
        /// same alias passed unchanged for every column. fill later reads with these values, so
        /// this should run once per reader before any fill call.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each field is assigned on its own, so the order of these lines does not change any
            // result.
            Ide = dnModel.SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = dnModel.SqlFunction.getIndex(() => Codigo, dr, alias);
            Entrada_Saida = dnModel.SqlFunction.getIndex(() => Entrada_Saida, dr, alias);
            Nome = dnModel.SqlFunction.getIndex(() => Nome, dr, alias);
            Estoque = dnModel.SqlFunction.getIndex(() => Estoque, dr, alias);
            Financeiro = dnModel.SqlFunction.getIndex(() => Financeiro, dr, alias);
            Comissao = dnModel.SqlFunction.getIndex(() => Comissao, dr, alias);
            TotalSomaComissao = dnModel.SqlFunction.getIndex(() => TotalSomaComissao, dr, alias);
            Nota = dnModel.SqlFunction.getIndex(() => Nota, dr, alias);
            CupomFiscal = dnModel.SqlFunction.getIndex(() => CupomFiscal, dr, alias);
            Tipo = dnModel.SqlFunction.getIndex(() => Tipo, dr, alias);
            PercAproveitamento = dnModel.SqlFunction.getIndex(() => PercAproveitamento, dr, alias);
            DetalheNFe = dnModel.SqlFunction.getIndex(() => DetalheNFe, dr, alias);
            DetalheTicket = dnModel.SqlFunction.getIndex(() => DetalheTicket, dr, alias);
            CalculaICMS = dnModel.SqlFunction.getIndex(() => CalculaICMS, dr, alias);
            CalculaIPI = dnModel.SqlFunction.getIndex(() => CalculaIPI, dr, alias);
            CalculaPIS = dnModel.SqlFunction.getIndex(() => CalculaPIS, dr, alias);
            CalculaCOFINS = dnModel.SqlFunction.getIndex(() => CalculaCOFINS, dr, alias);
            ObsFiscais = dnModel.SqlFunction.getIndex(() => ObsFiscais, dr, alias);
            ObsNFCe = dnModel.SqlFunction.getIndex(() => ObsNFCe, dr, alias);
            Ticket = dnModel.SqlFunction.getIndex(() => Ticket, dr, alias);
            Data_Alteracao = dnModel.SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Solicitar_Ticket = dnModel.SqlFunction.getIndex(() => Solicitar_Ticket, dr, alias);
            Solicitar_Impressora = dnModel.SqlFunction.getIndex(() => Solicitar_Impressora, dr, alias);
            Imprime_Agrupado = dnModel.SqlFunction.getIndex(() => Imprime_Agrupado, dr, alias);
            Layout_Ticket__Ide = dnModel.SqlFunction.getIndex(() => Layout_Ticket__Ide, dr, alias);
            Solicita_Liberar_Movimento = dnModel.SqlFunction.getIndex(() => Solicita_Liberar_Movimento, dr, alias);
            Tipo_Baixa_Estoque = dnModel.SqlFunction.getIndex(() => Tipo_Baixa_Estoque, dr, alias);
            Permite_Baixa_Parcial_Estoque = dnModel.SqlFunction.getIndex(() => Permite_Baixa_Parcial_Estoque, dr, alias);
            Emitir_NF_Sem_Receb = dnModel.SqlFunction.getIndex(() => Emitir_NF_Sem_Receb, dr, alias);
            Permite_Abertura_OS = dnModel.SqlFunction.getIndex(() => Permite_Abertura_OS, dr, alias);
            Layout_Ticket_OS__Ide = dnModel.SqlFunction.getIndex(() => Layout_Ticket_OS__Ide, dr, alias);
            PermiteEmitirCfe = dnModel.SqlFunction.getIndex(() => PermiteEmitirCfe, dr, alias);
            CalculaISS = dnModel.SqlFunction.getIndex(() => CalculaISS, dr, alias);
            PermiteEmitirNFSe = dnModel.SqlFunction.getIndex(() => PermiteEmitirNFSe, dr, alias);
            LayoutTicketCozinha__Ide = dnModel.SqlFunction.getIndex(() => LayoutTicketCozinha__Ide, dr, alias);
            LayoutTicketCozinhaCancelamento__Ide = dnModel.SqlFunction.getIndex(() => LayoutTicketCozinhaCancelamento__Ide, dr, alias);
            Inativo = dnModel.SqlFunction.getIndex(() => Inativo, dr, alias);
            Descricao = dnModel.SqlFunction.getIndex(() => Descricao, dr, alias);
            ImprimeAgrupadoCozinha = dnModel.SqlFunction.getIndex(() => ImprimeAgrupadoCozinha, dr, alias);
            LayoutNFe__Ide = dnModel.SqlFunction.getIndex(() => LayoutNFe__Ide, dr, alias);
            LayoutCarne__Ide = dnModel.SqlFunction.getIndex(() => LayoutCarne__Ide, dr, alias);
            LayoutNFeCancelamento__Ide = dnModel.SqlFunction.getIndex(() => LayoutNFeCancelamento__Ide, dr, alias);
            SaveWeb = dnModel.SqlFunction.getIndex(() => SaveWeb, dr, alias);
            Cashback = dnModel.SqlFunction.getIndex(() => Cashback, dr, alias);
            ValidadeMesesCashback = dnModel.SqlFunction.getIndex(() => ValidadeMesesCashback, dr, alias);
            LayoutTicketPosDroid__Ide = dnModel.SqlFunction.getIndex(() => LayoutTicketPosDroid__Ide, dr, alias);
            Status = dnModel.SqlFunction.getIndex(() => Status, dr, alias);
            LayoutDav__Ide = dnModel.SqlFunction.getIndex(() => LayoutDav__Ide, dr, alias);
            NaoRecalcularPreco = dnModel.SqlFunction.getIndex(() => NaoRecalcularPreco, dr, alias);
            CalculaIs = dnModel.SqlFunction.getIndex(() => CalculaIs, dr, alias);
            CalculaIbsCbs = dnModel.SqlFunction.getIndex(() => CalculaIbsCbs, dr, alias);
            infAdFisco = dnModel.SqlFunction.getIndex(() => infAdFisco, dr, alias);
            // A column left out of this method keeps its previous value, 0 on a new instance, and
            // fill would pass that value to the reader for it.
            LayoutDavNfse__Ide = dnModel.SqlFunction.getIndex(() => LayoutDavNfse__Ide, dr, alias);
        }
        
        /// <summary>
        /// Prepares both this record and LayoutImpressaoDR for fillJoin on one reader.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // This record's own columns are looked up with the caller's alias.
            buildIndex(dr, alias);
            // The layout record gets no alias argument, so its columns are looked up with its
            // default.
            LayoutImpressaoDR.buildIndex(dr);
        }
        /// <summary>
        /// Column list for reads, each entry optionally qualified by alias. It names the same 54
        /// columns as buildIndex, so a query built from it supplies every column that fill reads.
        /// </summary>
        public override string allFields(string alias = null) { return @"
                " + dnModel.SqlField.get(() => Ide, alias) + @",
                " + dnModel.SqlField.get(() => Codigo, alias) + @",
                " + dnModel.SqlField.get(() => Entrada_Saida, alias) + @",
                " + dnModel.SqlField.get(() => Nome, alias) + @",
                " + dnModel.SqlField.get(() => Estoque, alias) + @",
                " + dnModel.SqlField.get(() => Financeiro, alias) + @",
                " + dnModel.SqlField.get(() => Comissao, alias) + @",
                " + dnModel.SqlField.get(() => TotalSomaComissao, alias) + @",
                " + dnModel.SqlField.get(() => Nota, alias) + @",
                " + dnModel.SqlField.get(() => CupomFiscal, alias) + @",
                " + dnModel.SqlField.get(() => Tipo, alias) + @",
                " + dnModel.SqlField.get(() => PercAproveitamento, alias) + @",
                " + dnModel.SqlField.get(() => DetalheNFe, alias) + @",
                " + dnModel.SqlField.get(() => DetalheTicket, alias) + @",
                " + dnModel.SqlField.get(() => CalculaICMS, alias) + @",
                " + dnModel.SqlField.get(() => CalculaIPI, alias) + @",
                " + dnModel.SqlField.get(() => CalculaPIS, alias) + @",
                " + dnModel.SqlField.get(() => CalculaCOFINS, alias) + @",
                " + dnModel.SqlField.get(() => ObsFiscais, alias) + @",
                " + dnModel.SqlField.get(() => ObsNFCe, alias) + @",
                " + dnModel.SqlField.get(() => Ticket, alias) + @",
                " + dnModel.SqlField.get(() => Data_Alteracao, alias) + @",
                " + dnModel.SqlField.get(() => Solicitar_Ticket, alias) + @",
                " + dnModel.SqlField.get(() => Solicitar_Impressora, alias) + @",
                " + dnModel.SqlField.get(() => Imprime_Agrupado, alias) + @",
                " + dnModel.SqlField.get(() => Layout_Ticket__Ide, alias) + @",
                " + dnModel.SqlField.get(() => Solicita_Liberar_Movimento, alias) + @",
                " + dnModel.SqlField.get(() => Tipo_Baixa_Estoque, alias) + @",
                " + dnModel.SqlField.get(() => Permite_Baixa_Parcial_Estoque, alias) + @",
                " + dnModel.SqlField.get(() => Emitir_NF_Sem_Receb, alias) + @",
                " + dnModel.SqlField.get(() => Permite_Abertura_OS, alias) + @",
                " + dnModel.SqlField.get(() => Layout_Ticket_OS__Ide, alias) + @",
                " + dnModel.SqlField.get(() => PermiteEmitirCfe, alias) + @",
                " + dnModel.SqlField.get(() => CalculaISS, alias) + @",
                " + dnModel.SqlField.get(() => PermiteEmitirNFSe, alias) + @",
                " + dnModel.SqlField.get(() => LayoutTicketCozinha__Ide, alias) + @",
                " + dnModel.SqlField.get(() => LayoutTicketCozinhaCancelamento__Ide, alias) + @",
                " + dnModel.SqlField.get(() => Inativo, alias) + @",
                " + dnModel.SqlField.get(() => Descricao, alias) + @",
                " + dnModel.SqlField.get(() => ImprimeAgrupadoCozinha, alias) + @",
                " + dnModel.SqlField.get(() => LayoutNFe__Ide, alias) + @",
                " + dnModel.SqlField.get(() => LayoutCarne__Ide, alias) + @",
                " + dnModel.SqlField.get(() => LayoutNFeCancelamento__Ide, alias) + @",
                " + dnModel.SqlField.get(() => SaveWeb, alias) + @",
                " + dnModel.SqlField.get(() => Cashback, alias) + @",
                " + dnModel.SqlField.get(() => ValidadeMesesCashback, alias) + @",
                " + dnModel.SqlField.get(() => LayoutTicketPosDroid__Ide, alias) + @",
                " + dnModel.SqlField.get(() => Status, alias) + @",
                " + dnModel.SqlField.get(() => LayoutDav__Ide, alias) + @",
                " + dnModel.SqlField.get(() => NaoRecalcularPreco, alias) + @",
                " + dnModel.SqlField.get(() => CalculaIs, alias) + @",
                " + dnModel.SqlField.get(() => CalculaIbsCbs, alias) + @",
                " + dnModel.SqlField.get(() => infAdFisco, alias) + @",
                " + dnModel.SqlField.get(() => LayoutDavNfse__Ide, alias) + @"
                "; }
    }
} 
