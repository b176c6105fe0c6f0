/*
 * Dialog that takes an IP address and attempts a direct connection through the shared Fonksiyonlar
 * instance, then hands control back to the main form. Connect validates the address, records it in
 * MainForm's static host and connection-type fields and calls fs.oku; fs.warningcode then selects
 * between showing the logged-in main form, an error message or a PasswordForm. Both buttons end by
 * disposing the dialog, and closing it shows the main form again.
 */
using System;
using System.Windows.Forms;
using Norvavan.Tools;
using System.Windows;
using Norvavan.Components;

namespace Norvavan.Con2_5
{
    public class DirectConnectionForm : System.Windows.Forms.Form
    {
        public int sayac = 0;

        private Fonksiyonlar fs;

        /// <summary>
        /// The owning main form; its login flag, texts and visibility are updated from this dialog.
        /// </summary>
        private MainForm form;

        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.Button button1;

        public System.Windows.Forms.Label label1;

        private Norvavan.Components.IPControlTextBox ıpControlTextBox1;

        private System.Windows.Forms.Button button2;

        public DirectConnectionForm(MainForm anaForm, Fonksiyonlar func)
        {
            form = anaForm;
            fs = func;
            InitializeComponent();
            SetControlsText();
        }

        /// <summary>
        /// Passed to fs as its callback, forwarding the enabled state to the main form's
        /// enablecon5list.
        /// </summary>
        private void endiscon5list(bool enabled)
        {
            form.enablecon5list(enabled);
        }

        /// <summary>
        /// Bağlan butonuna tıklandığında çalışır.
        /// </summary>
        ///
        private void button1_Click(object sender, EventArgs e)
        {
            Language lang = Language.getInstance();
            // The connection type is recorded before validation, so it is already "CON5" even when
            // the address is rejected below.
            MainForm.conbytebelirle = "CON5";
            if (!ıpControlTextBox1.Valid())
            {
                MessageBox.Show(lang.RM.GetString("ipControlTextboxInfo0", lang.Culture), lang.RM.GetString("lblError", lang.Culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MainForm.host = ıpControlTextBox1.Text;
            // A fixed "0" password is set on fs before reading the device.
            fs.şifre = "0";
            fs.callback = new Callback(endiscon5list);
            fs.oku(ıpControlTextBox1.Text);
            // 0 logs in and shows the main form, -3 shows a connection error, -1 shows nothing,
            // and any other code opens PasswordForm modally with login set to false.
            if (fs.warningcode == 0)
            {
                form.login = true;
                form.FillComponentsText();
                form.Show();
                MessageBox.Show(MainForm.conbytebelirle + lang.RM.GetString("connectionSuccess", lang.Culture), lang.RM.GetString("connectionSuccessTitle", lang.Culture));
                form.gbDevice.Text = lang.RM.GetString("lblDevice", lang.Culture) + " : " + ıpControlTextBox1.Text;
            }
            else if (fs.warningcode == -3)
            {
                MessageBox.Show(lang.RM.GetString("connectionStatusInfo0", lang.Culture), lang.RM.GetString("lblError", lang.Culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (fs.warningcode != -1)
            {
                form.login = false;
                PasswordForm Psform = new PasswordForm(ıpControlTextBox1.Text, form, fs);
                Psform.ShowDialog();
            }
            // Reached on every outcome once the address passes validation, including after the
            // modal PasswordForm has closed.
            this.Dispose();
        }

        private void DirectConnectionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            form.Show();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Sets text of the controls according to language defined.
        /// </summary>
        private void SetControlsText()
        {
            // Texts are looked up for the singleton's current culture, replacing the Turkish
            // defaults set in InitializeComponent.
            Language lang = Language.getInstance();
            this.Text = lang.RM.GetString("lblDirectConnection", lang.Culture);
            label1.Text = lang.RM.GetString("lblIpAddress", lang.Culture);
            button1.Text = lang.RM.GetString("lblConnect", lang.Culture);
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.ıpControlTextBox1 = new Norvavan.Components.IPControlTextBox();
            this.SuspendLayout();
            //
            // button1
            //
            this.button1.Location = new System.Drawing.Point(68, 68);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(85, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "Bağlan";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Ip";
            //
            // button2
            //
            this.button2.Location = new System.Drawing.Point(158, 68);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(85, 23);
            this.button2.TabIndex = 6;
            this.button2.Text = "İptal";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            //
            // ıpControlTextBox1
            //
            this.ıpControlTextBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ıpControlTextBox1.BackColor = System.Drawing.Color.White;
            this.ıpControlTextBox1.BorderColor = System.Drawing.Color.LightBlue;
            this.ıpControlTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ıpControlTextBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ıpControlTextBox1.ForeColor = System.Drawing.Color.Black;
            this.ıpControlTextBox1.IP = "   .   .   .   ";
            this.ıpControlTextBox1.Location = new System.Drawing.Point(68, 25);
            this.ıpControlTextBox1.Margin = new System.Windows.Forms.Padding(4);
            this.ıpControlTextBox1.Name = "ıpControlTextBox1";
            this.ıpControlTextBox1.OctetValueMAX = 255;
            this.ıpControlTextBox1.OctetValueMIN = 0;
            this.ıpControlTextBox1.Size = new System.Drawing.Size(175, 20);
            this.ıpControlTextBox1.TabIndex = 2;
            //
            // DirectConnectionForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(267, 108);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.ıpControlTextBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "DirectConnectionForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Direk Baglantı";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DirectConnectionForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
