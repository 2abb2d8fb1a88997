/*
 * AutoMapper profile that turns FormaPagamentoDroidViewModel into FormaPagamento; members are
 * paired only where the names are identical.
 */
using AutoMapper;
using BLL.Mappers.GourmetDroid;
using Entity;
using Entity.Models.View;
using Entity.Models.View.DroidViewModels;
using Util;

namespace BLL.Mappers.GourmetDroid
{
    public class FormaPagamentoDroidMapper : Profile
    {
        public FormaPagamentoDroidMapper()
        {
            CreateMap<FormaPagamentoDroidViewModel, FormaPagamento>();
        }
    }
}
