using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Upload of the e-mail servers: the members have the same names on both sides.
    /// </summary>
    public class ServidorEmailMapper : Profile
    {
        public ServidorEmailMapper()
        {
            CreateMap<Servidor_Email, ServidorEmailWebInputModel>();
        }
    }
}
