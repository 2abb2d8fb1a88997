/*
 * Fills a Movimento_ProdutoCoreDR record, a DataRecord over Entity.Movimento_Produto, with one int
 * per property. Each int comes from SqlFunction.getIndex<int>, which is given a lambda naming that
 * property, the open SqlDataReader and an optional alias. buildIndex overrides the base record's
 * method and makes 294 such calls in a fixed order. Each call stores its result on the same record
 * before the next one starts. The reader and alias pass through unchanged to every call, so all
 * properties are resolved against one reader and one alias. Calling it again overwrites the same
 * properties.
 */
namespace DALCore.DataRecords
{   public partial class Movimento_ProdutoCoreDR : DALCore.Databases.DataRecord<Entity.Movimento_Produto>
    {
        /// <summary>
        /// Takes the reader whose columns are being mapped and an alias that is null when a caller
        /// leaves it out. A null alias is passed on as is, with no check or substitution here, so
        /// getIndex alone decides how null is handled. The method returns nothing: its whole effect
        /// is the assignments below. It calls neither Read nor Close on dr, so positioning and
        /// disposing the reader stay with the caller.
        /// </summary>
        public override void buildIndex(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            // Worked trace: with alias "mp", this line calls getIndex<int>(() => this.Ide, dr,
            // "mp") and stores the returned int in Ide. The assignment happens only after getIndex
            // returns. So anything the helper obtains through the lambda is the value Ide held
            // before this line ran, not the value being written.
            this.Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Ide, dr, alias);
            // Every following line repeats one pattern: the assignment target and the member
            // inside the lambda must be the same property. If a copied line kept one property in
            // the lambda but assigned another, the helper would be handed one member while its
            // result landed in a different one, and nothing in this method would notice.
            this.Tipo = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Tipo, dr, alias);
            this.Filial__Codigo = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Filial__Codigo, dr, alias);
            this.Sequencia = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Sequencia, dr, alias);
            // The generic argument is int on this line and on every other. Whatever the underlying
            // column holds, the value kept on the record is the int that getIndex returns, and
            // each target property must accept an int.
            this.Movimento__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Movimento__Ide, dr, alias);
            this.Linha = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Linha, dr, alias);
            this.Produto__Codigo = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Produto__Codigo, dr, alias);
            // The calls run strictly in sequence with no try/catch. If getIndex throws while
            // handling Qtde, then Ide through Produto__Codigo already hold their new ints, while
            // Qtde and every later property keep their values from before the call. The exception
            // then reaches the caller with the record only partly updated.
            this.Qtde = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Qtde, dr, alias);
            this.Valor_Unit = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Unit, dr, alias);
            this.Valor_Total = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Total, dr, alias);
            this.Desc_Valor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Desc_Valor, dr, alias);
            this.Valor_Final = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Final, dr, alias);
            // No result here is passed to a later call; each line uses only dr, alias and its own
            // property. Moving lines changes only which properties are already refreshed when a
            // call throws partway, not what value any one property receives.
            this.Base_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Base_ICMS, dr, alias);
            this.Valor_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_ICMS, dr, alias);
            this.Base_ICMS_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Base_ICMS_ST, dr, alias);
            this.Valor_ICMS_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_ICMS_ST, dr, alias);
            this.Valor_PIS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_PIS, dr, alias);
            this.Valor_COFINS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_COFINS, dr, alias);
            this.Valor_Aprox_Trib = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Aprox_Trib, dr, alias);
            this.ICMS_CST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ICMS_CST, dr, alias);
            this.PIS_COFINS_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.PIS_COFINS_ST, dr, alias);
            // CFOP and CFOP_Original are separate properties with separate calls. Resolving one
            // does not set the other, and removing either line leaves that property holding
            // whatever it had before buildIndex ran.
            this.CFOP = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CFOP, dr, alias);
            this.CFOP_Original = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CFOP_Original, dr, alias);
            this.Total_Custo = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Total_Custo, dr, alias);
            this.ICMS_Perc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ICMS_Perc, dr, alias);
            this.Perc_Cred_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Perc_Cred_ICMS, dr, alias);
            this.Valor_Cred_ICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Cred_ICMS, dr, alias);
            this.ICMS_BCST_MVA = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ICMS_BCST_MVA, dr, alias);
            this.ICMS_Perc_ST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ICMS_Perc_ST, dr, alias);
            // Valor_Frete, Valor_Seguro and Valor_Outro sit between the ICMS_Perc_ST line and the
            // IPI lines. With alias "x", each of the three gets its own getIndex call with "x", so
            // all three are resolved under the same alias as Ide was.
            this.Valor_Frete = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Frete, dr, alias);
            this.Valor_Seguro = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Seguro, dr, alias);
            this.Valor_Outro = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Outro, dr, alias);
            this.Base_IPI = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Base_IPI, dr, alias);
            this.Valor_IPI = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_IPI, dr, alias);
            this.Base_PIS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Base_PIS, dr, alias);
            this.Base_COFINS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Base_COFINS, dr, alias);
            // Produto__Codigo above, Produto__Tipo, Produto__Codigo_Grade, Produto__Tamanho and
            // Produto__Cor here, and Produto__Ide and ProdutoGrade__Ide further down are seven
            // distinct properties. The double underscore is part of each member name as the lambda
            // refers to it. Renaming a property therefore means changing both the assignment
            // target and the lambda body on its line.
            this.Produto__Tipo = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Produto__Tipo, dr, alias);
            this.Produto__Codigo_Grade = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Produto__Codigo_Grade, dr, alias);
            this.Produto__Tamanho = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Produto__Tamanho, dr, alias);
            this.Produto__Cor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Produto__Cor, dr, alias);
            this.Comissao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Comissao, dr, alias);
            this.Complemento = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Complemento, dr, alias);
            // The UFDest, Inter and UFRemet properties form a run of nine lines. They share
            // nothing but the reader and alias, and each result is stored as soon as its own call
            // returns.
            this.vBCUFDest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vBCUFDest, dr, alias);
            this.vBCFCPUFDest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vBCFCPUFDest, dr, alias);
            this.pFCPUFDest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pFCPUFDest, dr, alias);
            this.pICMSUFDest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pICMSUFDest, dr, alias);
            this.pICMSInter = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pICMSInter, dr, alias);
            this.pICMSInterPart = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pICMSInterPart, dr, alias);
            this.vFCPUFDest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vFCPUFDest, dr, alias);
            this.vICMSUFDest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vICMSUFDest, dr, alias);
            this.vICMSUFRemet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vICMSUFRemet, dr, alias);
            // Relacionado__Ide, Movimento_Origem__Ide, MovimentoRelacionado__Ide and
            // MovimentoDevolvido__Ide are four separate properties spread through the method. Each
            // is filled only by its own line, and none is derived from another.
            this.Relacionado__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Relacionado__Ide, dr, alias);
            this.Tabela_Preco__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Tabela_Preco__Ide, dr, alias);
            this.Vendedor__Codigo = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Vendedor__Codigo, dr, alias);
            this.SomaComissao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.SomaComissao, dr, alias);
            // Cancelado_Data, Cancelado_Funcionario and Cancelado_Comentario also receive ints
            // from getIndex<int>. Despite their names, whatever they store here is an int.
            // Cancelado_Funcionario__Ide, further down, is a different property with its own call.
            this.Cancelado_Data = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Cancelado_Data, dr, alias);
            this.Cancelado_Funcionario = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Cancelado_Funcionario, dr, alias);
            this.Cancelado_Comentario = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Cancelado_Comentario, dr, alias);
            // Save_Machine_Name and Save_Versao receive ints like every other line. Their partner
            // Save_Machine_Mac is set several lines later, after Liberar_Movimento. Because the
            // lines are independent, that spacing matters only when a call in between throws.
            this.Save_Machine_Name = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Save_Machine_Name, dr, alias);
            this.Save_Versao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Save_Versao, dr, alias);
            this.Impressao_Data = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Impressao_Data, dr, alias);
            this.Impressao_Por = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Impressao_Por, dr, alias);
            this.Adicional__Tipo = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Adicional__Tipo, dr, alias);
            this.Pedido_Filial = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Pedido_Filial, dr, alias);
            this.Valor_Promocao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_Promocao, dr, alias);
            this.Calcula_Comissao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Calcula_Comissao, dr, alias);
            this.Liberar_Movimento = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Liberar_Movimento, dr, alias);
            this.Save_Machine_Mac = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Save_Machine_Mac, dr, alias);
            // Qtde_Estoque_Atual is a separate property from Qtde and from QtdeConvertida,
            // QtdeConferencia and QtdeConferenciaPedido further down. Each of those five gets its
            // own call and its own stored int.
            this.Qtde_Estoque_Atual = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Qtde_Estoque_Atual, dr, alias);
            this.Machine_Name_Alteracao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Machine_Name_Alteracao, dr, alias);
            this.Machine_Mac_Alteracao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Machine_Mac_Alteracao, dr, alias);
            // The FCP group runs in base, percent, value order for three sets: plain, ST and
            // STRet. That gives nine lines. With alias null, all nine calls receive null for
            // alias.
            this.vBCFCP = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vBCFCP, dr, alias);
            this.pFCP = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pFCP, dr, alias);
            this.vFCP = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vFCP, dr, alias);
            this.vBCFCPST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vBCFCPST, dr, alias);
            this.pFCPST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pFCPST, dr, alias);
            this.vFCPST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vFCPST, dr, alias);
            this.vBCFCPSTRet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vBCFCPSTRet, dr, alias);
            this.pFCPSTRet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pFCPSTRet, dr, alias);
            this.vFCPSTRet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vFCPSTRet, dr, alias);
            // CodEnqIPI and the ST_Ret trio follow. The _Ret_UF_Dest trio further down uses longer
            // names, and those are distinct properties that are not filled by these calls.
            this.CodEnqIPI = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CodEnqIPI, dr, alias);
            this.Base_ICMS_ST_Ret = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Base_ICMS_ST_Ret, dr, alias);
            this.Valor_ICMS_ST_Ret = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_ICMS_ST_Ret, dr, alias);
            this.ICMS_Perc_ST_Ret = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ICMS_Perc_ST_Ret, dr, alias);
            // IPI_CST, PIS_CST and COFINS_CST are resolved one after another. Like every line
            // here, a failure in the PIS_CST call would leave IPI_CST updated and COFINS_CST
            // untouched.
            this.IPI_CST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IPI_CST, dr, alias);
            this.PIS_CST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.PIS_CST, dr, alias);
            this.COFINS_CST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.COFINS_CST, dr, alias);
            this.PIS_Perc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.PIS_Perc, dr, alias);
            this.COFINS_Perc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.COFINS_Perc, dr, alias);
            this.Origem_Mercadoria = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Origem_Mercadoria, dr, alias);
            this.CSOSN = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CSOSN, dr, alias);
            // modBC and modBCST keep their lowercase-leading names exactly as declared. The lambda
            // must refer to the member with that exact spelling, so changing the casing in one
            // place only would no longer refer to the same property.
            this.modBC = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.modBC, dr, alias);
            this.modBCST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.modBCST, dr, alias);
            this.pRedBC = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pRedBC, dr, alias);
            this.pRedBCST = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pRedBCST, dr, alias);
            this.vICMSDeson = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vICMSDeson, dr, alias);
            this.motDesICMS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.motDesICMS, dr, alias);
            this.vICMSOp = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vICMSOp, dr, alias);
            this.pDif = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pDif, dr, alias);
            this.vICMSDif = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vICMSDif, dr, alias);
            this.ICMS_BC_MVA = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ICMS_BC_MVA, dr, alias);
            this.Base_ICMS_ST_Ret_UF_Dest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Base_ICMS_ST_Ret_UF_Dest, dr, alias);
            this.Valor_ICMS_ST_Ret_UF_Dest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Valor_ICMS_ST_Ret_UF_Dest, dr, alias);
            this.ICMS_Perc_ST_Ret_UF_Dest = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ICMS_Perc_ST_Ret_UF_Dest, dr, alias);
            // Contagem_Digitado and the following Delivery__Ide, Vendedor__Ide and
            // Cancelado_Funcionario__Ide lines are independent. Vendedor__Ide is separate from
            // Vendedor__Codigo above and from Vendedor2__Ide further down.
            this.Contagem_Digitado = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Contagem_Digitado, dr, alias);
            this.Delivery__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Delivery__Ide, dr, alias);
            this.Vendedor__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Vendedor__Ide, dr, alias);
            this.Cancelado_Funcionario__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Cancelado_Funcionario__Ide, dr, alias);
            this.Movimento_Origem__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Movimento_Origem__Ide, dr, alias);
            // The Efetivado_Estoque and Desefetivado_Estoque families have six members each here:
            // the flag itself plus _Data, _Por, _Machine_Mac, _Machine_Name and _Versao. Each
            // family also has a _Bridge member set right after them. A member added to one family
            // gets no counterpart in the other from this method.
            this.Data_Lancamento = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Data_Lancamento, dr, alias);
            this.Efetivado_Estoque = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Efetivado_Estoque, dr, alias);
            this.Efetivado_Estoque_Data = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Efetivado_Estoque_Data, dr, alias);
            this.Efetivado_Estoque_Por = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Efetivado_Estoque_Por, dr, alias);
            this.Efetivado_Estoque_Machine_Mac = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Efetivado_Estoque_Machine_Mac, dr, alias);
            this.Efetivado_Estoque_Machine_Name = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Efetivado_Estoque_Machine_Name, dr, alias);
            this.Efetivado_Estoque_Versao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Efetivado_Estoque_Versao, dr, alias);
            this.Desefetivado_Estoque = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Desefetivado_Estoque, dr, alias);
            this.Desefetivado_Estoque_Data = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Desefetivado_Estoque_Data, dr, alias);
            this.Desefetivado_Estoque_Por = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Desefetivado_Estoque_Por, dr, alias);
            this.Desefetivado_Estoque_Machine_Mac = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Desefetivado_Estoque_Machine_Mac, dr, alias);
            this.Desefetivado_Estoque_Machine_Name = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Desefetivado_Estoque_Machine_Name, dr, alias);
            this.Desefetivado_Estoque_Versao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Desefetivado_Estoque_Versao, dr, alias);
            // The two _Bridge members are set after both families rather than next to them. Any
            // failure before this point leaves both _Bridge properties unchanged.
            this.Efetivado_Estoque_Bridge = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Efetivado_Estoque_Bridge, dr, alias);
            this.Desefetivado_Estoque_Bridge = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Desefetivado_Estoque_Bridge, dr, alias);
            // Tipo_Baixa_Composicao, xPed and nItemPed are three plain lines. Their mixed naming
            // styles carry no meaning in this method; each is one getIndex call and one
            // assignment.
            this.Tipo_Baixa_Composicao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Tipo_Baixa_Composicao, dr, alias);
            this.xPed = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.xPed, dr, alias);
            this.nItemPed = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.nItemPed, dr, alias);
            // DctfNatRecPIS, DctfNatRecCofins and NatRecPisCofins (further down) are three
            // distinct properties, each filled only by its own line.
            this.DctfNatRecPIS = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DctfNatRecPIS, dr, alias);
            this.DctfNatRecCofins = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DctfNatRecCofins, dr, alias);
            this.DiminuirIcmsDesonerado = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DiminuirIcmsDesonerado, dr, alias);
            // The four IcmsEfetivo properties are resolved in the order PercRedBc, Bc, Perc,
            // Valor. None of their results feeds another call.
            this.IcmsEfetivoPercRedBc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IcmsEfetivoPercRedBc, dr, alias);
            this.IcmsEfetivoBc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IcmsEfetivoBc, dr, alias);
            this.IcmsEfetivoPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IcmsEfetivoPerc, dr, alias);
            this.IcmsEfetivoValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IcmsEfetivoValor, dr, alias);
            // DataAcerto, like Data_Lancamento and DataAlteracao elsewhere, receives an int from
            // getIndex<int>. It is not a date value read out of the row.
            this.DataAcerto = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DataAcerto, dr, alias);
            this.EmprestimoTotalPendente = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.EmprestimoTotalPendente, dr, alias);
            this.QtdeConvertida = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.QtdeConvertida, dr, alias);
            // TokenBridge, AlteradoXml and AlteradoXmlPor follow the same single-call pattern. If
            // a new property is added to the record, a line like these must be added too, or the
            // property keeps whatever value it had before buildIndex.
            this.TokenBridge = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.TokenBridge, dr, alias);
            this.AlteradoXml = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.AlteradoXml, dr, alias);
            this.AlteradoXmlPor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.AlteradoXmlPor, dr, alias);
            // MotivoCancelamento__Ide here and MotivoCancelamento further down are two properties.
            // So are MotivoDescontoAcrescimo and MotivoDescontoAcrescimo__Ide. Each of the four
            // has its own call.
            this.MotivoCancelamento__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.MotivoCancelamento__Ide, dr, alias);
            this.NatRecPisCofins = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.NatRecPisCofins, dr, alias);
            this.FormaPagamentoJuros = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.FormaPagamentoJuros, dr, alias);
            this.FormaPagamentoDesconto = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.FormaPagamentoDesconto, dr, alias);
            this.IdMercos = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IdMercos, dr, alias);
            // Produto__Ide, ProdutoPromocao__Ide and ProdutoGrade__Ide (further down) are separate
            // from Produto__Codigo and Produto__Codigo_Grade. All five are resolved independently.
            this.Produto__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Produto__Ide, dr, alias);
            this.ProdutoPromocao__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ProdutoPromocao__Ide, dr, alias);
            // The Iss-prefixed block runs for 22 consecutive lines, from IssCst to IssOutrasValor.
            // It first sets the Iss settings, then seven percent properties, then the seven
            // matching value properties in the same order: Pis, Cofins, Inss, Ir, Csll, Cpp,
            // Outras.
            this.IssCst = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssCst, dr, alias);
            this.IssExigibilidade = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssExigibilidade, dr, alias);
            this.IssRetido = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssRetido, dr, alias);
            this.IssPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssPerc, dr, alias);
            this.IssValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssValor, dr, alias);
            this.IssProcessoSuspensao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssProcessoSuspensao, dr, alias);
            this.IssCodigoDeducao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssCodigoDeducao, dr, alias);
            this.IssDeducao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssDeducao, dr, alias);
            this.IssPisPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssPisPerc, dr, alias);
            this.IssCofinsPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssCofinsPerc, dr, alias);
            this.IssInssPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssInssPerc, dr, alias);
            this.IssIrPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssIrPerc, dr, alias);
            this.IssCsllPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssCsllPerc, dr, alias);
            this.IssCppPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssCppPerc, dr, alias);
            this.IssOutrasPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssOutrasPerc, dr, alias);
            // These value lines mirror the percent lines above one for one. Keeping both runs in
            // the same order makes a missing partner easy to spot, since nothing in this method
            // checks that each percent has a value.
            this.IssPisValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssPisValor, dr, alias);
            this.IssCofinsValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssCofinsValor, dr, alias);
            this.IssInssValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssInssValor, dr, alias);
            this.IssIrValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssIrValor, dr, alias);
            this.IssCsllValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssCsllValor, dr, alias);
            this.IssCppValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssCppValor, dr, alias);
            this.IssOutrasValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IssOutrasValor, dr, alias);
            // CustoMedio is set here, well after Total_Custo. The two are unrelated in this
            // method, and each receives only its own call's result.
            this.CustoMedio = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CustoMedio, dr, alias);
            // ValorComissaoComissionado1 and ValorComissaoComissionado2 sit alongside Comissao,
            // SomaComissao, Calcula_Comissao and ComissaoVendedor2. Those are set elsewhere in
            // this method, each by a single line.
            this.ValorComissaoComissionado1 = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorComissaoComissionado1, dr, alias);
            this.ValorComissaoComissionado2 = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorComissaoComissionado2, dr, alias);
            this.MovimentoRelacionado__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.MovimentoRelacionado__Ide, dr, alias);
            this.ProdutoGrade__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ProdutoGrade__Ide, dr, alias);
            this.ValorDifal = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorDifal, dr, alias);
            this.ValorAntecipacaoIcms = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorAntecipacaoIcms, dr, alias);
            this.ValorAproximadoTributosEstadual = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorAproximadoTributosEstadual, dr, alias);
            this.ValorAproximadoTributosMunicipal = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorAproximadoTributosMunicipal, dr, alias);
            this.MotivoCancelamento = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.MotivoCancelamento, dr, alias);
            this.MotivoDescontoAcrescimo = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.MotivoDescontoAcrescimo, dr, alias);
            this.MotivoDescontoAcrescimo__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.MotivoDescontoAcrescimo__Ide, dr, alias);
            // IcmsStSomaTotal and Adicional__PermiteRemover are independent.
            // Adicional__PermiteRemover is distinct from Adicional__Tipo set earlier.
            this.IcmsStSomaTotal = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IcmsStSomaTotal, dr, alias);
            this.Adicional__PermiteRemover = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Adicional__PermiteRemover, dr, alias);
            this.QtdeConferencia = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.QtdeConferencia, dr, alias);
            // DimensaoLargura, DimensaoAltura and DimensaoProfundidade are resolved in that order.
            // A failure on Altura leaves Largura new and Profundidade old.
            this.DimensaoLargura = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DimensaoLargura, dr, alias);
            this.DimensaoAltura = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DimensaoAltura, dr, alias);
            this.DimensaoProfundidade = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DimensaoProfundidade, dr, alias);
            this.Status = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Status, dr, alias);
            // InformarIcmsStDesonerado, ValorIcmsStDesonerado and MotDesIcmsSt are separate from
            // DiminuirIcmsDesonerado, vICMSDeson and motDesICMS above. Similar names do not link
            // them here.
            this.InformarIcmsStDesonerado = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.InformarIcmsStDesonerado, dr, alias);
            this.ValorIcmsStDesonerado = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorIcmsStDesonerado, dr, alias);
            this.MotDesIcmsSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.MotDesIcmsSt, dr, alias);
            this.PercFcpDif = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.PercFcpDif, dr, alias);
            this.ValorFcpDif = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorFcpDif, dr, alias);
            this.ValorFcpEfet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorFcpEfet, dr, alias);
            // The St-suffixed Pis and Cofins block has eight lines in Soma, Base, Perc, Valor
            // order, each as a Pis then Cofins pair. These are not the Base_PIS, Valor_PIS or
            // PIS_Perc properties set earlier.
            this.SomaPisSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.SomaPisSt, dr, alias);
            this.SomaCofinsSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.SomaCofinsSt, dr, alias);
            this.BasePisSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.BasePisSt, dr, alias);
            this.BaseCofinsSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.BaseCofinsSt, dr, alias);
            this.PisPercSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.PisPercSt, dr, alias);
            this.CofinsPercSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CofinsPercSt, dr, alias);
            this.ValorPisSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorPisSt, dr, alias);
            this.ValorCofinsSt = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorCofinsSt, dr, alias);
            this.QtdeConferenciaPedido = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.QtdeConferenciaPedido, dr, alias);
            // SaveWeb and DataAlteracao come just before the monofasico block and follow the same
            // one-call, one-assignment rule.
            this.SaveWeb = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.SaveWeb, dr, alias);
            this.DataAlteracao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DataAlteracao, dr, alias);
            // The monofasico properties are five separate lines. Their long names must match the
            // declared members exactly, both as assignment targets and inside the lambdas.
            this.AdRemIcmsMonofasico = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.AdRemIcmsMonofasico, dr, alias);
            this.PercentualDestinoAdRemIcmsMonofasicoRetencao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.PercentualDestinoAdRemIcmsMonofasicoRetencao, dr, alias);
            this.PercentualDiferimentoMonofasico = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.PercentualDiferimentoMonofasico, dr, alias);
            this.AdRemIcmsMonofasicoRetido = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.AdRemIcmsMonofasicoRetido, dr, alias);
            this.AdRemIcmsMonofasicoReducao = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.AdRemIcmsMonofasicoReducao, dr, alias);
            this.ValorIcmsSubstituto = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ValorIcmsSubstituto, dr, alias);
            // The CreditoPresumido trio and the CodigoBenefRbc and CodigoBenefUf lines are
            // distinct from cCredPres and the CredPres properties near the end. Each is resolved
            // only by its own line.
            this.CreditoPresumidoCodigoBenef = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CreditoPresumidoCodigoBenef, dr, alias);
            this.CreditoPresumidoPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CreditoPresumidoPerc, dr, alias);
            this.CreditoPresumidoValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CreditoPresumidoValor, dr, alias);
            this.CodigoBenefRbc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CodigoBenefRbc, dr, alias);
            // Vendedor2__Ide and ComissaoVendedor2 are set together here, apart from
            // Vendedor__Codigo and Vendedor__Ide earlier.
            this.Vendedor2__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Vendedor2__Ide, dr, alias);
            this.ComissaoVendedor2 = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.ComissaoVendedor2, dr, alias);
            this.FilialEfetivaEstoque = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.FilialEfetivaEstoque, dr, alias);
            this.CodigoBenefUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CodigoBenefUf, dr, alias);
            // CsllPerc, CsllValor, IrrfPerc and IrrfValor are separate properties from
            // IssCsllPerc, IssCsllValor, IssIrPerc and IssIrValor in the Iss block. Each of the
            // eight has its own call.
            this.CsllPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CsllPerc, dr, alias);
            this.CsllValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CsllValor, dr, alias);
            this.IrrfPerc = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IrrfPerc, dr, alias);
            this.IrrfValor = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.IrrfValor, dr, alias);
            // DescontoValeComprasCresceVendas and QtdePromocaoCresceVendas are plain single-call
            // lines like the rest.
            this.DescontoValeComprasCresceVendas = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.DescontoValeComprasCresceVendas, dr, alias);
            this.QtdePromocaoCresceVendas = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.QtdePromocaoCresceVendas, dr, alias);
            // The Is group runs CstIs, cClassTribIs, pIs, pIsEspec, vBcIs, vIs: six lines resolved
            // in that order.
            this.CstIs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CstIs, dr, alias);
            this.cClassTribIs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.cClassTribIs, dr, alias);
            this.pIs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pIs, dr, alias);
            this.pIsEspec = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pIsEspec, dr, alias);
            this.vBcIs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vBcIs, dr, alias);
            this.vIs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vIs, dr, alias);
            // CstIbsCbs, cClassTribIbsCbs and vBcIbsCbs are followed by three parallel runs of
            // seven lines each, for IbsUf, IbsMun and Cbs. Each run is ordered p, pDif, vDif,
            // vDevTrib, pRedAliq, pAliqEfet, v. That order repeats exactly so a member missing
            // from one run stands out.
            this.CstIbsCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.CstIbsCbs, dr, alias);
            this.cClassTribIbsCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.cClassTribIbsCbs, dr, alias);
            this.vBcIbsCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vBcIbsCbs, dr, alias);
            this.pIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pIbsUf, dr, alias);
            this.pDifIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pDifIbsUf, dr, alias);
            this.vDifIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vDifIbsUf, dr, alias);
            this.vDevTribIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vDevTribIbsUf, dr, alias);
            this.pRedAliqIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pRedAliqIbsUf, dr, alias);
            this.pAliqEfetIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pAliqEfetIbsUf, dr, alias);
            this.vIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vIbsUf, dr, alias);
            // This is the IbsMun run, the same seven-line shape as the IbsUf run above.
            this.pIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pIbsMun, dr, alias);
            this.pDifIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pDifIbsMun, dr, alias);
            this.vDifIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vDifIbsMun, dr, alias);
            this.vDevTribIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vDevTribIbsMun, dr, alias);
            this.pRedAliqIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pRedAliqIbsMun, dr, alias);
            this.pAliqEfetIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pAliqEfetIbsMun, dr, alias);
            this.vIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vIbsMun, dr, alias);
            // This is the Cbs run, again seven lines in the same order, without a Uf or Mun
            // suffix.
            this.pCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pCbs, dr, alias);
            this.pDifCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pDifCbs, dr, alias);
            this.vDifCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vDifCbs, dr, alias);
            this.vDevTribCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vDevTribCbs, dr, alias);
            this.pRedAliqCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pRedAliqCbs, dr, alias);
            this.pAliqEfetCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pAliqEfetCbs, dr, alias);
            this.vCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vCbs, dr, alias);
            // The mono block sets Ibs and Cbs in pairs: adRem, vMono, then adRemReten and
            // vMonoReten, then adRemRet and vMonoRet, then pDifMono and vMonoDif. adRemIbsReten
            // and adRemIbsRet are different properties, as are their Cbs partners.
            this.adRemIbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.adRemIbs, dr, alias);
            this.adRemCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.adRemCbs, dr, alias);
            this.vIbsMono = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vIbsMono, dr, alias);
            this.vCbsMono = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vCbsMono, dr, alias);
            this.adRemIbsReten = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.adRemIbsReten, dr, alias);
            this.adRemCbsReten = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.adRemCbsReten, dr, alias);
            this.vIbsMonoReten = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vIbsMonoReten, dr, alias);
            this.vCbsMonoReten = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vCbsMonoReten, dr, alias);
            this.adRemIbsRet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.adRemIbsRet, dr, alias);
            this.adRemCbsRet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.adRemCbsRet, dr, alias);
            this.vIbsMonoRet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vIbsMonoRet, dr, alias);
            this.vCbsMonoRet = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vCbsMonoRet, dr, alias);
            this.pDifMonoIbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pDifMonoIbs, dr, alias);
            this.pDifMonoCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pDifMonoCbs, dr, alias);
            this.vIbsMonoDif = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vIbsMonoDif, dr, alias);
            this.vCbsMonoDif = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vCbsMonoDif, dr, alias);
            // pAliqIbsUf, pAliqIbsMun and pAliqCbs are distinct from pIbsUf, pIbsMun and pCbs
            // above. vTribIbsUf, vTribIbsMun and vTribCbs likewise get their own calls.
            this.pAliqIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pAliqIbsUf, dr, alias);
            this.pAliqIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pAliqIbsMun, dr, alias);
            this.pAliqCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pAliqCbs, dr, alias);
            this.vTribIbsUf = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vTribIbsUf, dr, alias);
            this.vTribIbsMun = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vTribIbsMun, dr, alias);
            this.vTribCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vTribCbs, dr, alias);
            // The CredPres group has six lines: vBcCredPres, cCredPres, then Ibs and Cbs pairs for
            // percent and value.
            this.vBcCredPres = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vBcCredPres, dr, alias);
            this.cCredPres = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.cCredPres, dr, alias);
            this.pCredPresIbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pCredPresIbs, dr, alias);
            this.pCredPresCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pCredPresCbs, dr, alias);
            this.vCredPresIbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vCredPresIbs, dr, alias);
            this.vCredPresCbs = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vCredPresCbs, dr, alias);
            // MovimentoDevolvido__Ide is the last of the movement-reference properties set by this
            // method.
            this.MovimentoDevolvido__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.MovimentoDevolvido__Ide, dr, alias);
            // TribIssqn through tpSusp are eight single-call lines. nBM, pRedBCBM and vRedBCBM
            // share a suffix but are resolved independently.
            this.TribIssqn = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.TribIssqn, dr, alias);
            this.TpImunidade = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.TpImunidade, dr, alias);
            this.TpRetIssqn = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.TpRetIssqn, dr, alias);
            this.cIndOpIss = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.cIndOpIss, dr, alias);
            this.nBM = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.nBM, dr, alias);
            this.pRedBCBM = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.pRedBCBM, dr, alias);
            this.vRedBCBM = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.vRedBCBM, dr, alias);
            this.tpSusp = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.tpSusp, dr, alias);
            // Tamanho__Ide and Cor__Ide are the last two of the 294 calls. Only after Cor__Ide's
            // call returns without throwing does every listed property hold a result from this
            // invocation.
            this.Tamanho__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Tamanho__Ide, dr, alias);
            this.Cor__Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex<int>(() => this.Cor__Ide, dr, alias);
        }
    }
}
