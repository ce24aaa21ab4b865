namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Commands
{
   /// <summary>
   ///     Base class for ICommands that will be used by the MV-VM.
   /// </summary>
   public abstract class BaseCommand : System.Windows.Input.ICommand
   {
      /// <summary>
      ///     Should be implemented by concrete class
      /// </summary>
      /// <param name="parameter"> Command parameter </param>
      public abstract void Execute(object parameter);

      #region ICommand Members

      public event System.EventHandler CanExecuteChanged;

      public virtual bool CanExecute(object parameter)
      {
         return true;
      }

      /// <summary>
      /// Raise this after state changes so bound controls call CanExecute again; it only matters
      /// for overrides that can return false.
      /// </summary>
      protected virtual void OnCanExecuteChanged()
      {
         CanExecuteChanged?.Invoke(this, System.EventArgs.Empty);
      }

      #endregion ICommand Members
   }
}
