/*
 * Runs the user-facing borrow and return flow on a LicenseController. It checks the controller's
 * permissions, asks for an end time through BorrowTimeDialog, calls TryBorrow and turns the
 * per-feature errors into message text. Both flows show any exception's message and log it instead
 * of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Licensing.Forms;
using Common.Licensing.Objects;

namespace Common.Licensing.Engine
{
    internal class BorrowEngine
    {
        private readonly LicenseController _licensing;

        public bool IsCanBorrow
        {
            get
            {
                return _licensing.CanBorrow();
            }
        }

        public bool IsCanReturn
        {
            get
            {
                return _licensing.CanBorrowReturn();
            }
        }

        /// <summary>
        /// A null controller is rejected here, so every later member can use _licensing without
        /// checking it.
        /// </summary>
        public BorrowEngine(LicenseController licensing)
        {
            if (licensing == null)
            {
                throw new ArgumentNullException("licensing");
            }

            _licensing = licensing;
        }

        public void Borrow()
        {
            // When borrowing is not allowed, any existing borrow is returned first; Return does
            // nothing if returning is not allowed either.
            if (!IsCanBorrow)
            {
                Return();
            }

            try
            {              
                // This check runs again after the possible Return, so the user gets a message
                // instead of the dialog when borrowing is still impossible.
                if (!_licensing.CanBorrow())
                {
                    GALVAZOGlobal.Instance.MessageBox.Show("No product could be borrowed.");
                    return;
                }

                using (BorrowTimeDialog dialog = new BorrowTimeDialog())
                {
                    // Cancelling the dialog ends the flow silently.
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }

                    Dictionary<Feature, string> errDictionary;

                    // The return value of TryBorrow is ignored; the outcome is read only from
                    // errDictionary, which maps each failed feature to its error text.
                    _licensing.TryBorrow(dialog.BorrowUntil, out errDictionary);

                    string dialogMessage = GetBorrowResultMessage(errDictionary);

                    GALVAZOGlobal.Instance.MessageBox.Show(dialogMessage);
                }
            }
            catch (Exception ex)
            {
                GALVAZOGlobal.Instance.MessageBox.Show("An error ocurred during trying to borrow: " + Environment.NewLine +  ex.Message);
                GALVAZOGlobal.Instance.LogFile.AddToLog(ex);
            }
        }

        /// <summary>
        /// Successes are derived from the failures: controller features absent from the dictionary
        /// count as borrowed. Example: with three features and one error, the text lists two
        /// successes and one failure; with three errors it starts with the no-product line.
        /// </summary>
        private string GetBorrowResultMessage(Dictionary<Feature, string> errDictionary)
        {
            if (errDictionary.Count == 0)
            {
                return "All products have been borrowed successfully.";
            }

            IEnumerable<Feature> allSuccess = _licensing.Features.Select(f => f.Feature)
                .Except(errDictionary.Select(ef => ef.Key));

            string successStr = string.Join(Environment.NewLine, allSuccess);

            string errStr = string.Join(Environment.NewLine, errDictionary.Select(kv => string.Format("{0}: {1}", kv.Key, kv.Value)));

            if (errDictionary.Count < _licensing.Features.Count())
            {
                return "Successfully borrowed following products:\r\n" + successStr + "\r\n\r\n\n" +
                       "Following products could not be borrowed:\r\n" + errStr;
            }

            return "No product could be borrowed.\r\n" + errStr;
        }

        public void Return()
        {
            if (!IsCanReturn)
            {
                return;
            }

            try
            {
                _licensing.BorrowReturn();
                GALVAZOGlobal.Instance.MessageBox.Show("Products successfully returned.");
            }
            catch (Exception ex)
            {
                GALVAZOGlobal.Instance.MessageBox.Show("An error ocurred during Borrow Return:\r\n" + ex.Message);
                GALVAZOGlobal.Instance.LogFile.AddToLog(ex);
            }
        }
    }
}
