/*
 * Settings for the initial agenda screen, stored under AGENDA_INICIAL_CONFIG; defaults are the
 * current login's branch and a seven-day window in QtdDiaVencer.
 */
using Entity.Interfaces;

namespace Entity.Configs
{
    public class AgendaInicialConfig : BaseConfig<AgendaInicialConfig>
    {
        public override string Tela => "AGENDA_INICIAL_CONFIG";
        public int Filial__Codigo { get; set; }
        public int QtdDiaVencer { get; set; }
        public AgendaInicialConfig()
        {
            // The branch code is copied from Login.get when the object is built, so a later branch
            // change in the session does not update an existing instance.
            this.Filial__Codigo = Login.get.Filial.Codigo;
            this.QtdDiaVencer = 7;
        }
    }
}
