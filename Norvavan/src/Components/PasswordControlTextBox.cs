/*
 * Wraps a borderless TextBox in a bordered user control that keeps only digit input, masked with
 * '*'. KeyPress records in flag whether the last key was a digit or Backspace, and TextChanged
 * then either keeps the new text in oldtext or empties the box. Password and Text read and write
 * the inner box directly, setting flag first so assigned values pass the key check. The background
 * colour follows Enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavan.Components
{
    /// <summary>
    /// Bu class pasword ve Password bir password field nı
    /// textbox ı ıle yaptıgı ıcın, passwordtextbox olarak
    /// adladırıldı.
    /// </summary>
    ///
    public class PasswordControlTextBox : UserControl
    {
        #region Data Members

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// password fieldı
        /// </summary>
        private System.Windows.Forms.TextBox txtboxPassword;

        /// <summary>
        /// Set by KeyPress and by the Password setter and read by TextChanged; true means the next
        /// text change is accepted. It keeps its last value until the next key press, so a change
        /// not caused by a key is judged by whatever the previous key left.
        /// </summary>
        private bool flag = false;

        #endregion Data Members

        /// <summary>
        /// Eski yazılmıs olan degeri bir tutmak ıcın oldtext stringi
        /// kullanılmıstır.
        /// </summary>
        ///

        private string
          oldtext = "";

        public PasswordControlTextBox()
        {
            InitializeComponent();
        }

        #region Dispose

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

        #endregion Dispose

        #region Custom Initializer

        private void InitializeComponent()
        {
            this.txtboxPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // txtboxPassword
            //
            this.txtboxPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtboxPassword.Location = new System.Drawing.Point(3, 3);
            this.txtboxPassword.Name = "txtboxPassword";
            this.txtboxPassword.PasswordChar = '*';
            this.txtboxPassword.Size = new System.Drawing.Size(175, 13);
            this.txtboxPassword.TabIndex = 0;
            this.txtboxPassword.TextChanged += new System.EventHandler(this.txtboxPassword_TextChanged);
            this.txtboxPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtboxPassword_KeyPress);
            this.txtboxPassword.Enter += txtboxPassword_Enter;
            //
            // AutoScaleMode
            //

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            //
            // background colour
            //
            this.BackColor = Color.White;
            //
            // border type
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            //
            // PasswordControlTextBox
            //
            this.Controls.Add(this.txtboxPassword);
            this.Name = "PasswordControlTextBox";
            this.Size = new System.Drawing.Size(175, 20);
            this.EnabledChanged += new System.EventHandler(this.PasswordControlTextBox_EnabledChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Custom Initializer

        #region Events

        /// <summary>
        /// SelectAll is queued with BeginInvoke so it runs after the focus change has been handled,
        /// letting the whole password be selected when the box is entered.
        /// </summary>
        private void txtboxPassword_Enter(object sender, EventArgs e)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                (sender as TextBox).SelectAll();
            }));
        }

        /// <summary>
        /// Password miktarını Integer olarak alır.
        /// </summary>
        ///
        private void txtboxPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits and backspace are allowed. KeyPress is raised before TextChanged, so this
            // decides whether the coming change is kept.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == '\b')
            {
                flag = true;
                return;
            }
            // The key is not marked handled, so the character is still inserted; the following
            // TextChanged then empties the whole box, e.g. typing 'a' after "12" leaves it blank.
            flag = false;
        }

        /// <summary>
        /// Password miktarının kontrolünü yapar.
        /// </summary>
        ///
        private void txtboxPassword_TextChanged(object sender, EventArgs e)
        {
            if (!flag)
            {
                // A rejected change clears the whole text rather than restoring oldtext, and
                // oldtext is reset as well.
                txtboxPassword.Text = oldtext = "";
            }
            else
            {
                oldtext = txtboxPassword.Text;
            }
            if (txtboxPassword.Text != "")
            {
                // Digits that overflow Int32, such as "99999999999", make Convert.ToInt32 throw
                // and the catch clears the box.
                try
                {
                    if (Convert.ToInt32(txtboxPassword.Text) > Int32.MaxValue)
                    {
                        txtboxPassword.Text = "";
                    }
                    else if (Convert.ToInt32(txtboxPassword.Text) < 0)
                    {
                        txtboxPassword.Text = "";
                    }
                }
                catch
                {
                    txtboxPassword.Text = "";
                }
            }
        }

        private void PasswordControlTextBox_EnabledChanged(object sender, EventArgs e)
        {
            if (!this.Enabled)
            {
                BackColor = SystemColors.Control;
            }
            else
            {
                BackColor = Color.White;
            }
        }

        #endregion Events
        #region Getter Setter
        public string Password
        {
            get
            {
                return txtboxPassword.Text;
            }
            set
            {
                // flag is raised first so the TextChanged caused by this assignment keeps the
                // value; a non-numeric or negative value is still cleared by the parse check.
                flag = true;
                txtboxPassword.Text = value;
            }
        }

        public override string Text
        {
            get
            {
                return Password;
            }
            set
            {
                Password = value;
            }
        }

        #endregion Getter Setter
        public void SelectAll()
        {
            txtboxPassword.SelectAll();
        }
    }
}
