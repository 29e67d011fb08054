/*
 * Starts the Windows Forms application with FormMain as its main window and provides static
 * message-box helpers; the tracker parsers and the uploader report caught exceptions through
 * ShowError.
 */
using System.Windows.Forms;

namespace ObsaVik
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread for COM-based features
        /// such as the clipboard and common dialogs.
        /// </summary>
        [System.STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }

        public static void ShowError(string message)
        {
            MessageBox.Show(message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowQuestion(string text)
        {
            return MessageBox.Show(text, "Вопрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static void ShowInformation(string message)
        {
            MessageBox.Show(message, "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowOptions(string message)
        {
            return MessageBox.Show(message, "Что делать?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }
    }
}
