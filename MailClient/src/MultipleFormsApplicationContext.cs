/*
 * Keeps a Windows Forms message loop running across several top-level windows by handing the
 * main-form role to another open form marked with AppContextFormAttribute when the current one
 * closes. Assigning MainForm moves the closing, closed, load and shown handlers from the old form
 * to the new one. Closing with no other marked form raises LastFormClosing. The first load and
 * first show each raise a one-time event, guarded by flags that Reset sets again.
 */
using MailClient.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MailClient
{
    public class MultipleFormsApplicationContext : ApplicationContext
    {
        private bool firstFormShow = true;
        private bool firstFormLoad = true;

        private Form mainForm;
        /// <summary>
        /// Hides the base property, so assignments through this type rewire the handlers in
        /// OnMainFormChanged.
        /// </summary>
        public new Form MainForm
        {
            get => mainForm;
            set
            {
                var oldMainForm = mainForm;
                mainForm = value;

                if (value != oldMainForm)
                    OnMainFormChanged(oldMainForm);
            }
        }

        public event EventHandler<FormClosingEventArgs> LastFormClosing;
        public event EventHandler<FormClosedEventArgs> LastFormClosed
        {
            add { }
            remove {}
        }

        public event EventHandler<EventArgs> FirstFormLoaded;
        public event EventHandler<EventArgs> FirstFormShown;

        public MultipleFormsApplicationContext()
        {
        }

        public void Reset()
        {
            firstFormShow = true;
            firstFormLoad = true;
        }

        private void OnMainFormChanged(Form oldMainForm)
        {
            if (oldMainForm != null)
            {
                oldMainForm.FormClosed -= MainForm_FormClosed;
                oldMainForm.FormClosing -= MainForm_FormClosing;
                oldMainForm.Load -= MainForm_Load;
                oldMainForm.Shown -= MainForm_Shown;
            }

            if (MainForm != null)
            {
                MainForm.FormClosed += MainForm_FormClosed;
                MainForm.FormClosing += MainForm_FormClosing;

                // Load and Shown are hooked only while neither one-time event has fired, so forms
                // assigned later skip them until Reset is called.
                if (firstFormShow && firstFormLoad)
                {
                    MainForm.Load += MainForm_Load;
                    MainForm.Shown += MainForm_Shown;
                }
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Passing the role on, or setting null when no marked form remains, unhooks the closed
            // form.
            var other = GetNewMainForm();
            if (other != null)
            {
                MainForm = other;
            }
            else
            {
                MainForm = other;
            }
        }

        /// <summary>
        /// Left empty so the base behaviour, which ends the message loop when the main form closes,
        /// does not run.
        /// </summary>
        protected override void OnMainFormClosed(object sender, EventArgs e)
        {
            //don't do anything
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close that is already cancelled is not reported as the last form closing.
            if (e.Cancel)
                return;

            var other = GetNewMainForm();
            if (other == null)
            {
                // Handlers receive the same arguments, so setting Cancel there keeps the form
                // open.
                LastFormClosing?.Invoke(sender, e);
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            if (firstFormShow)
            {
                FirstFormShown?.Invoke(sender, e);
                firstFormShow = false;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            if (firstFormLoad)
            {
                FirstFormLoaded?.Invoke(sender, e);
                firstFormLoad = false;
            }
        }

        private IEnumerable<Form> GetForms()
        {
            foreach (Form f in Application.OpenForms)
            {
                // Inherited attributes count too, so subclasses of a marked form qualify.
                if (f.GetType().GetCustomAttributes(typeof(AppContextFormAttribute), true).Length > 0)
                {
                    yield return f;
                }
            }
        }

        private Form GetNewMainForm()
        {
            // Yields null when the current main form is the only marked open form.
            return GetForms().FirstOrDefault(f => f != MainForm);
        }
    }
}
