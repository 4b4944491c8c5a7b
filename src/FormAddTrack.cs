/*
 * Dialog that asks for a track name, either for a new track or to rename one. The caller sets
 * tracks, and for a rename editMode and TrackName, before showing it, then reads dialogResult and
 * TrackName after it closes. On Enter or Create, the name is trimmed and cut to
 * Track.MAX_TRACK_NAME_SIZE. An empty name or one already in tracks is refused, and an unchanged
 * name in edit mode closes as Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ReporterTrackLoader;

public class FormAddTrack:Form
{
	private IContainer components;
	private Label labelGiveNameForTrack;
	private TextBox textBoxTrackName;
	private Button buttonCancel;
	private string lastTrackName;
	private Label labelRestSymbols;
	private TextBox textBoxRestSymbols;
	private Button buttonCreate;
	private string trackName;

	public DialogResult dialogResult;

	public BindingList<Track> tracks;

	public bool editMode;

	/// <summary>
	/// The setter also records lastTrackName, so edit mode can detect an unchanged name;
	/// ValidateTrackName writes the field only, leaving lastTrackName as it was.
	/// </summary>
	public string TrackName
	{
		get
		{
			return this.trackName;
		}
		set
		{
			this.trackName = value;
			this.lastTrackName = value;
		}
	}

	public FormAddTrack()
	{
		InitializeComponent();
		labelGiveNameForTrack.Text = "Название маршрута (число символов не более " + Track.MAX_TRACK_NAME_SIZE + ")";
		textBoxRestSymbols.Text = Track.MAX_TRACK_NAME_SIZE.ToString();
		// Stays Cancel unless Create succeeds.
		dialogResult = DialogResult.Cancel;
	}

	private void FormAddTrack_Load(object sender, EventArgs e)
	{
		if (editMode)
		{
			Text = "Редактировать маршрут";
			buttonCreate.Text = "Сохранить";
		}
		if (trackName != null)
		{
			textBoxTrackName.Text = trackName;
		}
	}

	private void textBoxTrackName_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			ValidateTrackName(textBoxTrackName.Text);
		}
	}

	private void buttonCreate_Click(object sender, EventArgs e)
	{
		ValidateTrackName(textBoxTrackName.Text);
		if (trackName == null || trackName == "")
		{
			MessageBox.Show("Пустое название для маршрута не допустимо", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		if (editMode && trackName.Equals(lastTrackName))
		{
			dialogResult = DialogResult.Cancel;
			Close();
			return;
		}
		// Case-sensitive exact match against every listed track.
		foreach (Track track in tracks)
		{
			if (track.Name.Equals(trackName))
			{
				MessageBox.Show("Маршрут с таким именем уже существует", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
		}
		dialogResult = DialogResult.OK;
		Close();
	}

	private void buttonCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void textBoxTrackName_TextChanged(object sender, EventArgs e)
	{
		TextBox textBox = (TextBox)sender;
		// Clamped at zero, since the box may hold more text than allowed until validation trims
		// it.
		int restSymbols = Track.MAX_TRACK_NAME_SIZE - textBox.Text.Length;
		if (restSymbols < 0)
		{
			restSymbols = 0;
		}
		this.textBoxRestSymbols.Text = restSymbols.ToString();
	}

	/// <summary>
	/// The parameter shadows the field; the result is stored into the field at the end.
	/// </summary>
	private void ValidateTrackName(string trackName)
	{
		trackName = trackName.Trim();
		if (trackName.Length > Track.MAX_TRACK_NAME_SIZE)
		{
			trackName = trackName.Remove(Track.MAX_TRACK_NAME_SIZE);
			textBoxTrackName.Text = trackName;
		}
		this.trackName = trackName;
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
		this.labelGiveNameForTrack = new Label();
		this.textBoxTrackName = new TextBox();
		this.buttonCancel = new Button();
		this.buttonCreate = new Button();
		this.labelRestSymbols = new Label();
		this.textBoxRestSymbols = new TextBox();
		base.SuspendLayout();
		this.labelGiveNameForTrack.AutoSize = true;
		this.labelGiveNameForTrack.Location = new Point(13, 13);
		this.labelGiveNameForTrack.Name = "labelGiveNameForTrack";
		this.labelGiveNameForTrack.Size = new Size(110, 13);
		this.labelGiveNameForTrack.TabIndex = 0;
		this.labelGiveNameForTrack.Text = "Название маршрута";
		this.textBoxTrackName.Location = new Point(16, 30);
		this.textBoxTrackName.Name = "textBoxTrackName";
		this.textBoxTrackName.Size = new Size(173, 20);
		this.textBoxTrackName.TabIndex = 1;
		this.textBoxTrackName.TextChanged += this.textBoxTrackName_TextChanged;
		this.textBoxTrackName.KeyDown += this.textBoxTrackName_KeyDown;
		this.buttonCancel.DialogResult = DialogResult.Cancel;
		this.buttonCancel.Location = new Point(137, 82);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.Size = new Size(109, 23);
		this.buttonCancel.TabIndex = 7;
		this.buttonCancel.Text = "Отмена";
		this.buttonCancel.UseVisualStyleBackColor = true;
		this.buttonCancel.Click += this.buttonCancel_Click;
		this.buttonCreate.Location = new Point(15, 82);
		this.buttonCreate.Name = "buttonCreate";
		this.buttonCreate.Size = new Size(109, 23);
		this.buttonCreate.TabIndex = 6;
		this.buttonCreate.Text = "Создать";
		this.buttonCreate.UseVisualStyleBackColor = true;
		this.buttonCreate.Click += this.buttonCreate_Click;
		this.labelRestSymbols.AutoSize = true;
		this.labelRestSymbols.Location = new Point(15, 59);
		this.labelRestSymbols.Name = "labelRestSymbols";
		this.labelRestSymbols.Size = new Size(109, 13);
		this.labelRestSymbols.TabIndex = 8;
		this.labelRestSymbols.Text = "Осталось символов";
		this.textBoxRestSymbols.Location = new Point(130, 56);
		this.textBoxRestSymbols.Name = "textBoxRestSymbols";
		this.textBoxRestSymbols.ReadOnly = true;
		this.textBoxRestSymbols.Size = new Size(33, 20);
		this.textBoxRestSymbols.TabIndex = 9;
		base.AcceptButton = this.buttonCreate;
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.CancelButton = this.buttonCancel;
		base.ClientSize = new Size(256, 117);
		base.Controls.Add(this.textBoxRestSymbols);
		base.Controls.Add(this.labelRestSymbols);
		base.Controls.Add(this.buttonCancel);
		base.Controls.Add(this.buttonCreate);
		base.Controls.Add(this.textBoxTrackName);
		base.Controls.Add(this.labelGiveNameForTrack);
		base.MaximizeBox = false;
		this.MaximumSize = new Size(264, 144);
		base.MinimizeBox = false;
		this.MinimumSize = new Size(264, 144);
		base.Name = "FormAddTrack";
		base.SizeGripStyle = SizeGripStyle.Hide;
		this.Text = "Добавить маршрут";
		base.Load += this.FormAddTrack_Load;
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
