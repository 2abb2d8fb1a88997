/*
 * Serializable pair of a serial string and a change date for banners.
 */
using System;

namespace Entity.Input
{
    [Serializable]
    public class BannerInputModel
    {
        public String Serial { get; set; }
        public DateTime DataAlteracao { get; set; }
    }
}
