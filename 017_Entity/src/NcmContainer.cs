namespace Entity
{
    /// <summary>
    /// One NCM of a CEST's list (Cest.NCM keeps them joined by ";"), as a row of the CEST screen's
    /// grid. Its text is the NCM itself, which is what joining the rows writes back.
    /// </summary>
    public class NcmContainer
    {
        public string NCM { get; set; }

        public override string ToString() => NCM;
    }
}
