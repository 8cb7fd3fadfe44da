/*
 * Starts the Windows Forms application after installing its crash handling. Exceptions on the UI
 * thread go to Application_ThreadException, which emails a report and lets the user choose Abort,
 * Retry or Ignore. Other unhandled exceptions go to CurrentDomain_UnhandledException, which emails
 * a report, shows the message and stack trace, and then exits. SendExceptionEmail catches its own
 * failures, so a failed send is only written to the console and each handler still goes on to show
 * its dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Net.Mail;

namespace DesktopSuite
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            System.Collections.Generic.List<string> arguments = new List<string>(args);

            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // CatchException sends UI-thread exceptions to the ThreadException handler instead of
            // ending the process. The mode has to be set before the first window is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The command-line arguments are passed to MainWindow as a list. Run blocks until that
            // window closes.
            Application.Run(new MainWindow(arguments));
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            SendExceptionEmail(ex);

            string errorMsg = "An application error occurred. Please contact the adminstrator" +
                  " with the following information:\n\n";

            errorMsg = errorMsg + ex.Message + "\n\nStack Trace:\n" + ex.StackTrace;
            MessageBox.Show(errorMsg, "Unhandled Exception",
                 MessageBoxButtons.OK, MessageBoxIcon.Stop);

            Application.Exit();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // The report is sent before any dialog is shown, so it goes out whichever button the
            // user picks. Retry and Ignore both return, and the message loop keeps running.
            SendExceptionEmail(e.Exception);

            // Exit the program if the user clicks Abort.
            DialogResult result = DialogResult.Cancel;
            // If the full dialog itself throws, a plain fatal message is shown instead. The
            // finally block exits the application whatever button is pressed on that message.
            try
            {
                result = ShowThreadExceptionDialog("Windows Forms Error",
                    e.Exception);
            }
            catch
            {
                try
                {
                    MessageBox.Show("Fatal Windows Forms Error",
                        "Fatal Windows Forms Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
                }
                finally
                {
                    Application.Exit();
                }
            }

            // Exits the program when the user clicks Abort.
            if (result == DialogResult.Abort)
                Application.Exit();
        }

        private static DialogResult ShowThreadExceptionDialog(string title, Exception e)
        {
            string errorMsg = "An application error occurred. Please contact the adminstrator" +
                " with the following information:\n\n";

            errorMsg = errorMsg + e.Message + "\n\nStack Trace:\n" + e.StackTrace;
            // Returns the button the user pressed. The caller exits only on Abort.
            return MessageBox.Show(errorMsg, title,
                MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void SendExceptionEmail(Exception e)
        {
            try
            {
                MailMessage message = new MailMessage();

                string receiver = "crash-reports@mail.example";

                // Splitting on semicolons lets one string hold several recipients. Each part is
                // added as a separate To address.
                foreach (string address in receiver.Split(';'))
                {
                    message.To.Add(address);
                }
                message.Subject = "CRASH: Desktop Suite at " + DateTime.Now + " on " + Environment.MachineName;

                message.From = new MailAddress("DesktopSuite@mail.example");

                message.Body = e.Message + "\n\n" + e.ToString();

                // Host and port come from system.net/mailSettings in the application's config file.
                SmtpClient client = new SmtpClient();
                client.Send(message);
            }
            catch (Exception)
            {
                // Any failure while building or sending the message ends up here. It is only
                // written to the console, so the calling handler continues normally.
                Console.WriteLine("ERROR: Failed to email unhandled exception");
            }
        }
    }
}
