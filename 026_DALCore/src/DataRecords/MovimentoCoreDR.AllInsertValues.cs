/*
 * Builds, for a Movimento data record, one string of 201 comma-separated values read from the
 * record's properties, in a fixed order set by the placeholders {0} through {200}. Each value
 * comes from SqlFilter.get applied to a lambda that names one property. string.Format then splices
 * the results into a verbatim template. The position of an argument in the call is the only thing
 * that ties a value to its slot in the output, so the template and the argument list must be
 * edited together.
 */
using System.Data.SqlClient;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    /// <summary>
    /// (DR) - Data Record.
    /// Tabela Principal.
    /// </summary>
    public partial class MovimentoCoreDR : DataRecord<Movimento>
    {
        #region //[ _All_ ]
        /// <summary>
        /// Overrides the base DataRecord method and changes no state. Each call re-reads the
        /// current property values, so the text reflects the record as it stands when called. The
        /// result keeps the template's layout: it starts with the line break right after the
        /// opening quote, puts one value per line with its leading spaces, and ends with a line
        /// break plus indentation after the last value. Only the commas between entries separate
        /// the values, and there is no comma after {200}.
        /// </summary>
        public override string allInsertValues()
        {
            // string.Format takes the 201 arguments as a params array and fills {n} with argument
            // n counted from zero. For example, the fourth argument (Tipo) fills {3} and the 201st
            // (NumeroGuia) fills {200}. A placeholder at or beyond the argument count throws
            // FormatException. An argument with no placeholder is silently dropped, and inserting
            // an argument mid-list shifts every later value into the wrong slot. A null argument
            // becomes empty text, leaving a blank between two commas. Text returned by
            // SqlFilter.get goes in without reformatting, so braces inside it are not read as
            // placeholders.
            return string.Format(@"
                    {0},
                    {1},
                    {2},
                    {3},
                    {4},
                    {5},
                    {6},
                    {7},
                    {8},
                    {9},
                    {10},
                    {11},
                    {12},
                    {13},
                    {14},
                    {15},
                    {16},
                    {17},
                    {18},
                    {19},
                    {20},
                    {21},
                    {22},
                    {23},
                    {24},
                    {25},
                    {26},
                    {27},
                    {28},
                    {29},
                    {30},
                    {31},
                    {32},
                    {33},
                    {34},
                    {35},
                    {36},
                    {37},
                    {38},
                    {39},
                    {40},
                    {41},
                    {42},
                    {43},
                    {44},
                    {45},
                    {46},
                    {47},
                    {48},
                    {49},
                    {50},
                    {51},
                    {52},
                    {53},
                    {54},
                    {55},
                    {56},
                    {57},
                    {58},
                    {59},
                    {60},
                    {61},
                    {62},
                    {63},
                    {64},
                    {65},
                    {66},
                    {67},
                    {68},
                    {69},
                    {70},
                    {71},
                    {72},
                    {73},
                    {74},
                    {75},
                    {76},
                    {77},
                    {78},
                    {79},
                    {80},
                    {81},
                    {82},
                    {83},
                    {84},
                    {85},
                    {86},
                    {87},
                    {88},
                    {89},
                    {90},
                    {91},
                    {92},
                    {93},
                    {94},
                    {95},
                    {96},
                    {97},
                    {98},
                    {99},
                    {100},
                    {101},
                    {102},
                    {103},
                    {104},
                    {105},
                    {106},
                    {107},
                    {108},
                    {109},
                    {110},
                    {111},
                    {112},
                    {113},
                    {114},
                    {115},
                    {116},
                    {117},
                    {118},
                    {119},
                    {120},
                    {121},
                    {122},
                    {123},
                    {124},
                    {125},
                    {126},
                    {127},
                    {128},
                    {129},
                    {130},
                    {131},
                    {132},
                    {133},
                    {134},
                    {135},
                    {136},
                    {137},
                    {138},
                    {139},
                    {140},
                    {141},
                    {142},
                    {143},
                    {144},
                    {145},
                    {146},
                    {147},
                    {148},
                    {149},
                    {150},
                    {151},
                    {152},
                    {153},
                    {154},
                    {155},
                    {156},
                    {157},
                    {158},
                    {159},
                    {160},
                    {161},
                    {162},
                    {163},
                    {164},
                    {165},
                    {166},
                    {167},
                    {168},
                    {169},
                    {170},
                    {171},
                    {172},
                    {173},
                    {174},
                    {175},
                    {176},
                    {177},
                    {178},
                    {179},
                    {180},
                    {181},
                    {182},
                    {183},
                    {184},
                    {185},
                    {186},
                    {187},
                    {188},
                    {189},
                    {190},
                    {191},
                    {192},
                    {193},
                    {194},
                    {195},
                    {196},
                    {197},
                    {198},
                    {199},
                    {200}
                    ",
SqlFilter.get(() => Ide)               , //{0},
SqlFilter.get(() => Filial__Codigo)    , //{1},
SqlFilter.get(() => Sequencia)         , //{2},
SqlFilter.get(() => Tipo)              , //{3},
SqlFilter.get(() => Operacao__Codigo)  , //{4},
SqlFilter.get(() => Tipo_Operacao)     , //{5},
SqlFilter.get(() => Data)              , //{6},
SqlFilter.get(() => Cli_For__Codigo)   , //{7},
SqlFilter.get(() => Cli_For__Ide)      , //{8},
SqlFilter.get(() => Vendedor__Codigo)  , //{9},
SqlFilter.get(() => Vendedor__Ide)     , //{10},
SqlFilter.get(() => Nota_Entrada)      , //{11},
SqlFilter.get(() => Nota_Entrada_Emissao), //{12},
SqlFilter.get(() => Nota_Entrada_Serie),   //{13},
SqlFilter.get(() => Nota_Entrada_Modelo),  //{14},
SqlFilter.get(() => Nota_Entrada_Chave_Acesso),//{15},
SqlFilter.get(() => Observacao),       //{16},
SqlFilter.get(() => Ref_Interna),      //{17},
SqlFilter.get(() => Tabela_Preco),     //{18},
SqlFilter.get(() => Data_Alteracao),   //{19},
SqlFilter.get(() => Total_Produtos),   //{20},
SqlFilter.get(() => Total_Desconto),   //{21},
SqlFilter.get(() => Total_Final),      //{22},
SqlFilter.get(() => Base_ICMS),        //{23},
SqlFilter.get(() => Valor_ICMS),       //{24},
SqlFilter.get(() => Base_ICMS_ST),     //{25},
SqlFilter.get(() => Valor_ICMS_ST),    //{26},
SqlFilter.get(() => Valor_PIS),        //{27},
SqlFilter.get(() => Valor_COFINS),     //{28},
SqlFilter.get(() => Valor_Aprox_Trib), //{29},
SqlFilter.get(() => Frete_Tipo),       //{30},
SqlFilter.get(() => Efetivado),        //{31},
SqlFilter.get(() => Efetivado_Data),   //{32},
SqlFilter.get(() => Efetivado_Por),    //{33},
SqlFilter.get(() => Efetivado_Por__Ide),//{34},
SqlFilter.get(() => Desefetivado),     //{35},
SqlFilter.get(() => Desefetivado_Data),//{36},
SqlFilter.get(() => Desefetivado_Por), //{37},
SqlFilter.get(() => Desefetivado_Por__Ide),//{38},
SqlFilter.get(() => NFe_Identificador),//{39},
SqlFilter.get(() => NFCe_Identificador),   //{40},
SqlFilter.get(() => MDFeIdentificador),    //{41},
SqlFilter.get(() => CidadeFimMDFe),    //{42},
SqlFilter.get(() => Caixa__Codigo),    //{43},
SqlFilter.get(() => Valor_Frete),      //{44},
SqlFilter.get(() => Transportadora_ID),//{45},
SqlFilter.get(() => Transp_Por),       //{46},
SqlFilter.get(() => Transp_Fisica_Juridica),//{47},
SqlFilter.get(() => Transp_CNPJ),      //{48},
SqlFilter.get(() => Transp_Nome),      //{49},
SqlFilter.get(() => Transp_Tipo_IE),   //{50},
SqlFilter.get(() => Transp_IE),        //{51},
SqlFilter.get(() => Transp_Endereco),  //{52},
SqlFilter.get(() => Transp_Numero),    //{53},
SqlFilter.get(() => Transp_Complemento),//{54},
SqlFilter.get(() => Transp_Bairro),    //{55},
SqlFilter.get(() => Transp_Cidade),    //{56},
SqlFilter.get(() => Transp_UF),        //{57},
SqlFilter.get(() => Transp_Placa),     //{58},
SqlFilter.get(() => Transp_Placa_UF),  //{59},
SqlFilter.get(() => Transp_RNTC),      //{60},
SqlFilter.get(() => Transp_Qtde),      //{61},
SqlFilter.get(() => Transp_Especie),   //{62},
SqlFilter.get(() => Transp_Marca),     //{63},
SqlFilter.get(() => Transp_Numeracao), //{64},
SqlFilter.get(() => Peso_Liquido),     //{65},
SqlFilter.get(() => Peso_Bruto),       //{66},
SqlFilter.get(() => Pagamento_Frete),  //{67},
SqlFilter.get(() => Valor_ICMS_Desonerado),//{68},
SqlFilter.get(() => Cupom),            //{69},
SqlFilter.get(() => CCF),              //{70},
SqlFilter.get(() => COO),              //{71},
SqlFilter.get(() => CF_Imp_Modelo),    //{72},
SqlFilter.get(() => CF_Imp_Serial),    //{73},
SqlFilter.get(() => Troca_Sequencia),  //{74},
SqlFilter.get(() => Valor_Seguro),     //{75},
SqlFilter.get(() => Valor_Outro),      //{76},
SqlFilter.get(() => Base_IPI),         //{77},
SqlFilter.get(() => Valor_IPI),        //{78},
SqlFilter.get(() => Base_PIS),         //{79},
SqlFilter.get(() => Base_COFINS),      //{80},
SqlFilter.get(() => EfetivadoEstoque), //{81},
SqlFilter.get(() => EfetivadoEstoqueData),//{82},
SqlFilter.get(() => EfetivadoEstoquePor),//{83},
SqlFilter.get(() => Efetivado_Estoque_Por__Ide),//{84},
SqlFilter.get(() => EfetivadoFinanceiro),//{85},
SqlFilter.get(() => EfetivadoFinanceiroData),//{86},
SqlFilter.get(() => EfetivadoFinanceiroPor),//{87},
SqlFilter.get(() => Efetivado_Financeiro_Por__Ide),//{88},
SqlFilter.get(() => Caixa_MovIde),     //{89},
SqlFilter.get(() => Movimento_Mesa__Ide),//{90},
SqlFilter.get(() => Troca__Ide),       //{91},
SqlFilter.get(() => Efetivado_Estoque_Bridge),//{92},
SqlFilter.get(() => Desefetivado_Estoque_Bridge),//{93},
SqlFilter.get(() => Save_Machine_Name),//{94},
SqlFilter.get(() => Save_Versao),      //{95},
SqlFilter.get(() => Efetivado_Machine_Name),//{96},
SqlFilter.get(() => Efetivado_Versao), //{97},
SqlFilter.get(() => Desefetivado_Machine_Name),//{98},
SqlFilter.get(() => Desefetivado_Versao),//{99},
SqlFilter.get(() => Transferencia__Ide),//{100},
SqlFilter.get(() => Pedido_Filial),    //{101},
SqlFilter.get(() => Pedido_Previsao),  //{102},
SqlFilter.get(() => Pedido_Numero),    //{103},
SqlFilter.get(() => Total_Promocao),   //{104},
SqlFilter.get(() => Save_Machine_Mac), //{105},
SqlFilter.get(() => Efetivado_Machine_Mac),//{106},
SqlFilter.get(() => Desefetivado_Machine_Mac),//{107},
SqlFilter.get(() => Machine_Name_Alteracao),//{108},
SqlFilter.get(() => Machine_Mac_Alteracao),//{109},
SqlFilter.get(() => Contagem_Comportamento),//{110},
SqlFilter.get(() => Status),           //{111},
SqlFilter.get(() => Abastecimento__Ide),//{112},
SqlFilter.get(() => Total_Comissao),   //{113},
SqlFilter.get(() => Delivery_Status),  //{114},
SqlFilter.get(() => Delivery__Ide),    //{115},
SqlFilter.get(() => vFCP),             //{116},
SqlFilter.get(() => vFCPST),           //{117},
SqlFilter.get(() => vFCPSTRet),        //{118},
SqlFilter.get(() => Liberar_Movimento),//{119},
SqlFilter.get(() => Data_Saida),       //{120},
SqlFilter.get(() => xNEmp),            //{121},
SqlFilter.get(() => xPed),             //{122},
SqlFilter.get(() => xCont),            //{123},
SqlFilter.get(() => Movimento_OS__Ide), //{124},
SqlFilter.get(() => MovimentoRelacionadoPai__Ide), //{125},
SqlFilter.get(() => UFIniMDFe),        //{126},
SqlFilter.get(() => UFFimMDFe),        //{127},
SqlFilter.get(() => QtdeNFeRelMDFe),   //{128},
SqlFilter.get(() => ValorCargaMDFe),   //{129},
SqlFilter.get(() => CodUnidMedidaCargaMDFe),//{130},
SqlFilter.get(() => PesoTotalCargaMDFe),//{131},
SqlFilter.get(() => CFeIdentificador), //{132},
SqlFilter.get(() => Veiculo__Ide),     //{133},
SqlFilter.get(() => Romaneio__Ide),    //{134},
SqlFilter.get(() => DataAcerto),       //{135},
SqlFilter.get(() => TokenBridge),      //{136},
SqlFilter.get(() => NotaEntradaRecebimento),//{137},
SqlFilter.get(() => FormaPagamentoTotalJuros),//{138}
SqlFilter.get(() => FormaPagamentoTotalDesconto),//{139}
SqlFilter.get(() => IdMercos),//{140}
SqlFilter.get(() => IdIfood),//{141}
SqlFilter.get(() => ReferenceIfood),//{142}
SqlFilter.get(() => NroPedidoCcm),//{143}
SqlFilter.get(() => PendenteCcmPedido),//{144}
SqlFilter.get(() => SenhaPedido),//{145}
SqlFilter.get(() => CidadePrestacao__Ide),//{146}
SqlFilter.get(() => NFSeIdentificador), //{147}
SqlFilter.get(() => RetiradaLoja), //{148}
SqlFilter.get(() => ClienteComissionado1__Ide), //{149}
SqlFilter.get(() => ClienteComissionado2__Ide), //{150}
SqlFilter.get(() => MotivoCancelamento__Ide), //{151}
SqlFilter.get(() => MotivoCancelamento__Codigo), //{152}
SqlFilter.get(() => SituacaoMovimento), //{153}
SqlFilter.get(()=> TicketImpressoData), //{154}
SqlFilter.get(()=> TicketImpressoPor__Ide), //{155}
SqlFilter.get(()=> SincronizadoScanntech), //{156}
SqlFilter.get(()=> EntregaEndereco__Ide), //{157}
SqlFilter.get(() => CobrancaEndereco__Ide),//{158}
SqlFilter.get(() => PessoaContatoRecebedor__Ide),//{159}
SqlFilter.get(() => TransportadoraCep),//{160}
SqlFilter.get(() => AutorizadoDownloadXmlNfe),//{161}
SqlFilter.get(() => ValorAproximadoTributosEstadual),//{162}
SqlFilter.get(() => ValorAproximadoTributosMunicipal),//{163}
SqlFilter.get(() => MotivoDescontoAcrescimo__Ide),//{164}
SqlFilter.get(() => TicketImpresso),   //{165}
SqlFilter.get(() => PessoaContato__Ide), //{166}
SqlFilter.get(() => ConferidoPor__Ide),//{167}
SqlFilter.get(() => DataConferencia),  //{168}
SqlFilter.get(() => TotalServico),     //{169}
SqlFilter.get(() => TotalComissaoServico),//{170}
SqlFilter.get(() => ValorIcmsStDesonerado),//{171}
SqlFilter.get(() => ValorPisSt),//{172}
SqlFilter.get(() => ValorCofinsSt),//{173}
SqlFilter.get(() => MovimentoConferenciaPedido__Ide),//{174}
SqlFilter.get(() => IdNuvemShop),//{175}
SqlFilter.get(() => IndicadorConsumidorFinal),//{176}
SqlFilter.get(() => IndicadorPresenca),//{177}
SqlFilter.get(() => TabelaPreco__Ide),//{178}
SqlFilter.get(() => SaveWeb),//{179}
SqlFilter.get(() => Operador__Ide),//{180}
SqlFilter.get(() => NroPedidoTelriBex),//{181}
SqlFilter.get(() => PendenteTelriBex),//{182}
SqlFilter.get(() => Vendedor2__Ide),//{183}
SqlFilter.get(() => Operacao__Ide),//{184}
SqlFilter.get(() => Caixa__Ide),//{185}
SqlFilter.get(() => DavImpressoData),//{186}
SqlFilter.get(() => SincronizadoCresceVendas),//{187}
SqlFilter.get(() => TotalDescontoValeComprasCresceVendas),//{188}
SqlFilter.get(() => UltimoMovimentoImportado__Ide),//{189}
SqlFilter.get(() => tpEnteGov),//{190}
SqlFilter.get(() => pRedutor),//{191}
SqlFilter.get(() => tpOperGov),//{192}
SqlFilter.get(() => vIs),//{193}
        SqlFilter.get(() => InformacoesFisco), //{194}
        SqlFilter.get(() => PedidoCondicoesPagamento), //{195}
        SqlFilter.get(() => DefensivosAgricolas), //{196}
        SqlFilter.get(() => tpGuia),                   //{197},
        SqlFilter.get(() => UfGuia),                        //{198},
        SqlFilter.get(() => SerieGuia),            //{199},
        SqlFilter.get(() => NumeroGuia)            //{200}

);
        }
        #endregion

    }
}
