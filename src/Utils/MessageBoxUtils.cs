using System.Linq;
using System.Windows;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils
{
    /// <summary>
    ///   Provides methods to easily show message boxes in a range of different circumstances.
    /// </summary>
    public static class MessageBoxUtils
    {
        /// <summary>
        /// Shows a question with yes and no buttons in a message box with <paramref name="messageBoxTitle"/>. The owner of the message box may be the actual active window.
        /// </summary>
        /// <param name="question">The question to show.</param>
        /// <param name="messageBoxTitle">The title of the message box.</param>
        /// <returns>True if yes was selected, otherwise false.</returns>
        public static bool ShowQuestion(string question, string messageBoxTitle)
        {
            // The message box runs through Dispatcher.Invoke, so it can be called from any thread,
            // and the calling thread blocks until the user answers.
            return Application.Current.Dispatcher.Invoke(() =>
            {
                // SingleOrDefault throws if more than one window reports IsActive. With no active
                // window, the box is shown without an owner.
                Window currentWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                var messageBoxResult = MessageBoxResult.None;
                if (currentWindow != null)
                {
                    messageBoxResult = MessageBox.Show(currentWindow, question, messageBoxTitle,
                                                          MessageBoxButton.YesNo, MessageBoxImage.Question);
                }
                else
                {
                    messageBoxResult = MessageBox.Show(question, messageBoxTitle,
                                                          MessageBoxButton.YesNo, MessageBoxImage.Question);
                }
                // Closing the box without choosing counts as No.
                return (messageBoxResult == MessageBoxResult.Yes);
            });
        }

        /// <summary>
        /// Shows a message with an error icon and a ok button. The owner of the message box may be the actual active window.
        /// </summary>
        /// <param name="message">The message to show.</param>
        public static void ShowError(string message)
        {
            ShowMessageWithOkButton(message, Properties.General.ErrorOccured, MessageBoxImage.Error);
        }

        /// <summary>
        /// Shows a message with an asterisk icon and a ok button. The owner of the message box may be the actual active window.
        /// </summary>
        /// <param name="message">The message to show.</param>
        public static void ShowInformation(string message)
        {
            ShowMessageWithOkButton(message, Properties.General.Information, MessageBoxImage.Information);
        }

        /// <summary>
        /// Shows a message with an exclamation icon and a ok button. The owner of the message box may be the actual active window.
        /// </summary>
        /// <param name="message">The message to show.</param>
        public static void ShowWarning(string message)
        {
            ShowMessageWithOkButton(message, Properties.General.Warning, MessageBoxImage.Warning);
        }

        private static void ShowMessageWithOkButton(string message, string title, MessageBoxImage image)
        {
            // This is marshalled to the UI thread and blocks the caller until the box is closed.
            Application.Current.Dispatcher.Invoke(() =>
                {
                    // An active window becomes the owner, so the box stays in front of it and is
                    // modal to it.
                    Window currentWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                    if (currentWindow != null)
                    {
                        MessageBox.Show(currentWindow, message, title,
                            MessageBoxButton.OK, image);
                    }
                    else
                    {
                        MessageBox.Show(message, title,
                            MessageBoxButton.OK, image);

                    }

                });
        }
    }
}
