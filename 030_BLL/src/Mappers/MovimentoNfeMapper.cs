/*
 * Defines AutoMapper rules that move NF-e movement data between the persistence entity and two
 * web-facing models, one rule for each direction. Reading goes from the entity to the input model,
 * and writing goes from the view model back to the entity, so the two directions use different
 * model classes. Each rule pairs 30 underscore-named entity members one by one with their
 * PascalCase counterparts. The class keeps no state, and its rules take effect only once the
 * profile is added to a MapperConfiguration and a mapper is built from it.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Deriving from Profile lets the configuration pick up these maps as one unit. The class holds
    /// no fields, so the rules written in the constructor are its whole content. Any new column
    /// added to the entity or to either model needs a matching line in whichever map should carry
    /// it.
    /// </summary>
    public class MovimentoNfeMapper : Profile
    {

        /// <summary>
        /// AutoMapper runs this constructor when the profile is loaded, and each CreateMap call in
        /// it records a rule without moving any data yet. The two rules are independent of each
        /// other, so their order here does not matter. This profile registers no ReverseMap, so it
        /// sets up neither entity to view model nor input model to entity.
        /// </summary>
        public MovimentoNfeMapper()
        {
            // Entity to input model: each ForMember names a destination member and reads it from
            // the entity member whose name differs by underscores and casing, such as
            // XML_Documento into XmlDocumento. For example, an entity with Numero_Nota 123
            // produces an input model whose NumeroNota is 123, and Data_Cancelamento and
            // Hora_Cancelamento are copied into separate members rather than merged. Without these
            // explicit pairs, AutoMapper's default convention would not match names like
            // Chave_Acesso to ChaveAcesso, and those members would be left at their defaults.
            // Destination members not listed here still fall back to the default same-name
            // matching.
            CreateMap<Movimento_NFe, MovimentoNfeWebInputModel>()
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.ChaveAcesso, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Chave_Acesso))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.TipoDocumento, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Tipo_Documento))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.TipoEmissao, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Tipo_Emissao))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.NumeroNota, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Numero_Nota))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.DataEmissao, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Data_Emissao))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.NumeroRecibo, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Numero_Recibo))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.TipoAmbiente, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Tipo_Ambiente))

                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.ProtocoloAutorizacao, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Protocolo_Autorizacao))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.ProtocoloDenegado, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Protocolo_Denegado))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.CodigoStatus, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Codigo_Status))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.DescricaoStatus, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Descricao_Status))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.XmlDocumento, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.XML_Documento))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.XmlAutorizacao, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.XML_Autorizacao))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.XmlRecibo, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.XML_Recibo))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.DataAutorizacao, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Data_Autorizacao))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.DataSaida, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Data_Saida))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.DigestValue, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Digest_Value))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.DataCancelamento, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Data_Cancelamento))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.HoraCancelamento, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Hora_Cancelamento))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.ProtocoloCancelamento, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Protocolo_Cancelamento))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.XmlCanc, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.XML_Canc))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.XmlRetornoCanc, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.XML_Retorno_Canc))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.DataInutilizada, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Data_Inutilizada))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.ProtocoloInutilizada, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Protocolo_Inutilizada))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.XmlInutilizada, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.XML_Inutilizada))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.XmlRetornoInutilizada, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.XML_Retorno_Inutilizada))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.DataAlteracao, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Data_Alteracao))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.LiberarMovimento, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Liberar_Movimento))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.SaveMachineName, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Save_Machine_Name))
                .ForMember(movimentoNFeInputModel => movimentoNFeInputModel.MachineNameAlteracao, mapper => mapper.MapFrom(movimentoNFe => movimentoNFe.Machine_Name_Alteracao));

            // View model to entity: this is the mirror of the map above, with the same 30 pairs
            // written the other way, reading PascalCase view-model members into the
            // underscore-named entity columns. The source type is MovimentoNfeWebViewModel, not
            // the input model used above, so adding a member to only one of those models affects
            // only one direction. When this map fills an existing entity instance, every listed
            // column is overwritten by the view-model value, including a null one. That covers the
            // cancellation fields, the invalidation fields and the machine-name audit fields as
            // well as the main document fields.
            CreateMap<MovimentoNfeWebViewModel, Movimento_NFe>()
                .ForMember(movimentoNFe => movimentoNFe.Chave_Acesso, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.ChaveAcesso))
                .ForMember(movimentoNFe => movimentoNFe.Tipo_Documento, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.TipoDocumento))
                .ForMember(movimentoNFe => movimentoNFe.Tipo_Emissao, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.TipoEmissao))
                .ForMember(movimentoNFe => movimentoNFe.Numero_Nota, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.NumeroNota))
                .ForMember(movimentoNFe => movimentoNFe.Data_Emissao, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.DataEmissao))
                .ForMember(movimentoNFe => movimentoNFe.Numero_Recibo, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.NumeroRecibo))
                .ForMember(movimentoNFe => movimentoNFe.Tipo_Ambiente, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.TipoAmbiente))

                .ForMember(movimentoNFe => movimentoNFe.Protocolo_Autorizacao, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.ProtocoloAutorizacao))
                .ForMember(movimentoNFe => movimentoNFe.Protocolo_Denegado, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.ProtocoloDenegado))
                .ForMember(movimentoNFe => movimentoNFe.Codigo_Status, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.CodigoStatus))
                .ForMember(movimentoNFe => movimentoNFe.Descricao_Status, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.DescricaoStatus))
                .ForMember(movimentoNFe => movimentoNFe.XML_Documento, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.XmlDocumento))
                .ForMember(movimentoNFe => movimentoNFe.XML_Autorizacao, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.XmlAutorizacao))
                .ForMember(movimentoNFe => movimentoNFe.XML_Recibo, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.XmlRecibo))
                .ForMember(movimentoNFe => movimentoNFe.Data_Autorizacao, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.DataAutorizacao))
                .ForMember(movimentoNFe => movimentoNFe.Data_Saida, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.DataSaida))
                .ForMember(movimentoNFe => movimentoNFe.Digest_Value, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.DigestValue))
                .ForMember(movimentoNFe => movimentoNFe.Data_Cancelamento, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.DataCancelamento))
                .ForMember(movimentoNFe => movimentoNFe.Hora_Cancelamento, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.HoraCancelamento))
                .ForMember(movimentoNFe => movimentoNFe.Protocolo_Cancelamento, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.ProtocoloCancelamento))
                .ForMember(movimentoNFe => movimentoNFe.XML_Canc, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.XmlCanc))
                .ForMember(movimentoNFe => movimentoNFe.XML_Retorno_Canc, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.XmlRetornoCanc))
                .ForMember(movimentoNFe => movimentoNFe.Data_Inutilizada, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.DataInutilizada))
                .ForMember(movimentoNFe => movimentoNFe.Protocolo_Inutilizada, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.ProtocoloInutilizada))
                .ForMember(movimentoNFe => movimentoNFe.XML_Inutilizada, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.XmlInutilizada))
                .ForMember(movimentoNFe => movimentoNFe.XML_Retorno_Inutilizada, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.XmlRetornoInutilizada))
                .ForMember(movimentoNFe => movimentoNFe.Data_Alteracao, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.DataAlteracao))
                .ForMember(movimentoNFe => movimentoNFe.Liberar_Movimento, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.LiberarMovimento))
                .ForMember(movimentoNFe => movimentoNFe.Save_Machine_Name, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.SaveMachineName))
                .ForMember(movimentoNFe => movimentoNFe.Machine_Name_Alteracao, mapper => mapper.MapFrom(movimentoNFeWebViewModel => movimentoNFeWebViewModel.MachineNameAlteracao));
            // This lone semicolon is an empty statement that ends nothing new, because the second
            // CreateMap chain was already closed on the line above. Both maps are complete at this
            // point, and nothing after it changes the profile's configuration.
            ;
        }
    }
}
