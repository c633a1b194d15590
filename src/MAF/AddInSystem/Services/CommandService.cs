using System.Collections.Generic;
using BELSAZO.MAF.AddInSystem.AddIns.Codons;

namespace BELSAZO.MAF.AddInSystem.Services
{
    /// <summary>
    /// Commands registered under an ID by other commands.
    /// </summary>
    public class CommandService
    {
        private Dictionary<string, AbstractCommand> commands = new Dictionary<string, AbstractCommand>();

        public void AddCommand(string strId, AbstractCommand command)
        {
            commands[strId.ToLower()] = command;
        }

        /// <summary>
        /// The command registered under that ID, or null.
        /// </summary>
        public AbstractCommand GetCommand(string strId)
        {
            AbstractCommand command;
            commands.TryGetValue(strId.ToLower(), out command);
            return command;
        }
    }
}
