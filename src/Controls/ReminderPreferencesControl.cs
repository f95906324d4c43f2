/*
 * Shows two radio-style lists: which episodes to remind of, and how early to notify. Initialize
 * loads both from Profile.Instance and Validate stores them back. Rows are added in the
 * constructor in enum order, so the row index and the enum value convert directly by casts in both
 * directions. Both lists hand Up and Down to this control through RCParent, which moves focus to
 * the next or previous control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Controls.Rendered_List_Handlers;
using DraraRex.Data;
using DraraRex.Interfaces;
using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
    /// <summary>
    /// Which episodes to be reminded of and how long before they begin. The rows follow the order
    /// of Profile.RemindAllPreferences and Profile.NotifyBeforeEpisodeStartsPreferences, so a row's
    /// index is its value.
    /// </summary>
    public class ReminderPreferencesControl : UserControl, ISupportTabbing
    {
        private IContainer components = null;
        private Label labelTitle;
        private Label labelRemindAll;
        private RenderedListControl rlRemindAll;
        private Label labelNotify;
        private RenderedListControl rlNotify;
        protected RadioButtonControlHandler RemindAllHandler = new RadioButtonControlHandler();
        protected RadioButtonControlHandler NotifyHandler = new RadioButtonControlHandler();

        public ReminderPreferencesControl()
        {
            InitializeComponent();

            // Row 0 is enum value 0, row 1 is value 1. Adding or reordering rows here changes
            // which preference each row stores.
            RemindAllHandler.AddString("New episodes only");
            RemindAllHandler.AddString("All episodes");
            rlRemindAll.SupportRenderedListHandler = RemindAllHandler;
            rlRemindAll.RCParent = this;

            NotifyHandler.AddString("When the episode begins");
            // For example, checking "30 minutes before" (row 2) stores
            // NotifyBeforeEpisodeStartsPreferences value 2.
            NotifyHandler.AddString("15 minutes before");
            NotifyHandler.AddString("30 minutes before");
            NotifyHandler.AddString("60 minutes before");
            rlNotify.SupportRenderedListHandler = NotifyHandler;
            rlNotify.RCParent = this;
        }

        /// <summary>
        /// Checks and selects the profile's current choices.
        /// </summary>
        public void Initialize()
        {
            // The enum values are used directly as row indices, so the "All episodes" preference
            // becomes row 1.
            int remindAll = (int)Profile.Instance.RemindAllPrefs;
            int notify = (int)Profile.Instance.NotifyBeforeEpisodeStartsPrefs;

            RemindAllHandler.SetItemChecked(remindAll, true);
            RemindAllHandler.SetSelectedIndex(remindAll);
            NotifyHandler.SetItemChecked(notify, true);
            NotifyHandler.SetSelectedIndex(notify);

            // The handlers were changed outside the list controls, so both lists are repainted
            // explicitly.
            rlRemindAll.Invalidate();
            rlNotify.Invalidate();
            rlRemindAll.Focus();
        }

        /// <summary>
        /// Writes the checked choices into the profile.
        /// </summary>
        public void Validate()
        {
            // Scans every row. If more than one were checked, the last one wins. If none is
            // checked, the profile keeps its previous value.
            for (int i = 0; i < RemindAllHandler.GetNumItems(); i++)
            {
                if (RemindAllHandler.IsChecked(i))
                    Profile.Instance.RemindAllPrefs = (Profile.RemindAllPreferences)i;
            }

            for (int i = 0; i < NotifyHandler.GetNumItems(); i++)
            {
                if (NotifyHandler.IsChecked(i))
                    Profile.Instance.NotifyBeforeEpisodeStartsPrefs = (Profile.NotifyBeforeEpisodeStartsPreferences)i;
            }
        }

        #region ISupportTabbing Members

        public void MoveUp()
        {
            Utility.SelectNextControl(this, false);
        }

        public void MoveDown()
        {
            Utility.SelectNextControl(this, true);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelRemindAll = new System.Windows.Forms.Label();
            this.rlRemindAll = new RenderedListControl();
            this.labelNotify = new System.Windows.Forms.Label();
            this.rlNotify = new RenderedListControl();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.Black;
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.Orange;
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(240, 15);
            this.labelTitle.Text = "REMINDER PREFERENCES";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelRemindAll
            // 
            this.labelRemindAll.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelRemindAll.Location = new System.Drawing.Point(3, 20);
            this.labelRemindAll.Name = "labelRemindAll";
            this.labelRemindAll.Size = new System.Drawing.Size(234, 15);
            this.labelRemindAll.Text = "Remind me of";
            // 
            // rlRemindAll
            // 
            this.rlRemindAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rlRemindAll.Location = new System.Drawing.Point(0, 36);
            this.rlRemindAll.Name = "rlRemindAll";
            this.rlRemindAll.Size = new System.Drawing.Size(240, 40);
            this.rlRemindAll.TabIndex = 0;
            // 
            // labelNotify
            // 
            this.labelNotify.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelNotify.Location = new System.Drawing.Point(3, 84);
            this.labelNotify.Name = "labelNotify";
            this.labelNotify.Size = new System.Drawing.Size(234, 15);
            this.labelNotify.Text = "Notify me";
            // 
            // rlNotify
            // 
            this.rlNotify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rlNotify.Location = new System.Drawing.Point(0, 100);
            this.rlNotify.Name = "rlNotify";
            this.rlNotify.Size = new System.Drawing.Size(240, 76);
            this.rlNotify.TabIndex = 1;
            // 
            // ReminderPreferencesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.rlNotify);
            this.Controls.Add(this.labelNotify);
            this.Controls.Add(this.rlRemindAll);
            this.Controls.Add(this.labelRemindAll);
            this.Controls.Add(this.labelTitle);
            this.Name = "ReminderPreferencesControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
    }
}
