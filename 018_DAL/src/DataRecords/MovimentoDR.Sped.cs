/*
 * Builds the parts of one SQL query that gathers movements for the SPED export, and maps the
 * result columns back onto this record and its related Sped records. selectCompleteForSped builds
 * the column list. It puts this record's own columns from selectForSped first, then those of the
 * operation, branch, customer or supplier, that party's city and country, and the NFe, NFCe, MDFe,
 * CFe and NFSe records. joinForSped builds the joins that bring those tables in. After the query
 * runs, the caller passes the open SqlDataReader to buildIndexJoinForSped, and each record stores
 * what getIndex returns for its columns. The city and the five document records get the same alias
 * argument in the select, join and index methods, which ties the three methods together.
 */
namespace DAL.DataRecords
{
    public partial class MovimentoDR : DALCore.DataRecords.MovimentoCoreDR
    {
        /// <summary>
        /// Replaces each of this record's SPED properties with the value SqlFunction.getIndex
        /// returns for that property and the reader dr, so dr should come from a query whose column
        /// list includes selectForSped. The properties set here and the columns listed in
        /// selectForSped are the same ones in the same order, so a column added to one belongs in
        /// the other too. Filial__Codigo, Operacao__Ide and Cli_For__Ide are not set here:
        /// joinForSped uses them only as join keys, and selectForSped does not select them.
        /// </summary>
        public void buildIndexForSped(System.Data.SqlClient.SqlDataReader dr)
        {
            // In each line, the property named in the lambda is also the property being assigned,
            // so whatever it held before is replaced by getIndex's result for it.
            Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Ide, dr);
            Sequencia = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Sequencia, dr);
            Tipo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Tipo, dr);
            Tipo_Operacao = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Tipo_Operacao, dr);
            Operacao__Codigo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Operacao__Codigo, dr);
            // The five document identifiers, from here to NFSeIdentificador, are the same
            // properties joinForSped matches against the Ide of the NFe, NFCe, MDFe, CFe and NFSe
            // records.
            NFe_Identificador = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => NFe_Identificador, dr);
            NFCe_Identificador = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => NFCe_Identificador, dr);
            MDFeIdentificador = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => MDFeIdentificador, dr);
            CFeIdentificador = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => CFeIdentificador, dr);
            NFSeIdentificador = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => NFSeIdentificador, dr);
            Nota_Entrada_Emissao = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Nota_Entrada_Emissao, dr);
            NotaEntradaRecebimento = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => NotaEntradaRecebimento, dr);
            Data = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Data, dr);
            Nota_Entrada = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Nota_Entrada, dr);
            Nota_Entrada_Chave_Acesso = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Nota_Entrada_Chave_Acesso, dr);
            Nota_Entrada_Modelo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Nota_Entrada_Modelo, dr);
            Observacao = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Observacao, dr);
            Valor_Aprox_Trib = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Aprox_Trib, dr);
            ValorAproximadoTributosEstadual = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => ValorAproximadoTributosEstadual, dr);
            ValorAproximadoTributosMunicipal = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => ValorAproximadoTributosMunicipal, dr);
            vFCP = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => vFCP, dr);
            vFCPST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => vFCPST, dr);
            vFCPSTRet = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => vFCPSTRet, dr);
            Valor_IPI = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_IPI, dr);
            Frete_Tipo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Frete_Tipo, dr);
            Valor_Seguro = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Seguro, dr);
            Valor_Frete = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Frete, dr);
            Valor_Outro = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_Outro, dr);
            // No method in this file filters on Efetivado or Desefetivado; they are only selected
            // and mapped like the other columns.
            Efetivado = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Efetivado, dr);
            Desefetivado = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Desefetivado, dr);
            Nota_Entrada_Serie = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Nota_Entrada_Serie, dr);
            Total_Final = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Total_Final, dr);
            Valor_PIS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_PIS, dr);
            Total_Desconto = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Total_Desconto, dr);
            Total_Produtos = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Total_Produtos, dr);
            Valor_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_ICMS, dr);
            Efetivado_Data = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Efetivado_Data, dr);
            Base_COFINS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_COFINS, dr);
            Valor_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_ICMS, dr);
            Base_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_ICMS, dr);
            Base_ICMS_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Base_ICMS_ST, dr);
            Valor_ICMS_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_ICMS_ST, dr);
            Valor_COFINS = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Valor_COFINS, dr);
            Delivery_Status = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Delivery_Status, dr);
            IndicadorPresenca = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => IndicadorPresenca, dr);
            IndicadorConsumidorFinal = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => IndicadorConsumidorFinal, dr);
            InformacoesFisco = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => InformacoesFisco, dr);
        }

        /// <summary>
        /// Maps one row of the full query built from selectCompleteForSped and joinForSped. It maps
        /// this movement's own columns first and then has each related record map its own, in the
        /// same order selectCompleteForSped lists them. The alias arguments here should stay the
        /// same as the ones passed for the same records in selectCompleteForSped and joinForSped.
        /// </summary>
        public void buildIndexJoinForSped(System.Data.SqlClient.SqlDataReader dr)
        {
            // This movement's own columns go first, just as selectForSped's output comes first in
            // selectCompleteForSped.
            buildIndexForSped(dr);
            // The operation, branch and customer or supplier are mapped without an alias argument,
            // matching their selectForSped calls and their joins, which also take none.
            OperacaoSpedDR.buildIndexForSped(dr);
            FilialSpedDR.buildIndexForSped(dr);
            CliForSpedDR.buildIndexForSped(dr);
            // CidadesSpedDR and PaisSpedDR are reached through CliForSpedDR, so they map the city
            // and country of the customer or supplier this movement is joined to.
            CliForSpedDR.CidadesSpedDR.buildIndexForSped(dr, aliasCidCliente);
            CliForSpedDR.PaisSpedDR.buildIndexForSped(dr);
            // Each document record gets its own alias, the one passed for it in
            // selectCompleteForSped and in its join.
            NFeSpedDR.buildIndexForSped(dr, aliasNFe);
            NFCeSpedDR.buildIndexForSped(dr, aliasNFCe);
            MDFeSpedDR.buildIndexForSped(dr, aliasMDFe);
            CFeSpedDR.buildIndexForSped(dr, aliasCFe);
            NFSeSpedDR.buildIndexForSped(dr, aliasNFSe);
        }

        /// <summary>
        /// Returns this movement's column list for the SPED query. Each entry is SqlField.get for
        /// one property, and the verbatim strings put a comma, a line break and indentation between
        /// entries. The last entry is followed only by whitespace, with no trailing comma, so
        /// selectCompleteForSped can add a comma and further columns straight after it.
        /// </summary>
        public string selectForSped()
        {
            // For example, adding a property X takes one more SqlField.get(() => X) entry here and
            // one more getIndex(() => X, dr) assignment in buildIndexForSped, at the same position
            // in both.
            return DALCore.Databases.SqlRecords.SqlField.get(() => Ide) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Sequencia) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Tipo) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Tipo_Operacao) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Operacao__Codigo) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => NFe_Identificador) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => NFCe_Identificador) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => MDFeIdentificador) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => CFeIdentificador) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => NFSeIdentificador) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Nota_Entrada_Emissao) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => NotaEntradaRecebimento) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Data) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Nota_Entrada) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Nota_Entrada_Chave_Acesso) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Nota_Entrada_Modelo) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Observacao) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_Aprox_Trib) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => ValorAproximadoTributosEstadual) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => ValorAproximadoTributosMunicipal) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => vFCP) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => vFCPST) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => vFCPSTRet) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_IPI) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Frete_Tipo) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_Seguro) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_Frete) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_Outro) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Efetivado) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Desefetivado) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Nota_Entrada_Serie) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Total_Final) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_PIS) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Total_Desconto) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Total_Produtos) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_ICMS) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Efetivado_Data) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Base_COFINS) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_ICMS) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Base_ICMS) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Base_ICMS_ST) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_ICMS_ST) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Valor_COFINS) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => Delivery_Status) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => IndicadorPresenca) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => IndicadorConsumidorFinal) + @",
                   " + DALCore.Databases.SqlRecords.SqlField.get(() => InformacoesFisco) + @"
                   ";
        }

        /// <summary>
        /// Builds the complete column list by appending each related record's selectForSped output
        /// after this movement's columns, with a comma between pieces. The result holds only
        /// columns. The tables those columns come from are brought in by joinForSped, and
        /// buildIndexJoinForSped maps the pieces in the same order they are listed here.
        /// </summary>
        public string selectCompleteForSped()
        {
            // Only the city and the five document records take an alias argument. Operation,
            // branch, customer and country call their selectForSped without one.
            return selectForSped() + @",
                   " + OperacaoSpedDR.selectForSped() + @",
                   " + FilialSpedDR.selectForSped() + @",
                   " + CliForSpedDR.selectForSped() + @",
                   " + CliForSpedDR.CidadesSpedDR.selectForSped(aliasCidCliente) + @",
                   " + CliForSpedDR.PaisSpedDR.selectForSped() + @",
                   " + NFeSpedDR.selectForSped(aliasNFe) + @",
                   " + NFCeSpedDR.selectForSped(aliasNFCe) + @",
                   " + MDFeSpedDR.selectForSped(aliasMDFe) + @",
                   " + CFeSpedDR.selectForSped(aliasCFe) + @",
                   " + NFSeSpedDR.selectForSped(aliasNFSe);
        }

        /// <summary>
        /// Returns the JOIN clauses linking this movement to its related tables, one per line, for
        /// a query whose column list comes from selectCompleteForSped. The city join matches two
        /// columns pairwise, the customer's UF against the city's UF and the customer's Cidade
        /// against the city's Cidade, given as two lists of Expression&lt;Func&lt;int&gt;&gt;. The
        /// city and country joins use columns of CliForSpedDR, so they stay after the join that
        /// brings in the customer or supplier.
        /// </summary>
        public string joinForSped()
        {
            // The joins are INNER but the customer's city and country, which a customer may be
            // saved without: a movement comes back only when it has a matching NFe, NFCe, MDFe,
            // CFe and NFSe row, as well as a branch, operation and customer or supplier. Switching
            // a join to another TIPO_JOIN value changes which movements reach the export.
            return DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, 
                                                             NFeSpedDR.TABLE_ALIAS, () => NFe_Identificador, () => NFeSpedDR.Ide,
                                                             TABLE_ALIAS, null, aliasNFe) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER,
                                                             NFCeSpedDR.TABLE_ALIAS, () => NFCe_Identificador, () => NFCeSpedDR.Ide,
                                                             "", null, aliasNFCe) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, 
                                                             MDFeSpedDR.TABLE_ALIAS, () => MDFeIdentificador, () => MDFeSpedDR.Ide,
                                                             "", null, aliasMDFe) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, 
                                                             CFeSpedDR.TABLE_ALIAS, () => CFeIdentificador, () => CFeSpedDR.Ide,
                                                             "", null, aliasCFe) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, 
                                                             NFSeSpedDR.TABLE_ALIAS, () => NFSeIdentificador, () => NFSeSpedDR.Ide,
                                                             "", null, aliasNFSe) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, 
                                                             FilialSpedDR.TABLE_ALIAS, () => Filial__Codigo, () => FilialSpedDR.Codigo) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, 
                                                             OperacaoSpedDR.TABLE_ALIAS, () => Operacao__Ide, () => OperacaoSpedDR.Ide) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, 
                                                             CliForSpedDR.TABLE_ALIAS, () => Cli_For__Ide, () => CliForSpedDR.Ide) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT_JOIN, 
                                                             CliForSpedDR.CidadesSpedDR.TABLE_ALIAS, 
                                                             new System.Collections.Generic.List<
                                                                 System.Linq.Expressions.Expression<System.Func<int>>> {
                                                                     () => CliForSpedDR.UF, () => CliForSpedDR.Cidade }, 
                                                             new System.Collections.Generic.List<
                                                                 System.Linq.Expressions.Expression<System.Func<int>>> { 
                                                                     () => CliForSpedDR.CidadesSpedDR.UF, 
                                                                     () => CliForSpedDR.CidadesSpedDR.Cidade }, "", null, aliasCidCliente, true) + @"
                      " + DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT_JOIN,
                                                             CliForSpedDR.PaisSpedDR.TABLE_ALIAS, () => CliForSpedDR.Pais__Ide, () => CliForSpedDR.PaisSpedDR.Ide) + @"
                    ";
        }
    }
}
