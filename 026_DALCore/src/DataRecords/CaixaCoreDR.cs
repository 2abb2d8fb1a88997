/*
 * Maps rows of the Caixas table to and from the Caixa entity for the DataRecord base class. It
 * supplies the table name, the key condition, the column lists and the parameters that base class
 * needs to read and write rows. Each int field stands for one column. buildIndex sets it from
 * SqlFunction.getIndex against an open reader, and fill then passes it to the reader conversion
 * helpers to copy that column into a new Caixa. The same fields, passed as lambdas, let the SQL
 * helpers emit column names, placeholders and assignments for insert, update and select text.
 * buildIndex must run on a reader before fill, and the insert column and value lists must stay in
 * the same order.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.DataRecords
{
        /// <summary>
        /// Holds no Caixa data itself. Its public int fields carry whatever SqlFunction.getIndex
        /// returned for the reader last given to buildIndex. fill is only meaningful for a reader
        /// whose columns line up with those values. Adding a column means adding a field plus an
        /// entry in getParameters, allInsert, allInsertValues, allUpdateValues, fill, buildIndex
        /// and allFields.
        /// </summary>
        public class CaixaCoreDR : DataRecord<Caixa>
        {
                /// <summary>
                /// Until buildIndex runs, each of these fields is 0, because C# zero-initialises
                /// int fields, so a fill at that point would pass 0 to every conversion helper.
                /// Codigo is an Int column: it is sent as SqlDbType.Int and read back with toInt.
                /// </summary>
                public int Codigo;
                /// <summary>
                /// Although the field is an int, Nome stands for a VarChar column. getParameters
                /// sends it as SqlDbType.VarChar and fill reads it with toString; the int is only
                /// the lookup value from buildIndex.
                /// </summary>
                public int Nome;
                /// <summary>
                /// Data_Alteracao is a DateTime column, read with toDateTime. It is also the column
                /// behind DataAlteracaoForSave, which compares it with a less-than condition
                /// instead of equality.
                /// </summary>
                public int Data_Alteracao;
                /// <summary>
                /// Caixa_Destino is an Int column, distinct from CaixaDestino__Ide further down,
                /// which is a UniqueIdentifier column. Both are written, updated and read
                /// independently.
                /// </summary>
                public int Caixa_Destino;
                /// <summary>
                /// Every field from here on that appears in getParameters is a Bit column, sent as
                /// SqlDbType.Bit and read with toBool. The exceptions are Ide and CaixaDestino__Ide
                /// (UniqueIdentifier, toGuid), Status (Int, toInt) and ShipayClientId (VarChar,
                /// toString).
                /// </summary>
                public int Confere_Dinheiro;
                public int Confere_Cheque;
                public int Confere_Cartao;
                public int Confere_Parcelamento_Boleto;
                public int Confere_Parcelamento_Carne;
                public int Confere_Parcelamento_Carteira;
                public int Confere_Outros;
                public int Resumo_Vendedor;
                public int Resumo_Modo_Consumo;
                public int Resumo_Movimento_Aberto;
                public int Detalhamento_Cancelamento_Mov;
                public int Detalhamento_Cancelamento_Item;
                public int Isencao_Taxa_Servico;
                public int Resumo_Produtos_Vendidos;
                public int Informacao_Sobre_Pessoas;
                public int Computado;
                public int Fundo_Troco;
                public int Resumo_Vendas;
                public int Resumo_Caixa;
                public int ResumoFormaPagamento;
                public int ResumoDelivery;
                public int DetalhamentoRetiradas;
                public int ResumoFormaPagamentoTrocoAbateDinheiro;
                public int CaixaPadraoBridge;
                public int BloquearFechamentoMesaAberto;
                public int BloquearFechamentoPedidoAberto;
                public int BloquearFechamentoDeliveryAberto;
                public int ResumoTotalTaxaEntrega;
                public int EnviarEmailFechamento;
                public int VendasIfood;
                public int FundoTrocoNaoAbateCaixaDestino;
                public int InformarSaldoParaProximaAbertura;
                public int DiferencaUltimoFechamento;
                public int ResumoSaldoProximaAbertura;
                public int ConferenciaDinheiroIgualSaldoProximaAbertura;
                /// <summary>
                /// ConferePix is declared and written near the end, yet fill reads it right after
                /// Confere_Outros. Each read goes through this field's own value, so the position
                /// of the assignment in fill does not change which column it gets.
                /// </summary>
                public int ConferePix;
                /// <summary>
                /// Ide is the row key. PK builds its equality condition from this field,
                /// getParameters sends it as UniqueIdentifier, and fill reads it with toGuid, so
                /// rows are identified by this Guid and not by Codigo.
                /// </summary>
                public int Ide;
                public int Id;
                public int SaveWeb;
                public int BaixaAutomaticaCartaoPixOnFechamento;
                public int Inativo;
                /// <summary>
                /// Status is an Int column, sent as SqlDbType.Int and read with toInt, unlike the
                /// Bit flags around it.
                /// </summary>
                public int Status;
                /// <summary>
                /// CaixaDestino__Ide is a UniqueIdentifier column read with toGuid. It travels
                /// alongside the Int column Caixa_Destino rather than replacing it.
                /// </summary>
                public int CaixaDestino__Ide;
                public int ConfereContaBancaria;
                public int VisualizaObservacao;
                /// <summary>
                /// ShipayClientId is a VarChar column read with toString, even though the field
                /// type is int like all the others here.
                /// </summary>
                public int ShipayClientId;
                public int DetalhamentoRecebimento;

                /// <summary>
                /// TABLE_NAME is the bare table name. TABLE_ALIAS names the same table with the
                /// alias CaixaCoreDR, which matches the class name.
                /// </summary>
                public override string TABLE_NAME { get; } = "Caixas";
                /// <summary>
                /// Column references qualified by an alias only resolve in SQL if that alias
                /// matches the one declared after AS. Any alias handed to allFields for a query on
                /// this alias text should therefore be CaixaCoreDR.
                /// </summary>
                public override string TABLE_ALIAS { get; } = "Caixas AS CaixaCoreDR";

                /// <summary>
                /// Computed on each access from the Ide member through the same equalOnlyField
                /// helper that allUpdateValues uses for its assignments. The result is an equality
                /// condition on the Guid key.
                /// </summary>
                public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
                /// <summary>
                /// Built with lessOnlyField on Data_Alteracao, so the save condition compares the
                /// stored change date by order rather than by equality as PK does.
                /// </summary>
                public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => Data_Alteracao); }

                /// <summary>
                /// Returns one SqlParameter per written column. Each one pairs the name
                /// SqlFilter.get derives from a field with the SqlDbType and the matching Caixa
                /// property. It covers the same columns as allInsert, allInsertValues and
                /// allUpdateValues, so each placeholder those strings contain has a parameter here.
                /// </summary>
                public override SqlParameter[] getParameters(Caixa obj)
                {
                        // ADO.NET binds SqlParameter objects to placeholders by ParameterName, not
                        // by array position. That is why CaixaPadraoBridge comes before
                        // DetalhamentoRetiradas here while allInsertValues has them the other way
                        // round. Dropping an entry would leave its placeholder in the SQL text
                        // without a value.
                        SqlParameter[] parameters = new[] { 
                                SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.Int ,obj.Codigo), 
                                SqlDbParameter.create(SqlFilter.get(() => Nome), System.Data.SqlDbType.VarChar ,obj.Nome), 
                                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime ,obj.Data_Alteracao), 
                                SqlDbParameter.create(SqlFilter.get(() => Caixa_Destino), System.Data.SqlDbType.Int ,obj.Caixa_Destino), 
                                SqlDbParameter.create(SqlFilter.get(() => Confere_Dinheiro), System.Data.SqlDbType.Bit ,obj.Confere_Dinheiro), 
                                SqlDbParameter.create(SqlFilter.get(() => Confere_Cheque), System.Data.SqlDbType.Bit ,obj.Confere_Cheque), 
                                SqlDbParameter.create(SqlFilter.get(() => Confere_Cartao), System.Data.SqlDbType.Bit ,obj.Confere_Cartao), 
                                SqlDbParameter.create(SqlFilter.get(() => Confere_Parcelamento_Boleto), System.Data.SqlDbType.Bit ,obj.Confere_Parcelamento_Boleto), 
                                SqlDbParameter.create(SqlFilter.get(() => Confere_Parcelamento_Carne), System.Data.SqlDbType.Bit ,obj.Confere_Parcelamento_Carne), 
                                SqlDbParameter.create(SqlFilter.get(() => Confere_Parcelamento_Carteira), System.Data.SqlDbType.Bit ,obj.Confere_Parcelamento_Carteira), 
                                SqlDbParameter.create(SqlFilter.get(() => Confere_Outros), System.Data.SqlDbType.Bit ,obj.Confere_Outros), 
                                SqlDbParameter.create(SqlFilter.get(() => Resumo_Vendedor), System.Data.SqlDbType.Bit ,obj.Resumo_Vendedor), 
                                SqlDbParameter.create(SqlFilter.get(() => Resumo_Modo_Consumo), System.Data.SqlDbType.Bit ,obj.Resumo_Modo_Consumo), 
                                SqlDbParameter.create(SqlFilter.get(() => Resumo_Movimento_Aberto), System.Data.SqlDbType.Bit ,obj.Resumo_Movimento_Aberto), 
                                SqlDbParameter.create(SqlFilter.get(() => Detalhamento_Cancelamento_Mov), System.Data.SqlDbType.Bit ,obj.Detalhamento_Cancelamento_Mov), 
                                SqlDbParameter.create(SqlFilter.get(() => Detalhamento_Cancelamento_Item), System.Data.SqlDbType.Bit ,obj.Detalhamento_Cancelamento_Item), 
                                SqlDbParameter.create(SqlFilter.get(() => Isencao_Taxa_Servico), System.Data.SqlDbType.Bit ,obj.Isencao_Taxa_Servico), 
                                SqlDbParameter.create(SqlFilter.get(() => Resumo_Produtos_Vendidos), System.Data.SqlDbType.Bit ,obj.Resumo_Produtos_Vendidos), 
                                SqlDbParameter.create(SqlFilter.get(() => Informacao_Sobre_Pessoas), System.Data.SqlDbType.Bit ,obj.Informacao_Sobre_Pessoas), 
                                SqlDbParameter.create(SqlFilter.get(() => Computado), System.Data.SqlDbType.Bit ,obj.Computado), 
                                SqlDbParameter.create(SqlFilter.get(() => Fundo_Troco), System.Data.SqlDbType.Bit ,obj.Fundo_Troco), 
                                SqlDbParameter.create(SqlFilter.get(() => Resumo_Vendas), System.Data.SqlDbType.Bit ,obj.Resumo_Vendas), 
                                SqlDbParameter.create(SqlFilter.get(() => Resumo_Caixa), System.Data.SqlDbType.Bit ,obj.Resumo_Caixa), 
                                SqlDbParameter.create(SqlFilter.get(() => ResumoFormaPagamento), System.Data.SqlDbType.Bit ,obj.ResumoFormaPagamento), 
                                SqlDbParameter.create(SqlFilter.get(() => ResumoDelivery), System.Data.SqlDbType.Bit ,obj.ResumoDelivery), 
                                SqlDbParameter.create(SqlFilter.get(() => CaixaPadraoBridge), System.Data.SqlDbType.Bit ,obj.CaixaPadraoBridge), 
                                SqlDbParameter.create(SqlFilter.get(() => DetalhamentoRetiradas), System.Data.SqlDbType.Bit ,obj.DetalhamentoRetiradas), 
                                SqlDbParameter.create(SqlFilter.get(() => ResumoFormaPagamentoTrocoAbateDinheiro), System.Data.SqlDbType.Bit ,obj.ResumoFormaPagamentoTrocoAbateDinheiro), 
                                SqlDbParameter.create(SqlFilter.get(() => BloquearFechamentoMesaAberto), System.Data.SqlDbType.Bit ,obj.BloquearFechamentoMesaAberto), 
                                SqlDbParameter.create(SqlFilter.get(() => BloquearFechamentoPedidoAberto), System.Data.SqlDbType.Bit ,obj.BloquearFechamentoPedidoAberto), 
                                SqlDbParameter.create(SqlFilter.get(() => BloquearFechamentoDeliveryAberto), System.Data.SqlDbType.Bit ,obj.BloquearFechamentoDeliveryAberto), 
                                SqlDbParameter.create(SqlFilter.get(() => ResumoTotalTaxaEntrega), System.Data.SqlDbType.Bit ,obj.ResumoTotalTaxaEntrega), 
                                SqlDbParameter.create(SqlFilter.get(() => EnviarEmailFechamento), System.Data.SqlDbType.Bit ,obj.EnviarEmailFechamento), 
                                SqlDbParameter.create(SqlFilter.get(() => VendasIfood), System.Data.SqlDbType.Bit ,obj.VendasIfood), 
                                SqlDbParameter.create(SqlFilter.get(() => FundoTrocoNaoAbateCaixaDestino), System.Data.SqlDbType.Bit ,obj.FundoTrocoNaoAbateCaixaDestino), 
                                SqlDbParameter.create(SqlFilter.get(() => InformarSaldoParaProximaAbertura), System.Data.SqlDbType.Bit ,obj.InformarSaldoParaProximaAbertura), 
                                SqlDbParameter.create(SqlFilter.get(() => DiferencaUltimoFechamento), System.Data.SqlDbType.Bit ,obj.DiferencaUltimoFechamento), 
                                SqlDbParameter.create(SqlFilter.get(() => ResumoSaldoProximaAbertura), System.Data.SqlDbType.Bit ,obj.ResumoSaldoProximaAbertura), 
                                SqlDbParameter.create(SqlFilter.get(() => ConferenciaDinheiroIgualSaldoProximaAbertura), System.Data.SqlDbType.Bit ,obj.ConferenciaDinheiroIgualSaldoProximaAbertura), 
                                SqlDbParameter.create(SqlFilter.get(() => ConferePix), System.Data.SqlDbType.Bit ,obj.ConferePix), 
                                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier ,obj.Ide), 
                                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit ,obj.SaveWeb), 
                                SqlDbParameter.create(SqlFilter.get(() => BaixaAutomaticaCartaoPixOnFechamento), System.Data.SqlDbType.Bit ,obj.BaixaAutomaticaCartaoPixOnFechamento), 
                                SqlDbParameter.create(SqlFilter.get(() => Inativo), System.Data.SqlDbType.Bit ,obj.Inativo), 
                                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int ,obj.Status), 
                                SqlDbParameter.create(SqlFilter.get(() => CaixaDestino__Ide), System.Data.SqlDbType.UniqueIdentifier ,obj.CaixaDestino__Ide), 
                                SqlDbParameter.create(SqlFilter.get(() => ConfereContaBancaria), System.Data.SqlDbType.Bit ,obj.ConfereContaBancaria), 
                                SqlDbParameter.create(SqlFilter.get(() => VisualizaObservacao), System.Data.SqlDbType.Bit ,obj.VisualizaObservacao), 
                                SqlDbParameter.create(SqlFilter.get(() => ShipayClientId), System.Data.SqlDbType.VarChar ,obj.ShipayClientId), 
                                SqlDbParameter.create(SqlFilter.get(() => DetalhamentoRecebimento), System.Data.SqlDbType.Bit ,obj.DetalhamentoRecebimento) };
                        // A new array is built on every call and holds the values of obj as they
                        // were at that moment.
                        return parameters;
                }

                /// <summary>
                /// Builds the INSERT column list from bare column names via SqlField.onlyField,
                /// without the alias that allFields can add. SQL pairs this list with the VALUES
                /// list by position: Codigo is first here and in allInsertValues, so the first
                /// value lands in Codigo. Moving an entry in one list and not the other would put
                /// values into the wrong columns.
                /// </summary>
                public override string allInsert() => @"
                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => Caixa_Destino) + @",
                    " + SqlField.onlyField(() => Confere_Dinheiro) + @",
                    " + SqlField.onlyField(() => Confere_Cheque) + @",
                    " + SqlField.onlyField(() => Confere_Cartao) + @",
                    " + SqlField.onlyField(() => Confere_Parcelamento_Boleto) + @",
                    " + SqlField.onlyField(() => Confere_Parcelamento_Carne) + @",
                    " + SqlField.onlyField(() => Confere_Parcelamento_Carteira) + @",
                    " + SqlField.onlyField(() => Confere_Outros) + @",
                    " + SqlField.onlyField(() => Resumo_Vendedor) + @",
                    " + SqlField.onlyField(() => Resumo_Modo_Consumo) + @",
                    " + SqlField.onlyField(() => Resumo_Movimento_Aberto) + @",
                    " + SqlField.onlyField(() => Detalhamento_Cancelamento_Mov) + @",
                    " + SqlField.onlyField(() => Detalhamento_Cancelamento_Item) + @",
                    " + SqlField.onlyField(() => Isencao_Taxa_Servico) + @",
                    " + SqlField.onlyField(() => Resumo_Produtos_Vendidos) + @",
                    " + SqlField.onlyField(() => Informacao_Sobre_Pessoas) + @",
                    " + SqlField.onlyField(() => Computado) + @",
                    " + SqlField.onlyField(() => Fundo_Troco) + @",
                    " + SqlField.onlyField(() => Resumo_Vendas) + @",
                    " + SqlField.onlyField(() => Resumo_Caixa) + @",
                    " + SqlField.onlyField(() => ResumoFormaPagamento) + @",
                    " + SqlField.onlyField(() => ResumoDelivery) + @",
                    " + SqlField.onlyField(() => DetalhamentoRetiradas) + @",
                    " + SqlField.onlyField(() => CaixaPadraoBridge) + @",
                    " + SqlField.onlyField(() => ResumoFormaPagamentoTrocoAbateDinheiro) + @",
                    " + SqlField.onlyField(() => BloquearFechamentoMesaAberto) + @",
                    " + SqlField.onlyField(() => BloquearFechamentoPedidoAberto) + @",
                    " + SqlField.onlyField(() => BloquearFechamentoDeliveryAberto) + @",
                    " + SqlField.onlyField(() => ResumoTotalTaxaEntrega) + @",
                    " + SqlField.onlyField(() => EnviarEmailFechamento) + @",
                    " + SqlField.onlyField(() => VendasIfood) + @",
                    " + SqlField.onlyField(() => FundoTrocoNaoAbateCaixaDestino) + @",
                    " + SqlField.onlyField(() => InformarSaldoParaProximaAbertura) + @",
                    " + SqlField.onlyField(() => DiferencaUltimoFechamento) + @",
                    " + SqlField.onlyField(() => ResumoSaldoProximaAbertura) + @",
                    " + SqlField.onlyField(() => ConferenciaDinheiroIgualSaldoProximaAbertura) + @",
                    " + SqlField.onlyField(() => ConferePix) + @",
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => BaixaAutomaticaCartaoPixOnFechamento) + @",
                    " + SqlField.onlyField(() => Inativo) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => CaixaDestino__Ide) + @",
                    " + SqlField.onlyField(() => ConfereContaBancaria) + @",
                    " + SqlField.onlyField(() => VisualizaObservacao) + @",
                    " + SqlField.onlyField(() => ShipayClientId) + @",
                    " + SqlField.onlyField(() => DetalhamentoRecebimento) + @"
                    ";

                /// <summary>
                /// Builds the VALUES side of the INSERT, one SqlFilter.get placeholder per column
                /// in the same order as allInsert. SqlFilter.get is also what getParameters uses
                /// for each ParameterName, so each placeholder finds the parameter built from the
                /// same field. For example, DetalhamentoRetiradas comes before CaixaPadraoBridge in
                /// both this list and allInsert, keeping positions aligned.
                /// </summary>
                public override string allInsertValues() => @"
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => Caixa_Destino) + @",
                    " + SqlFilter.get(() => Confere_Dinheiro) + @",
                    " + SqlFilter.get(() => Confere_Cheque) + @",
                    " + SqlFilter.get(() => Confere_Cartao) + @",
                    " + SqlFilter.get(() => Confere_Parcelamento_Boleto) + @",
                    " + SqlFilter.get(() => Confere_Parcelamento_Carne) + @",
                    " + SqlFilter.get(() => Confere_Parcelamento_Carteira) + @",
                    " + SqlFilter.get(() => Confere_Outros) + @",
                    " + SqlFilter.get(() => Resumo_Vendedor) + @",
                    " + SqlFilter.get(() => Resumo_Modo_Consumo) + @",
                    " + SqlFilter.get(() => Resumo_Movimento_Aberto) + @",
                    " + SqlFilter.get(() => Detalhamento_Cancelamento_Mov) + @",
                    " + SqlFilter.get(() => Detalhamento_Cancelamento_Item) + @",
                    " + SqlFilter.get(() => Isencao_Taxa_Servico) + @",
                    " + SqlFilter.get(() => Resumo_Produtos_Vendidos) + @",
                    " + SqlFilter.get(() => Informacao_Sobre_Pessoas) + @",
                    " + SqlFilter.get(() => Computado) + @",
                    " + SqlFilter.get(() => Fundo_Troco) + @",
                    " + SqlFilter.get(() => Resumo_Vendas) + @",
                    " + SqlFilter.get(() => Resumo_Caixa) + @",
                    " + SqlFilter.get(() => ResumoFormaPagamento) + @",
                    " + SqlFilter.get(() => ResumoDelivery) + @",
                    " + SqlFilter.get(() => DetalhamentoRetiradas) + @",
                    " + SqlFilter.get(() => CaixaPadraoBridge) + @",
                    " + SqlFilter.get(() => ResumoFormaPagamentoTrocoAbateDinheiro) + @",
                    " + SqlFilter.get(() => BloquearFechamentoMesaAberto) + @",
                    " + SqlFilter.get(() => BloquearFechamentoPedidoAberto) + @",
                    " + SqlFilter.get(() => BloquearFechamentoDeliveryAberto) + @",
                    " + SqlFilter.get(() => ResumoTotalTaxaEntrega) + @",
                    " + SqlFilter.get(() => EnviarEmailFechamento) + @",
                    " + SqlFilter.get(() => VendasIfood) + @",
                    " + SqlFilter.get(() => FundoTrocoNaoAbateCaixaDestino) + @",
                    " + SqlFilter.get(() => InformarSaldoParaProximaAbertura) + @",
                    " + SqlFilter.get(() => DiferencaUltimoFechamento) + @",
                    " + SqlFilter.get(() => ResumoSaldoProximaAbertura) + @",
                    " + SqlFilter.get(() => ConferenciaDinheiroIgualSaldoProximaAbertura) + @",
                    " + SqlFilter.get(() => ConferePix) + @",
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => BaixaAutomaticaCartaoPixOnFechamento) + @",
                    " + SqlFilter.get(() => Inativo) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => CaixaDestino__Ide) + @",
                    " + SqlFilter.get(() => ConfereContaBancaria) + @",
                    " + SqlFilter.get(() => VisualizaObservacao) + @",
                    " + SqlFilter.get(() => ShipayClientId) + @",
                    " + SqlFilter.get(() => DetalhamentoRecebimento) + @"
                    ";

                /// <summary>
                /// Builds the UPDATE assignment list with equalOnlyField, the same helper PK uses,
                /// so each entry names its own column and the order here does not matter. Ide is
                /// included, so the key column is also assigned from obj.Ide along with every other
                /// written column.
                /// </summary>
                public override string allUpdateValues() => @"
                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Caixa_Destino) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Dinheiro) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Cheque) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Cartao) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Parcelamento_Boleto) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Parcelamento_Carne) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Parcelamento_Carteira) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Outros) + @",
                    " + SqlFilter.equalOnlyField(() => Resumo_Vendedor) + @",
                    " + SqlFilter.equalOnlyField(() => Resumo_Modo_Consumo) + @",
                    " + SqlFilter.equalOnlyField(() => Resumo_Movimento_Aberto) + @",
                    " + SqlFilter.equalOnlyField(() => Detalhamento_Cancelamento_Mov) + @",
                    " + SqlFilter.equalOnlyField(() => Detalhamento_Cancelamento_Item) + @",
                    " + SqlFilter.equalOnlyField(() => Isencao_Taxa_Servico) + @",
                    " + SqlFilter.equalOnlyField(() => Resumo_Produtos_Vendidos) + @",
                    " + SqlFilter.equalOnlyField(() => Informacao_Sobre_Pessoas) + @",
                    " + SqlFilter.equalOnlyField(() => Computado) + @",
                    " + SqlFilter.equalOnlyField(() => Fundo_Troco) + @",
                    " + SqlFilter.equalOnlyField(() => Resumo_Vendas) + @",
                    " + SqlFilter.equalOnlyField(() => Resumo_Caixa) + @",
                    " + SqlFilter.equalOnlyField(() => ResumoFormaPagamento) + @",
                    " + SqlFilter.equalOnlyField(() => ResumoDelivery) + @",
                    " + SqlFilter.equalOnlyField(() => DetalhamentoRetiradas) + @",
                    " + SqlFilter.equalOnlyField(() => CaixaPadraoBridge) + @",
                    " + SqlFilter.equalOnlyField(() => ResumoFormaPagamentoTrocoAbateDinheiro) + @",
                    " + SqlFilter.equalOnlyField(() => BloquearFechamentoMesaAberto) + @",
                    " + SqlFilter.equalOnlyField(() => BloquearFechamentoPedidoAberto) + @",
                    " + SqlFilter.equalOnlyField(() => BloquearFechamentoDeliveryAberto) + @",
                    " + SqlFilter.equalOnlyField(() => ResumoTotalTaxaEntrega) + @",
                    " + SqlFilter.equalOnlyField(() => EnviarEmailFechamento) + @",
                    " + SqlFilter.equalOnlyField(() => VendasIfood) + @",
                    " + SqlFilter.equalOnlyField(() => FundoTrocoNaoAbateCaixaDestino) + @",
                    " + SqlFilter.equalOnlyField(() => InformarSaldoParaProximaAbertura) + @",
                    " + SqlFilter.equalOnlyField(() => DiferencaUltimoFechamento) + @",
                    " + SqlFilter.equalOnlyField(() => ResumoSaldoProximaAbertura) + @",
                    " + SqlFilter.equalOnlyField(() => ConferenciaDinheiroIgualSaldoProximaAbertura) + @",
                    " + SqlFilter.equalOnlyField(() => ConferePix) + @",
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => BaixaAutomaticaCartaoPixOnFechamento) + @",
                    " + SqlFilter.equalOnlyField(() => Inativo) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => CaixaDestino__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => ConfereContaBancaria) + @",
                    " + SqlFilter.equalOnlyField(() => VisualizaObservacao) + @",
                    " + SqlFilter.equalOnlyField(() => ShipayClientId) + @",
                    " + SqlFilter.equalOnlyField(() => DetalhamentoRecebimento) + @"
                    ";

                /// <summary>
                /// Reads the current row of dr into a new Caixa, converting each column with the
                /// helper that matches the SqlDbType used for it in getParameters. It relies on
                /// buildIndex having been called for this reader; fillJoin reuses it unchanged.
                /// </summary>
                public override Caixa fill(SqlDataReader dr)
                {
                        // A new entity is created on every call, so rows read one after another in
                        // a loop share no state.
                        Caixa entity = new Caixa();
                        // The value buildIndex stored in Codigo is the column argument here, and
                        // toInt converts that column of the current row to the entity's int.
                        entity.Codigo = dr.toInt(Codigo);
                        // Nome goes through toString, matching the VarChar type used for it in
                        // getParameters.
                        entity.Nome = dr.toString(Nome);
                        // toDateTime matches the DateTime parameter type; this is the value
                        // DataAlteracaoForSave's condition is built on.
                        entity.Data_Alteracao = dr.toDateTime(Data_Alteracao);
                        entity.Caixa_Destino = dr.toInt(Caixa_Destino);
                        // From here the Bit columns are read with toBool; each call uses only its
                        // own field's value, so the assignments can appear in any order.
                        entity.Confere_Dinheiro = dr.toBool(Confere_Dinheiro);
                        entity.Confere_Cheque = dr.toBool(Confere_Cheque);
                        entity.Confere_Cartao = dr.toBool(Confere_Cartao);
                        entity.Confere_Parcelamento_Boleto = dr.toBool(Confere_Parcelamento_Boleto);
                        entity.Confere_Parcelamento_Carne = dr.toBool(Confere_Parcelamento_Carne);
                        entity.Confere_Parcelamento_Carteira = dr.toBool(Confere_Parcelamento_Carteira);
                        entity.Confere_Outros = dr.toBool(Confere_Outros);
                        // ConferePix is read here, out of declaration order, which is harmless
                        // because it uses its own lookup value.
                        entity.ConferePix = dr.toBool(ConferePix);
                        entity.Resumo_Vendedor = dr.toBool(Resumo_Vendedor);
                        entity.Resumo_Modo_Consumo = dr.toBool(Resumo_Modo_Consumo);
                        entity.Resumo_Movimento_Aberto = dr.toBool(Resumo_Movimento_Aberto);
                        entity.Detalhamento_Cancelamento_Mov = dr.toBool(Detalhamento_Cancelamento_Mov);
                        entity.Detalhamento_Cancelamento_Item = dr.toBool(Detalhamento_Cancelamento_Item);
                        entity.Isencao_Taxa_Servico = dr.toBool(Isencao_Taxa_Servico);
                        entity.Resumo_Produtos_Vendidos = dr.toBool(Resumo_Produtos_Vendidos);
                        entity.Informacao_Sobre_Pessoas = dr.toBool(Informacao_Sobre_Pessoas);
                        // Computado is read like any other Bit column; nothing in this method
                        // derives it from the other flags.
                        entity.Computado = dr.toBool(Computado);
                        entity.Fundo_Troco = dr.toBool(Fundo_Troco);
                        entity.Resumo_Vendas = dr.toBool(Resumo_Vendas);
                        entity.Resumo_Caixa = dr.toBool(Resumo_Caixa);
                        entity.ResumoFormaPagamento = dr.toBool(ResumoFormaPagamento);
                        entity.ResumoDelivery = dr.toBool(ResumoDelivery);
                        entity.DetalhamentoRetiradas = dr.toBool(DetalhamentoRetiradas);
                        entity.CaixaPadraoBridge = dr.toBool(CaixaPadraoBridge);
                        entity.ResumoFormaPagamentoTrocoAbateDinheiro = dr.toBool(ResumoFormaPagamentoTrocoAbateDinheiro);
                        entity.BloquearFechamentoMesaAberto = dr.toBool(BloquearFechamentoMesaAberto);
                        entity.BloquearFechamentoPedidoAberto = dr.toBool(BloquearFechamentoPedidoAberto);
                        entity.BloquearFechamentoDeliveryAberto = dr.toBool(BloquearFechamentoDeliveryAberto);
                        entity.ResumoTotalTaxaEntrega = dr.toBool(ResumoTotalTaxaEntrega);
                        entity.EnviarEmailFechamento = dr.toBool(EnviarEmailFechamento);
                        entity.VendasIfood = dr.toBool(VendasIfood);
                        entity.FundoTrocoNaoAbateCaixaDestino = dr.toBool(FundoTrocoNaoAbateCaixaDestino);
                        entity.InformarSaldoParaProximaAbertura = dr.toBool(InformarSaldoParaProximaAbertura);
                        entity.DiferencaUltimoFechamento = dr.toBool(DiferencaUltimoFechamento);
                        entity.ResumoSaldoProximaAbertura = dr.toBool(ResumoSaldoProximaAbertura);
                        entity.ConferenciaDinheiroIgualSaldoProximaAbertura = dr.toBool(ConferenciaDinheiroIgualSaldoProximaAbertura);
                        // Ide comes back through toGuid. This is the key PK compares on when the
                        // entity is later updated.
                        entity.Ide = dr.toGuid(Ide);
                        entity.SaveWeb = dr.toBool(SaveWeb);
                        entity.BaixaAutomaticaCartaoPixOnFechamento = dr.toBool(BaixaAutomaticaCartaoPixOnFechamento);
                        entity.Inativo = dr.toBool(Inativo);
                        // Status uses toInt, matching its Int parameter type rather than Bit.
                        entity.Status = dr.toInt(Status);
                        // CaixaDestino__Ide is read with toGuid and kept separate from the Int
                        // value read into Caixa_Destino above.
                        entity.CaixaDestino__Ide = dr.toGuid(CaixaDestino__Ide);
                        entity.ConfereContaBancaria = dr.toBool(ConfereContaBancaria);
                        entity.VisualizaObservacao = dr.toBool(VisualizaObservacao);
                        // ShipayClientId is read with toString, matching the VarChar parameter
                        // type.
                        entity.ShipayClientId = dr.toString(ShipayClientId);
                        entity.DetalhamentoRecebimento = dr.toBool(DetalhamentoRecebimento);
                        // The entity holds every column that getParameters writes, so a record
                        // read here and saved back sends each such property unchanged unless the
                        // caller edits it.
                        return entity;
                }

                /// <summary>
                /// Caixa has no related records read here, so the join variant reads exactly the
                /// columns fill reads. It relies on the lookups made by buildIndexJoin, which
                /// delegates to buildIndex.
                /// </summary>
                public override Caixa fillJoin(SqlDataReader dr)
                {
                        // Delegating keeps one conversion path, so a column added to fill is also
                        // picked up by joined reads.
                        Caixa entity = fill(dr);
                        return entity;
                }

                /// <summary>
                /// Stores, for each column, the value SqlFunction.getIndex returns for dr and the
                /// optional alias. fill later uses those values. Pass the alias that allFields was
                /// given when the query text was built, so the lookups and the selected columns
                /// agree. Call it again before filling from a reader whose columns are laid out
                /// differently.
                /// </summary>
                public override void buildIndex(SqlDataReader dr, string alias = null)
                {
                        // Each field is passed as a lambda, so the helper works from which member
                        // it names. Before this method runs every field holds 0, so a lookup based
                        // on the value could not tell Codigo from Nome.
                        Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
                        Nome = SqlFunction.getIndex(() => Nome, dr, alias);
                        Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
                        Caixa_Destino = SqlFunction.getIndex(() => Caixa_Destino, dr, alias);
                        // The Bit columns are looked up one by one in the same way. The order of
                        // these assignments does not matter, because each writes only its own
                        // field.
                        Confere_Dinheiro = SqlFunction.getIndex(() => Confere_Dinheiro, dr, alias);
                        Confere_Cheque = SqlFunction.getIndex(() => Confere_Cheque, dr, alias);
                        Confere_Cartao = SqlFunction.getIndex(() => Confere_Cartao, dr, alias);
                        Confere_Parcelamento_Boleto = SqlFunction.getIndex(() => Confere_Parcelamento_Boleto, dr, alias);
                        Confere_Parcelamento_Carne = SqlFunction.getIndex(() => Confere_Parcelamento_Carne, dr, alias);
                        Confere_Parcelamento_Carteira = SqlFunction.getIndex(() => Confere_Parcelamento_Carteira, dr, alias);
                        Confere_Outros = SqlFunction.getIndex(() => Confere_Outros, dr, alias);
                        Resumo_Vendedor = SqlFunction.getIndex(() => Resumo_Vendedor, dr, alias);
                        Resumo_Modo_Consumo = SqlFunction.getIndex(() => Resumo_Modo_Consumo, dr, alias);
                        Resumo_Movimento_Aberto = SqlFunction.getIndex(() => Resumo_Movimento_Aberto, dr, alias);
                        Detalhamento_Cancelamento_Mov = SqlFunction.getIndex(() => Detalhamento_Cancelamento_Mov, dr, alias);
                        Detalhamento_Cancelamento_Item = SqlFunction.getIndex(() => Detalhamento_Cancelamento_Item, dr, alias);
                        Isencao_Taxa_Servico = SqlFunction.getIndex(() => Isencao_Taxa_Servico, dr, alias);
                        Resumo_Produtos_Vendidos = SqlFunction.getIndex(() => Resumo_Produtos_Vendidos, dr, alias);
                        Informacao_Sobre_Pessoas = SqlFunction.getIndex(() => Informacao_Sobre_Pessoas, dr, alias);
                        Computado = SqlFunction.getIndex(() => Computado, dr, alias);
                        Fundo_Troco = SqlFunction.getIndex(() => Fundo_Troco, dr, alias);
                        Resumo_Vendas = SqlFunction.getIndex(() => Resumo_Vendas, dr, alias);
                        Resumo_Caixa = SqlFunction.getIndex(() => Resumo_Caixa, dr, alias);
                        ResumoFormaPagamento = SqlFunction.getIndex(() => ResumoFormaPagamento, dr, alias);
                        ResumoDelivery = SqlFunction.getIndex(() => ResumoDelivery, dr, alias);
                        DetalhamentoRetiradas = SqlFunction.getIndex(() => DetalhamentoRetiradas, dr, alias);
                        CaixaPadraoBridge = SqlFunction.getIndex(() => CaixaPadraoBridge, dr, alias);
                        ResumoFormaPagamentoTrocoAbateDinheiro = SqlFunction.getIndex(() => ResumoFormaPagamentoTrocoAbateDinheiro, dr, alias);
                        BloquearFechamentoMesaAberto = SqlFunction.getIndex(() => BloquearFechamentoMesaAberto, dr, alias);
                        BloquearFechamentoPedidoAberto = SqlFunction.getIndex(() => BloquearFechamentoPedidoAberto, dr, alias);
                        BloquearFechamentoDeliveryAberto = SqlFunction.getIndex(() => BloquearFechamentoDeliveryAberto, dr, alias);
                        ResumoTotalTaxaEntrega = SqlFunction.getIndex(() => ResumoTotalTaxaEntrega, dr, alias);
                        EnviarEmailFechamento = SqlFunction.getIndex(() => EnviarEmailFechamento, dr, alias);
                        VendasIfood = SqlFunction.getIndex(() => VendasIfood, dr, alias);
                        FundoTrocoNaoAbateCaixaDestino = SqlFunction.getIndex(() => FundoTrocoNaoAbateCaixaDestino, dr, alias);
                        InformarSaldoParaProximaAbertura = SqlFunction.getIndex(() => InformarSaldoParaProximaAbertura, dr, alias);
                        DiferencaUltimoFechamento = SqlFunction.getIndex(() => DiferencaUltimoFechamento, dr, alias);
                        ResumoSaldoProximaAbertura = SqlFunction.getIndex(() => ResumoSaldoProximaAbertura, dr, alias);
                        ConferenciaDinheiroIgualSaldoProximaAbertura = SqlFunction.getIndex(() => ConferenciaDinheiroIgualSaldoProximaAbertura, dr, alias);
                        // ConferePix sits here, after
                        // ConferenciaDinheiroIgualSaldoProximaAbertura, even though fill reads it
                        // earlier. Each field is independent, so the two orders need not match.
                        ConferePix = SqlFunction.getIndex(() => ConferePix, dr, alias);
                        // The lookup for the key column; fill reads Ide through this value, and PK
                        // builds on the same member.
                        Ide = SqlFunction.getIndex(() => Ide, dr, alias);
                        SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
                        BaixaAutomaticaCartaoPixOnFechamento = SqlFunction.getIndex(() => BaixaAutomaticaCartaoPixOnFechamento, dr, alias);
                        Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
                        Status = SqlFunction.getIndex(() => Status, dr, alias);
                        // CaixaDestino__Ide gets its own lookup, separate from Caixa_Destino
                        // above.
                        CaixaDestino__Ide = SqlFunction.getIndex(() => CaixaDestino__Ide, dr, alias);
                        ConfereContaBancaria = SqlFunction.getIndex(() => ConfereContaBancaria, dr, alias);
                        VisualizaObservacao = SqlFunction.getIndex(() => VisualizaObservacao, dr, alias);
                        ShipayClientId = SqlFunction.getIndex(() => ShipayClientId, dr, alias);
                        // The last lookup. Every field that fill reads is set by this method, so
                        // after it returns fill has a value for each column it converts.
                        DetalhamentoRecebimento = SqlFunction.getIndex(() => DetalhamentoRecebimento, dr, alias);
                }

                /// <summary>
                /// Delegates to buildIndex with the same reader and alias, because a joined read of
                /// Caixa uses no columns beyond its own table.
                /// </summary>
                public override void buildIndexJoin(SqlDataReader dr, string alias = null)
                {
                        buildIndex(dr, alias);
                }

                /// <summary>
                /// Builds the SELECT column list through SqlField.get, qualifying each column with
                /// alias when one is given. It lists the same columns that buildIndex looks up and
                /// fill converts, so a reader over this list has every column those methods need.
                /// Columns missing from the list would leave fill without data for them.
                /// </summary>
                public override string allFields(string alias = null) => @"
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => Data_Alteracao, alias) + @",
                " + SqlField.get(() => Caixa_Destino, alias) + @",
                " + SqlField.get(() => Confere_Dinheiro, alias) + @",
                " + SqlField.get(() => Confere_Cheque, alias) + @",
                " + SqlField.get(() => Confere_Cartao, alias) + @",
                " + SqlField.get(() => Confere_Parcelamento_Boleto, alias) + @",
                " + SqlField.get(() => Confere_Parcelamento_Carne, alias) + @",
                " + SqlField.get(() => Confere_Parcelamento_Carteira, alias) + @",
                " + SqlField.get(() => Confere_Outros, alias) + @",
                " + SqlField.get(() => Resumo_Vendedor, alias) + @",
                " + SqlField.get(() => Resumo_Modo_Consumo, alias) + @",
                " + SqlField.get(() => Resumo_Movimento_Aberto, alias) + @",
                " + SqlField.get(() => Detalhamento_Cancelamento_Mov, alias) + @",
                " + SqlField.get(() => Detalhamento_Cancelamento_Item, alias) + @",
                " + SqlField.get(() => Isencao_Taxa_Servico, alias) + @",
                " + SqlField.get(() => Resumo_Produtos_Vendidos, alias) + @",
                " + SqlField.get(() => Informacao_Sobre_Pessoas, alias) + @",
                " + SqlField.get(() => Computado, alias) + @",
                " + SqlField.get(() => Fundo_Troco, alias) + @",
                " + SqlField.get(() => Resumo_Vendas, alias) + @",
                " + SqlField.get(() => Resumo_Caixa, alias) + @",
                " + SqlField.get(() => ResumoFormaPagamento, alias) + @",
                " + SqlField.get(() => ResumoDelivery, alias) + @",
                " + SqlField.get(() => DetalhamentoRetiradas, alias) + @",
                " + SqlField.get(() => CaixaPadraoBridge, alias) + @",
                " + SqlField.get(() => ResumoFormaPagamentoTrocoAbateDinheiro, alias) + @",
                " + SqlField.get(() => BloquearFechamentoMesaAberto, alias) + @",
                " + SqlField.get(() => BloquearFechamentoPedidoAberto, alias) + @",
                " + SqlField.get(() => BloquearFechamentoDeliveryAberto, alias) + @",
                " + SqlField.get(() => ResumoTotalTaxaEntrega, alias) + @",
                " + SqlField.get(() => EnviarEmailFechamento, alias) + @",
                " + SqlField.get(() => VendasIfood, alias) + @",
                " + SqlField.get(() => FundoTrocoNaoAbateCaixaDestino, alias) + @",
                " + SqlField.get(() => InformarSaldoParaProximaAbertura, alias) + @",
                " + SqlField.get(() => DiferencaUltimoFechamento, alias) + @",
                " + SqlField.get(() => ResumoSaldoProximaAbertura, alias) + @",
                " + SqlField.get(() => ConferenciaDinheiroIgualSaldoProximaAbertura, alias) + @",
                " + SqlField.get(() => ConferePix, alias) + @",
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @",
                " + SqlField.get(() => BaixaAutomaticaCartaoPixOnFechamento, alias) + @",
                " + SqlField.get(() => Inativo, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => CaixaDestino__Ide, alias) + @",
                " + SqlField.get(() => ConfereContaBancaria, alias) + @",
                " + SqlField.get(() => VisualizaObservacao, alias) + @",
                " + SqlField.get(() => ShipayClientId, alias) + @",
                " + SqlField.get(() => DetalhamentoRecebimento, alias) + @"
                ";
        }
}
