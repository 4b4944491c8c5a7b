namespace ReporterTrackLoader
    {
    partial class FormMain
        {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.contextMenuStripDataGridViewStops = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuStopCut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuStopCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuStopPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuStopAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuStopDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuStopSelCoord = new System.Windows.Forms.ToolStripMenuItem();
            this.labelTracksList = new System.Windows.Forms.Label();
            this.buttonExportPrgToDsk = new System.Windows.Forms.Button();
            this.buttonNewPrg = new System.Windows.Forms.Button();
            this.buttonRemoveTrack = new System.Windows.Forms.Button();
            this.buttonAddTrack = new System.Windows.Forms.Button();
            this.buttonMoveTrackDown = new System.Windows.Forms.Button();
            this.buttonMoveTrackUp = new System.Windows.Forms.Button();
            this.buttonEditTrack = new System.Windows.Forms.Button();
            this.textBoxTrackDescription = new System.Windows.Forms.TextBox();
            this.labelStopsList = new System.Windows.Forms.Label();
            this.buttonOpenPrg = new System.Windows.Forms.Button();
            this.buttonSavePrgAs = new System.Windows.Forms.Button();
            this.buttonSavePrg = new System.Windows.Forms.Button();
            this.listBoxTracks = new System.Windows.Forms.ListBox();
            this.contextMenuStripListBoxTracks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuTrackAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuTrackDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuTrackEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuTrackMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuTrackMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonRemoveSelectedStops = new System.Windows.Forms.Button();
            this.buttonAddStop = new System.Windows.Forms.Button();
            this.buttonGetSoundtrackID = new System.Windows.Forms.Button();
            this.buttonSetCoordinate = new System.Windows.Forms.Button();
            this.buttonShowCurrentTrack = new System.Windows.Forms.Button();
            this.groupBoxTrackDescription = new System.Windows.Forms.GroupBox();
            this.buttonCheckForErrorsCurrTrack = new System.Windows.Forms.Button();
            this.labelCurrDoorPreventFile = new System.Windows.Forms.Label();
            this.labelDoorPreventFile = new System.Windows.Forms.Label();
            this.buttonSelectDoorPreventFile = new System.Windows.Forms.Button();
            this.groupBoxDoorPreventFile = new System.Windows.Forms.GroupBox();
            this.buttonExportPrgToDir = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonPlayStop = new System.Windows.Forms.Button();
            this.dataGridViewStops = new DragDropAbleDataGridView();
            this.contextMenuStripDataGridViewStops.SuspendLayout();
            this.contextMenuStripListBoxTracks.SuspendLayout();
            this.groupBoxTrackDescription.SuspendLayout();
            this.groupBoxDoorPreventFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStops)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripDataGridViewStops
            // 
            this.contextMenuStripDataGridViewStops.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuStopCut,
            this.toolStripMenuStopCopy,
            this.toolStripMenuStopPaste,
            this.toolStripSeparator3,
            this.toolStripMenuStopAdd,
            this.toolStripMenuStopDelete,
            this.toolStripSeparator,
            this.toolStripMenuStopSelCoord});
            this.contextMenuStripDataGridViewStops.Name = "contextMenuStripDataGridView";
            this.contextMenuStripDataGridViewStops.Size = new System.Drawing.Size(201, 148);
            this.contextMenuStripDataGridViewStops.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripDataGridViewStops_ItemClicked);
            // 
            // toolStripMenuStopCut
            // 
            this.toolStripMenuStopCut.Name = "toolStripMenuStopCut";
            this.toolStripMenuStopCut.Size = new System.Drawing.Size(200, 22);
            this.toolStripMenuStopCut.Text = "Вырезать";
            // 
            // toolStripMenuStopCopy
            // 
            this.toolStripMenuStopCopy.Name = "toolStripMenuStopCopy";
            this.toolStripMenuStopCopy.Size = new System.Drawing.Size(200, 22);
            this.toolStripMenuStopCopy.Text = "Копировать";
            // 
            // toolStripMenuStopPaste
            // 
            this.toolStripMenuStopPaste.Name = "toolStripMenuStopPaste";
            this.toolStripMenuStopPaste.Size = new System.Drawing.Size(200, 22);
            this.toolStripMenuStopPaste.Text = "Вставить";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(197, 6);
            // 
            // toolStripMenuStopAdd
            // 
            this.toolStripMenuStopAdd.Name = "toolStripMenuStopAdd";
            this.toolStripMenuStopAdd.Size = new System.Drawing.Size(200, 22);
            this.toolStripMenuStopAdd.Text = "Добавить остановку";
            // 
            // toolStripMenuStopDelete
            // 
            this.toolStripMenuStopDelete.Name = "toolStripMenuStopDelete";
            this.toolStripMenuStopDelete.Size = new System.Drawing.Size(200, 22);
            this.toolStripMenuStopDelete.Text = "Удалить остановку";
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(197, 6);
            // 
            // toolStripMenuStopSelCoord
            // 
            this.toolStripMenuStopSelCoord.Name = "toolStripMenuStopSelCoord";
            this.toolStripMenuStopSelCoord.Size = new System.Drawing.Size(200, 22);
            this.toolStripMenuStopSelCoord.Text = "Выбрать координаты";
            // 
            // labelTracksList
            // 
            this.labelTracksList.AutoSize = true;
            this.labelTracksList.Location = new System.Drawing.Point(0, 204);
            this.labelTracksList.Name = "labelTracksList";
            this.labelTracksList.Size = new System.Drawing.Size(103, 13);
            this.labelTracksList.TabIndex = 11;
            this.labelTracksList.Text = "Список маршрутов";
            // 
            // buttonExportPrgToDsk
            // 
            this.buttonExportPrgToDsk.Location = new System.Drawing.Point(121, 70);
            this.buttonExportPrgToDsk.Name = "buttonExportPrgToDsk";
            this.buttonExportPrgToDsk.Size = new System.Drawing.Size(127, 23);
            this.buttonExportPrgToDsk.TabIndex = 5;
            this.buttonExportPrgToDsk.Text = "Экспорт на SD-карту";
            this.buttonExportPrgToDsk.UseVisualStyleBackColor = true;
            this.buttonExportPrgToDsk.Click += new System.EventHandler(this.buttonExportPrgToDsk_Click);
            // 
            // buttonNewPrg
            // 
            this.buttonNewPrg.Location = new System.Drawing.Point(121, 12);
            this.buttonNewPrg.Name = "buttonNewPrg";
            this.buttonNewPrg.Size = new System.Drawing.Size(127, 23);
            this.buttonNewPrg.TabIndex = 1;
            this.buttonNewPrg.Text = "Новый проект";
            this.buttonNewPrg.UseVisualStyleBackColor = true;
            this.buttonNewPrg.Click += new System.EventHandler(this.buttonNewPrg_Click);
            // 
            // buttonRemoveTrack
            // 
            this.buttonRemoveTrack.Location = new System.Drawing.Point(3, 142);
            this.buttonRemoveTrack.Name = "buttonRemoveTrack";
            this.buttonRemoveTrack.Size = new System.Drawing.Size(112, 23);
            this.buttonRemoveTrack.TabIndex = 7;
            this.buttonRemoveTrack.Text = "Удалить маршрут";
            this.buttonRemoveTrack.UseVisualStyleBackColor = true;
            this.buttonRemoveTrack.Click += new System.EventHandler(this.buttonRemoveTrack_Click);
            // 
            // buttonAddTrack
            // 
            this.buttonAddTrack.Location = new System.Drawing.Point(3, 113);
            this.buttonAddTrack.Name = "buttonAddTrack";
            this.buttonAddTrack.Size = new System.Drawing.Size(112, 23);
            this.buttonAddTrack.TabIndex = 6;
            this.buttonAddTrack.Text = "Добавить маршрут";
            this.buttonAddTrack.UseVisualStyleBackColor = true;
            this.buttonAddTrack.Click += new System.EventHandler(this.buttonAddTrack_Click);
            // 
            // buttonMoveTrackDown
            // 
            this.buttonMoveTrackDown.Location = new System.Drawing.Point(121, 171);
            this.buttonMoveTrackDown.Name = "buttonMoveTrackDown";
            this.buttonMoveTrackDown.Size = new System.Drawing.Size(127, 23);
            this.buttonMoveTrackDown.TabIndex = 10;
            this.buttonMoveTrackDown.Text = "Переместить вниз";
            this.buttonMoveTrackDown.UseVisualStyleBackColor = true;
            this.buttonMoveTrackDown.Click += new System.EventHandler(this.buttonMoveTrackDown_Click);
            // 
            // buttonMoveTrackUp
            // 
            this.buttonMoveTrackUp.Location = new System.Drawing.Point(121, 142);
            this.buttonMoveTrackUp.Name = "buttonMoveTrackUp";
            this.buttonMoveTrackUp.Size = new System.Drawing.Size(127, 23);
            this.buttonMoveTrackUp.TabIndex = 9;
            this.buttonMoveTrackUp.Text = "Переместить вверх";
            this.buttonMoveTrackUp.UseVisualStyleBackColor = true;
            this.buttonMoveTrackUp.Click += new System.EventHandler(this.buttonMoveTrackUp_Click);
            // 
            // buttonEditTrack
            // 
            this.buttonEditTrack.Location = new System.Drawing.Point(121, 113);
            this.buttonEditTrack.Name = "buttonEditTrack";
            this.buttonEditTrack.Size = new System.Drawing.Size(127, 23);
            this.buttonEditTrack.TabIndex = 8;
            this.buttonEditTrack.Text = "Редактировать";
            this.buttonEditTrack.UseVisualStyleBackColor = true;
            this.buttonEditTrack.Click += new System.EventHandler(this.buttonEditTrack_Click);
            // 
            // textBoxTrackDescription
            // 
            this.textBoxTrackDescription.Location = new System.Drawing.Point(6, 19);
            this.textBoxTrackDescription.Multiline = true;
            this.textBoxTrackDescription.Name = "textBoxTrackDescription";
            this.textBoxTrackDescription.ReadOnly = true;
            this.textBoxTrackDescription.Size = new System.Drawing.Size(360, 52);
            this.textBoxTrackDescription.TabIndex = 14;
            // 
            // labelStopsList
            // 
            this.labelStopsList.AutoSize = true;
            this.labelStopsList.Location = new System.Drawing.Point(251, 118);
            this.labelStopsList.Name = "labelStopsList";
            this.labelStopsList.Size = new System.Drawing.Size(100, 13);
            this.labelStopsList.TabIndex = 21;
            this.labelStopsList.Text = "Список остановок";
            // 
            // buttonOpenPrg
            // 
            this.buttonOpenPrg.Location = new System.Drawing.Point(3, 12);
            this.buttonOpenPrg.Name = "buttonOpenPrg";
            this.buttonOpenPrg.Size = new System.Drawing.Size(112, 23);
            this.buttonOpenPrg.TabIndex = 2;
            this.buttonOpenPrg.Text = "Открыть проект";
            this.buttonOpenPrg.UseVisualStyleBackColor = true;
            this.buttonOpenPrg.Click += new System.EventHandler(this.buttonOpenPrg_Click);
            // 
            // buttonSavePrgAs
            // 
            this.buttonSavePrgAs.Location = new System.Drawing.Point(3, 70);
            this.buttonSavePrgAs.Name = "buttonSavePrgAs";
            this.buttonSavePrgAs.Size = new System.Drawing.Size(112, 23);
            this.buttonSavePrgAs.TabIndex = 4;
            this.buttonSavePrgAs.Text = "Сохр. проект как";
            this.buttonSavePrgAs.UseVisualStyleBackColor = true;
            this.buttonSavePrgAs.Click += new System.EventHandler(this.buttonSavePrgAs_Click);
            // 
            // buttonSavePrg
            // 
            this.buttonSavePrg.Location = new System.Drawing.Point(3, 41);
            this.buttonSavePrg.Name = "buttonSavePrg";
            this.buttonSavePrg.Size = new System.Drawing.Size(112, 23);
            this.buttonSavePrg.TabIndex = 3;
            this.buttonSavePrg.Text = "Сохранить проект";
            this.buttonSavePrg.UseVisualStyleBackColor = true;
            this.buttonSavePrg.Click += new System.EventHandler(this.buttonSavePrg_Click);
            // 
            // listBoxTracks
            // 
            this.listBoxTracks.AllowDrop = true;
            this.listBoxTracks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxTracks.ContextMenuStrip = this.contextMenuStripListBoxTracks;
            this.listBoxTracks.FormattingEnabled = true;
            this.listBoxTracks.Location = new System.Drawing.Point(3, 220);
            this.listBoxTracks.Name = "listBoxTracks";
            this.listBoxTracks.Size = new System.Drawing.Size(245, 316);
            this.listBoxTracks.TabIndex = 12;
            this.listBoxTracks.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxTracks_MouseDoubleClick);
            this.listBoxTracks.SelectedIndexChanged += new System.EventHandler(this.listBoxTracks_SelectedIndexChanged);
            this.listBoxTracks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxTracks_KeyDown);
            // 
            // contextMenuStripListBoxTracks
            // 
            this.contextMenuStripListBoxTracks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuTrackAdd,
            this.toolStripMenuTrackDelete,
            this.toolStripSeparator1,
            this.toolStripMenuTrackEdit,
            this.toolStripSeparator2,
            this.toolStripMenuTrackMoveUp,
            this.toolStripMenuTrackMoveDown});
            this.contextMenuStripListBoxTracks.Name = "contextMenuStripDataGridView";
            this.contextMenuStripListBoxTracks.Size = new System.Drawing.Size(191, 126);
            this.contextMenuStripListBoxTracks.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripListBoxTracks_ItemClicked);
            // 
            // toolStripMenuTrackAdd
            // 
            this.toolStripMenuTrackAdd.Name = "toolStripMenuTrackAdd";
            this.toolStripMenuTrackAdd.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuTrackAdd.Text = "Добавить маршрут";
            // 
            // toolStripMenuTrackDelete
            // 
            this.toolStripMenuTrackDelete.Name = "toolStripMenuTrackDelete";
            this.toolStripMenuTrackDelete.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuTrackDelete.Text = "Удалить маршрут";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(187, 6);
            // 
            // toolStripMenuTrackEdit
            // 
            this.toolStripMenuTrackEdit.Name = "toolStripMenuTrackEdit";
            this.toolStripMenuTrackEdit.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuTrackEdit.Text = "Редактировать";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(187, 6);
            // 
            // toolStripMenuTrackMoveUp
            // 
            this.toolStripMenuTrackMoveUp.Name = "toolStripMenuTrackMoveUp";
            this.toolStripMenuTrackMoveUp.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuTrackMoveUp.Text = "Переместить вверх";
            // 
            // toolStripMenuTrackMoveDown
            // 
            this.toolStripMenuTrackMoveDown.Name = "toolStripMenuTrackMoveDown";
            this.toolStripMenuTrackMoveDown.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuTrackMoveDown.Text = "Переместить вниз";
            // 
            // buttonRemoveSelectedStops
            // 
            this.buttonRemoveSelectedStops.Location = new System.Drawing.Point(584, 113);
            this.buttonRemoveSelectedStops.Name = "buttonRemoveSelectedStops";
            this.buttonRemoveSelectedStops.Size = new System.Drawing.Size(128, 23);
            this.buttonRemoveSelectedStops.TabIndex = 23;
            this.buttonRemoveSelectedStops.Text = "Удалить остановку";
            this.buttonRemoveSelectedStops.UseVisualStyleBackColor = true;
            this.buttonRemoveSelectedStops.Click += new System.EventHandler(this.buttonRemoveSelectedStops_Click);
            // 
            // buttonAddStop
            // 
            this.buttonAddStop.Location = new System.Drawing.Point(448, 113);
            this.buttonAddStop.Name = "buttonAddStop";
            this.buttonAddStop.Size = new System.Drawing.Size(128, 23);
            this.buttonAddStop.TabIndex = 22;
            this.buttonAddStop.Text = "Добавить остановку";
            this.buttonAddStop.UseVisualStyleBackColor = true;
            this.buttonAddStop.Click += new System.EventHandler(this.buttonAddStop_Click);
            // 
            // buttonGetSoundtrackID
            // 
            this.buttonGetSoundtrackID.Location = new System.Drawing.Point(986, 113);
            this.buttonGetSoundtrackID.Name = "buttonGetSoundtrackID";
            this.buttonGetSoundtrackID.Size = new System.Drawing.Size(103, 23);
            this.buttonGetSoundtrackID.TabIndex = 26;
            this.buttonGetSoundtrackID.Text = "GetSoundtrackID";
            this.buttonGetSoundtrackID.UseVisualStyleBackColor = true;
            this.buttonGetSoundtrackID.Visible = false;
            this.buttonGetSoundtrackID.Click += new System.EventHandler(this.buttonGetSoundtrackID_Click);
            // 
            // buttonSetCoordinate
            // 
            this.buttonSetCoordinate.Location = new System.Drawing.Point(720, 113);
            this.buttonSetCoordinate.Name = "buttonSetCoordinate";
            this.buttonSetCoordinate.Size = new System.Drawing.Size(128, 23);
            this.buttonSetCoordinate.TabIndex = 24;
            this.buttonSetCoordinate.Text = "Выбрать координаты";
            this.buttonSetCoordinate.UseVisualStyleBackColor = true;
            this.buttonSetCoordinate.Click += new System.EventHandler(this.buttonSetCoordinate_Click);
            // 
            // buttonShowCurrentTrack
            // 
            this.buttonShowCurrentTrack.Location = new System.Drawing.Point(374, 19);
            this.buttonShowCurrentTrack.Name = "buttonShowCurrentTrack";
            this.buttonShowCurrentTrack.Size = new System.Drawing.Size(128, 23);
            this.buttonShowCurrentTrack.TabIndex = 15;
            this.buttonShowCurrentTrack.Text = "Просмотр маршрута";
            this.buttonShowCurrentTrack.UseVisualStyleBackColor = true;
            this.buttonShowCurrentTrack.Click += new System.EventHandler(this.buttonShowCurrentTrack_Click);
            // 
            // groupBoxTrackDescription
            // 
            this.groupBoxTrackDescription.Controls.Add(this.buttonCheckForErrorsCurrTrack);
            this.groupBoxTrackDescription.Controls.Add(this.textBoxTrackDescription);
            this.groupBoxTrackDescription.Controls.Add(this.buttonShowCurrentTrack);
            this.groupBoxTrackDescription.Location = new System.Drawing.Point(255, 13);
            this.groupBoxTrackDescription.Name = "groupBoxTrackDescription";
            this.groupBoxTrackDescription.Size = new System.Drawing.Size(513, 80);
            this.groupBoxTrackDescription.TabIndex = 13;
            this.groupBoxTrackDescription.TabStop = false;
            this.groupBoxTrackDescription.Text = "Описание маршрута";
            // 
            // buttonCheckForErrorsCurrTrack
            // 
            this.buttonCheckForErrorsCurrTrack.Location = new System.Drawing.Point(374, 48);
            this.buttonCheckForErrorsCurrTrack.Name = "buttonCheckForErrorsCurrTrack";
            this.buttonCheckForErrorsCurrTrack.Size = new System.Drawing.Size(128, 23);
            this.buttonCheckForErrorsCurrTrack.TabIndex = 16;
            this.buttonCheckForErrorsCurrTrack.Text = "Проверить на ошибки";
            this.buttonCheckForErrorsCurrTrack.UseVisualStyleBackColor = true;
            this.buttonCheckForErrorsCurrTrack.Click += new System.EventHandler(this.buttonCheckForErrorsCurrTrack_Click);
            // 
            // labelCurrDoorPreventFile
            // 
            this.labelCurrDoorPreventFile.AutoSize = true;
            this.labelCurrDoorPreventFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCurrDoorPreventFile.Location = new System.Drawing.Point(6, 62);
            this.labelCurrDoorPreventFile.Name = "labelCurrDoorPreventFile";
            this.labelCurrDoorPreventFile.Size = new System.Drawing.Size(60, 13);
            this.labelCurrDoorPreventFile.TabIndex = 20;
            this.labelCurrDoorPreventFile.Text = "не задан";
            // 
            // labelDoorPreventFile
            // 
            this.labelDoorPreventFile.AutoSize = true;
            this.labelDoorPreventFile.Location = new System.Drawing.Point(6, 45);
            this.labelDoorPreventFile.Name = "labelDoorPreventFile";
            this.labelDoorPreventFile.Size = new System.Drawing.Size(172, 13);
            this.labelDoorPreventFile.TabIndex = 19;
            this.labelDoorPreventFile.Text = "Текущий файл предупреждения:";
            // 
            // buttonSelectDoorPreventFile
            // 
            this.buttonSelectDoorPreventFile.Location = new System.Drawing.Point(6, 19);
            this.buttonSelectDoorPreventFile.Name = "buttonSelectDoorPreventFile";
            this.buttonSelectDoorPreventFile.Size = new System.Drawing.Size(128, 23);
            this.buttonSelectDoorPreventFile.TabIndex = 18;
            this.buttonSelectDoorPreventFile.Text = "Выбрать файл";
            this.buttonSelectDoorPreventFile.UseVisualStyleBackColor = true;
            this.buttonSelectDoorPreventFile.Click += new System.EventHandler(this.buttonSelectDoorPreventFile_Click);
            // 
            // groupBoxDoorPreventFile
            // 
            this.groupBoxDoorPreventFile.Controls.Add(this.buttonSelectDoorPreventFile);
            this.groupBoxDoorPreventFile.Controls.Add(this.labelCurrDoorPreventFile);
            this.groupBoxDoorPreventFile.Controls.Add(this.labelDoorPreventFile);
            this.groupBoxDoorPreventFile.Location = new System.Drawing.Point(775, 13);
            this.groupBoxDoorPreventFile.Name = "groupBoxDoorPreventFile";
            this.groupBoxDoorPreventFile.Size = new System.Drawing.Size(314, 80);
            this.groupBoxDoorPreventFile.TabIndex = 17;
            this.groupBoxDoorPreventFile.TabStop = false;
            this.groupBoxDoorPreventFile.Text = "Предупреждение о закрытии дверей";
            // 
            // buttonExportPrgToDir
            // 
            this.buttonExportPrgToDir.Location = new System.Drawing.Point(121, 41);
            this.buttonExportPrgToDir.Name = "buttonExportPrgToDir";
            this.buttonExportPrgToDir.Size = new System.Drawing.Size(127, 23);
            this.buttonExportPrgToDir.TabIndex = 27;
            this.buttonExportPrgToDir.Text = "Экспорт в каталог";
            this.buttonExportPrgToDir.UseVisualStyleBackColor = true;
            this.buttonExportPrgToDir.Click += new System.EventHandler(this.buttonExportPrgToDir_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Image = global::ReporterTrackLoader.Properties.Resources.stop;
            this.buttonStop.Location = new System.Drawing.Point(398, 113);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(35, 23);
            this.buttonStop.TabIndex = 37;
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonPlayStop
            // 
            this.buttonPlayStop.Image = global::ReporterTrackLoader.Properties.Resources.play;
            this.buttonPlayStop.Location = new System.Drawing.Point(357, 113);
            this.buttonPlayStop.Name = "buttonPlayStop";
            this.buttonPlayStop.Size = new System.Drawing.Size(35, 23);
            this.buttonPlayStop.TabIndex = 36;
            this.buttonPlayStop.UseVisualStyleBackColor = true;
            this.buttonPlayStop.Click += new System.EventHandler(this.buttonPlayStop_Click);
            // 
            // dataGridViewStops
            // 
            this.dataGridViewStops.AllowDrop = true;
            this.dataGridViewStops.AllowUserToAddRows = false;
            this.dataGridViewStops.AllowUserToDeleteRows = false;
            this.dataGridViewStops.AllowUserToResizeColumns = false;
            this.dataGridViewStops.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridViewStops.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewStops.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewStops.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewStops.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewStops.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewStops.ContextMenuStrip = this.contextMenuStripDataGridViewStops;
            this.dataGridViewStops.Location = new System.Drawing.Point(254, 142);
            this.dataGridViewStops.Name = "dataGridViewStops";
            this.dataGridViewStops.Size = new System.Drawing.Size(835, 394);
            this.dataGridViewStops.TabIndex = 25;
            this.dataGridViewStops.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewStops_CellDoubleClick);
            this.dataGridViewStops.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewStops_RowsAdded);
            this.dataGridViewStops.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridViewStops_MouseUp);
            this.dataGridViewStops.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewStops_CellEndEdit);
            this.dataGridViewStops.MouseLeave += new System.EventHandler(this.dataGridViewStops_MouseLeave);
            this.dataGridViewStops.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewStops_EditingControlShowing);
            this.dataGridViewStops.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewStops_DataError);
            this.dataGridViewStops.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewStops_KeyDown);
            this.dataGridViewStops.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewStops_DragDrop);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1092, 548);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonPlayStop);
            this.Controls.Add(this.groupBoxDoorPreventFile);
            this.Controls.Add(this.groupBoxTrackDescription);
            this.Controls.Add(this.listBoxTracks);
            this.Controls.Add(this.buttonAddStop);
            this.Controls.Add(this.buttonExportPrgToDir);
            this.Controls.Add(this.buttonEditTrack);
            this.Controls.Add(this.buttonSavePrgAs);
            this.Controls.Add(this.buttonMoveTrackDown);
            this.Controls.Add(this.buttonRemoveSelectedStops);
            this.Controls.Add(this.buttonSetCoordinate);
            this.Controls.Add(this.buttonMoveTrackUp);
            this.Controls.Add(this.labelStopsList);
            this.Controls.Add(this.buttonGetSoundtrackID);
            this.Controls.Add(this.buttonRemoveTrack);
            this.Controls.Add(this.buttonAddTrack);
            this.Controls.Add(this.labelTracksList);
            this.Controls.Add(this.buttonOpenPrg);
            this.Controls.Add(this.buttonSavePrg);
            this.Controls.Add(this.dataGridViewStops);
            this.Controls.Add(this.buttonExportPrgToDsk);
            this.Controls.Add(this.buttonNewPrg);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1100, 575);
            this.Name = "FormMain";
            this.Text = "Редактор маршрутов";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.contextMenuStripDataGridViewStops.ResumeLayout(false);
            this.contextMenuStripListBoxTracks.ResumeLayout(false);
            this.groupBoxTrackDescription.ResumeLayout(false);
            this.groupBoxTrackDescription.PerformLayout();
            this.groupBoxDoorPreventFile.ResumeLayout(false);
            this.groupBoxDoorPreventFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStops)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            }
        #endregion

        public System.Windows.Forms.ContextMenuStrip contextMenuStripDataGridViewStops;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStopCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStopPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private DragDropAbleDataGridView dataGridViewStops;
        private System.Windows.Forms.Label labelTracksList;
        private System.Windows.Forms.Button buttonExportPrgToDsk;
        private System.Windows.Forms.Button buttonNewPrg;
        private System.Windows.Forms.Button buttonRemoveTrack;
        private System.Windows.Forms.Button buttonAddTrack;
        private System.Windows.Forms.Button buttonMoveTrackDown;
        private System.Windows.Forms.Button buttonMoveTrackUp;
        private System.Windows.Forms.Button buttonEditTrack;
        private System.Windows.Forms.TextBox textBoxTrackDescription;
        private System.Windows.Forms.Label labelStopsList;
        private System.Windows.Forms.Button buttonOpenPrg;
        private System.Windows.Forms.Button buttonSavePrgAs;
        private System.Windows.Forms.Button buttonSavePrg;
        private System.Windows.Forms.ListBox listBoxTracks;
        public System.Windows.Forms.ContextMenuStrip contextMenuStripListBoxTracks;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuTrackMoveUp;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuTrackMoveDown;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuTrackDelete;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuTrackEdit;
        private System.Windows.Forms.Button buttonRemoveSelectedStops;
        private System.Windows.Forms.Button buttonAddStop;
        private System.Windows.Forms.Button buttonGetSoundtrackID;
        private System.Windows.Forms.Button buttonSetCoordinate;
        private System.Windows.Forms.Button buttonShowCurrentTrack;
        private System.Windows.Forms.GroupBox groupBoxTrackDescription;
        private System.Windows.Forms.Label labelCurrDoorPreventFile;
        private System.Windows.Forms.Label labelDoorPreventFile;
        private System.Windows.Forms.Button buttonSelectDoorPreventFile;
        private System.Windows.Forms.Button buttonCheckForErrorsCurrTrack;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuTrackAdd;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStopAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStopDelete;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStopSelCoord;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuStopCut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.GroupBox groupBoxDoorPreventFile;
        private System.Windows.Forms.Button buttonExportPrgToDir;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Button buttonPlayStop;
        }
    }
