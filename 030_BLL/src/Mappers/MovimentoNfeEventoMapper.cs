/*
 * Sets up AutoMapper conversions between the NF-e event entity and its web models, moving data in
 * two separate one-way directions: entity to input model, and view model to entity. Each rule
 * pairs an underscore-named entity property with its PascalCase counterpart. AutoMapper still maps
 * any other same-named properties by its own name convention. These rules take effect only after
 * this profile is added to a MapperConfiguration.
 */
using AutoMapper;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;

namespace BLL.Mappers
{
    public class MovimentoNfeEventoMapper : Profile
    {
        /// <summary>
        /// Both CreateMap calls run here, so the maps are built once, when AutoMapper instantiates
        /// the profile.
        /// </summary>
        public MovimentoNfeEventoMapper()
            : base()
        {
            #region ApiGalnoVia - InputModel

            // Reads from the entity and writes the input model; the eight ForMember calls bridge
            // names convention cannot match, for example Chave_Acesso to ChaveAcesso. No
            // ReverseMap is chained, so this profile does not configure input model to entity.
            CreateMap<Movimento_NFe_Evento, MovimentoNfeEventoWebInputModel>()
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.ChaveAcesso, mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Chave_Acesso))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.TipoEvento, mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Tipo_Evento))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.NomeEvento, mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Nome_Evento))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.NumSeqEvento, mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Num_Seq_Evento))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.DataEvento, mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Data_Evento))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.XmlEnvio, mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.XML_Envio))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.XmlResposta, mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.XML_Resposta))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.DataAlteracao, mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Data_Alteracao))
            ;

            #endregion

            #region ApiGalnoVia - ViewModel

            // This direction goes from view model to entity and mirrors the same eight renames.
            // Because no ReverseMap is chained, entity to view model is not configured by this
            // profile.
            CreateMap<MovimentoNfeEventoWebViewModel, Movimento_NFe_Evento>()
                .ForMember(movimentoMesa => movimentoMesa.Chave_Acesso, mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.ChaveAcesso))
                .ForMember(movimentoMesa => movimentoMesa.Tipo_Evento, mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.TipoEvento))
                .ForMember(movimentoMesa => movimentoMesa.Nome_Evento, mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.NomeEvento))
                .ForMember(movimentoMesa => movimentoMesa.Num_Seq_Evento, mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.NumSeqEvento))
                .ForMember(movimentoMesa => movimentoMesa.Data_Evento, mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.DataEvento))
                .ForMember(movimentoMesa => movimentoMesa.XML_Envio, mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.XmlEnvio))
                .ForMember(movimentoMesa => movimentoMesa.XML_Resposta, mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.XmlResposta))
                .ForMember(movimentoMesa => movimentoMesa.Data_Alteracao, mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.DataAlteracao))
            ;

            #endregion
        }
    }
}
