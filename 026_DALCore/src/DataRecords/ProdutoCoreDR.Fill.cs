/*
 * Maps one row of a SqlDataReader onto a Produto entity, as the DataRecord<Produto> base class
 * requires. fill copies each column into the matching property through typed extension methods
 * such as toString, toGuid and toDecimal. fillJoin builds on fill: it fills the product and then
 * asks several related DataRecord members to read their own entities from the same row. The caller
 * must position the reader on a row before calling either method, because neither one advances it.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public partial class ProdutoCoreDR : Databases.DataRecord<Produto>
    {
        /// <summary>
        /// Copies only this product's own columns from the current row; no related objects are
        /// built here. Each identifier passed to the extension methods (Codigo, Nome and so on) is
        /// a member of this partial class and names the column to read.
        /// </summary>
        public override Produto fill(SqlDataReader dr)
        {
            // A new instance is created on every call, so each row read yields its own independent
            // Produto.
            Produto i = new Produto();
            // The conversion method chosen for each column sets the property's type. Changing a
            // column's SQL type means changing the matching toX call here.
            i.Codigo = dr.toString(Codigo);
            // The sort-order code is stored in its own column and read separately from Codigo; the
            // two values are not derived from each other here.
            i.Codigo_Ordenacao = dr.toString(Codigo_Ordenacao);
            i.Nome = dr.toString(Nome);
            i.Tipo = dr.toString(Tipo);
            i.Adicional = dr.toBool(Adicional);
            // Properties ending in __Ide hold Guid keys of related records; fillJoin fills the
            // matching object for some of them.
            i.Classificacao_Mercadologica__Ide = dr.toGuid(Classificacao_Mercadologica__Ide);
            i.Venda_Por_Preco = dr.toBool(Venda_Por_Preco);
            // Classe, Subclasse, Grupo and Familia are read as ints here, while Classe__Ide,
            // Subclasse__Ide, Grupo__Ide and Familia__Ide are read as Guids further down; both
            // forms are copied without being compared.
            i.Classe = dr.toInt(Classe);
            i.Subclasse = dr.toInt(Subclasse);
            i.Grupo = dr.toInt(Grupo);
            i.Familia = dr.toInt(Familia);
            i.ClasseImposto__Ide = dr.toGuid(ClasseImposto__Ide);
            i.Area_Impressao__Ide = dr.toGuid(Area_Impressao__Ide);
            i.NCM = dr.toString(NCM);
            i.Controlar_Estoque = dr.toBool(Controlar_Estoque);
            i.Fracionado = dr.toBool(Fracionado);
            i.Inativo = dr.toBool(Inativo);
            i.Complemento = dr.toBool(Complemento);
            i.Obs = dr.toString(Obs);
            i.Codigo_Fabricante1 = dr.toString(Codigo_Fabricante1);
            i.Codigo_Fabricante2 = dr.toString(Codigo_Fabricante2);
            // One cost and six price levels are copied as separate decimal columns; the code does
            // not relate them to each other.
            i.Custo1 = dr.toDecimal(Custo1);
            i.Preco1 = dr.toDecimal(Preco1);
            i.Preco2 = dr.toDecimal(Preco2);
            i.Preco3 = dr.toDecimal(Preco3);
            i.Preco4 = dr.toDecimal(Preco4);
            i.Preco5 = dr.toDecimal(Preco5);
            i.Preco6 = dr.toDecimal(Preco6);
            // Registration and last-change timestamps are read with toDateTime, one for each
            // column.
            i.Data_Cadastro = dr.toDateTime(Data_Cadastro);
            i.Ultima_Alteracao = dr.toDateTime(Ultima_Alteracao);
            i.Comissao_Sobrepoe = dr.toBool(Comissao_Sobrepoe);
            i.Comissao_Perc = dr.toDecimal(Comissao_Perc);
            i.Comissao_Valor = dr.toDecimal(Comissao_Valor);
            i.Exportar_Balanca = dr.toBool(Exportar_Balanca);
            i.Departamento = dr.toInt(Departamento);
            i.Margem = dr.toDecimal(Margem);
            i.Localizacao = dr.toString(Localizacao);
            i.CEST = dr.toGuid(CEST);
            i.Insumo = dr.toBool(Insumo);
            i.Fabricado = dr.toBool(Fabricado);
            i.Produto_Especifico = dr.toInt(Produto_Especifico);
            i.CProdANP = dr.toString(CProdANP);
            i.UFCons = dr.toString(UFCons);
            // Marca is read as a Guid key; the Marca object itself is only attached by fillJoin
            // through MarcaDR.
            i.Marca = dr.toGuid(Marca);
            i.Codigo_EAN = dr.toString(Codigo_EAN);
            i.Codigo_Fabricante1_Ordenacao = dr.toString(Codigo_Fabricante1_Ordenacao);
            i.Codigo_Fabricante2_Ordenacao = dr.toString(Codigo_Fabricante2_Ordenacao);
            i.Codigo_EAN_Ordenacao = dr.toString(Codigo_EAN_Ordenacao);
            i.Unidade_Venda__Ide = dr.toGuid(Unidade_Venda__Ide);
            i.Tipo_Comissao = dr.toInt(Tipo_Comissao);
            // The decimal-places flag and the two precision counts that follow are read as raw
            // values; nothing here applies them to the decimal fields.
            i.Utiliza_Mais_De_2_Casas_Decimais = dr.toBool(Utiliza_Mais_De_2_Casas_Decimais);
            i.Qtde_Decimal = dr.toInt(Qtde_Decimal);
            i.Preco_Decimal = dr.toInt(Preco_Decimal);
            i.Produto_Couvert = dr.toBool(Produto_Couvert);
            i.Relacionado_Ide = dr.toGuid(Relacionado_Ide);
            i.Tipo_Promocao = dr.toInt(Tipo_Promocao);
            i.Adicional_Max = dr.toInt(Adicional_Max);
            i.Fator = dr.toDecimal(Fator);
            i.Fator_Unidade__Ide = dr.toGuid(Fator_Unidade__Ide);
            i.Indicador_Escala = dr.toString(Indicador_Escala);
            i.CNPJ_Fabricante = dr.toString(CNPJ_Fabricante);
            i.Beneficio_UF = dr.toString(Beneficio_UF);
            i.Validade_Dias = dr.toInt(Validade_Dias);
            i.Bloqueado = dr.toBool(Bloqueado);
            i.Desc_ANP = dr.toString(Desc_ANP);
            i.pGLP = dr.toDecimal(pGLP);
            i.pGNn = dr.toDecimal(pGNn);
            i.pGNi = dr.toDecimal(pGNi);
            i.vPart = dr.toDecimal(vPart);
            i.Peso_Liquido = dr.toDecimal(Peso_Liquido);
            i.Peso_Bruto = dr.toDecimal(Peso_Bruto);
            i.Origem_Mercadoria = dr.toInt(Origem_Mercadoria);
            i.Desconto_Maximo_Perc = dr.toDecimal(Desconto_Maximo_Perc);
            i.Combinado = dr.toBool(Combinado);
            i.Combinado_Qtde_Maxima = dr.toInt(Combinado_Qtde_Maxima);
            i.Combinado_Classificacao__Ide = dr.toGuid(Combinado_Classificacao__Ide);
            i.xPed = dr.toString(xPed);
            i.nItemPed = dr.toString(nItemPed);
            i.Status = dr.toInt(Status);
            i.UtilizaKit = dr.toBool(UtilizaKit);
            i.PermiteAlterarKit = dr.toBool(PermiteAlterarKit);
            i.MedAbc = dr.toString(MedAbc);
            i.MedNegPos = dr.toString(MedNegPos);
            i.MedCodigoAnvisa = dr.toString(MedCodigoAnvisa);
            i.MedPrincipioAtivo = dr.toString(MedPrincipioAtivo);
            i.Compra_Por_Preco = dr.toBool(Compra_Por_Preco);
            i.ImprimeDataEmbalagem = dr.toBool(ImprimeDataEmbalagem);
            i.NomeApelido = dr.toString(NomeApelido);
            i.NomeNF = dr.toString(NomeNF);
            i.MedPrecoMaximoConsumidor = dr.toDecimal(MedPrecoMaximoConsumidor);
            i.Desagregado = dr.toBool(Desagregado);
            i.BloqueadoParaVenda = dr.toBool(BloqueadoParaVenda);
            i.EditarFator = dr.toBool(EditarFator);
            i.IdMercos = dr.toInt(IdMercos);
            i.NatRecPisCofins = dr.toString(NatRecPisCofins);
            i.SincronizarIfood = dr.toInt(SincronizarIfood);
            i.SincronizaWeb = dr.toBool(SincronizaWeb);
            // Both the Guid identity Ide and the integer Id are read from the same row.
            i.Ide = dr.toGuid(Ide);
            i.Id = dr.toInt(Id);
            i.IdIfood = dr.toGuid(IdIfood);
            i.IssCodTributacao = dr.toString(IssCodTributacao);
            i.IssCnae = dr.toString(IssCnae);
            i.NomeServico = dr.toString(NomeServico);
            i.ConfirmarPeso = dr.toBool(ConfirmarPeso);
            i.CodigoServico = dr.toString(CodigoServico);
            i.PermiteAlterarImposto = dr.toBool(PermiteAlterarImposto);
            i.InformacaoNutricional__Ide = dr.toGuid(InformacaoNutricional__Ide);
            i.Comprimento = dr.toDecimal(Comprimento);
            i.Largura = dr.toDecimal(Largura);
            i.Altura = dr.toDecimal(Altura);
            i.PreCadastro = dr.toBool(PreCadastro);
            i.AnexoSimplesNacional = dr.toInt(AnexoSimplesNacional);
            i.UnidadeTributavel__Ide = dr.toGuid(UnidadeTributavel__Ide);
            i.UnidadeTributavelFator = dr.toDecimal(UnidadeTributavelFator);
            i.VendaPorDimensao = dr.toInt(VendaPorDimensao);
            i.ImpressaoIndividual = dr.toBool(ImpressaoIndividual);
            i.ExibirObsVenda = dr.toBool(ExibirObsVenda);
            i.AlteradoPor__Ide = dr.toGuid(AlteradoPor__Ide);
            i.Foto__RelacionadoIde = dr.toGuid(Foto__RelacionadoIde);
            i.SincronizarNuvemShop = dr.toBool(SincronizarNuvemShop);
            // The NuvemShop identifiers use toLong, so these columns are read as 64-bit values,
            // unlike the int identifiers elsewhere.
            i.IdNuvemShop = dr.toLong(IdNuvemShop);
            i.IdVariantNuvemShop = dr.toLong(IdVariantNuvemShop);
            i.TipoVariacao1__Ide = dr.toGuid(TipoVariacao1__Ide);
            i.TipoVariacao2__Ide = dr.toGuid(TipoVariacao2__Ide);
            i.TipoVariacao3__Ide = dr.toGuid(TipoVariacao3__Ide);
            i.Variavel = dr.toBool(Variavel);
            i.DesagruparKitVenda = dr.toBool(DesagruparKitVenda);
            i.TipoMercadoria = dr.toInt(TipoMercadoria);
            i.ProdutoFilialCodigo = dr.toString(ProdutoFilialCodigo);
            i.MotivoIsencaoAnvisa = dr.toString(MotivoIsencaoAnvisa);
            i.SaveWeb = dr.toBool(SaveWeb);
            i.TempoPreparo = dr.toInt(TempoPreparo);
            i.NaoGeraCashback = dr.toBool(NaoGeraCashback);
            i.PercentualBiodiesel = dr.toDecimal(PercentualBiodiesel);
            i.OrigemCombustivel = dr.toString(OrigemCombustivel);
            i.Classe__Ide = dr.toGuid(Classe__Ide);
            i.Subclasse__Ide = dr.toGuid(Subclasse__Ide);
            i.Grupo__Ide = dr.toGuid(Grupo__Ide);
            i.Familia__Ide = dr.toGuid(Familia__Ide);
            i.ExTipi = dr.toString(ExTipi);
            i.ExigeSenha = dr.toBool(ExigeSenha);
            i.ComissaoPercVendedor2 = dr.toDecimal(ComissaoPercVendedor2);
            i.ComissaoValorVendedor2 = dr.toDecimal(ComissaoValorVendedor2);
            i.IdTelriBex = dr.toString(IdTelriBex);
            i.CodigoNbs = dr.toString(CodigoNbs);
            // The reader stays on the same row, which lets fillJoin pass it straight to the
            // related readers.
            return i;
        }
        /// <summary>
        /// Used when the query joins the related tables into the same result row. It combines the
        /// product's own columns with the objects built by the related DataRecord members.
        /// </summary>
        public override Produto fillJoin(SqlDataReader dr)
        {
            // The product is filled first so the related objects can be attached to it; each
            // related reader then reads the same row without moving the reader forward.
            Produto i = fill(dr);
            // Every related fill reads from the same SqlDataReader row, so the joined query must
            // return that entity's columns under the names its DataRecord expects.
            i.Classificacao_Mercadologica = this.Classificacao_MercadologicaDR.fill(dr);
            // objClasse, objSubclasse and objGrupo are attached here, but no Familia object is
            // built, even though Familia and Familia__Ide are read by fill.
            i.objClasse = this.ClasseDR.fill(dr);
            i.objSubclasse = this.SubclasseDR.fill(dr);
            i.objGrupo = this.GrupoDR.fill(dr);
            // The Marca object is attached alongside the Marca Guid that fill has already set.
            i.objMarca = this.MarcaDR.fill(dr);
            i.Combinado_Classificacao = this.Combinado_ClassificacaoDR.fill(dr);
            // AlteradoPor is the object matching the AlteradoPor__Ide key read in fill.
            i.AlteradoPor = this.AlteradoPorDR.fill(dr);
            // The returned Produto carries both its own columns and the seven related objects
            // built from the current row.
            return i;
        }
    }
}
