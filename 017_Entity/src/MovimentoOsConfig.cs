/*
 * Holds the ten custom service-order fields as separate CampoConfigOs objects, with CAMPOS giving
 * each a number and TELA naming the screen whose configuration rows hold them.
 */
namespace Entity
{
    /// <summary>
    /// The ten custom fields of the service order (name, type, required), kept as configuration
    /// rows of the screen TELA.
    /// </summary>
    public class MovimentoOsConfig
    {
        /// <summary>
        /// Each number matches its property: CAMPO3 is 3 and maps to Campo3.
        /// </summary>
        public enum CAMPOS
        {
            CAMPO1 = 1,
            CAMPO2 = 2,
            CAMPO3 = 3,
            CAMPO4 = 4,
            CAMPO5 = 5,
            CAMPO6 = 6,
            CAMPO7 = 7,
            CAMPO8 = 8,
            CAMPO9 = 9,
            CAMPO10 = 10
        }

        public CampoConfigOs Campo1 { get; set; }
        public CampoConfigOs Campo2 { get; set; }
        public CampoConfigOs Campo3 { get; set; }
        public CampoConfigOs Campo4 { get; set; }
        public CampoConfigOs Campo5 { get; set; }
        public CampoConfigOs Campo6 { get; set; }
        public CampoConfigOs Campo7 { get; set; }
        public CampoConfigOs Campo8 { get; set; }
        public CampoConfigOs Campo9 { get; set; }
        public CampoConfigOs Campo10 { get; set; }

        /// <summary>
        /// A public field, not a property, so its value can be reassigned per instance.
        /// </summary>
        public string TELA = "DADOSOS_CONFIG";

        /// <summary>
        /// All ten fields are created here, so none starts out null.
        /// </summary>
        public MovimentoOsConfig()
        {
            Campo1 = new CampoConfigOs();
            Campo2 = new CampoConfigOs();
            Campo3 = new CampoConfigOs();
            Campo4 = new CampoConfigOs();
            Campo5 = new CampoConfigOs();
            Campo6 = new CampoConfigOs();
            Campo7 = new CampoConfigOs();
            Campo8 = new CampoConfigOs();
            Campo9 = new CampoConfigOs();
            Campo10 = new CampoConfigOs();
        }
    }
}
