/*
 * Wraps a parameterless Action as a command: Execute ignores its parameter and invokes the action
 * given to the constructor.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.DeployTmWeb.Commands
{
    using System;

    using IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands;

    public class ExecutorCommand : BaseCommand
    {
        private readonly Action actionToExecute;

        public ExecutorCommand(Action actionToExecute)
        {
            this.actionToExecute = actionToExecute;
        }

        public override void Execute(object parameter)
        {
            this.actionToExecute.Invoke();
        }
    }
}
