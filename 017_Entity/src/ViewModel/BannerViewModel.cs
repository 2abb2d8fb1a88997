/*
 * Carries banner data for a screen: the image and link for the regular and Vr variants, plus flags
 * for whether each was changed or deleted and whether the client is Vr.
 */
using System;

namespace Entity.ViewModel
{
    [Serializable]
    public class BannerViewModel
    {
        public string Imagem { get; set; }
        public string ImagemBannerVr { get; set; }
        public string UrlBanner { get; set; }
        public string UrlBannerVr { get; set; }
        public bool NoChanged { get; set; }
        public bool NoChangedVr { get; set; }
        public bool ClienteVr { get; set; }
        public bool DeletedPartner { get; set; }
        public bool DeletedVr { get; set; }
    }
}
