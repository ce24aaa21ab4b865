/*
 * Adapts a task-returning operation to ICommand: Execute starts ExecuteAsync without the caller
 * waiting, and ExecuteAsync runs the subclass's AsyncExecution on the thread pool.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
   /// <summary>
   ///     Base class for commands handling async code.
   /// </summary>
   public abstract class BaseAsyncCommand : System.Windows.Input.ICommand
   {
      public abstract System.Threading.Tasks.Task AsyncExecution(object parameter);

      #region ICommand Members

      public event System.EventHandler CanExecuteChanged;

      public virtual bool CanExecute(object parameter)
      {
         return true;
      }

      public virtual void OnCanExecuteChanged()
      {
         CanExecuteChanged?.Invoke(this, System.EventArgs.Empty);
      }

      /// <summary>
      /// Returns to the caller at the first await, so the command finishes later.
      /// </summary>
      public async void Execute(object parameter)
      {
         await ExecuteAsync(parameter);
      }

      #endregion ICommand Members

      public async System.Threading.Tasks.Task ExecuteAsync(object parameter)
      {
         // Task.Run keeps even the synchronous start of AsyncExecution off the calling thread.
         await System.Threading.Tasks.Task.Run(async () => await AsyncExecution(parameter));
      }
   }
}
