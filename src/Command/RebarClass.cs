namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Rebar grades.
    /// </summary>
    public enum RebarClass
    {
        PHPB300,
        PHRB335
    }
}
