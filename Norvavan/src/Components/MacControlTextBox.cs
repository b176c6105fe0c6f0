using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;

namespace Norvavan.Components
{
  /// <summary>
  /// User control that accepts a MAC address value.
  /// </summary>
  public class MacControlTextBox : UserControl
  {
    #region Designer
    private IContainer components;
    private TableLayoutPanel tlpMain;
    private MaskedTextBox mtbO1;
    private MaskedTextBox mtbO2;
    private MaskedTextBox mtbO3;
    private MaskedTextBox mtbO4;
    private MaskedTextBox mtbO5;
    private MaskedTextBox mtbO6;
    private ContextMenuStrip cmenu;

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
    /// Six columns each at 25 percent. Percent styles are shared proportionally, so the 150 total
    /// still gives six equal columns.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this.cmenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mtbO1 = new System.Windows.Forms.MaskedTextBox();
      this.mtbO2 = new System.Windows.Forms.MaskedTextBox();
      this.mtbO3 = new System.Windows.Forms.MaskedTextBox();
      this.mtbO4 = new System.Windows.Forms.MaskedTextBox();
      this.mtbO5 = new System.Windows.Forms.MaskedTextBox();
      this.mtbO6 = new System.Windows.Forms.MaskedTextBox();
      this.tlpMain.SuspendLayout();
      this.SuspendLayout();
      //
      // tlpMain
      //
      this.tlpMain.ColumnCount = 6;
      this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
      this.tlpMain.ContextMenuStrip = this.cmenu;
      this.tlpMain.Controls.Add(this.mtbO1, 0, 0);
      this.tlpMain.Controls.Add(this.mtbO2, 1, 0);
      this.tlpMain.Controls.Add(this.mtbO3, 2, 0);
      this.tlpMain.Controls.Add(this.mtbO4, 3, 0);
      this.tlpMain.Controls.Add(this.mtbO5, 4, 0);
      this.tlpMain.Controls.Add(this.mtbO6, 5, 0);
      this.tlpMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
      // mtbO1
      //
      this.mtbO1.AsciiOnly = true;
      this.mtbO1.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.mtbO1.ContextMenuStrip = this.cmenu;
      this.mtbO1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.mtbO1.Location = new System.Drawing.Point(4, 4);
      this.mtbO1.Margin = new System.Windows.Forms.Padding(4);
      this.mtbO1.Mask = "aa";
      this.mtbO1.Name = "mtbO1";
      this.mtbO1.PromptChar = ' ';
      this.mtbO1.Size = new System.Drawing.Size(21, 13);
      this.mtbO1.TabIndex = 0;
      this.mtbO1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.mtbO1.Enter += new System.EventHandler(this.OnEnterMTB);
      this.mtbO1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
      this.mtbO1.TextChanged += new System.EventHandler(this.OnTextChanged);
      //
      // mtbO2
      //
      this.mtbO2.AsciiOnly = true;
      this.mtbO2.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.mtbO2.ContextMenuStrip = this.cmenu;
      this.mtbO2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.mtbO2.Location = new System.Drawing.Point(33, 4);
      this.mtbO2.Margin = new System.Windows.Forms.Padding(4);
      this.mtbO2.Mask = "aa";
      this.mtbO2.Name = "mtbO2";
      this.mtbO2.PromptChar = ' ';
      this.mtbO2.Size = new System.Drawing.Size(21, 13);
      this.mtbO2.TabIndex = 1;
      this.mtbO2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.mtbO2.Enter += new System.EventHandler(this.OnEnterMTB);
      this.mtbO2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
      this.mtbO2.TextChanged += new System.EventHandler(this.OnTextChanged);
      //
      // mtbO3
      //
      this.mtbO3.AsciiOnly = true;
      this.mtbO3.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.mtbO3.ContextMenuStrip = this.cmenu;
      this.mtbO3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.mtbO3.Location = new System.Drawing.Point(62, 4);
      this.mtbO3.Margin = new System.Windows.Forms.Padding(4);
      this.mtbO3.Mask = "aa";
      this.mtbO3.Name = "mtbO3";
      this.mtbO3.PromptChar = ' ';
      this.mtbO3.Size = new System.Drawing.Size(21, 13);
      this.mtbO3.TabIndex = 2;
      this.mtbO3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.mtbO3.Enter += new System.EventHandler(this.OnEnterMTB);
      this.mtbO3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
      this.mtbO3.TextChanged += new System.EventHandler(this.OnTextChanged);
      //
      // mtbO4
      //
      this.mtbO4.AsciiOnly = true;
      this.mtbO4.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.mtbO4.ContextMenuStrip = this.cmenu;
      this.mtbO4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.mtbO4.HidePromptOnLeave = true;
      this.mtbO4.Location = new System.Drawing.Point(91, 4);
      this.mtbO4.Margin = new System.Windows.Forms.Padding(4);
      this.mtbO4.Mask = "aa";
      this.mtbO4.Name = "mtbO4";
      this.mtbO4.PromptChar = ' ';
      this.mtbO4.ResetOnPrompt = false;
      this.mtbO4.ResetOnSpace = false;
      this.mtbO4.Size = new System.Drawing.Size(21, 13);
      this.mtbO4.TabIndex = 3;
      this.mtbO4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.mtbO4.Enter += new System.EventHandler(this.OnEnterMTB);
      this.mtbO4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
      this.mtbO4.TextChanged += new System.EventHandler(this.OnTextChanged);
      //
      // mtbO5
      //
      this.mtbO5.AsciiOnly = true;
      this.mtbO5.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.mtbO5.ContextMenuStrip = this.cmenu;
      this.mtbO5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.mtbO5.HidePromptOnLeave = true;
      this.mtbO5.Location = new System.Drawing.Point(120, 4);
      this.mtbO5.Margin = new System.Windows.Forms.Padding(4);
      this.mtbO5.Mask = "aa";
      this.mtbO5.Name = "mtbO5";
      this.mtbO5.PromptChar = ' ';
      this.mtbO5.ResetOnPrompt = false;
      this.mtbO5.ResetOnSpace = false;
      this.mtbO5.Size = new System.Drawing.Size(21, 13);
      this.mtbO5.TabIndex = 4;
      this.mtbO5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.mtbO5.Enter += new System.EventHandler(this.OnEnterMTB);
      this.mtbO5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
      this.mtbO5.TextChanged += new System.EventHandler(this.OnTextChanged);
      //
      // mtbO6
      //
      this.mtbO6.AsciiOnly = true;
      this.mtbO6.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.mtbO6.ContextMenuStrip = this.cmenu;
      this.mtbO6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.mtbO6.HidePromptOnLeave = true;
      this.mtbO6.Location = new System.Drawing.Point(149, 4);
      this.mtbO6.Margin = new System.Windows.Forms.Padding(4);
      this.mtbO6.Mask = "aa";
      this.mtbO6.Name = "mtbO6";
      this.mtbO6.PromptChar = ' ';
      this.mtbO6.ResetOnPrompt = false;
      this.mtbO6.ResetOnSpace = false;
      this.mtbO6.Size = new System.Drawing.Size(21, 13);
      this.mtbO6.TabIndex = 6;
      this.mtbO6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.mtbO6.Enter += new System.EventHandler(this.OnEnterMTB);
      this.mtbO6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressed);
      this.mtbO6.TextChanged += new System.EventHandler(this.OnTextChanged);
      //
      // MacControlTextBox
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
      this.Name = "MacControlTextBox";
      this.Size = new System.Drawing.Size(175, 29);
      this.FontChanged += new System.EventHandler(this.OnMainFontChanged);
      this.EnabledChanged += new System.EventHandler(this.MacControlTextBox_EnabledChanged);
      this.tlpMain.ResumeLayout(false);
      this.tlpMain.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion Designer

