using System.Drawing;
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    public partial class formReminder
    {
        private System.ComponentModel.IContainer components;
        private ListView listView_Reminders;
        private ColumnHeader column_Subject;
        private ColumnHeader column_Time;
        private ColumnHeader column_Location;
        private FlowLayoutPanel flowLayout_Buttons;
        private Button button_Dismiss;
        private Button button_DismissAll;
        private Button button_Open;
        private Label label_Snooze;
        private ComboBox combo_Snooze;
        private Button button_Snooze;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            listView_Reminders = new ListView();
            column_Subject = new ColumnHeader();
            column_Time = new ColumnHeader();
            column_Location = new ColumnHeader();
            flowLayout_Buttons = new FlowLayoutPanel();
            button_Dismiss = new Button();
            button_DismissAll = new Button();
            button_Open = new Button();
            label_Snooze = new Label();
            combo_Snooze = new ComboBox();
            button_Snooze = new Button();
            flowLayout_Buttons.SuspendLayout();
            SuspendLayout();

            column_Subject.Text = Resources.UI.ScheduleForms.Subject;
            column_Subject.Width = 220;
            column_Time.Text = Resources.UI.ScheduleForms.Start;
            column_Time.Width = 160;
            column_Location.Text = Resources.UI.ScheduleForms.Location;
            column_Location.Width = 120;
            listView_Reminders.Columns.AddRange(new[] { column_Subject, column_Time, column_Location });
            listView_Reminders.Dock = DockStyle.Fill;
            listView_Reminders.FullRowSelect = true;
            listView_Reminders.HideSelection = false;
            listView_Reminders.View = View.Details;
            listView_Reminders.Name = "listView_Reminders";
            listView_Reminders.SelectedIndexChanged += listView_Reminders_SelectedIndexChanged;
            listView_Reminders.DoubleClick += button_Open_Click;

            button_Dismiss.AutoSize = true;
            button_Dismiss.Name = "button_Dismiss";
            button_Dismiss.Text = Resources.UI.ScheduleForms.Dismiss;
            button_Dismiss.Click += button_Dismiss_Click;
            button_DismissAll.AutoSize = true;
            button_DismissAll.Name = "button_DismissAll";
            button_DismissAll.Text = Resources.UI.ScheduleForms.DismissAll;
            button_DismissAll.Click += button_DismissAll_Click;
            button_Open.AutoSize = true;
            button_Open.Name = "button_Open";
            button_Open.Text = Resources.UI.ScheduleForms.Open;
            button_Open.Click += button_Open_Click;
            label_Snooze.AutoSize = true;
            label_Snooze.Margin = new Padding(12, 8, 3, 0);
            label_Snooze.Text = Resources.UI.ScheduleForms.Snooze;
            combo_Snooze.DropDownStyle = ComboBoxStyle.DropDownList;
            combo_Snooze.Name = "combo_Snooze";
            combo_Snooze.Width = 100;
            button_Snooze.AutoSize = true;
            button_Snooze.Name = "button_Snooze";
            button_Snooze.Text = Resources.UI.ScheduleForms.Snooze;
            button_Snooze.Click += button_Snooze_Click;
            flowLayout_Buttons.AutoSize = true;
            flowLayout_Buttons.Dock = DockStyle.Bottom;
            flowLayout_Buttons.Padding = new Padding(6);
            flowLayout_Buttons.Controls.AddRange(new Control[] { button_Dismiss, button_DismissAll, button_Open, label_Snooze, combo_Snooze, button_Snooze });

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(560, 280);
            Controls.Add(listView_Reminders);
            Controls.Add(flowLayout_Buttons);
            Name = "formReminder";
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.UI.ScheduleForms.Reminders;
            flowLayout_Buttons.ResumeLayout(false);
            flowLayout_Buttons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
