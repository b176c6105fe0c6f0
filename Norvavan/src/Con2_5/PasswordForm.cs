/*
 * Asks for the password of the device at one IP address and tries it at once: the entered password
 * goes into the Fonksiyonlar shared with MainForm, a read of the device follows, and on warning
 * code 0 MainForm is told of the connection and the dialog closes. Any other code shows a message
 * and leaves the dialog open for another try.
 */
using System;
using System.Windows.Forms;
using Norvavan.Tools;
using Norvavan.Components;

namespace Norvavan.Con2_5
{
    public class PasswordForm : System.Windows.Forms.Form
    {
        private string ip;

        /// <summary>
        /// Shared with the caller, so the password set here stays on it after the dialog closes.
        /// </summary>
        private Fonksiyonlar fs;

        private MainForm form;

        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.Button button1;

        public System.Windows.Forms.Label label1;

        private Norvavan.Components.PasswordControlTextBox passwordControlTextBox1;

        private System.Windows.Forms.Button button2;

        public PasswordForm(string ip, MainForm form, Fonksiyonlar fs)
        {
            this.ip = ip;
            this.form = form;
            this.fs = fs;
            // The controls must exist before SetControlsText replaces the designer's texts with
            // the current language's.
            InitializeComponent();
            SetControlsText();
        }

        /// <summary>
        /// Reads the device at ip with the password entered. The dialog closes only on success;
        /// any other answer leaves it open for another try.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Language lang = Language.getInstance();
            // An empty password stops here, before fs is touched.
            if (passwordControlTextBox1.Password == "")
            {
                MessageBox.Show(lang.RM.GetString("passwordInfo0", lang.Culture), lang.RM.GetString("lblError", lang.Culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // oku uses the password held in fs, so it is set first.
            fs.şifre = passwordControlTextBox1.Password;
            fs.oku(ip);
            if (fs.warningcode == 0)
            {
                form.Connected(ip);
                this.Close();
            }
            else if (fs.warningcode == -3)
            {
                // -3 is the code a read gets when nothing listens at the address; every other
                // nonzero code, such as 2 for a wrong password on a CON5, gets the password
                // message below.
                MessageBox.Show(lang.RM.GetString("connectionStatusInfo0", lang.Culture), lang.RM.GetString("lblError", lang.Culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(lang.RM.GetString("passwordInfo1", lang.Culture), lang.RM.GetString("lblError", lang.Culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sets text of the controls according to language defined.
        /// </summary>
        private void SetControlsText()
        {
            Language lang = Language.getInstance();
            this.Text = lang.RM.GetString("lblPassword", lang.Culture);
            label1.Text = lang.RM.GetString("lblPassword", lang.Culture);
            button1.Text = lang.RM.GetString("lblOk", lang.Culture);
            button2.Text = lang.RM.GetString("lblCancel", lang.Culture);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton is button1, so Enter in the password box runs button1_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.passwordControlTextBox1 = new Norvavan.Components.PasswordControlTextBox();
            this.SuspendLayout();
            //
            // button1
            //
            this.button1.Location = new System.Drawing.Point(68, 58);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(85, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "Tamam";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Şifre";
            //
            // button2
            //
            this.button2.Location = new System.Drawing.Point(158, 58);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(85, 23);
            this.button2.TabIndex = 4;
            this.button2.Text = "İptal";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            //
            // passwordControlTextBox1
            //
            this.passwordControlTextBox1.Location = new System.Drawing.Point(68, 22);
            this.passwordControlTextBox1.Name = "passwordControlTextBox1";
            this.passwordControlTextBox1.Size = new System.Drawing.Size(175, 20);
            this.passwordControlTextBox1.TabIndex = 2;
            //
            // PasswordForm
            //
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(267, 98);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.passwordControlTextBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Şifre";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
