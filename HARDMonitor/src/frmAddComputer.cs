/*
 * Dialog that asks for a computer's identificator, domain, credentials and authentication
 * protocol, then stores them through DatabaseManager.AddComputerToDatabase. It closes with OK only
 * when the insert succeeds. Cancel or Escape closes it with Cancel through the button's
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using HARDMonitor.Properties;

namespace HARDMonitor
{
    /// <summary>
    /// Dialog that stores a new computer to watch.
    /// </summary>
    public class frmAddComputer : Form
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private Label lblIdentificator;
        private TextBox textBoxIdentificator;
        private Label lblDomain;
        private TextBox textBoxDomain;
        private Label lblUsername;
        private TextBox textBoxUsername;
        private Label lblPassword;
        private MaskedTextBox maskedTextBoxPassword;
        private Label lblAuthentication;
        private ComboBox comboBoxAuthentication;
        private Button btnOK;
        private Button btnCancel;

        public frmAddComputer()
        {
            InitializeComponent();
            // The combo holds the enum values themselves, so btnOK_Click can cast SelectedItem
            // back to the enum; index 0 preselects WindowsNtLanManager.
            comboBoxAuthentication.Items.Add(AuthenticationProtocol.WindowsNtLanManager);
            comboBoxAuthentication.Items.Add(AuthenticationProtocol.WindowsKerberos);
            comboBoxAuthentication.SelectedIndex = 0;
        }

        /// <summary>
        /// Event handler for storing the new computer.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the identificator is trimmed, and it must not be blank; the other fields are
            // stored as typed. Short-circuit evaluation skips the database call for a blank
            // identificator. When the insert fails, the dialog stays open and DatabaseManager has
            // already logged the error.
            if (textBoxIdentificator.Text.Trim() != string.Empty &&
                DatabaseManager.Instance.AddComputerToDatabase(
                    textBoxIdentificator.Text.Trim(),
                    textBoxDomain.Text,
                    textBoxUsername.Text,
                    maskedTextBoxPassword.Text,
                    (AuthenticationProtocol)comboBoxAuthentication.SelectedItem == AuthenticationProtocol.WindowsKerberos))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the fields in two columns inside one group box. AcceptButton makes Enter run
        /// btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.lblIdentificator = new Label();
            this.textBoxIdentificator = new TextBox();
            this.lblDomain = new Label();
            this.textBoxDomain = new TextBox();
            this.lblUsername = new Label();
            this.textBoxUsername = new TextBox();
            this.lblPassword = new Label();
            this.maskedTextBoxPassword = new MaskedTextBox();
            this.lblAuthentication = new Label();
            this.comboBoxAuthentication = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblIdentificator
            // 
            this.lblIdentificator.Location = new Point(14, 16);
            this.lblIdentificator.Name = "lblIdentificator";
            this.lblIdentificator.Size = new Size(65, 13);
            this.lblIdentificator.TabIndex = 0;
            this.lblIdentificator.Text = "Identificator:";
            this.lblIdentificator.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxIdentificator
            // 
            this.textBoxIdentificator.Location = new Point(85, 13);
            this.textBoxIdentificator.Name = "textBoxIdentificator";
            this.textBoxIdentificator.Size = new Size(129, 20);
            this.textBoxIdentificator.TabIndex = 1;
            // 
            // lblDomain
            // 
            this.lblDomain.Location = new Point(14, 43);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new Size(65, 13);
            this.lblDomain.TabIndex = 2;
            this.lblDomain.Text = "Domain:";
            this.lblDomain.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxDomain
            // 
            this.textBoxDomain.Location = new Point(85, 40);
            this.textBoxDomain.Name = "textBoxDomain";
            this.textBoxDomain.Size = new Size(129, 20);
            this.textBoxDomain.TabIndex = 3;
            // 
            // lblUsername
            // 
            this.lblUsername.Location = new Point(234, 16);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new Size(78, 13);
            this.lblUsername.TabIndex = 4;
            this.lblUsername.Text = "User Name:";
            this.lblUsername.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new Point(312, 13);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new Size(129, 20);
            this.textBoxUsername.TabIndex = 5;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new Point(234, 43);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(78, 13);
            this.lblPassword.TabIndex = 6;
            this.lblPassword.Text = "Password:";
            this.lblPassword.TextAlign = ContentAlignment.MiddleRight;
            // 
            // maskedTextBoxPassword
            // 
            this.maskedTextBoxPassword.Location = new Point(312, 40);
            this.maskedTextBoxPassword.Name = "maskedTextBoxPassword";
            this.maskedTextBoxPassword.PasswordChar = '*';
            this.maskedTextBoxPassword.Size = new Size(129, 20);
            this.maskedTextBoxPassword.TabIndex = 7;
            // 
            // lblAuthentication
            // 
            this.lblAuthentication.Location = new Point(234, 69);
            this.lblAuthentication.Name = "lblAuthentication";
            this.lblAuthentication.Size = new Size(78, 13);
            this.lblAuthentication.TabIndex = 8;
            this.lblAuthentication.Text = "Authentication:";
            this.lblAuthentication.TextAlign = ContentAlignment.MiddleRight;
            // 
            // comboBoxAuthentication
            // 
            this.comboBoxAuthentication.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAuthentication.FormattingEnabled = true;
            this.comboBoxAuthentication.Location = new Point(312, 66);
            this.comboBoxAuthentication.Name = "comboBoxAuthentication";
            this.comboBoxAuthentication.Size = new Size(129, 21);
            this.comboBoxAuthentication.TabIndex = 9;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblIdentificator);
            this.groupBox1.Controls.Add(this.textBoxIdentificator);
            this.groupBox1.Controls.Add(this.lblDomain);
            this.groupBox1.Controls.Add(this.textBoxDomain);
            this.groupBox1.Controls.Add(this.lblUsername);
            this.groupBox1.Controls.Add(this.textBoxUsername);
            this.groupBox1.Controls.Add(this.lblPassword);
            this.groupBox1.Controls.Add(this.maskedTextBoxPassword);
            this.groupBox1.Controls.Add(this.lblAuthentication);
            this.groupBox1.Controls.Add(this.comboBoxAuthentication);
            this.groupBox1.Location = new Point(7, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(453, 98);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Computer Information";
            // 
            // btnOK
            // 
            this.btnOK.Image = Resources.add16x16_24_bit;
            this.btnOK.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnOK.Location = new Point(385, 113);
            this.btnOK.Name = "btnOK";
            this.btnOK.Padding = new Padding(4, 0, 4, 0);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.TextAlign = ContentAlignment.MiddleRight;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Image = Resources.cancel_up;
            this.btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new Point(298, 113);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new Padding(3, 0, 3, 0);
            this.btnCancel.Size = new Size(81, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = ContentAlignment.MiddleRight;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmAddComputer
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(467, 146);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAddComputer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Add Computer";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
