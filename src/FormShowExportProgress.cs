/*
 * Progress window for an export: textBoxShowProgress and stopExporting are public for other code
 * to use. The stop button sets the flag, and until it is set, the window refuses to close and
 * shows a notice instead.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

public class FormShowExportProgress:Form
{
	public bool stopExporting = false;

	private IContainer components;
	private Button buttonStop;
	public TextBox textBoxShowProgress;

	public FormShowExportProgress()
	{
		InitializeComponent();
	}

	private void buttonCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void buttonStop_Click(object sender, EventArgs e)
	{
		stopExporting = true;
	}

	/// <summary>
	/// Once stopExporting is set, any close goes through, including one made from code.
	/// </summary>
	private void FormShowExportProgress_FormClosing(object sender, FormClosingEventArgs e)
	{
		if (stopExporting) {
			return;
		}
		MessageBox.Show("Дождитесь окончания экспорта, " + Environment.NewLine + "либо прервите экспорт кнопкой \"Прервать экспорт\"", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		e.Cancel = true;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.buttonStop = new Button();
		this.textBoxShowProgress = new TextBox();
		base.SuspendLayout();
		this.buttonStop.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
		this.buttonStop.Location = new Point(209, 104);
		this.buttonStop.Name = "buttonStop";
		this.buttonStop.Size = new Size(194, 23);
		this.buttonStop.TabIndex = 4;
		this.buttonStop.Text = "Прервать экспорт";
		this.buttonStop.UseVisualStyleBackColor = true;
		this.buttonStop.Click += this.buttonStop_Click;
		this.textBoxShowProgress.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
		this.textBoxShowProgress.Location = new Point(13, 13);
		this.textBoxShowProgress.Multiline = true;
		this.textBoxShowProgress.Name = "textBoxShowProgress";
		this.textBoxShowProgress.ReadOnly = true;
		this.textBoxShowProgress.Size = new Size(390, 84);
		this.textBoxShowProgress.TabIndex = 6;
		base.AcceptButton = this.buttonStop;
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(413, 139);
		base.Controls.Add(this.textBoxShowProgress);
		base.Controls.Add(this.buttonStop);
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FormShowExportProgress";
		this.Text = "Экспорт проекта";
		base.FormClosing += this.FormShowExportProgress_FormClosing;
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
