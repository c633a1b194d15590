/*
 * Runs the CAD drawing view shell as a command, and any exception the shell raises is rethrown to
 * the caller.
 */
using System;
using BELSAZO.MAF.AddInSystem.AddIns.Codons ;
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
    public class AutoStartCADCommands:AbstractCommand 
    {
        public override void Run()
        {
            try
            {
                CADDrawingViewShell.Run();
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
    }
}
