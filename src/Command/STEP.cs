namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Steps of a command; the first step is 1.
    /// </summary>
    public enum STEP
    {
        FIRST = 1
    }
}