    #region Getter Setter
    /// <summary>
    /// Defaults to 0. Together with OctetValueMAX, which the constructor sets to 255, it bounds
    /// each octet in OnTextChanged.
    /// </summary>
    public int OctetValueMIN { get; set; }

    public int OctetValueMAX { get; set; }

    /// <summary>
    /// Gets/Sets the MAC address in the control.
    /// </summary>
    public string Mac
    {
      // Octets are formatted with {0:X2}, two uppercase digits each, so "a", "1B", ... gives
      // "0A-1B-...". If any octet is empty or not hex, int.Parse throws and each raw
      // octet is left-padded to two chars instead. The result therefore always has six
      // dash-separated parts, which Valid() relies on.
      get
      {
        string s = null;
        try
        {
          s = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
              int.Parse(mtbO1.Text, NumberStyles.AllowHexSpecifier),
              int.Parse(mtbO2.Text, NumberStyles.AllowHexSpecifier),
              int.Parse(mtbO3.Text, NumberStyles.AllowHexSpecifier),
              int.Parse(mtbO4.Text, NumberStyles.AllowHexSpecifier),
              int.Parse(mtbO5.Text, NumberStyles.AllowHexSpecifier),
              int.Parse(mtbO6.Text, NumberStyles.AllowHexSpecifier));
        }
        catch
        {
          s = String.Format("{0}-{1}-{2}-{3}-{4}-{5}",
            mtbO1.Text.PadLeft(2, ' '),
            mtbO2.Text.PadLeft(2, ' '),
            mtbO3.Text.PadLeft(2, ' '),
            mtbO4.Text.PadLeft(2, ' '),
            mtbO5.Text.PadLeft(2, ' '),
            mtbO6.Text.PadLeft(2, ' '));
        }  // attempt parse so we can get into 0x-0x-0x-0x-0x-0x format
          return s;
      }

