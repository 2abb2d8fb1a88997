/*
 * Serializable banner settings with two parallel sets of image, URL and deleted flag, one plain
 * and one suffixed Vr, plus a change date and the ClienteVr flag.
 */
using Entity.Interfaces;
using System;

namespace Entity.Configs
{
    [Serializable]
    public class BannerConfig : BaseConfig<BannerConfig>
    {
        public override string Tela => "BANNER_CONFIG";
        public String Imagem { get; set; }
        public string ImagemBannerVr { get; set; }
        public DateTime DataAlteracao { get; set; }
        public String UrlBanner { get; set; }
        public String UrlBannerVr { get; set; }
        public bool ClienteVr { get; set; }
        public bool DeletedPartner { get; set; }
        public bool DeletedVr { get; set; }
        public BannerConfig()
        {
            // Chained assignment runs right to left, so all four text fields start as string.Empty
            // rather than null, and the date starts at Util.Tool.getDefaultDateTime().
            this.UrlBannerVr = this.ImagemBannerVr = this.UrlBanner = this.Imagem = string.Empty;
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.DeletedVr = this.DeletedPartner = this.ClienteVr = false;
        }

    }
}
