/*
 * Runs BorrowEngine's borrow and then its return on a controller for two features over a temporary
 * licence file. A timer answers the borrow date dialog, and redirecting Console.Out captures what
 * GALVAZOGlobal's message box prints. One test expects both features to fail with the licence
 * manager's messages, and the other expects that cancelling prints nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.Licensing.Engine;
using Common.Licensing.Forms;
using Common.Licensing.Objects;
using Xunit;

namespace Common.Licensing.Tests
{
    public class BorrowEngineTests
    {
        /// <summary>
        /// Borrows with the date dialog answered by a click on its OK or Cancel button, then
        /// returns; gives what the host's message box printed.
        /// </summary>
        private static string BorrowAndReturn(DialogResult answer)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            using (var file = new LicenseFile(LicenseFile.Line(Feature.UPV_API)))
            using (var controller = new LicenseController(file.Path, new VersionedFeature(Feature.UPV_API, new Version(1, 0)),
                new VersionedFeature(Feature.UPV_WorkCard, new Version(2, 1))))
            using (var timer = new Timer { Interval = 200 })
            {
                // A Windows Forms timer ticks on the message loop, so it fires while a modal
                // dialog is open; it polls every 200 ms and stops before clicking, so only one
                // click is made.
                timer.Tick += (sender, e) =>
                {
                    BorrowTimeDialog dialog = Application.OpenForms.OfType<BorrowTimeDialog>().FirstOrDefault();
                    if (dialog != null)
                    {
                        timer.Stop();
                        (answer == DialogResult.OK ? dialog.AcceptButton : dialog.CancelButton).PerformClick();
                    }
                };
                timer.Start();

                try
                {
                    // HostMessageBox.Show writes with Console.WriteLine, so this captures every
                    // message shown; the finally block restores the original writer even when
                    // Borrow or Return throws.
                    Console.SetOut(output);
                    var borrowEngine = new BorrowEngine(controller);
                    borrowEngine.Borrow();
                    borrowEngine.Return();
                }
                finally
                {
                    Console.SetOut(console);
                }
            }

            return output.ToString();
        }

        [Fact]
        public void BorrowShowsThatNoProductCouldBeBorrowed()
        {
            string output = BorrowAndReturn(DialogResult.OK);

            // The licence file lists only UPV_API, so UPV_WorkCard is expected to be missing,
            // while UPV_API is expected to fail on connecting to its server.
            Assert.StartsWith("No product could be borrowed.", output);
            Assert.Contains(Feature.UPV_API + ": Cannot connect to license server system.", output);
            Assert.Contains(Feature.UPV_WorkCard + ": No such feature exists.", output);
        }

        [Fact]
        public void CancelledBorrowPrintsNothing()
        {
            // Cancelling the dialog must leave both Borrow and Return silent, with nothing
            // printed.
            Assert.Equal(string.Empty, BorrowAndReturn(DialogResult.Cancel));
        }
    }
}
