partial class GMapForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.textBoxLat = new System.Windows.Forms.TextBox();
            this.buttonAcceptCoordinate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxLng = new System.Windows.Forms.TextBox();
            this.labelLat = new System.Windows.Forms.Label();
            this.labelLong = new System.Windows.Forms.Label();
            this.labelProviderSelect = new System.Windows.Forms.Label();
            this.comboBoxProviderSelect = new System.Windows.Forms.ComboBox();
            this.trackBarZoom = new System.Windows.Forms.TrackBar();
            this.labelSearchByAddress = new System.Windows.Forms.Label();
            this.textBoxSearchByAddress = new System.Windows.Forms.TextBox();
            this.buttonSearchByAddress = new System.Windows.Forms.Button();
            this.gmap = new GMap.NET.WindowsForms.GMapControl();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarZoom)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxLat
            // 
            this.textBoxLat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLat.Location = new System.Drawing.Point(643, 150);
            this.textBoxLat.Name = "textBoxLat";
            this.textBoxLat.Size = new System.Drawing.Size(140, 20);
            this.textBoxLat.TabIndex = 5;
            this.textBoxLat.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AcceptNewCoordinateToMap);
            // 
            // buttonAcceptCoordinate
            // 
            this.buttonAcceptCoordinate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAcceptCoordinate.Location = new System.Drawing.Point(643, 484);
            this.buttonAcceptCoordinate.Name = "buttonAcceptCoordinate";
            this.buttonAcceptCoordinate.Size = new System.Drawing.Size(140, 23);
            this.buttonAcceptCoordinate.TabIndex = 8;
            this.buttonAcceptCoordinate.Text = "Принять координаты";
            this.buttonAcceptCoordinate.UseVisualStyleBackColor = true;
            this.buttonAcceptCoordinate.Click += new System.EventHandler(this.buttonAcceptCoordinate_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(643, 513);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(140, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBoxLng
            // 
            this.textBoxLng.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLng.Location = new System.Drawing.Point(643, 189);
            this.textBoxLng.Name = "textBoxLng";
            this.textBoxLng.Size = new System.Drawing.Size(140, 20);
            this.textBoxLng.TabIndex = 6;
            this.textBoxLng.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AcceptNewCoordinateToMap);
            // 
            // labelLat
            // 
            this.labelLat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLat.AutoSize = true;
            this.labelLat.Location = new System.Drawing.Point(643, 134);
            this.labelLat.Name = "labelLat";
            this.labelLat.Size = new System.Drawing.Size(45, 13);
            this.labelLat.TabIndex = 5;
            this.labelLat.Text = "Широта";
            // 
            // labelLong
            // 
            this.labelLong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLong.AutoSize = true;
            this.labelLong.Location = new System.Drawing.Point(643, 173);
            this.labelLong.Name = "labelLong";
            this.labelLong.Size = new System.Drawing.Size(50, 13);
            this.labelLong.TabIndex = 6;
            this.labelLong.Text = "Долгота";
            // 
            // labelProviderSelect
            // 
            this.labelProviderSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelProviderSelect.AutoSize = true;
            this.labelProviderSelect.Location = new System.Drawing.Point(643, 218);
            this.labelProviderSelect.Name = "labelProviderSelect";
            this.labelProviderSelect.Size = new System.Drawing.Size(89, 13);
            this.labelProviderSelect.TabIndex = 7;
            this.labelProviderSelect.Text = "Провайдер карт";
            // 
            // comboBoxProviderSelect
            // 
            this.comboBoxProviderSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxProviderSelect.FormattingEnabled = true;
            this.comboBoxProviderSelect.Location = new System.Drawing.Point(643, 234);
            this.comboBoxProviderSelect.Name = "comboBoxProviderSelect";
            this.comboBoxProviderSelect.Size = new System.Drawing.Size(140, 21);
            this.comboBoxProviderSelect.TabIndex = 7;
            this.comboBoxProviderSelect.SelectedIndexChanged += new System.EventHandler(this.comboBoxProviderSelect_SelectedIndexChanged);
            // 
            // trackBarZoom
            // 
            this.trackBarZoom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.trackBarZoom.Location = new System.Drawing.Point(5, 12);
            this.trackBarZoom.Name = "trackBarZoom";
            this.trackBarZoom.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBarZoom.Size = new System.Drawing.Size(45, 524);
            this.trackBarZoom.TabIndex = 2;
            this.trackBarZoom.TickFrequency = 10;
            this.trackBarZoom.TickStyle = System.Windows.Forms.TickStyle.Both;
            // 
            // labelSearchByAddress
            // 
            this.labelSearchByAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSearchByAddress.AutoSize = true;
            this.labelSearchByAddress.Location = new System.Drawing.Point(643, 9);
            this.labelSearchByAddress.Name = "labelSearchByAddress";
            this.labelSearchByAddress.Size = new System.Drawing.Size(92, 13);
            this.labelSearchByAddress.TabIndex = 12;
            this.labelSearchByAddress.Text = "Поиск по адресу";
            // 
            // textBoxSearchByAddress
            // 
            this.textBoxSearchByAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearchByAddress.Location = new System.Drawing.Point(643, 25);
            this.textBoxSearchByAddress.Multiline = true;
            this.textBoxSearchByAddress.Name = "textBoxSearchByAddress";
            this.textBoxSearchByAddress.Size = new System.Drawing.Size(140, 64);
            this.textBoxSearchByAddress.TabIndex = 3;
            this.textBoxSearchByAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSearchByAddress_KeyUp);
            // 
            // buttonSearchByAddress
            // 
            this.buttonSearchByAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearchByAddress.Location = new System.Drawing.Point(643, 95);
            this.buttonSearchByAddress.Name = "buttonSearchByAddress";
            this.buttonSearchByAddress.Size = new System.Drawing.Size(140, 23);
            this.buttonSearchByAddress.TabIndex = 4;
            this.buttonSearchByAddress.Text = "Поиск";
            this.buttonSearchByAddress.UseVisualStyleBackColor = true;
            this.buttonSearchByAddress.Click += new System.EventHandler(this.buttonSearchByAddress_Click);
            // 
            // gmap
            // 
            this.gmap.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gmap.Bearing = 0F;
            this.gmap.CanDragMap = true;
            this.gmap.EmptyTileColor = System.Drawing.Color.Navy;
            this.gmap.GrayScaleMode = false;
            this.gmap.HelperLineOption = GMap.NET.WindowsForms.HelperLineOptions.DontShowHelperLines;
            this.gmap.LevelsKeepInMemmory = 5;
            this.gmap.Location = new System.Drawing.Point(53, 13);
            this.gmap.MarkersEnabled = true;
            this.gmap.MaxZoom = 18;
            this.gmap.MinZoom = 5;
            this.gmap.MouseWheelZoomEnabled = true;
            this.gmap.MouseWheelZoomType = GMap.NET.MouseWheelZoomType.MousePositionWithoutCenter;
            this.gmap.Name = "gmap";
            this.gmap.NegativeMode = false;
            this.gmap.PolygonsEnabled = true;
            this.gmap.RetryLoadTile = 0;
            this.gmap.RoutesEnabled = true;
            this.gmap.ScaleMode = GMap.NET.WindowsForms.ScaleModes.Integer;
            this.gmap.SelectedAreaFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(65)))), ((int)(((byte)(105)))), ((int)(((byte)(225)))));
            this.gmap.ShowTileGridLines = false;
            this.gmap.Size = new System.Drawing.Size(574, 523);
            this.gmap.TabIndex = 1;
            this.gmap.Zoom = 5D;
            this.gmap.OnMapZoomChanged += new GMap.NET.MapZoomChanged(this.gmap_OnMapZoomChanged);
            this.gmap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gmap_MouseDown);
            // 
            // GMapForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(792, 548);
            this.Controls.Add(this.gmap);
            this.Controls.Add(this.labelSearchByAddress);
            this.Controls.Add(this.textBoxSearchByAddress);
            this.Controls.Add(this.buttonSearchByAddress);
            this.Controls.Add(this.trackBarZoom);
            this.Controls.Add(this.comboBoxProviderSelect);
            this.Controls.Add(this.labelProviderSelect);
            this.Controls.Add(this.labelLong);
            this.Controls.Add(this.labelLat);
            this.Controls.Add(this.textBoxLng);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAcceptCoordinate);
            this.Controls.Add(this.textBoxLat);
            this.MinimumSize = new System.Drawing.Size(800, 575);
            this.Name = "GMapForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "GMapForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GMapForm_FormClosed);
            this.Load += new System.EventHandler(this.GMapForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarZoom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TextBox textBoxLat;
    public System.Windows.Forms.Button buttonAcceptCoordinate;
    public System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.TextBox textBoxLng;
    private System.Windows.Forms.Label labelLat;
    private System.Windows.Forms.Label labelLong;
    private System.Windows.Forms.Label labelProviderSelect;
    private System.Windows.Forms.ComboBox comboBoxProviderSelect;
    private System.Windows.Forms.TrackBar trackBarZoom;
    private System.Windows.Forms.Label labelSearchByAddress;
    private System.Windows.Forms.TextBox textBoxSearchByAddress;
    private System.Windows.Forms.Button buttonSearchByAddress;
    private GMap.NET.WindowsForms.GMapControl gmap;
}
