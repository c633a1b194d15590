using BELSAZO.MAF.Base.Internal.Codons.MenuItems; 

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for TestMenuCommand.
	/// </summary>
	///
	public class TestMenuCommand:AbstractMenuCommand
	{
    /// <summary>
    /// This menu command does nothing when it runs.
    /// </summary>
    public override void Run()
    {
      return; 
    }
  }
}
