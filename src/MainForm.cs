/*
 * Windows Forms window that takes a start and an end address, hands them to one shared IPRD
 * instance, and shows its Results in a read-only multiline box. The Deaggregate button and Return
 * in either address box run the same click handler, which computes and then displays. The three
 * notation radio buttons only change Notation and redisplay, so switching format reformats the
 * last result without recomputing it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IP_Range_Deaggregator
{
  /// <summary>
  /// User interface
  /// </summary>
  public class MainForm : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox textBoxStart;
    private System.Windows.Forms.Label labelStart;
    private System.Windows.Forms.Label labelEnd;
    private System.Windows.Forms.TextBox textBoxEnd;
    private System.Windows.Forms.GroupBox groupBoxRange;
    private System.Windows.Forms.GroupBox groupBoxNotation;
    private System.Windows.Forms.RadioButton radioButtonNotationWildcard;
    private System.Windows.Forms.RadioButton radioButtonNotationNetmask;
    private System.Windows.Forms.RadioButton radioButtonNotationPrefix;
    private System.Windows.Forms.Button ButtonDeaggregate;
    private System.Windows.Forms.TextBox textBoxResults;

    // Other fields

    private IPRD Deaggregator = new IPRD();   // Main component for implementing deaggregation

    // Generated implementation details

    #region Windows Form Designer generated code

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.textBoxStart = new System.Windows.Forms.TextBox();
            this.labelStart = new System.Windows.Forms.Label();
            this.labelEnd = new System.Windows.Forms.Label();
            this.textBoxEnd = new System.Windows.Forms.TextBox();
            this.groupBoxRange = new System.Windows.Forms.GroupBox();
            this.groupBoxNotation = new System.Windows.Forms.GroupBox();
            this.radioButtonNotationWildcard = new System.Windows.Forms.RadioButton();
            this.radioButtonNotationNetmask = new System.Windows.Forms.RadioButton();
            this.radioButtonNotationPrefix = new System.Windows.Forms.RadioButton();
            this.ButtonDeaggregate = new System.Windows.Forms.Button();
            this.textBoxResults = new System.Windows.Forms.TextBox();
            this.groupBoxRange.SuspendLayout();
            this.groupBoxNotation.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxStart
            // 
            this.textBoxStart.AcceptsReturn = true;
            this.textBoxStart.Location = new System.Drawing.Point(86, 25);
            this.textBoxStart.Name = "textBoxStart";
            this.textBoxStart.Size = new System.Drawing.Size(95, 20);
            this.textBoxStart.TabIndex = 0;
            this.textBoxStart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxStart_KeyDown);
            // 
            // labelStart
            // 
            this.labelStart.AutoSize = true;
            this.labelStart.Location = new System.Drawing.Point(10, 28);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new System.Drawing.Size(74, 13);
            this.labelStart.TabIndex = 1;
            this.labelStart.Text = "Start of range:";
            this.labelStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelEnd
            // 
            this.labelEnd.AutoSize = true;
            this.labelEnd.Location = new System.Drawing.Point(10, 58);
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Size = new System.Drawing.Size(71, 13);
            this.labelEnd.TabIndex = 2;
            this.labelEnd.Text = "End of range:";
            this.labelEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxEnd
            // 
            this.textBoxEnd.AcceptsReturn = true;
            this.textBoxEnd.Location = new System.Drawing.Point(86, 55);
            this.textBoxEnd.Name = "textBoxEnd";
            this.textBoxEnd.Size = new System.Drawing.Size(95, 20);
            this.textBoxEnd.TabIndex = 3;
            this.textBoxEnd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxEnd_KeyDown);
            // 
            // groupBoxRange
            // 
            this.groupBoxRange.Controls.Add(this.labelStart);
            this.groupBoxRange.Controls.Add(this.textBoxEnd);
            this.groupBoxRange.Controls.Add(this.textBoxStart);
            this.groupBoxRange.Controls.Add(this.labelEnd);
            this.groupBoxRange.Location = new System.Drawing.Point(12, 10);
            this.groupBoxRange.Name = "groupBoxRange";
            this.groupBoxRange.Size = new System.Drawing.Size(196, 95);
            this.groupBoxRange.TabIndex = 4;
            this.groupBoxRange.TabStop = false;
            this.groupBoxRange.Text = "IP address range";
            // 
            // groupBoxNotation
            // 
            this.groupBoxNotation.Controls.Add(this.radioButtonNotationWildcard);
            this.groupBoxNotation.Controls.Add(this.radioButtonNotationNetmask);
            this.groupBoxNotation.Controls.Add(this.radioButtonNotationPrefix);
            this.groupBoxNotation.Location = new System.Drawing.Point(219, 10);
            this.groupBoxNotation.Name = "groupBoxNotation";
            this.groupBoxNotation.Size = new System.Drawing.Size(119, 95);
            this.groupBoxNotation.TabIndex = 5;
            this.groupBoxNotation.TabStop = false;
            this.groupBoxNotation.Text = "Results notation";
            // 
            // radioButtonNotationWildcard
            // 
            this.radioButtonNotationWildcard.AutoSize = true;
            this.radioButtonNotationWildcard.Location = new System.Drawing.Point(14, 65);
            this.radioButtonNotationWildcard.Name = "radioButtonNotationWildcard";
            this.radioButtonNotationWildcard.Size = new System.Drawing.Size(93, 17);
            this.radioButtonNotationWildcard.TabIndex = 6;
            this.radioButtonNotationWildcard.Text = "Cisco wildcard";
            this.radioButtonNotationWildcard.UseVisualStyleBackColor = true;
            this.radioButtonNotationWildcard.CheckedChanged += new System.EventHandler(this.radioButtonNotationWildcard_CheckedChanged);
            // 
            // radioButtonNotationNetmask
            // 
            this.radioButtonNotationNetmask.AutoSize = true;
            this.radioButtonNotationNetmask.Location = new System.Drawing.Point(14, 42);
            this.radioButtonNotationNetmask.Name = "radioButtonNotationNetmask";
            this.radioButtonNotationNetmask.Size = new System.Drawing.Size(93, 17);
            this.radioButtonNotationNetmask.TabIndex = 6;
            this.radioButtonNotationNetmask.Text = "Network mask";
            this.radioButtonNotationNetmask.UseVisualStyleBackColor = true;
            this.radioButtonNotationNetmask.CheckedChanged += new System.EventHandler(this.radioButtonNotationNetmask_CheckedChanged);
            // 
            // radioButtonNotationPrefix
            // 
            this.radioButtonNotationPrefix.AutoSize = true;
            this.radioButtonNotationPrefix.Checked = true;
            this.radioButtonNotationPrefix.Location = new System.Drawing.Point(14, 19);
            this.radioButtonNotationPrefix.Name = "radioButtonNotationPrefix";
            this.radioButtonNotationPrefix.Size = new System.Drawing.Size(83, 17);
            this.radioButtonNotationPrefix.TabIndex = 0;
            this.radioButtonNotationPrefix.TabStop = true;
            this.radioButtonNotationPrefix.Text = "Prefix length";
            this.radioButtonNotationPrefix.UseVisualStyleBackColor = true;
            this.radioButtonNotationPrefix.CheckedChanged += new System.EventHandler(this.radioButtonNotationPrefix_CheckedChanged);
            // 
            // ButtonDeaggregate
            // 
            this.ButtonDeaggregate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ButtonDeaggregate.Location = new System.Drawing.Point(12, 115);
            this.ButtonDeaggregate.Name = "ButtonDeaggregate";
            this.ButtonDeaggregate.Size = new System.Drawing.Size(326, 26);
            this.ButtonDeaggregate.TabIndex = 6;
            this.ButtonDeaggregate.Text = "Deaggregate";
            this.ButtonDeaggregate.UseVisualStyleBackColor = true;
            this.ButtonDeaggregate.Click += new System.EventHandler(this.ButtonDeaggregate_Click);
            // 
            // textBoxResults
            // 
            this.textBoxResults.Location = new System.Drawing.Point(12, 152);
            this.textBoxResults.Multiline = true;
            this.textBoxResults.Name = "textBoxResults";
            this.textBoxResults.ReadOnly = true;
            this.textBoxResults.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxResults.Size = new System.Drawing.Size(326, 203);
            this.textBoxResults.TabIndex = 7;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 368);
            this.Controls.Add(this.textBoxResults);
            this.Controls.Add(this.ButtonDeaggregate);
            this.Controls.Add(this.groupBoxNotation);
            this.Controls.Add(this.groupBoxRange);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "IP Range Deaggregator";
            this.groupBoxRange.ResumeLayout(false);
            this.groupBoxRange.PerformLayout();
            this.groupBoxNotation.ResumeLayout(false);
            this.groupBoxNotation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion
    // -----------------------
    // Constructor/destructors

    public MainForm()
    {
      InitializeComponent();
    }

    // user interface stuff

    private void ButtonDeaggregate_Click(object sender, System.EventArgs e)
    {
      // Deaggregate must run before Results is read; on bad input Results holds the error
      // messages, and they are shown the same way.
      Deaggregator.Deaggregate(textBoxStart.Text, textBoxEnd.Text);
      textBoxResults.Lines = Deaggregator.Results;
    }
    private void radioButtonNotationPrefix_CheckedChanged(object sender, System.EventArgs e)
    {
        // CheckedChanged fires both for the button being cleared and for the one being selected.
        // The Checked test lets only the selected one act, and the Notation test skips a redundant
        // refresh.
        if (radioButtonNotationPrefix.Checked && Deaggregator.Notation != IPRD.ResultsNotation.Prefix)
        {
            Deaggregator.Notation = IPRD.ResultsNotation.Prefix;
            textBoxResults.Lines = Deaggregator.Results;
        }
    }

    private void radioButtonNotationNetmask_CheckedChanged(object sender, System.EventArgs e)
    {
        // Same pattern as the prefix handler; before any deaggregation this shows an empty list.
        if (radioButtonNotationNetmask.Checked && Deaggregator.Notation != IPRD.ResultsNotation.Netmask)
        {
        	Deaggregator.Notation = IPRD.ResultsNotation.Netmask;
        	textBoxResults.Lines = Deaggregator.Results;
        }
    }

    private void radioButtonNotationWildcard_CheckedChanged(object sender, System.EventArgs e)
    {
        if (radioButtonNotationWildcard.Checked && Deaggregator.Notation != IPRD.ResultsNotation.Wildcard)
        {
        	Deaggregator.Notation = IPRD.ResultsNotation.Wildcard;
            textBoxResults.Lines = Deaggregator.Results;
        }
    }

    private void textBoxStart_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)    // "calling fn when user hits return on textBoxStart"
      {
        // The handler uses neither sender nor the event arguments, so passing null is enough.
        ButtonDeaggregate_Click (textBoxStart, null);
      }
    }

    private void textBoxEnd_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)    // "calling fn when user hits return on textBoxEnd"
      {
        ButtonDeaggregate_Click (textBoxEnd, null);
      }
    }
  } // class MainForm
} // namespace IP_Range_Deaggregator
