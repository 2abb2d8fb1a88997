/*
 * Assigns int results to the members of the product record from an open SqlDataReader, and repeats
 * the step for the related records read from the same reader. Each member gets its value from one
 * SqlFunction.getIndex<int> call, which receives a lambda reading that member, the reader and an
 * optional alias. buildIndex covers only the product's own members. buildIndexJoin runs buildIndex
 * first and then calls buildIndex on seven related record objects. Both methods override members
 * of DALCore.Databases.DataRecord<Entity.Produto>, so code holding the base type reaches them
 * through virtual calls.
 */
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    public partial class ProdutoCoreDR : DALCore.Databases.DataRecord<Entity.Produto>
    {
        /// <summary>
        /// Each line passes getIndex a lambda that reads the member's current value, together with
        /// dr and alias, and stores the returned int back into that same member. Any member with no
        /// line here is left untouched by this method.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The same alias string goes to every call in this method, so one alias applies to all
            // of this record's members. When the caller omits it, getIndex receives null on every
            // call.
            Codigo = SqlFunction.getIndex<int>(() => Codigo, dr, alias);
            Codigo_Ordenacao = SqlFunction.getIndex<int>(() => Codigo_Ordenacao, dr, alias);
            // Nome receives an int result like every other member here, so the type and meaning of
            // these members follow from getIndex<int> and not from their names.
            Nome = SqlFunction.getIndex<int>(() => Nome, dr, alias);
            Tipo = SqlFunction.getIndex<int>(() => Tipo, dr, alias);
            Adicional = SqlFunction.getIndex<int>(() => Adicional, dr, alias);
            Classificacao_Mercadologica__Ide = SqlFunction.getIndex<int>(() => Classificacao_Mercadologica__Ide, dr, alias);
            Venda_Por_Preco = SqlFunction.getIndex<int>(() => Venda_Por_Preco, dr, alias);
            // Classe is a different member from Classe__Ide, which is assigned further down. Each
            // of the two gets its own getIndex call.
            Classe = SqlFunction.getIndex<int>(() => Classe, dr, alias);
            Subclasse = SqlFunction.getIndex<int>(() => Subclasse, dr, alias);
            Grupo = SqlFunction.getIndex<int>(() => Grupo, dr, alias);
            Familia = SqlFunction.getIndex<int>(() => Familia, dr, alias);
            ClasseImposto__Ide = SqlFunction.getIndex<int>(() => ClasseImposto__Ide, dr, alias);
            Area_Impressao__Ide = SqlFunction.getIndex<int>(() => Area_Impressao__Ide, dr, alias);
            NCM = SqlFunction.getIndex<int>(() => NCM, dr, alias);
            Controlar_Estoque = SqlFunction.getIndex<int>(() => Controlar_Estoque, dr, alias);
            Fracionado = SqlFunction.getIndex<int>(() => Fracionado, dr, alias);
            Inativo = SqlFunction.getIndex<int>(() => Inativo, dr, alias);
            Complemento = SqlFunction.getIndex<int>(() => Complemento, dr, alias);
            Obs = SqlFunction.getIndex<int>(() => Obs, dr, alias);
            Codigo_Fabricante1 = SqlFunction.getIndex<int>(() => Codigo_Fabricante1, dr, alias);
            Codigo_Fabricante2 = SqlFunction.getIndex<int>(() => Codigo_Fabricante2, dr, alias);
            // Custo1 and Preco1 through Preco6 are separate members, and each one gets its own
            // call with the same reader and alias.
            Custo1 = SqlFunction.getIndex<int>(() => Custo1, dr, alias);
            Preco1 = SqlFunction.getIndex<int>(() => Preco1, dr, alias);
            Preco2 = SqlFunction.getIndex<int>(() => Preco2, dr, alias);
            Preco3 = SqlFunction.getIndex<int>(() => Preco3, dr, alias);
            Preco4 = SqlFunction.getIndex<int>(() => Preco4, dr, alias);
            Preco5 = SqlFunction.getIndex<int>(() => Preco5, dr, alias);
            Preco6 = SqlFunction.getIndex<int>(() => Preco6, dr, alias);
            Data_Cadastro = SqlFunction.getIndex<int>(() => Data_Cadastro, dr, alias);
            Ultima_Alteracao = SqlFunction.getIndex<int>(() => Ultima_Alteracao, dr, alias);
            Comissao_Sobrepoe = SqlFunction.getIndex<int>(() => Comissao_Sobrepoe, dr, alias);
            Comissao_Perc = SqlFunction.getIndex<int>(() => Comissao_Perc, dr, alias);
            Comissao_Valor = SqlFunction.getIndex<int>(() => Comissao_Valor, dr, alias);
            Exportar_Balanca = SqlFunction.getIndex<int>(() => Exportar_Balanca, dr, alias);
            Departamento = SqlFunction.getIndex<int>(() => Departamento, dr, alias);
            Margem = SqlFunction.getIndex<int>(() => Margem, dr, alias);
            Localizacao = SqlFunction.getIndex<int>(() => Localizacao, dr, alias);
            CEST = SqlFunction.getIndex<int>(() => CEST, dr, alias);
            Insumo = SqlFunction.getIndex<int>(() => Insumo, dr, alias);
            Fabricado = SqlFunction.getIndex<int>(() => Fabricado, dr, alias);
            Produto_Especifico = SqlFunction.getIndex<int>(() => Produto_Especifico, dr, alias);
            CProdANP = SqlFunction.getIndex<int>(() => CProdANP, dr, alias);
            UFCons = SqlFunction.getIndex<int>(() => UFCons, dr, alias);
            Marca = SqlFunction.getIndex<int>(() => Marca, dr, alias);
            Codigo_EAN = SqlFunction.getIndex<int>(() => Codigo_EAN, dr, alias);
            Codigo_Fabricante1_Ordenacao = SqlFunction.getIndex<int>(() => Codigo_Fabricante1_Ordenacao, dr, alias);
            Codigo_Fabricante2_Ordenacao = SqlFunction.getIndex<int>(() => Codigo_Fabricante2_Ordenacao, dr, alias);
            Codigo_EAN_Ordenacao = SqlFunction.getIndex<int>(() => Codigo_EAN_Ordenacao, dr, alias);
            Unidade_Venda__Ide = SqlFunction.getIndex<int>(() => Unidade_Venda__Ide, dr, alias);
            // Within this method, each line reads and writes only its own member, and every call
            // gets the same dr and alias arguments.
            Tipo_Comissao = SqlFunction.getIndex<int>(() => Tipo_Comissao, dr, alias);
            Utiliza_Mais_De_2_Casas_Decimais = SqlFunction.getIndex<int>(() => Utiliza_Mais_De_2_Casas_Decimais, dr, alias);
            Qtde_Decimal = SqlFunction.getIndex<int>(() => Qtde_Decimal, dr, alias);
            Preco_Decimal = SqlFunction.getIndex<int>(() => Preco_Decimal, dr, alias);
            Produto_Couvert = SqlFunction.getIndex<int>(() => Produto_Couvert, dr, alias);
            Relacionado_Ide = SqlFunction.getIndex<int>(() => Relacionado_Ide, dr, alias);
            Tipo_Promocao = SqlFunction.getIndex<int>(() => Tipo_Promocao, dr, alias);
            Adicional_Max = SqlFunction.getIndex<int>(() => Adicional_Max, dr, alias);
            Fator = SqlFunction.getIndex<int>(() => Fator, dr, alias);
            Fator_Unidade__Ide = SqlFunction.getIndex<int>(() => Fator_Unidade__Ide, dr, alias);
            Indicador_Escala = SqlFunction.getIndex<int>(() => Indicador_Escala, dr, alias);
            CNPJ_Fabricante = SqlFunction.getIndex<int>(() => CNPJ_Fabricante, dr, alias);
            Beneficio_UF = SqlFunction.getIndex<int>(() => Beneficio_UF, dr, alias);
            Validade_Dias = SqlFunction.getIndex<int>(() => Validade_Dias, dr, alias);
            Bloqueado = SqlFunction.getIndex<int>(() => Bloqueado, dr, alias);
            Desc_ANP = SqlFunction.getIndex<int>(() => Desc_ANP, dr, alias);
            pGLP = SqlFunction.getIndex<int>(() => pGLP, dr, alias);
            pGNn = SqlFunction.getIndex<int>(() => pGNn, dr, alias);
            pGNi = SqlFunction.getIndex<int>(() => pGNi, dr, alias);
            vPart = SqlFunction.getIndex<int>(() => vPart, dr, alias);
            Peso_Liquido = SqlFunction.getIndex<int>(() => Peso_Liquido, dr, alias);
            Peso_Bruto = SqlFunction.getIndex<int>(() => Peso_Bruto, dr, alias);
            Origem_Mercadoria = SqlFunction.getIndex<int>(() => Origem_Mercadoria, dr, alias);
            Desconto_Maximo_Perc = SqlFunction.getIndex<int>(() => Desconto_Maximo_Perc, dr, alias);
            Combinado = SqlFunction.getIndex<int>(() => Combinado, dr, alias);
            Combinado_Qtde_Maxima = SqlFunction.getIndex<int>(() => Combinado_Qtde_Maxima, dr, alias);
            Combinado_Classificacao__Ide = SqlFunction.getIndex<int>(() => Combinado_Classificacao__Ide, dr, alias);
            xPed = SqlFunction.getIndex<int>(() => xPed, dr, alias);
            nItemPed = SqlFunction.getIndex<int>(() => nItemPed, dr, alias);
            Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            UtilizaKit = SqlFunction.getIndex<int>(() => UtilizaKit, dr, alias);
            PermiteAlterarKit = SqlFunction.getIndex<int>(() => PermiteAlterarKit, dr, alias);
            MedAbc = SqlFunction.getIndex<int>(() => MedAbc, dr, alias);
            MedNegPos = SqlFunction.getIndex<int>(() => MedNegPos, dr, alias);
            MedCodigoAnvisa = SqlFunction.getIndex<int>(() => MedCodigoAnvisa, dr, alias);
            MedPrincipioAtivo = SqlFunction.getIndex<int>(() => MedPrincipioAtivo, dr, alias);
            Compra_Por_Preco = SqlFunction.getIndex<int>(() => Compra_Por_Preco, dr, alias);
            ImprimeDataEmbalagem = SqlFunction.getIndex<int>(() => ImprimeDataEmbalagem, dr, alias);
            NomeApelido = SqlFunction.getIndex<int>(() => NomeApelido, dr, alias);
            NomeNF = SqlFunction.getIndex<int>(() => NomeNF, dr, alias);
            MedPrecoMaximoConsumidor = SqlFunction.getIndex<int>(() => MedPrecoMaximoConsumidor, dr, alias);
            Desagregado = SqlFunction.getIndex<int>(() => Desagregado, dr, alias);
            BloqueadoParaVenda = SqlFunction.getIndex<int>(() => BloqueadoParaVenda, dr, alias);
            EditarFator = SqlFunction.getIndex<int>(() => EditarFator, dr, alias);
            IdMercos = SqlFunction.getIndex<int>(() => IdMercos, dr, alias);
            NatRecPisCofins = SqlFunction.getIndex<int>(() => NatRecPisCofins, dr, alias);
            SincronizarIfood = SqlFunction.getIndex<int>(() => SincronizarIfood, dr, alias);
            SincronizaWeb = SqlFunction.getIndex<int>(() => SincronizaWeb, dr, alias);
            // Ide and Id are two distinct members, and each is assigned from its own getIndex
            // call.
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Id = SqlFunction.getIndex<int>(() => Id, dr, alias);
            IdIfood = SqlFunction.getIndex<int>(() => IdIfood, dr, alias);
            IssCodTributacao = SqlFunction.getIndex<int>(() => IssCodTributacao, dr, alias);
            IssCnae = SqlFunction.getIndex<int>(() => IssCnae, dr, alias);
            NomeServico = SqlFunction.getIndex<int>(() => NomeServico, dr, alias);
            ConfirmarPeso = SqlFunction.getIndex<int>(() => ConfirmarPeso, dr, alias);
            CodigoServico = SqlFunction.getIndex<int>(() => CodigoServico, dr, alias);
            PermiteAlterarImposto = SqlFunction.getIndex<int>(() => PermiteAlterarImposto, dr, alias);
            InformacaoNutricional__Ide = SqlFunction.getIndex<int>(() => InformacaoNutricional__Ide, dr, alias);
            Comprimento = SqlFunction.getIndex<int>(() => Comprimento, dr, alias);
            Largura = SqlFunction.getIndex<int>(() => Largura, dr, alias);
            Altura = SqlFunction.getIndex<int>(() => Altura, dr, alias);
            PreCadastro = SqlFunction.getIndex<int>(() => PreCadastro, dr, alias);
            AnexoSimplesNacional = SqlFunction.getIndex<int>(() => AnexoSimplesNacional, dr, alias);
            UnidadeTributavel__Ide = SqlFunction.getIndex<int>(() => UnidadeTributavel__Ide, dr, alias);
            UnidadeTributavelFator = SqlFunction.getIndex<int>(() => UnidadeTributavelFator, dr, alias);
            VendaPorDimensao = SqlFunction.getIndex<int>(() => VendaPorDimensao, dr, alias);
            ImpressaoIndividual = SqlFunction.getIndex<int>(() => ImpressaoIndividual, dr, alias);
            ExibirObsVenda = SqlFunction.getIndex<int>(() => ExibirObsVenda, dr, alias);
            AlteradoPor__Ide = SqlFunction.getIndex<int>(() => AlteradoPor__Ide, dr, alias);
            Foto__RelacionadoIde = SqlFunction.getIndex<int>(() => Foto__RelacionadoIde, dr, alias);
            SincronizarNuvemShop = SqlFunction.getIndex<int>(() => SincronizarNuvemShop, dr, alias);
            IdNuvemShop = SqlFunction.getIndex<int>(() => IdNuvemShop, dr, alias);
            IdVariantNuvemShop = SqlFunction.getIndex<int>(() => IdVariantNuvemShop, dr, alias);
            TipoVariacao1__Ide = SqlFunction.getIndex<int>(() => TipoVariacao1__Ide, dr, alias);
            TipoVariacao2__Ide = SqlFunction.getIndex<int>(() => TipoVariacao2__Ide, dr, alias);
            TipoVariacao3__Ide = SqlFunction.getIndex<int>(() => TipoVariacao3__Ide, dr, alias);
            Variavel = SqlFunction.getIndex<int>(() => Variavel, dr, alias);
            DesagruparKitVenda = SqlFunction.getIndex<int>(() => DesagruparKitVenda, dr, alias);
            TipoMercadoria = SqlFunction.getIndex<int>(() => TipoMercadoria, dr, alias);
            ProdutoFilialCodigo = SqlFunction.getIndex<int>(() => ProdutoFilialCodigo, dr, alias);
            MotivoIsencaoAnvisa = SqlFunction.getIndex<int>(() => MotivoIsencaoAnvisa, dr, alias);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
            TempoPreparo = SqlFunction.getIndex<int>(() => TempoPreparo, dr, alias);
            NaoGeraCashback = SqlFunction.getIndex<int>(() => NaoGeraCashback, dr, alias);
            PercentualBiodiesel = SqlFunction.getIndex<int>(() => PercentualBiodiesel, dr, alias);
            OrigemCombustivel = SqlFunction.getIndex<int>(() => OrigemCombustivel, dr, alias);
            // Classe__Ide, Subclasse__Ide, Grupo__Ide and Familia__Ide are assigned in addition to
            // Classe, Subclasse, Grupo and Familia earlier in the method. Both sets keep their own
            // results.
            Classe__Ide = SqlFunction.getIndex<int>(() => Classe__Ide, dr, alias);
            Subclasse__Ide = SqlFunction.getIndex<int>(() => Subclasse__Ide, dr, alias);
            Grupo__Ide = SqlFunction.getIndex<int>(() => Grupo__Ide, dr, alias);
            Familia__Ide = SqlFunction.getIndex<int>(() => Familia__Ide, dr, alias);
            ExTipi = SqlFunction.getIndex<int>(() => ExTipi, dr, alias);
            ExigeSenha = SqlFunction.getIndex<int>(() => ExigeSenha, dr, alias);
            ComissaoPercVendedor2 = SqlFunction.getIndex<int>(() => ComissaoPercVendedor2, dr, alias);
            ComissaoValorVendedor2 = SqlFunction.getIndex<int>(() => ComissaoValorVendedor2, dr, alias);
            IdTelriBex = SqlFunction.getIndex<int>(() => IdTelriBex, dr, alias);
            // CodigoNbs is the last member assigned. When the method returns, every member listed
            // above holds the int that getIndex produced for this dr and alias.
            CodigoNbs = SqlFunction.getIndex<int>(() => CodigoNbs, dr, alias);
        }

        /// <summary>
        /// Prepares the product and its joined records from one reader. The product's own members
        /// are handled first with the caller's alias, then each related record in the order listed.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Forwarding alias here means only the product's own members use the caller's alias.
            this.buildIndex(dr, alias);
            // Each related record's buildIndex is called without an alias argument, so it falls
            // back on its own parameter default while reading the same dr. Each of these related
            // record fields must be non-null at this point, or the call throws
            // NullReferenceException.
            this.Classificacao_MercadologicaDR.buildIndex(dr);
            this.ClasseDR.buildIndex(dr);
            this.SubclasseDR.buildIndex(dr);
            this.GrupoDR.buildIndex(dr);
            this.MarcaDR.buildIndex(dr);
            this.Combinado_ClassificacaoDR.buildIndex(dr);
            // AlteradoPorDR is the last of the seven related records. Other __Ide members, such as
            // ClasseImposto__Ide or Area_Impressao__Ide, have no matching related-record call in
            // this method.
            this.AlteradoPorDR.buildIndex(dr);
        }
    }
}
