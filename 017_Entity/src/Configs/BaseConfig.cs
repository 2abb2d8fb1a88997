/*
 * Base for stored settings: each subclass returns a fixed screen key in Tela, and Config falls
 * back to the subclass type name.
 */
using Util.Extensions;

namespace Entity.Configs
{
    public abstract class BaseConfig<T> : Interfaces.IBaseConfig where T : class
    {
        public abstract string Tela { get; }

        private string _config;
        public string Config
        {
            // When no name is stored, the type argument's name is used; for example, a fresh
            // BannerConfig reports "BannerConfig".
            get { return this._config.isEmpty() ? typeof(T).Name : _config; }
            set => this._config = value;
        }

        protected BaseConfig() { }
    }
}
