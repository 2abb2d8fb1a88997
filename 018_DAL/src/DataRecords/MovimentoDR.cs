/*
 * Maps movement rows from SqlDataReader results into Movimento entities and sales-by-CFOP report
 * rows, and builds the matching SQL select lists and join clauses. Each feature follows one
 * pattern. A select or join builder produces the SQL text. A buildIndex method looks up each
 * column's position in the reader and stores it in the record's int field of the same name. A fill
 * method then reads the current row through those stored positions. The buildIndex call must run
 * on a reader before its matching fill, because fill reads whatever positions the fields hold at
 * that moment. Nested record objects such as Cli_ForDR, NFeDR and FilialDR keep their own
 * positions and are filled alongside the movement.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;

using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;

using Entity;
using Entity.Reports;

using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class MovimentoDR : MovimentoCoreDR
    {
        /// <summary>
        /// Record for the product-line columns; the CFOP report builder, indexer and filler all
        /// reach through it, so it must be set before any of them runs.
        /// </summary>
        public Movimento_ProdutoDR Movimento_ProdutoDR;

        public int ProdutosContados;
        public int UnidadesContadas;

        public int ValorTotalMovimentos;
        public int ValorTotalMovimentosComNotaEnviada;
        public int ValorTotalMovimentosComNotaCancelada;

        public int ValorTotalVenda;
        public int ValorTotalComissao;
        public int Mesa__Ide;
        //Aliases das joins
        private const string aliasCxMov           = "CxMov";
        /// <summary>
        /// Cidades is joined twice, once for the branch and once for the client, so each copy gets
        /// its own table alias and buildIndexJoin indexes each copy under its own alias; without
        /// distinct aliases the two sets of city columns could not be told apart.
        /// </summary>
        private const string aliasCidFilial       = "CidFilial";
        private const string aliasCidCliente      = "CidCliente";
        /// <summary>
        /// Alias under which buildIndexJoin looks for the client's Vendedor_Obrigatorio columns.
        /// </summary>
        private const string aliasVndObr          = "VndObr";
        /// <summary>
        /// Caixa also appears for the movement itself under aliasCxMov, so the seller's copy of
        /// Caixa takes this separate alias.
        /// </summary>
        private const string aliasCxVndMov        = "CxVndMov";
        /// <summary>
        /// For NFe through NFSe, buildIndexJoin indexes the note records under these public names,
        /// so whatever SQL joins those tables must use exactly the same aliases.
        /// </summary>
        public const  string aliasNFe             = "NFe";
        public const  string aliasNFCe            = "NFCe";
        public const  string aliasMDFe            = "MDFe";
        public const  string aliasCFe             = "CFe";
        public const  string aliasNFSe            = "NFSe";
        public const  string aliasAbertoPor       = "AbertoPor";
        public const  string aliasEfetivadoPor    = "EfetivadoPor";
        public const  string aliasOperador        = "Operador";
        public const  string aliasVndMov          = "VndMov";
        public const  string aliasTicketImpressao = "TicketImpressoPor";
        public const  string aliasConferidoPor    = "ConferidoPor";
        public const  string aliasVendedor2       = "aliasVendedor2";
        /// <summary>
        /// True when at least one of the Needs flags is set; a flag not listed in this OR chain
        /// does not affect the result.
        /// </summary>
        public bool needsAny() { return (NeedsOperacao || NeedsCaixa || NeedsMesa || NeedsFilial || NeedsVendedor || NeedsOperador || NeedsTicketImpressaoPor || NeedsContato || NeedsComplemento); }
        #region Join com Cliente

        #region Join para verificar o status do envio das NF's
        /// <summary>
        /// Indexes the movement and every joined record in one pass over the reader's columns. The
        /// alias argument applies only to the movement's own columns, while the nested records use
        /// either no alias or the fixed aliases above, so the query must name its joined tables to
        /// match.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, alias);
            OperacaoDR.buildIndex(dr);
            CaixaDR.buildIndex(dr, aliasCxMov);
            FilialDR.buildIndex(dr);
            FilialDR.CidadesDR.buildIndex(dr, aliasCidFilial);
            Cli_ForDR.buildIndex(dr);
            Cli_ForDR.CidadesDR.buildIndex(dr, aliasCidCliente);
            Cli_ForDR.Tabela_ObrigatoriaDR.buildIndex(dr);
            Cli_ForDR.PaisDR.buildIndex(dr);
            Cli_ForDR.Vendedor_ObrigatorioDR.buildIndex(dr, aliasVndObr);
            VendedorDR.buildIndex(dr, aliasVndMov);
            VendedorDR.CaixaDR.buildIndex(dr, aliasCxVndMov);
            NFeDR.buildIndex(dr, aliasNFe);
            NFCeDR.buildIndex(dr, aliasNFCe);
            MDFeDR.buildIndex(dr, aliasMDFe);
            CFeDR.buildIndex(dr, aliasCFe);
            NFSeDR.buildIndex(dr, aliasNFSe);
        }
        #endregion
        /// <summary>
        /// Select list for the client join: the movement's columns followed by the client's, the
        /// layout buildIndexJoinCliente and fillJoinCliente expect.
        /// </summary>
        public string selectJoinCliente()
        {
            return allFields() + ", " + Cli_ForDR.allFields();
        }
        public string joinCliente()
        {
            // INNER join on the movement's Cli_For__Ide against the client's Ide, so movements
            // with no matching client row drop out of the result.
            var join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER,
                                         Cli_ForDR.TABLE_ALIAS,   () => this.Cli_For__Ide,
                                         () => Cli_ForDR.Ide,
                                         TABLE_ALIAS);

            // A null result from SqlJoin.join becomes an empty string so callers can concatenate
            // the clause straight into SQL text.
            return join ?? "";
        }

        /// <summary>
        /// Indexes movement and client columns without aliases, matching the output of
        /// selectJoinCliente and joinCliente; call before fillJoinCliente.
        /// </summary>
        public void buildIndexJoinCliente(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr);
            Cli_ForDR.buildIndex(dr);
        }

        public Movimento fillJoinCliente(SqlDataReader dr)
        {
            // The movement is filled first and the client is attached to it, both read from the
            // same current row.
            Movimento mov = this.fill(dr);
            mov.Cli_For = Cli_ForDR.fill(dr);
            return mov;
        }
        #endregion

        #region Relatorio de Vendas por Cfop

        /// <summary>
        /// Preenche a persist com os dados contido no dr
        /// </summary>
        /// <param name="dr">SqlDataReader com os dados</param>
        public Rel_Vendas_PorCFOP fillRelatorioVendasPorCfop(SqlDataReader dr)
        {
            // Reads one report row entirely through the positions set by
            // buildIndexRelatorioVendasPorCfop, mixing product-line, movement, note and branch
            // columns; without that indexing it reads whatever positions the fields held before.
            var relatVendasPorCfop = new Rel_Vendas_PorCFOP();
            relatVendasPorCfop.CFOP = dr.toInt(Movimento_ProdutoDR.CFOP);
            relatVendasPorCfop.IcmsCst = dr.toString(Movimento_ProdutoDR.ICMS_CST);
            relatVendasPorCfop.Csosn = dr.toString(Movimento_ProdutoDR.CSOSN);
            relatVendasPorCfop.Movimento_Ide = dr.toGuid(Movimento_ProdutoDR.Movimento__Ide);
            relatVendasPorCfop.Data = dr.toDateTime(Data);
            relatVendasPorCfop.Data_Emissao = dr.toDateTime(NFeDR.Data_Emissao);
            relatVendasPorCfop.Data_Autorizacao = dr.toDateTime(NFeDR.Data_Autorizacao);
            relatVendasPorCfop.Seq = dr.toInt(Sequencia);
            relatVendasPorCfop.Chave_Acesso = dr.toString(NFeDR.Chave_Acesso);
            relatVendasPorCfop.Numero_Nota = dr.toInt(NFeDR.Numero_Nota);
            relatVendasPorCfop.Protocolo_Autorizacao = dr.toString(NFeDR.Protocolo_Autorizacao);
            // Branch code and tax regime go into the report row's nested Filial object, not onto
            // the row itself.
            relatVendasPorCfop.Filial.Codigo = dr.toInt(Filial__Codigo);
            relatVendasPorCfop.MovTipo = dr.toString(Movimento_ProdutoDR.Tipo);
            relatVendasPorCfop.NFeModelo = dr.toInt(NFeDR.Modelo);
            relatVendasPorCfop.NFeCancelado = dr.toBool(NFeDR.Cancelado);
            relatVendasPorCfop.NFeInutilizada = dr.toBool(NFeDR.Inutilizada);
            relatVendasPorCfop.NFeCodigo_Status = dr.toInt(NFeDR.Codigo_Status);
            relatVendasPorCfop.NFeTipo_Emissao = dr.toInt(NFeDR.Tipo_Emissao);
            // Valor comes from the product line's final value, so each row's amount belongs to one
            // product line rather than to the movement total.
            relatVendasPorCfop.Valor = dr.toDecimal(Movimento_ProdutoDR.Valor_Final);
            relatVendasPorCfop.Filial.RegimeTributario = dr.toInt(FilialDR.RegimeTributario);
            relatVendasPorCfop.Serie = dr.toInt(NFeDR.Serie);
            relatVendasPorCfop.Descricao_Status = dr.toString(NFeDR.Descricao_Status);
            return relatVendasPorCfop;
        }
        /// <summary>
        /// Stores the reader position of each report column in the field that names it. The lambda
        /// identifies the column, and the returned position overwrites that same field. The same
        /// alias is passed for every column, including those on the product-line, note and branch
        /// records.
        /// </summary>
        public void buildIndexRelatorioVendasPorCfop(SqlDataReader dr, String alias = null)
        {
            this.Movimento_ProdutoDR.CFOP = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.CFOP, dr, alias);
            this.Movimento_ProdutoDR.ICMS_CST = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.ICMS_CST, dr, alias);
            this.Movimento_ProdutoDR.CSOSN = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.CSOSN, dr, alias);
            this.Movimento_ProdutoDR.Movimento__Ide = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Movimento__Ide, dr, alias);
            this.Movimento_ProdutoDR.Tipo = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Tipo, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            // Note columns are looked up with the same alias as the movement's, so the query must
            // expose all report columns under that single alias, or under none.
            this.NFeDR.Data_Emissao = SqlFunction.getIndex(() => NFeDR.Data_Emissao, dr, alias);
            this.NFeDR.Data_Autorizacao = SqlFunction.getIndex(() => NFeDR.Data_Autorizacao, dr, alias);
            this.Sequencia = SqlFunction.getIndex(() => Sequencia, dr, alias);
            this.NFeDR.Chave_Acesso = SqlFunction.getIndex(() => NFeDR.Chave_Acesso, dr, alias);
            this.NFeDR.Numero_Nota = SqlFunction.getIndex(() => NFeDR.Numero_Nota, dr, alias);
            this.NFeDR.Protocolo_Autorizacao = SqlFunction.getIndex(() => NFeDR.Protocolo_Autorizacao, dr, alias);
            // The position of the movement's Filial__Codigo column is stored in Filial__Codigo,
            // which fillRelatorioVendasPorCfop reads for the branch code.
            this.Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            this.NFeDR.Modelo = SqlFunction.getIndex(() => NFeDR.Modelo, dr, alias);
            this.NFeDR.Cancelado = SqlFunction.getIndex(() => NFeDR.Cancelado, dr, alias);
            this.NFeDR.Inutilizada = SqlFunction.getIndex(() => NFeDR.Inutilizada, dr, alias);
            this.NFeDR.Codigo_Status = SqlFunction.getIndex(() => NFeDR.Codigo_Status, dr, alias);
            this.NFeDR.Tipo_Emissao = SqlFunction.getIndex(() => NFeDR.Tipo_Emissao, dr, alias);
            // The final-value position is stored on the product-line record, which is where
            // fillRelatorioVendasPorCfop reads Valor from.
            this.Movimento_ProdutoDR.Valor_Final = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Valor_Final, dr, alias);
            this.FilialDR.RegimeTributario = SqlFunction.getIndex(() => FilialDR.RegimeTributario, dr, alias);
            this.NFeDR.Serie = SqlFunction.getIndex(() => NFeDR.Serie, dr, alias);
            this.NFeDR.Descricao_Status = SqlFunction.getIndex(() => NFeDR.Descricao_Status, dr, alias);
        }

        /// <summary>
        /// Builds the report's select list as alias-qualified column names, one per line; pass the
        /// same alias given to buildIndexRelatorioVendasPorCfop so both sides agree on column
        /// names.
        /// </summary>
        public string allFieldsTableAndFieldRelVendasPorCfop(string alias = null)
        {
            // The verbatim interpolated string keeps its line breaks and indentation, which SQL
            // treats as whitespace between the comma-separated columns.
            return $@"
                {SqlField.tableAndField(() => Movimento_ProdutoDR.CFOP, alias)},
                {SqlField.tableAndField(() => Movimento_ProdutoDR.ICMS_CST, alias)},
                {SqlField.tableAndField(() => Movimento_ProdutoDR.CSOSN, alias)},
                {SqlField.tableAndField(() => Movimento_ProdutoDR.Movimento__Ide, alias)},
                {SqlField.tableAndField(() => Movimento_ProdutoDR.Tipo, alias)},
                {SqlField.tableAndField(() => Data, alias)},
                {SqlField.tableAndField(() => NFeDR.Data_Emissao, alias)},
                {SqlField.tableAndField(() => NFeDR.Data_Autorizacao, alias)},
                {SqlField.tableAndField(() => Sequencia, alias)},
                {SqlField.tableAndField(() => NFeDR.Chave_Acesso, alias)},
                {SqlField.tableAndField(() => NFeDR.Numero_Nota, alias)},
                {SqlField.tableAndField(() => NFeDR.Protocolo_Autorizacao, alias)},
                {SqlField.tableAndField(() => Filial__Codigo, alias)},
                {SqlField.tableAndField(() => NFeDR.Modelo, alias)},
                {SqlField.tableAndField(() => NFeDR.Cancelado, alias)},
                {SqlField.tableAndField(() => NFeDR.Inutilizada, alias)},
                {SqlField.tableAndField(() => NFeDR.Codigo_Status, alias)},
                {SqlField.tableAndField(() => NFeDR.Tipo_Emissao, alias)},
                {SqlField.tableAndField(() => FilialDR.RegimeTributario, alias)},
                {SqlField.tableAndField(() => NFeDR.Serie, alias)},
                {SqlField.tableAndField(() => NFeDR.Descricao_Status, alias)}
                ";
        }

        #endregion

        /// <summary>
        /// Pairs with fillJoinNF: indexes the movement's full column set and the note's full column
        /// set, both unaliased.
        /// </summary>
        public void buildIndexJoinNF(SqlDataReader dr)
        {
            this.buildIndex(dr);
            NFeDR.buildIndex(dr);
        }

        /// <summary>
        /// Indexes only the columns fillJoinRelatNF reads: the movement's identity, date, sequence
        /// and total, plus the note's dates, numbers, status flags and stored XML documents. No
        /// alias is used, so the query must expose these columns under their plain names.
        /// </summary>
        public void buildIndexJoinRelatNF(SqlDataReader dr)
        {
            Ide                             = SqlFunction.getIndex(() => Ide, dr);
            Data                            = SqlFunction.getIndex(() => Data, dr);
            Sequencia                       = SqlFunction.getIndex(() => Sequencia, dr);
            Total_Final                     = SqlFunction.getIndex(() => Total_Final, dr);
            NFeDR.Data_Emissao              = SqlFunction.getIndex(() => NFeDR.Data_Emissao, dr);
            NFeDR.Data_Autorizacao          = SqlFunction.getIndex(() => NFeDR.Data_Autorizacao, dr);
            NFeDR.Chave_Acesso              = SqlFunction.getIndex(() => NFeDR.Chave_Acesso, dr);
            NFeDR.Protocolo_Autorizacao     = SqlFunction.getIndex(() => NFeDR.Protocolo_Autorizacao, dr);
            NFeDR.Numero_Nota               = SqlFunction.getIndex(() => NFeDR.Numero_Nota, dr);
            NFeDR.Serie                     = SqlFunction.getIndex(() => NFeDR.Serie, dr);
            NFeDR.Cancelado                 = SqlFunction.getIndex(() => NFeDR.Cancelado, dr);
            NFeDR.Inutilizada               = SqlFunction.getIndex(() => NFeDR.Inutilizada, dr);
            NFeDR.Encerrado                 = SqlFunction.getIndex(() => NFeDR.Encerrado, dr);
            NFeDR.Codigo_Status             = SqlFunction.getIndex(() => NFeDR.Codigo_Status, dr);
            NFeDR.Tipo_Emissao              = SqlFunction.getIndex(() => NFeDR.Tipo_Emissao, dr);
            NFeDR.Modelo                    = SqlFunction.getIndex(() => NFeDR.Modelo, dr);
            NFeDR.XML_Documento             = SqlFunction.getIndex(() => NFeDR.XML_Documento, dr);
            NFeDR.XML_Autorizacao           = SqlFunction.getIndex(() => NFeDR.XML_Autorizacao, dr);
            NFeDR.XML_Canc                  = SqlFunction.getIndex(() => NFeDR.XML_Canc, dr);
            NFeDR.XML_Retorno_Canc          = SqlFunction.getIndex(() => NFeDR.XML_Retorno_Canc, dr);
            NFeDR.XML_Inutilizada           = SqlFunction.getIndex(() => NFeDR.XML_Inutilizada, dr);
            NFeDR.XML_Retorno_Inutilizada   = SqlFunction.getIndex(() => NFeDR.XML_Retorno_Inutilizada, dr);
            NFeDR.Ide                       = SqlFunction.getIndex(() => NFeDR.Ide, dr);
            NFeDR.Exportada                 = SqlFunction.getIndex(() => NFeDR.Exportada, dr);
            NFeDR.Tipo_Ambiente             = SqlFunction.getIndex(() => NFeDR.Tipo_Ambiente, dr);
            NFeDR.DadoIntegracao            = SqlFunction.getIndex(() => NFeDR.DadoIntegracao, dr);
        }

        /// <summary>
        /// Fills the complete movement and then its note from the current row; buildIndexJoinNF
        /// must have run on this reader first.
        /// </summary>
        public Movimento fillJoinNF(SqlDataReader dr)
        {
            Movimento mov = this.fill(dr);
            mov.NFe = NFeDR.fill(dr);
            return mov;
        }

        public Movimento fillJoinRelatNF(SqlDataReader dr)
        {
            // Builds the Movimento by hand instead of calling fill, so only the columns indexed by
            // buildIndexJoinRelatNF are set and every other property keeps its default.
            Movimento movimento                         = new Movimento();
            movimento.Ide                               = dr.toGuid(this.Ide);
            movimento.Data                              = dr.toDateTime(this.Data);
            movimento.Sequencia                         = dr.toInt(this.Sequencia);
            movimento.Total_Final                       = dr.toDecimal(this.Total_Final);
            movimento.NFe.Data_Emissao                  = dr.toDateTime(NFeDR.Data_Emissao);
            movimento.NFe.Data_Autorizacao              = dr.toDateTime(NFeDR.Data_Autorizacao);
            movimento.NFe.Chave_Acesso                  = dr.toString(NFeDR.Chave_Acesso);
            movimento.NFe.Protocolo_Autorizacao         = dr.toString(NFeDR.Protocolo_Autorizacao);
            movimento.NFe.Numero_Nota                   = dr.toInt(NFeDR.Numero_Nota);
            movimento.NFe.Serie                         = dr.toInt(NFeDR.Serie);
            movimento.NFe.Cancelado                     = dr.toBool(NFeDR.Cancelado);
            movimento.NFe.Inutilizada                   = dr.toBool(NFeDR.Inutilizada);
            movimento.NFe.Encerrado                     = dr.toBool(NFeDR.Encerrado);
            movimento.NFe.Codigo_Status                 = dr.toInt(NFeDR.Codigo_Status);
            movimento.NFe.Tipo_Emissao                  = dr.toInt(NFeDR.Tipo_Emissao);
            movimento.NFe.Modelo                        = dr.toInt(NFeDR.Modelo);
            movimento.NFe.XML_Documento                 = dr.toString(NFeDR.XML_Documento);
            movimento.NFe.XML_Autorizacao               = dr.toString(NFeDR.XML_Autorizacao);
            movimento.NFe.XML_Canc                      = dr.toString(NFeDR.XML_Canc);
            movimento.NFe.XML_Retorno_Canc              = dr.toString(NFeDR.XML_Retorno_Canc);
            movimento.NFe.XML_Inutilizada               = dr.toString(NFeDR.XML_Inutilizada);
            movimento.NFe.XML_Retorno_Inutilizada       = dr.toString(NFeDR.XML_Retorno_Inutilizada);
            movimento.NFe.Ide                           = dr.toGuid(NFeDR.Ide);
            movimento.NFe.Exportada                     = dr.toInt(NFeDR.Exportada);
            movimento.NFe.Tipo_Ambiente                 = dr.toInt(NFeDR.Tipo_Ambiente);
            // The note's movement key is copied from the Ide read above rather than from a column,
            // which links the note object back to its movement.
            movimento.NFe.Movimento__Ide                = movimento.Ide;
            movimento.NFe.DadoIntegracao                = dr.toString(NFeDR.DadoIntegracao);
            return movimento;
        }

        /// <summary>
        /// Select list for the NFe search: movement, client, client city and note columns, covering
        /// every table that joinForSearchWithNFe brings in.
        /// </summary>
        public string allFieldsForSearchWithNFe()
        {
            return allFields() + ", " + Cli_ForDR.allFields() + ", " + Cli_ForDR.CidadesDR.allFields() + ", " + NFeDR.allFields();
        }

        /// <summary>
        /// Chains three join clauses, separated by verbatim line-break strings that only add
        /// whitespace to the SQL: first the client, then the note, then the client's city.
        /// </summary>
        public string joinForSearchWithNFe()
        {
            // The client join is INNER. The note join matches NFeDR.Ide to the movement's
            // NFe_Identificador and is also INNER, so movements without a note are left out. The
            // city join is built with TIPO_JOIN.NENHUM and matches UF and Cidade together. Its two
            // key lists are paired by position, so UF meets UF and Cidade meets Cidade.
            return SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER,
                                         Cli_ForDR.TABLE_ALIAS, () => this.Cli_For__Ide,
                                         () => Cli_ForDR.Ide,
                                         TABLE_ALIAS) +

                        $@"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER,
                                         NFeDR.TABLE_ALIAS, () => NFeDR.Ide,
                                         () => this.NFe_Identificador,
                                         "") +

                        $@"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.NENHUM, Cli_ForDR.CidadesDR.TABLE_ALIAS, new List<Expression<Func<int>>>(){ () => this.Cli_ForDR.UF, () => this.Cli_ForDR.Cidade}, new List<Expression<Func<int>>>(){ () => this.Cli_ForDR.CidadesDR.UF, () => this.Cli_ForDR.CidadesDR.Cidade}, "", null, null, false) +

                        $@"
                        ";
        }
    }
}