      // Null or blank clears all six octets. Otherwise the value must split into exactly six parts
      // on '-', or ArgumentException is thrown before any octet changes. Each part then goes
      // through OnTextChanged, so a non-hex part becomes "FF".
      set
      {
        string[] octet = new string[] { "", "", "", "", "", "" };
        if (value != null && value.Trim().Length != 0)
        {
          octet = value.Split('-');
          if (octet.Length != 6)
            throw new ArgumentException("Unable to set invalid Mac address: " + value);
        }

        mtbO1.Text = octet[0];
        mtbO2.Text = octet[1];
        mtbO3.Text = octet[2];
        mtbO4.Text = octet[3];
        mtbO5.Text = octet[4];
        mtbO6.Text = octet[5];
      }
    }

    /// <summary>
    /// Gets the MAC address value in the control (this is the same as Mac).
    /// </summary>
    public override string Text
    {
      get { return Mac; }
      set { Mac = value; }
    }
    #endregion Getter Setter
    /// <summary>
    /// initializes a new instance of <see cref="MacControlTextBox"/>
    /// </summary>
    public MacControlTextBox()
    {
      // addDelimiters reads octet positions and sizes, so it must run after InitializeComponent.
      InitializeComponent();
      addDelimiters();
      this.OctetValueMAX = 255;
      // Tag links each octet to the next one for OnKeyPressed. mtbO6 points back to mtbO1, but
      // OnKeyPressed never moves focus on from mtbO6.
      mtbO1.Tag = mtbO2;
      mtbO2.Tag = mtbO3;
      mtbO3.Tag = mtbO4;
      mtbO4.Tag = mtbO5;
      mtbO5.Tag = mtbO6;
      mtbO6.Tag = mtbO1;
    }

    /// <summary>
    /// make sure base OnPaint is called so we get our bordering for free.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
    }
    /// <summary>
    /// This is the control's own Text event. The six octet boxes are wired to the private
    /// two-argument OnTextChanged overload instead.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
    }
    #region private implementation
    /// <summary>
    /// The dash labels go into this.Controls rather than tlpMain, and BringToFront draws them over
    /// the table. With the designer sizes (mtbO1 at X 4, width 21, height 13), sep1 sits at X 22,
    /// and tableTop is (int)(13 * 0.4) = 5, so Y is 0.
    /// </summary>
    private void addDelimiters()
    {
      Label sep1 = new Label();
      Label sep2 = new Label();
      Label sep3 = new Label();
      Label sep4 = new Label();
      Label sep5 = new Label();

      sep1.Text = sep2.Text = sep3.Text = sep4.Text = sep5.Text = "-";

      this.Controls.AddRange(new Control[] { sep1, sep2, sep3, sep4, sep5 });

      int tableTop = (int)(mtbO1.Height * .4);

      sep1.Show();
      sep1.AutoSize = true;
      sep1.Enabled = false;
      sep1.Location = new Point(mtbO1.Location.X - 3 + mtbO1.Width, tableTop - 5);
      sep1.BringToFront();

      sep2.Show();
      sep2.AutoSize = true;
      sep2.Enabled = false;
      sep2.Location = new Point(mtbO2.Location.X - 3 + mtbO1.Width, tableTop - 5);
      sep2.BringToFront();

      sep3.Show();
      sep3.AutoSize = true;
      sep3.Enabled = false;
      sep3.Location = new Point(mtbO3.Location.X - 3 + mtbO1.Width, tableTop - 5);
      sep3.BringToFront();

      sep4.Show();
      sep4.AutoSize = true;
      sep4.Enabled = false;
      sep4.Location = new Point(mtbO4.Location.X - 3 + mtbO1.Width, tableTop - 5);
      sep4.BringToFront();

      sep5.Show();
      sep5.AutoSize = true;
      sep5.Enabled = false;
      sep5.Location = new Point(mtbO5.Location.X - 3 + mtbO1.Width, tableTop - 5);
      sep5.BringToFront();
    }

    /// <summary>
    /// Keep the fonts synchronized
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMainFontChanged(object sender, EventArgs e)
    {
      // One Font, built from the octet family at the parent's point size, is applied to the
      // labels, the table and all six octets. The control then grows to the table size plus 4
      // pixels each way.
      Font fnt = new Font(mtbO1.Font.FontFamily, this.Font.SizeInPoints);

      // alter the control fonts to parent
      foreach (Control c in this.Controls)
        c.Font = fnt;

      // alter the controls in the tablelayoutpanel to parent
      foreach (Control c in tlpMain.Controls)
        c.Font = fnt;

      // reset the lctation within the bordering
      tlpMain.Location = new Point(1, 2);

      // expand the control to fit the updates fonts
      this.Size = new Size(tlpMain.Width + 4, tlpMain.Height + 4);
    }

    /// <summary>
    /// Called when Octet text has changed.  Validations occur here.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnTextChanged(object sender, EventArgs e)
    {
      Int32 val = Int32.MinValue;
      CultureInfo cInfo;

      const NumberStyles style =
        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
        | NumberStyles.AllowLeadingSign
        | NumberStyles.AllowExponent;

      MaskedTextBox mtb = (MaskedTextBox)sender;
      // A blank octet is left as it is, so the user can clear a box. Anything else must parse as
      // hex or it is replaced by "FF"; "G1", for example, becomes "FF". A hex value outside
      // OctetValueMIN..OctetValueMAX is replaced by the nearer limit. Assigning raises this
      // handler again, which then accepts the value.
      if (mtb.Text == null || mtb.Text.Trim().Length == 0) return;

      // Determine expected NumberFormatInfo type based on style flags.
      if ((style & NumberStyles.AllowCurrencySymbol) > 0)
        cInfo = new CultureInfo("en-US");
      else
        cInfo = CultureInfo.InvariantCulture;

      // trap for Hex parse
      bool b = System.Int32.TryParse(mtb.Text,
          System.Globalization.NumberStyles.HexNumber,
          cInfo, out val);

      if (b == false)
      {
        mtb.Text = "FF";
      }

      if (val == Int32.MinValue)
        mtb.Text = "FF";
      else
        if (val < OctetValueMIN || val > OctetValueMAX)
        mtb.Text = (val < OctetValueMIN ? OctetValueMIN : OctetValueMAX).ToString("X2");
    }

    /// <summary>
    /// Called when octet becomes focussed.  This is so we can select the current
    /// text of focussing.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnEnterMTB(object sender, EventArgs e)
    {
      // Deferred with BeginInvoke so the selection survives the click that focused the box.
      BeginInvoke(new MethodInvoker(() =>
      {
        (sender as MaskedTextBox).SelectAll();
      }));
    }

    /// <summary>
    /// Called when a key is pressed on an octet.  We want to automatically move to the
    /// next octet when hitting a - or space key.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnKeyPressed(object sender, KeyPressEventArgs e)
    {
      // KeyPress fires before the character is inserted, so Length == 1 means this key is the
      // octet's second char. A '-', a space or a second char (not Backspace) moves focus through
      // Tag, except from mtbO6.
      MaskedTextBox mtb = (MaskedTextBox)sender;

      if (e.KeyChar == '-' || e.KeyChar == ' ' || (mtb.Text.Length == 1 && e.KeyChar != '\b'))
      {
        if (!mtb.Equals(mtbO6))
          (mtb.Tag as MaskedTextBox).Focus();
      }
    }
    #endregion private implementation

    private void MacControlTextBox_EnabledChanged(object sender, EventArgs e)
    {
      if (!this.Enabled)
      {
        this.BackColor = SystemColors.Control;
      }
      else
      {
        this.BackColor = Color.White;
      }
    }
    /// <summary>
    /// Dogrulama yapar.
    /// </summary>
    ///
    public bool Valid()
    {
      // Returns false when any dash-separated part of Text is blank, that is, when any octet is
      // empty. Hex values are not checked here.
      bool b = true;
      foreach (string s in this.Text.Split('-'))
      {
        if (s.Trim().Length == 0)
          b = false;
      }
      return b;
    }
  }
}
