/*
 * AutoMapper profile that maps FilialDroidViewModel onto Filial by identical member names.
 */
using AutoMapper;
using Entity;
using Entity.Models.View.DroidViewModels;

namespace BLL.Mappers.GourmetDroid
{
    public class FilialDroidMapper : Profile
    {
        public FilialDroidMapper()
        {
            CreateMap<FilialDroidViewModel, Filial>();
        }
    }
}
