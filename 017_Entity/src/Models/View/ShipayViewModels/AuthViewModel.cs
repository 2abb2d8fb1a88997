/*
 * Token response with lifetimes in seconds, both counted from TokenCreatedAt.
 */
using System;

namespace Entity.Models.View.ShipayViewModels
{
    public class AuthViewModel 
    {
        public String access_token { get; set; }
        public int access_token_expires_in { get; set; }
        public String refresh_token { get; set; }
        public int refresh_token_expires_in { get; set; }
        public String token_type { get; set; }        
        public DateTime TokenCreatedAt { get; set; }

        /// <summary>
        /// Expired once TokenCreatedAt plus the lifetime is at or before local now: created at
        /// 10:00:00 with 3600 seconds, it expires at 11:00:00. TokenCreatedAt is not set in this
        /// class, and left at its default both checks report expired.
        /// </summary>
        public bool isAccessTokenExpired() => this.TokenCreatedAt.AddSeconds(this.access_token_expires_in) <= DateTime.Now;
        public bool isRefreshTokenExpired() => this.TokenCreatedAt.AddSeconds(this.refresh_token_expires_in) <= DateTime.Now;
    }
}
