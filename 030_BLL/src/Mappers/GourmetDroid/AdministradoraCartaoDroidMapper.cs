/*
 * AutoMapper profile that builds AdministradoraCartao from AdministradoraCartaoDroidViewModel
 * purely by matching member names.
 */
using AutoMapper;
using Entity;
using Entity.Models.View.DroidViewModels;

namespace BLL.Mappers.GourmetDroid
{
    class AdministradoraCartaoDroidMapper : Profile
    {
        public AdministradoraCartaoDroidMapper()
        {
            CreateMap<AdministradoraCartaoDroidViewModel, AdministradoraCartao>();
        }
    }
}
