/*
 * AutoMapper profile mapping the Setor entity to SetorWebInputModel and SetorWebViewModel back to
 * Setor, with the change date paired explicitly.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class SetorMapper : Profile
    {
        public SetorMapper()
        {
            // Data_Alteracao and DataAlteracao differ only by an underscore, so MapFrom pairs them
            // explicitly, while all other members are matched by name.
            CreateMap<Setor, SetorWebInputModel>()
                .ForMember(setorInputModel => setorInputModel.DataAlteracao,
                    mapper => mapper.MapFrom(setor => setor.Data_Alteracao));

            CreateMap<SetorWebViewModel, Setor>()
                .ForMember(setor => setor.Data_Alteracao,
                    mapper => mapper.MapFrom(setorViewModel => setorViewModel.DataAlteracao));
        }
    }
}
