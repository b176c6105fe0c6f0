/*
 * Lets the user enter an IPv4 address in four separate three-digit masked boxes laid out in a
 * four-column table, with period labels placed between them. The IP property, and Text, which
 * forwards to it, joins the four box texts on read and splits a dotted string into them on write.
 * Each box's Tag points to the next box so the key handler can move focus forward, and each box's
 * text is clamped to OctetValueMIN..OctetValueMAX as it changes. Valid reports whether any box is
 * still empty, relying on the padded form the IP getter returns when a box cannot be parsed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace Norvavan.Components
{
    public class IPControlTextBox : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.MaskedTextBox mtbO3;
        private System.Windows.Forms.MaskedTextBox mtbO2;
        private System.Windows.Forms.MaskedTextBox mtbO1;
        private System.Windows.Forms.MaskedTextBox mtbO4;
        private System.Windows.Forms.ContextMenuStrip cmenu;

        #region properties

        /// <summary>
        /// Gets or sets the minimum value that an octet can take. By default it is zero but can be useful if you need a range.
        /// </summary>
        public int OctetValueMIN { get; set; }

        /// <summary>
        /// Gets or sets the maximum value that each octet can take. By default it is 255.
        /// </summary>
        public int OctetValueMAX { get; set; }

        /// <summary>
        /// Starts light blue, and is only drawn by OnPaint when BorderStyle is None.
        /// </summary>
        private Color _borderColor = Color.LightBlue;
        /// <summary>
        /// Custom border color
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                // The border is painted in OnPaint rather than by a child control, so Invalidate
                // is needed for the new color to show at once.
                this.Invalidate(); //Repaint
            }
        }

        /// <summary>
        /// Sets or gets the IP address.
        /// </summary>
        [Browsable(false)]
        public string IP
        {
            get
            {
                string ipAddress = null;
                // When all four boxes parse, leading zeros drop out, so boxes 010, 000, 001 and
                // 255 give 10.0.1.255.
                try
                {
                    // Just in case the user does not fill in all the fields.
                    ipAddress = string.Format("{0}.{1}.{2}.{3}", int.Parse(mtbO1.Text), int.Parse(mtbO2.Text), int.Parse(mtbO3.Text), int.Parse(mtbO4.Text));
                }
                catch
                {
                    // Reached when any box is empty or unparsable. Each text is padded to three
                    // characters, so boxes 192, 168, 1 and an empty fourth give "192.168.  1.   ",
                    // which Valid then rejects.
                    ipAddress = string.Format("{0}.{1}.{2}.{3}", mtbO1.Text.PadLeft(3, ' '), mtbO2.Text.PadLeft(3, ' '), mtbO3.Text.PadLeft(3, ' '), mtbO4.Text.PadLeft(3, ' '));
                }

                return ipAddress;
            }
            set
            {
                // Null or blank input clears all four boxes with these empty strings.
                string[] ip4bytes = new string[] { "", "", "", "" };
                if (value != null && value.Trim().Length > 0)
                {
                    ip4bytes = value.Split('.');
                    // Only the count of parts is checked here. What each part may contain is then
                    // limited by the box's mask and by the range clamp in OnTextChanged.
                    if (ip4bytes.Length != 4)
                        throw new ArgumentException("Unable to set invalid IP address: " + value);
                }

                mtbO1.Text = ip4bytes[0];
                mtbO2.Text = ip4bytes[1];
                mtbO3.Text = ip4bytes[2];
                mtbO4.Text = ip4bytes[3];
            }
        }

        /// <summary>
        /// Routes the control's Text through IP, so reading or setting Text follows the same join
        /// and split rules.
        /// </summary>
        public override string Text
        {
            get
            {
                return IP;
            }
            set
            {
                IP = value;
            }
        }

        #endregion

        #region  C'TOR
        /// <summary>
        /// Initializes a new instance of the <see cref="T:IPControlTextBox"/> class.
        /// </summary>
        public IPControlTextBox()
        {
            // InitializeComponent has to run first because addDelimiters reads the boxes'
            // positions and sizes.
            InitializeComponent();
            addDelimiters();
            // OctetValueMIN keeps its default of zero, so the default range is 0 to 255.
            OctetValueMAX = 255;

            // Each Tag holds the box that OnKeyPressed focuses next. The fourth box points back to
            // the first, but OnKeyPressed never moves on from the fourth.
            mtbO1.Tag = mtbO2;
            mtbO2.Tag = mtbO3;
            mtbO3.Tag = mtbO4;
            mtbO4.Tag = mtbO1;
        }

        #endregion

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // We'll draw a border around the control ourselves because we remove it with BorderStyle in our case (since we have the borders around the Octets).
            if (BorderStyle == BorderStyle.None)
                using (Pen pen = new Pen(BorderColor, 2))
                    e.Graphics.DrawRectangle(pen, 0, 0, this.Bounds.Width, this.Bounds.Height);
        }

        #region OnTextChanged
        /// <summary>
        /// Only forwards to the base. The box-level handler with the same name is a separate
        /// overload with a different signature.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }
        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// Adding the delimiter immediately after the add other than OnPaint since OnPaint is called many times.
        /// </summary>
        private void addDelimiters()
        {
            Label dot1 = new Label();
            Label dot2 = new Label();
            Label dot3 = new Label();

            dot1.Text = dot2.Text = dot3.Text = ".";

            this.Controls.Add(dot1);
            this.Controls.Add(dot2);
            this.Controls.Add(dot3);

            // position it properly
            int height = (int)(mtbO1.Height * 0.4);

            dot1.Show();
            dot1.AutoSize = true;
            // Disabled so the dot labels take no input away from the boxes.
            dot1.Enabled = false;
            dot1.Location = new Point(mtbO1.Location.X + mtbO1.Width, height - 7); // this matches the size of the dot to the right side of the octect
            dot1.BringToFront();

            dot2.Show();
            dot2.AutoSize = true;
            dot2.Enabled = false;
            // Each dot sits just right of its box, at that box's X plus the first box's width.
            dot2.Location = new Point(mtbO2.Location.X + mtbO1.Width, height - 7);
            dot2.BringToFront();

            dot3.Show();
            dot3.AutoSize = true;
            dot3.Enabled = false;
            dot3.Location = new Point(mtbO3.Location.X + mtbO1.Width, height - 7);
            dot3.BringToFront();
        }

        #region Font changed

        /// <summary>
        /// Runs on FontChanged. It keeps the first box's font family and takes only the control's
        /// new point size, applies that font to every direct child and to every box in the table,
        /// then resizes the control around the table.
        /// </summary>
        private void OnMainFontChanged(object sender, EventArgs e)
        {
            // Only select the font size.
            Font font = new Font(this.mtbO1.Font.FontFamily, this.Font.SizeInPoints);

            foreach (var item in this.Controls)
            {
                (item as Control).Font = font;
            }
            foreach (Control item in tlpMain.Controls)
            {
                item.Font = font;
            }
            // All done, now resize the control
            tlpMain.Location = new Point(1, 2);

            // With tlpMain at (1,2), adding 4 leaves a small margin, so a 175x20 table gives a
            // 179x24 control.
            this.Size = new Size(tlpMain.Width + 4, tlpMain.Height + 4);
        }

        #endregion

        #region Text changed (of internal masked textboxes)

        /// <summary>
        /// Setting txt.Text below raises TextChanged again. The new value is then in range, so the
        /// second call changes nothing.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            int temp = int.MinValue;
            MaskedTextBox txt = sender as MaskedTextBox;
            // Empty boxes are left alone so that a box can be cleared.
            if (txt.Text == null || txt.Text.Trim().Length == 0)
                return;

            // A text that cannot be parsed leaves temp at 0, which is then checked against the
            // range like any other number.
            int.TryParse(txt.Text, out temp);

            if (temp == int.MinValue || (temp < OctetValueMIN || temp > OctetValueMAX))
            {
                // A value below the minimum becomes the minimum, and any other out-of-range value
                // becomes the maximum. With the defaults, typing 300 turns into 255.
                txt.Text = (temp < OctetValueMIN ? OctetValueMIN : OctetValueMAX).ToString();
            }

        }

        #endregion

        #region Entering a textbox

        private void OnEnterMTB(object sender, EventArgs e)
        {
            // SelectAll is queued through BeginInvoke so that it runs after the focus change has
            // finished. Selecting during Enter itself would be undone by the mouse click that
            // places the caret.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                (sender as MaskedTextBox).SelectAll();
            }));
        }

        #endregion

        #region Key Pressed

        private void OnKeyPressed(object sender, KeyPressEventArgs e)
        {
            MaskedTextBox current = sender as MaskedTextBox;
            // KeyPress is raised before the character is added, so Length == 2 means a third
            // keystroke is arriving. That keystroke, a period or a space moves focus to the box in
            // Tag. Backspace never does.
            if ((e.KeyChar == '.' || e.KeyChar == ' ' /* space bar */ || (current.Text.Length == 2 && e.KeyChar != '\b')))
            {
                // The last box keeps focus, so typing does not wrap back to the first box.
                if (!current.Equals(mtbO4))
                    (current.Tag as MaskedTextBox).Focus();
            }
        }

        #endregion

        #region EnabledChanged

        private void IPControlTextBox_EnabledChanged(object sender, EventArgs e)
        {
            // Grey when disabled and white when enabled.
            if (!this.Enabled)
                this.BackColor = SystemColors.Control;
            else
                this.BackColor = Color.White;
        }
        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the current IP is valid.
        /// </summary>
        // <returns>
        // 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
        // </returns>
        public bool Valid()
        {
            bool valid = true;
            // Text returns the IP getter's output, which has three periods, so four parts are
            // checked. A box that could not be parsed appears as padded spaces and trims to empty.
            foreach (string byte_ in Text.Split('.'))
                if (byte_.Trim().Length == 0)
                    valid = false;

            return valid;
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

        /// <summary>
        /// Places one box per table column and shares one context menu among the boxes, the table
        /// and the control. Each box's Enter, KeyPress and TextChanged go to the same three
        /// handlers, and the control's FontChanged and EnabledChanged are wired last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.cmenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mtbO4 = new System.Windows.Forms.MaskedTextBox();
            this.mtbO2 = new System.Windows.Forms.MaskedTextBox();
            this.mtbO1 = new System.Windows.Forms.MaskedTextBox();
            this.mtbO3 = new System.Windows.Forms.MaskedTextBox();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 4;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.ContextMenuStrip = this.cmenu;
            this.tlpMain.Controls.Add(this.mtbO4, 3, 0);
            this.tlpMain.Controls.Add(this.mtbO2, 1, 0);
            this.tlpMain.Controls.Add(this.mtbO1, 0, 0);
            this.tlpMain.Controls.Add(this.mtbO3, 2, 0);
            this.tlpMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(4);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(175, 20);
            this.tlpMain.TabIndex = 0;
            // 
            // cmenu
            // 
            this.cmenu.Name = "cmenu";
            this.cmenu.Size = new System.Drawing.Size(61, 4);
            // 
            // mtbO4
            // 
            this.mtbO4.AsciiOnly = true;
            this.mtbO4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mtbO4.ContextMenuStrip = this.cmenu;
            this.mtbO4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbO4.HidePromptOnLeave = true;
            this.mtbO4.Location = new System.Drawing.Point(133, 4);
            this.mtbO4.Margin = new System.Windows.Forms.Padding(4);
            this.mtbO4.Mask = "000";
            this.mtbO4.Name = "mtbO4";
            this.mtbO4.PromptChar = ' ';
            this.mtbO4.ResetOnPrompt = false;
            this.mtbO4.ResetOnSpace = false;
            this.mtbO4.Size = new System.Drawing.Size(34, 13);
            this.mtbO4.TabIndex = 4;
            this.mtbO4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.mtbO4.Enter += new System.EventHandler(this.OnEnterMTB);
            this.mtbO4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
            this.mtbO4.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // mtbO2
            // 
            this.mtbO2.AsciiOnly = true;
            this.mtbO2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mtbO2.ContextMenuStrip = this.cmenu;
            this.mtbO2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbO2.Location = new System.Drawing.Point(47, 4);
            this.mtbO2.Margin = new System.Windows.Forms.Padding(4);
            this.mtbO2.Mask = "000";
            this.mtbO2.Name = "mtbO2";
            this.mtbO2.PromptChar = ' ';
            this.mtbO2.Size = new System.Drawing.Size(33, 13);
            this.mtbO2.TabIndex = 2;
            this.mtbO2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.mtbO2.Enter += new System.EventHandler(this.OnEnterMTB);
            this.mtbO2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
            this.mtbO2.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // mtbO1
            // 
            this.mtbO1.AsciiOnly = true;
            this.mtbO1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mtbO1.ContextMenuStrip = this.cmenu;
            this.mtbO1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbO1.Location = new System.Drawing.Point(4, 4);
            this.mtbO1.Margin = new System.Windows.Forms.Padding(4);
            this.mtbO1.Mask = "000";
            this.mtbO1.Name = "mtbO1";
            this.mtbO1.PromptChar = ' ';
            this.mtbO1.Size = new System.Drawing.Size(33, 13);
            this.mtbO1.TabIndex = 1;
            this.mtbO1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.mtbO1.Enter += new System.EventHandler(this.OnEnterMTB);
            this.mtbO1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
            this.mtbO1.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // mtbO3
            // 
            this.mtbO3.AsciiOnly = true;
            this.mtbO3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mtbO3.ContextMenuStrip = this.cmenu;
            this.mtbO3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbO3.Location = new System.Drawing.Point(90, 4);
            this.mtbO3.Margin = new System.Windows.Forms.Padding(4);
            this.mtbO3.Mask = "000";
            this.mtbO3.Name = "mtbO3";
            this.mtbO3.PromptChar = ' ';
            this.mtbO3.Size = new System.Drawing.Size(33, 13);
            this.mtbO3.TabIndex = 3;
            this.mtbO3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.mtbO3.Enter += new System.EventHandler(this.OnEnterMTB);
            this.mtbO3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
            this.mtbO3.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // IPControlTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = this.cmenu;
            this.Controls.Add(this.tlpMain);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "IPControlTextBox";
            this.Size = new System.Drawing.Size(175, 29);
            this.FontChanged += new System.EventHandler(this.OnMainFontChanged);
            this.EnabledChanged += new System.EventHandler(this.IPControlTextBox_EnabledChanged);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
