/*
 * Registers two AutoMapper type maps for product-movement records. One copies a Movimento_Produto
 * entity into a MovimentoProdutoWebInputModel, and the other copies a MovimentoProdutoWebViewModel
 * into a Movimento_Produto. Both maps are configured once, in the profile constructor. They take
 * effect only after the profile is added to a MapperConfiguration and an IMapper built from that
 * configuration performs the copy. Each ForMember pairs an underscore-separated entity member with
 * a PascalCase model member, a pairing that AutoMapper's default name matching does not make by
 * itself. Members spelled identically on both sides are left to that default matching, and neither
 * map keeps state between calls.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// AutoMapper reads this profile's maps only when the profile is registered with a
    /// configuration, for example by AddProfile or by scanning the assembly for Profile subclasses.
    /// The class has no fields or other members; all of its behaviour lives in the maps that the
    /// constructor builds.
    /// </summary>
    public class MovimentoProdutoMapper : Profile
    {
        /// <summary>
        /// All map configuration must run here, before the MapperConfiguration is built, because a
        /// built configuration cannot be changed. Supporting a new or renamed field therefore means
        /// editing the matching ForMember chain below. The two CreateMap calls do not depend on
        /// each other, so their order has no effect on the result.
        /// </summary>
        public MovimentoProdutoMapper()
        {
            // Builds the entity-to-input-model map, used as
            // mapper.Map<MovimentoProdutoWebInputModel>(movimentoProduto). Each ForMember names a
            // destination member and reads its value from the source member given in MapFrom; here
            // the parameter called mapper is the member-configuration expression, not an IMapper.
            // For example, an entity with Valor_Unit 12.50 and Qtde_Estoque_Atual 3 yields
            // ValorUnit 12.50 and QtdeEstoqueAtual 3. A destination member that neither a
            // ForMember nor the same-name convention covers keeps its default on a new object, or
            // its old value when Map(source, destination) fills an existing one.
            CreateMap<Movimento_Produto, MovimentoProdutoWebInputModel>()
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DataLancamento,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Data_Lancamento))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorUnit,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_Unit))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorTotal,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_Total))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DescValor,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desc_Valor))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DescValor,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desc_Valor))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorFinal,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_Final))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.BaseIcms,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Base_ICMS))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorIcms,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_ICMS))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.BaseIcmsSt,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Base_ICMS_ST))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorIcmsSt,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_ICMS_ST))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorPis,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_PIS))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorCofins,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_COFINS))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorAproxTrib,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_Aprox_Trib))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.IcmsCst,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.ICMS_CST))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.PisCofinsSt,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.PIS_COFINS_ST))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.CfopOriginal,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.CFOP_Original))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.TotalCusto,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Total_Custo))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.IcmsPerc,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.ICMS_Perc))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.PercCredIcms,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Perc_Cred_ICMS))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorCredIcms,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_Cred_ICMS))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.IcmsBcstMva,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.ICMS_BCST_MVA))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.IcmsPercSt,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.ICMS_Perc_ST))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorFrete,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_Frete))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorOutro,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_Outro))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.BaseIpi,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Base_IPI))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorIpi,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_IPI))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.BasePis,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Base_PIS))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.BaseCofins,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Base_COFINS))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.TabelaPreco__Ide,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Tabela_Preco__Ide))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.SaveMachineName,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Save_Machine_Name))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.SaveVersao,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Save_Versao))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorPromocao,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_Promocao))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.CalculaComissao,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Calcula_Comissao))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.LiberarMovimento,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Liberar_Movimento))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.SaveMachineMac,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Save_Machine_Mac))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.QtdeEstoqueAtual,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Qtde_Estoque_Atual))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.MachineNameAlteracao,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Machine_Name_Alteracao))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.MachineMacAlteracao,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Machine_Mac_Alteracao))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.IpiCst,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.IPI_CST))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.PisCst,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.PIS_CST))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.CofinsCst,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.COFINS_CST))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.PisPerc,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.PIS_Perc))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.CofinsPerc,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.COFINS_Perc))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.IcmsBcMva,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.ICMS_BC_MVA))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.BaseIcmsStRetUfDest,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Base_ICMS_ST_Ret_UF_Dest))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ValorIcmsStRetUfDest,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Valor_ICMS_ST_Ret_UF_Dest))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.IcmsPercStRetUfDest,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.ICMS_Perc_ST_Ret_UF_Dest))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DesefetivadoEstoque,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desefetivado_Estoque))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DesefetivadoEstoqueBridge,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Bridge))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DesefetivadoEstoqueData,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Data))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DesefetivadoEstoqueMachineMac,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Machine_Mac))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DesefetivadoEstoqueMachineName,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Machine_Name))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DesefetivadoEstoquePor,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Por))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.DesefetivadoEstoqueVersao,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Versao))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.EfetivadoEstoque,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Efetivado_Estoque))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.EfetivadoEstoqueBridge,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Efetivado_Estoque_Bridge))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.EfetivadoEstoqueData,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Efetivado_Estoque_Data))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.EfetivadoEstoqueMachineMac,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Efetivado_Estoque_Machine_Mac))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.EfetivadoEstoqueMachineName,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Efetivado_Estoque_Machine_Name))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.EfetivadoEstoquePor,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Efetivado_Estoque_Por))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.EfetivadoEstoqueVersao,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Efetivado_Estoque_Versao))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.CanceladoData,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Cancelado_Data))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.CanceladoFuncionario__Ide,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Cancelado_Funcionario__Ide))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ContagemDigitado,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Contagem_Digitado))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.ImpressaoData,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Impressao_Data))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.MovimentoOrigem__Ide,
                    mapper => mapper.MapFrom(movimentoProduto => movimentoProduto.Movimento_Origem__Ide));

            // Builds a map in the opposite direction, but it starts from
            // MovimentoProdutoWebViewModel, not from the input model above. The two maps are
            // therefore not inverses, and this profile registers no map from
            // MovimentoProdutoWebInputModel back to Movimento_Produto. The lambda names are
            // reversed from the first chain: the first parameter is the entity being filled and
            // the second is the view model being read. The final ForMember reuses the name
            // movimentoProdutoInputModel for the entity parameter. When a view model is mapped
            // onto an existing entity, entity members that no rule or name match covers keep their
            // current values.
            CreateMap<MovimentoProdutoWebViewModel, Movimento_Produto>()
                .ForMember(movimentoProduto => movimentoProduto.Data_Lancamento,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DataLancamento))
                .ForMember(movimentoProduto => movimentoProduto.Valor_Unit,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorUnit))
                .ForMember(movimentoProduto => movimentoProduto.Valor_Total,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorTotal))
                .ForMember(movimentoProduto => movimentoProduto.Desc_Valor,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DescValor))
                .ForMember(movimentoProduto => movimentoProduto.Desc_Valor,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DescValor))
                .ForMember(movimentoProduto => movimentoProduto.Valor_Final,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorFinal))
                .ForMember(movimentoProduto => movimentoProduto.Base_ICMS,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.BaseIcms))
                .ForMember(movimentoProduto => movimentoProduto.Valor_ICMS,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorIcms))
                .ForMember(movimentoProduto => movimentoProduto.Base_ICMS_ST,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.BaseIcmsSt))
                .ForMember(movimentoProduto => movimentoProduto.Valor_ICMS_ST,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorIcmsSt))
                .ForMember(movimentoProduto => movimentoProduto.Valor_PIS,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorPis))
                .ForMember(movimentoProduto => movimentoProduto.Valor_COFINS,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorCofins))
                .ForMember(movimentoProduto => movimentoProduto.Valor_Aprox_Trib,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorAproxTrib))
                .ForMember(movimentoProduto => movimentoProduto.ICMS_CST,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.IcmsCst))
                .ForMember(movimentoProduto => movimentoProduto.PIS_COFINS_ST,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.PisCofinsSt))
                .ForMember(movimentoProduto => movimentoProduto.CFOP_Original,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.CfopOriginal))
                .ForMember(movimentoProduto => movimentoProduto.Total_Custo,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.TotalCusto))
                .ForMember(movimentoProduto => movimentoProduto.ICMS_Perc,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.IcmsPerc))
                .ForMember(movimentoProduto => movimentoProduto.Perc_Cred_ICMS,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.PercCredIcms))
                .ForMember(movimentoProduto => movimentoProduto.Valor_Cred_ICMS,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorCredIcms))
                .ForMember(movimentoProduto => movimentoProduto.ICMS_BCST_MVA,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.IcmsBcstMva))
                .ForMember(movimentoProduto => movimentoProduto.ICMS_Perc_ST,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.IcmsPercSt))
                .ForMember(movimentoProduto => movimentoProduto.Valor_Frete,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorFrete))
                .ForMember(movimentoProduto => movimentoProduto.Valor_Outro,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorOutro))
                .ForMember(movimentoProduto => movimentoProduto.Base_IPI,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.BaseIpi))
                .ForMember(movimentoProduto => movimentoProduto.Valor_IPI,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorIpi))
                .ForMember(movimentoProduto => movimentoProduto.Base_PIS,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.BasePis))
                .ForMember(movimentoProduto => movimentoProduto.Base_COFINS,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.BaseCofins))
                .ForMember(movimentoProduto => movimentoProduto.Tabela_Preco__Ide,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.TabelaPreco__Ide))
                .ForMember(movimentoProduto => movimentoProduto.Save_Machine_Name,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.SaveMachineName))
                .ForMember(movimentoProduto => movimentoProduto.Save_Versao,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.SaveVersao))
                .ForMember(movimentoProduto => movimentoProduto.Valor_Promocao,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorPromocao))
                .ForMember(movimentoProduto => movimentoProduto.Calcula_Comissao,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.CalculaComissao))
                .ForMember(movimentoProduto => movimentoProduto.Liberar_Movimento,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.LiberarMovimento))
                .ForMember(movimentoProduto => movimentoProduto.Save_Machine_Mac,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.SaveMachineMac))
                .ForMember(movimentoProduto => movimentoProduto.Qtde_Estoque_Atual,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.QtdeEstoqueAtual))
                .ForMember(movimentoProduto => movimentoProduto.Machine_Name_Alteracao,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.MachineNameAlteracao))
                .ForMember(movimentoProduto => movimentoProduto.Machine_Mac_Alteracao,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.MachineMacAlteracao))
                .ForMember(movimentoProduto => movimentoProduto.IPI_CST,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.IpiCst))
                .ForMember(movimentoProduto => movimentoProduto.PIS_CST,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.PisCst))
                .ForMember(movimentoProduto => movimentoProduto.COFINS_CST,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.CofinsCst))
                .ForMember(movimentoProduto => movimentoProduto.PIS_Perc,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.PisPerc))
                .ForMember(movimentoProduto => movimentoProduto.COFINS_Perc,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.CofinsPerc))
                .ForMember(movimentoProduto => movimentoProduto.ICMS_BC_MVA,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.IcmsBcMva))
                .ForMember(movimentoProduto => movimentoProduto.Base_ICMS_ST_Ret_UF_Dest,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.BaseIcmsStRetUfDest))
                .ForMember(movimentoProduto => movimentoProduto.Valor_ICMS_ST_Ret_UF_Dest,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ValorIcmsStRetUfDest))
                .ForMember(movimentoProduto => movimentoProduto.ICMS_Perc_ST_Ret_UF_Dest,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.IcmsPercStRetUfDest))
                .ForMember(movimentoProduto => movimentoProduto.Desefetivado_Estoque,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DesefetivadoEstoque))
                .ForMember(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Bridge,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DesefetivadoEstoqueBridge))
                .ForMember(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Data,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DesefetivadoEstoqueData))
                .ForMember(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Machine_Mac,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DesefetivadoEstoqueMachineMac))
                .ForMember(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Machine_Name,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DesefetivadoEstoqueMachineName))
                .ForMember(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Por,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DesefetivadoEstoquePor))
                .ForMember(movimentoProduto => movimentoProduto.Desefetivado_Estoque_Versao,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.DesefetivadoEstoqueVersao))
                .ForMember(movimentoProduto => movimentoProduto.Efetivado_Estoque,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.EfetivadoEstoque))
                .ForMember(movimentoProduto => movimentoProduto.Efetivado_Estoque_Bridge,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.EfetivadoEstoqueBridge))
                .ForMember(movimentoProduto => movimentoProduto.Efetivado_Estoque_Data,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.EfetivadoEstoqueData))
                .ForMember(movimentoProduto => movimentoProduto.Efetivado_Estoque_Machine_Mac,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.EfetivadoEstoqueMachineMac))
                .ForMember(movimentoProduto => movimentoProduto.Efetivado_Estoque_Machine_Name,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.EfetivadoEstoqueMachineName))
                .ForMember(movimentoProduto => movimentoProduto.Efetivado_Estoque_Por,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.EfetivadoEstoquePor))
                .ForMember(movimentoProduto => movimentoProduto.Efetivado_Estoque_Versao,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.EfetivadoEstoqueVersao))
                .ForMember(movimentoProduto => movimentoProduto.Cancelado_Data,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.CanceladoData))
                .ForMember(movimentoProduto => movimentoProduto.Cancelado_Funcionario__Ide,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.CanceladoFuncionario__Ide))
                .ForMember(movimentoProduto => movimentoProduto.Contagem_Digitado,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ContagemDigitado))
                .ForMember(movimentoProduto => movimentoProduto.Impressao_Data,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.ImpressaoData))
                .ForMember(movimentoProdutoInputModel => movimentoProdutoInputModel.Movimento_Origem__Ide,
                    mapper => mapper.MapFrom(movimentoProdutoViewModel => movimentoProdutoViewModel.MovimentoOrigem__Ide));
        }
    }
}
