/*
 * Drives the shared main window through its menus and dialogs to test the Find dialog and the
 * device list. The test thread reaches controls only through the fixture's Ui calls. A command
 * that opens a modal dialog is posted with BeginInvoke, which leaves the test thread free to find
 * the dialog with WaitForForm and fill it. SubmitDevice then waits until the dialog closes or a
 * message form appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DesktopSuite.Dialogs;
using PluginCommon;
using Xunit;

namespace Tests.DesktopSuite
{
    /// <summary>
    /// Joining the MainWindow collection gives these tests the same fixture window as the other
    /// window tests and keeps them from running in parallel with them.
    /// </summary>
    [Collection("MainWindow")]
    public class DeviceAndFindTests
    {
        private readonly MainWindowFixture m_Fixture;

        public DeviceAndFindTests(MainWindowFixture fixture)
        {
            m_Fixture = fixture;
        }

        /// <summary>Fills the open device dialog and presses OK; returns the refusal's caption, if any.</summary>
        private string SubmitDevice(string name, string address, string model)
        {
            // The caller must already have posted the menu command that opens this dialog;
            // otherwise WaitForForm times out.
            AddEditDevice dialog = (AddEditDevice)m_Fixture.WaitForForm(f => f is AddEditDevice);
            m_Fixture.Ui(() =>
            {
                MainWindowFixture.Field<TextBox>(dialog, "m_tbxName").Text = name;
                MainWindowFixture.Field<TextBox>(dialog, "m_ipControl").Text = address;
                MainWindowFixture.Field<ComboBox>(dialog, "m_cmbDevices").Text = model;
                // The OK click is posted instead of run inside this Invoke. If it opens a modal
                // message box, that box would block the Invoke until it closed.
                m_Fixture.Window.BeginInvoke(new Action(() => MainWindowFixture.Field<Button>(dialog, "m_btnOK").PerformClick()));
            });
            // Polls for about five seconds, 100 tries of 50 ms. If the dialog closes, it was
            // accepted and null comes back.
            for (int i = 0; i < 100 && !m_Fixture.Ui(() => dialog.IsDisposed); i++)
            {
                // Any other visible form is taken as the refusal message, except a Find dialog,
                // which is passed over.
                Form message = m_Fixture.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f != dialog && f != m_Fixture.Window && !(f is FindDialog)));
                if (message != null)
                {
                    string caption = m_Fixture.Ui(() => message.Text);
                    m_Fixture.Ui(() => message.Close());
                    // Cancelling after a refusal closes the dialog, so the next test does not find
                    // it still open.
                    m_Fixture.Ui(() => MainWindowFixture.Field<Button>(dialog, "m_btnCancel").PerformClick());
                    return caption;
                }
                Thread.Sleep(50);
            }
            return null;
        }

        private ListView Devices
        {
            get { return m_Fixture.Field<ListView>("m_lvDevices"); }
        }

        [Fact]
        public void FindSearchesTheActiveDocumentAndKeepsItsHistory()
        {
            string file = Path.Combine(m_Fixture.WorkDir, "find.tst");
            File.WriteAllText(file, "x");
            // The .tst extension makes the test plugin open this file as a TestDocument, whose
            // control Tag logs each command.
            m_Fixture.Ui(() => m_Fixture.Window.OpenFile(file));

            m_Fixture.Ui(() => m_Fixture.Window.ActivateMenuItemByTag("Find"));
            FindDialog find = (FindDialog)m_Fixture.WaitForForm(f => f is FindDialog);
            foreach (string term in new[] { "lamp", "ballast" })
            {
                // Each Find Next sends the term to the active document, which appends Search: and
                // the term to its log.
                m_Fixture.Ui(() => { find.FindValue = term; MainWindowFixture.Field<Button>(find, "m_btnFindNext").PerformClick(); });
            }
            Assert.Equal("Search:lamp;Search:ballast;", m_Fixture.Ui(() => (string)m_Fixture.Window.ActiveDocument.GetDocumentControl().Tag));
            m_Fixture.Ui(() => find.Close());

            // Reopening Find shows that the earlier terms are kept in the dropdown history after
            // the dialog closed.
            m_Fixture.Ui(() => m_Fixture.Window.ActivateMenuItemByTag("Find"));
            FindDialog reopened = (FindDialog)m_Fixture.WaitForForm(f => f is FindDialog);
            string[] history = m_Fixture.Ui(() => MainWindowFixture.Field<ComboBox>(reopened, "m_tbxFindValue").Items.Cast<string>().ToArray());
            m_Fixture.Ui(() => reopened.Close());
            Assert.Contains("lamp", history);
            Assert.Contains("ballast", history);
        }

        [Fact]
        public void DevicesAreAddedEditedAndRunTheirActions()
        {
            // Posted, so the modal Add dialog does not block the test thread, which fills it in
            // through SubmitDevice.
            m_Fixture.Window.BeginInvoke(new Action(() => m_Fixture.Window.ActivateMenuItemByTag("AddDevice")));
            Assert.Null(SubmitDevice("Screen 1", "127.0.0.1", "CP2220"));
            // The row's subitems hold name, address and model, in that order.
            Assert.Equal(new[] { "Screen 1", "127.0.0.1", "CP2220" }, m_Fixture.Ui(() => Devices.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()));

            m_Fixture.Ui(() => Devices.Items[0].Selected = true);
            m_Fixture.Window.BeginInvoke(new Action(() => m_Fixture.Window.ActivateMenuItemByTag("EditDevice")));
            // The edit changes the device object kept in the selected row's Tag. The model text
            // maps to the ACT model ID.
            Assert.Null(SubmitDevice("Screen 2", "127.0.0.2", "Zenrolio ACT"));
            IZenrolioDevice device = m_Fixture.Ui(() => (IZenrolioDevice)Devices.Items[0].Tag);
            Assert.Equal("Screen 2", device.DeviceName);
            Assert.Equal(ZenrolioDeviceModel.ACT, device.ModelID);

            // The plugin's action for ACT and CP2220 is listed for the device and runs on it.
            m_Fixture.Ui(() =>
            {
                Devices.Items[0].Selected = true;
                ToolStripMenuItem actions = m_Fixture.Field<ToolStripMenuItem>("m_menuDeviceActions");
                actions.ShowDropDown();
                actions.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Mark device").PerformClick();
                actions.HideDropDown();
            });
            // The action ran on the device object itself, since its HostName changed.
            Assert.Equal("marked", device.HostName);

            // RemoveDevice acts on the selected row and leaves the list empty for later tests.
            m_Fixture.Ui(() => m_Fixture.Window.ActivateMenuItemByTag("RemoveDevice"));
            Assert.Equal(0, m_Fixture.Ui(() => Devices.Items.Count));
        }

        [Theory]
        [InlineData("300.1.1.1", "CP2220", "Invalid Address")]
        [InlineData("127.0.0.1", "CP9999", "Invalid Device")]
        public void DeviceDialogRefusesAnInvalidAddressOrUnknownModel(string address, string model, string refusal)
        {
            // A refusal must leave the device count unchanged. Here an address with an octet above
            // 255 and an unknown model get the captions given.
            int count = m_Fixture.Ui(() => Devices.Items.Count);
            m_Fixture.Window.BeginInvoke(new Action(() => m_Fixture.Window.ActivateMenuItemByTag("AddDevice")));
            Assert.Equal(refusal, SubmitDevice("Screen", address, model));
            Assert.Equal(count, m_Fixture.Ui(() => Devices.Items.Count));
        }
    }
}
