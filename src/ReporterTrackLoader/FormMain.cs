/*
 * Main window of a route editor. It keeps one Project in currProject, lists its tracks in
 * listBoxTracks and shows the stops of the selected track in a grid bound to that track's Stops
 * list. From here the user edits stops, plays their sound files, picks coordinates on a map, saves
 * the project as XML and exports it to a folder or drive as CSV tables and WAV files. Choosing a
 * track rebinds the grid, and the unbound cells (sound names and type combos) are filled from each
 * Stop. Sound files are kept once in currProject.sndTrkFiles and referred to by a 1-based number,
 * with paths under the project folder written with the $PROJ_DIR marker. Save, export and close
 * collect problems in PrjTrackErrors and ask the user first, and export runs on a worker thread
 * that reaches the UI through Invoke while this form is disabled.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Serialization;
using Timer = System.Windows.Forms.Timer;

namespace ReporterTrackLoader
    {
    public partial class FormMain : Form
        {
        #region Объявления
        //----------------------------------
        // Объявления для защиты от двойной вставки
        private Timer timer;
        /// <summary>
        /// Set to false when a double-click opens a file dialog, and set back to true by the timer
        /// 200 ms after the dialog returns. While it is false, MouseUp and MouseLeave do not turn
        /// dropping on the grid back on, so the mouse release that follows the double-click cannot
        /// act as a drop.
        /// </summary>
        private bool allowDrop;
        //----------------------------------
        private static string newPrgName = "Новый проект";
        /// <summary>
        /// Prefix of the window title. ShowPrjNameOnCaption appends the version and the project
        /// name: version 1.2 and file 'route' give the prefix followed by '1.2 - (route)'.
        /// </summary>
        private static string defaultCaption = "Редактор маршрутов ";
        //----------------------------------
        string[] typeOfPointStr = { "Остановка", 
                                    "Близкий объект" };
        /// <summary>
        /// Indexes into typeOfPointStr, which are also the item positions of the 'typeOfPoint'
        /// combo column. This is not Stop.TYPE_OF_POINT. StoreStopTypeToDataGridViewRow and
        /// dataGridViewStops_CellEndEdit translate between the two.
        /// </summary>
        enum TYPE_OF_POINT {
            STOP_POINT                  = 0,
            NEAR_OBJ_POINT              = 1
            }
        /// <summary>
        /// Items of the 'preventOfClsDoor' combo column, in the order of TYPE_OF_PREVENTION.
        /// </summary>
        string[] preventOfClsDoorStr =
            {
            "Не предупр.", "Предупр. до закр.", "Всегда предупр."
            };
        /// <summary>
        /// Index in the door-warning combo. For a stop it selects one of Stop.TYPE_OF_POINT
        /// STOP_POINT, STOP_PREVENT_POINT or STOP_ALWAYS_PREVENT_POINT.
        /// </summary>
        enum TYPE_OF_PREVENTION {
            DO_NOT_PREVENT              = 0,
            PREVENT                     = 1,
            ALWAYS_PREVENT              = 2
            }
        /// <summary>
        /// Index last selected in whichever combo editor is open. It is set when the editor is
        /// shown and on every selection change, and CellEndEdit reads it once. It is -1 when the
        /// cell's text matched no item.
        /// </summary>
        int stopTypeSelectedIndex;
        /// <summary>
        /// Stops picked by the last cut or copy. The buffer holds the Stop objects themselves, so a
        /// paste inserts clones unless it completes a cut.
        /// </summary>
        BindingList<Stop> dataGridBuffer = new BindingList<Stop>();
        /// <summary>
        /// List the cut stops came from. It is kept so a paste can take them out of that list even
        /// after another track has been selected.
        /// </summary>
        BindingList<Stop> src = new BindingList<Stop>();
        /// <summary>
        /// True between a cut and the first paste after it. That paste resets it, so pasting the
        /// same buffer again makes copies.
        /// </summary>
        bool copyWithRemoving = false;
        //----------------------------------
        // играем треком
        string[] sndTrkBuffer= new string[3];
        /// <summary>
        /// Polls the player every 200 ms. When the current file has played to its end, it starts
        /// the next file queued in sndTrkBuffer.
        /// </summary>
        Timer playerTimer;
        /// <summary>
        /// One player is reused for every queued file. Each file is opened only after the previous
        /// one is stopped and closed.
        /// </summary>
        Player player = new Player();
        //----------------------------------
        // текущий проект
        Project currProject;
        /// <summary>
        /// Copy of currProject taken after each open and save. HasBeenChanges compares the current
        /// project against it.
        /// </summary>
        Project storedProject;
        //----------------------------------
        // компоненты, связанные с экспортом
        DriveInfo selectedDrive;
        /// <summary>
        /// Progress window of the running export. The worker thread reads its stopExporting flag
        /// and writes to its text box only through Invoke.
        /// </summary>
        FormShowExportProgress progressForm;
        //----------------------------------
        string defaultPath = Application.StartupPath;
        /// <summary>
        /// Marker for a path relative to the project file's folder. RetRelativePath puts it in
        /// place of that folder, and RetAbsolutePath puts the folder back.
        /// </summary>
        string relPathCode = "$PROJ_DIR";
        /// <summary>
        /// Full path of the project file, empty for a new project. It is also the base folder for
        /// relative sound paths, so on a save under a new name it is replaced only after
        /// RetAbsolutePaths has run.
        /// </summary>
        string projectFilePath;
        //----------------------------------
        // файл настроек
        string settingsFilePath = Application.StartupPath + "\\" + "settings.ini";
        /// <summary>
        /// Project file extension from the application settings, used in the filters of the open
        /// and save dialogs.
        /// </summary>
        string PRJ_FILE_EXT = ReporterTrackLoader.Properties.Settings.Default.PRJ_FILE_EXT;
        //----------------------------------
        // опции запоминаемые
        static bool      firstLaunch = false;
        /// <summary>
        /// Last point chosen on the map, as {latitude, longitude}. It is offered to the map dialog
        /// for stops that have no coordinates yet, and it is kept in the settings file.
        /// </summary>
        double[]   lastPoint = new double[2];
        /// <summary>
        /// Zoom and map source last used in the map dialog. Both are read from and written to the
        /// settings file.
        /// </summary>
        double     lastZoom;
        uint       lastMapProviderIndex;
        /// <summary>
        /// Folder last chosen for export, stored with a trailing backslash so that 'routes' and
        /// 'sndfiles' can be appended directly.
        /// </summary>
        string     selectedDir;
        //----------------------------------
        // для отображения описаний ошибок, обнаруженных в проекте
        string     PrjTrackErrors = "";
        /// <summary>
        /// Button captions read from the system's User32.dll string resources in LoadSettings, with
        /// the '&amp;' access-key markers removed. yesCaption is used in the error prompt, so the
        /// button named there matches the label on the system message box.
        /// </summary>
        string     okCaption;
        string     cancelCaption;
        string     abortCaption;
        string     retryCaption;
        string     ignoreCaption;
        string     yesCaption;
        string     noCaption;
        string     closeCaption;
        string     helpCaption;
        string     tryAgainCaption;
        string     contCaption;
        /// <summary>
        /// Copies a string resource of a loaded module into the buffer, up to nBufferMax
        /// characters.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int LoadString(IntPtr hInstance, uint uID, 
            StringBuilder lpBuffer, int nBufferMax);
        /// <summary>
        /// Loads a module and returns its handle, which LoadString then takes as hInstance.
        /// </summary>
        [DllImport("kernel32")]
        private static extern IntPtr LoadLibrary(string lpFileName);
        /// <summary>
        /// Chunk size for FilesAreEqual. At 8 bytes, each chunk is compared as a single Int64.
        /// </summary>
        const int BYTES_TO_READ         = 8;
        /// <summary>
        /// Resource ids passed to LoadString, one for each caption field above.
        /// </summary>
        const uint OK_CAPTION           = 800;
        const uint CANCEL_CAPTION       = 801;
        const uint ABORT_CAPTION        = 802;
        const uint RETRY_CAPTION        = 803;
        const uint IGNORE_CAPTION       = 804;
        const uint YES_CAPTION          = 805;
        const uint NO_CAPTION           = 806;
        const uint CLOSE_CAPTION        = 807;
        const uint HELP_CAPTION         = 808;
        const uint TRYAGAIN_CAPTION     = 809;
        const uint CONTINUE_CAPTION     = 810;
        #endregion Объявления
        #region Работа с элементами управления
        // начало --------------------------------
        // Работа с DataGridView
        private void dataGridViewStops_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // A double-click on a sound cell opens a file dialog through GetAndStoreSoundtrack.
            // Header clicks (row or column -1) are ignored, and so is the case with no track
            // selected.
            if (ListBoxTracksGetSelectedTrack() == null )
                return;
            if( e.RowIndex == -1 || e.ColumnIndex == -1 )
                return;
            DataGridView dataGridView = (DataGridView)sender;
            // Dropping stays off while the modal dialog is open. allowDrop keeps MouseUp and
            // MouseLeave from turning it back on until the timer fires, 200 ms after the dialog
            // returns.
            dataGridView.AllowDrop = false;
            allowDrop = false;
            GetAndStoreSoundtrack (dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            // The timer is created once and reused. Start restarts it on every double-click.
            if (timer == null)
                {
                timer = new Timer();
                timer.Interval = 200;
                timer.Tick += dataGridViewEffectDelay_Tick;
                }
            timer.Start();
            }
        /// <summary>
        /// Runs once per start: it stops itself, then lets MouseUp or MouseLeave enable dropping
        /// again.
        /// </summary>
        private void dataGridViewEffectDelay_Tick(object sender, EventArgs e) {
            ((Timer)sender).Stop();
            allowDrop = true;
            }
        /// <summary>
        /// Turns dropping back on only after the delay has passed.
        /// </summary>
        private void dataGridViewStops_MouseUp(object sender, MouseEventArgs e) {
            if( !allowDrop )
                return;
            DragDropAbleDataGridView dataGridView = (DragDropAbleDataGridView)sender;
            dataGridView.AllowDrop = true;
            }
        private void dataGridViewStops_MouseLeave(object sender, EventArgs e) {
            if( !allowDrop )
                return;
            DragDropAbleDataGridView dataGridView = (DragDropAbleDataGridView)sender;
            dataGridView.AllowDrop = true;
            }
        /// <summary>
        /// Enter opens the file dialog for the current cell. Delete removes the selected rows when
        /// the current row is selected, and otherwise clears only the current cell. Ctrl+X, Ctrl+C
        /// and Ctrl+V cut, copy and paste stops, and Ctrl+A selects every row.
        /// </summary>
        private void dataGridViewStops_KeyDown(object sender, KeyEventArgs e) {
            if (ListBoxTracksGetSelectedTrack() == null )
                return;

            if (dataGridViewStops.Rows.Count != 0) {
                if( e.KeyCode == Keys.Enter ) {
                    DataGridView dataGrid = (DataGridView)sender;
                    GetAndStoreSoundtrack(dataGrid.CurrentCell);
                    }
                else
                    if (e.KeyCode == Keys.Delete) {
                        if (dataGridViewStops.CurrentRow.Selected)
                            DataGridViewRemoveSelectedStops();
                        else DataGridViewInitValOfCurrentCell();
                    }
            }

            // Shortcuts are skipped while a cell is in edit mode, so Ctrl+C and Ctrl+V act on the
            // editor's text instead of on whole stops.
            bool enableShortKeys = false;
            if (dataGridViewStops.CurrentCell == null)
                enableShortKeys = true;
            else
                if (!dataGridViewStops.CurrentCell.IsInEditMode)
                    enableShortKeys = true;

            if (enableShortKeys) 
                {
                if (e.KeyData == (Keys.X | Keys.Control))
                    CopySelected(true);
                else
                if (e.KeyData == (Keys.C | Keys.Control))
                    CopySelected(false);
                else
                if (e.KeyData == (Keys.V | Keys.Control))
                    PasteSelected();
                }
            // Ctrl+A is handled whether or not a cell is being edited.
            if (e.KeyData == (Keys.A | Keys.Control)) {
                foreach(DataGridViewRow row in dataGridViewStops.Rows)
                    if (!row.Selected)
                        row.Selected = true;
                }
            }    
        /// <summary>
        /// Finishes edits that binding alone does not handle. It trims text, cuts names to
        /// Stop.MAX_STOP_NAME_SIZE, and turns the choice held in stopTypeSelectedIndex into
        /// Stop.typeOfPoint.
        /// </summary>
        private void dataGridViewStops_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            DataGridView dataGridView = (DataGridView)sender;
            object o = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            // A cell with no value, such as a combo with nothing picked, leaves the stop
            // unchanged.
            if (o == null)
                return;
            Stop stop = (Stop)dataGridView.Rows[e.RowIndex].DataBoundItem;
            if (o.GetType() == typeof(string))
                o = ((string)o).Trim();
            if (e.ColumnIndex == dataGridView.Columns["name"].Index) {
                // An overlong name keeps its first MAX_STOP_NAME_SIZE characters and is trimmed
                // again. If the cut falls after 'Central ' in 'Central Square', the stored name is
                // 'Central'.
                if( ((string)o).Length > Stop.MAX_STOP_NAME_SIZE) {
                    o = ((string)o).Remove(Stop.MAX_STOP_NAME_SIZE);
                    o = ((string)o).Trim();
                    stop.Name = (string)o;
                    }
                }
            else
                if (e.ColumnIndex == dataGridView.Columns["typeOfPoint"].Index) {
                    // Choosing the stop item sets STOP_PREVENT_POINT, so a near object turned back
                    // into a stop starts with a door warning. An index of -1 (no match) leaves the
                    // type as it was.
                    if (stopTypeSelectedIndex == (int) TYPE_OF_POINT.NEAR_OBJ_POINT)
                        stop.typeOfPoint = Stop.TYPE_OF_POINT.NEAR_OBJ_POINT;
                    else
                        if (stopTypeSelectedIndex == (int)TYPE_OF_POINT.STOP_POINT)
                            stop.typeOfPoint = Stop.TYPE_OF_POINT.STOP_PREVENT_POINT;
                    // Rewrites both combo cells from the new type, so the door combo is emptied
                    // for a near object and filled in for a stop.
                    StoreStopTypeToDataGridViewRow (dataGridView.Rows[e.RowIndex]);
                    }
                else
                    if (e.ColumnIndex == dataGridView.Columns["preventOfClsDoor"].Index) {
                        // stopTypeSelectedIndex holds the index in the combo editor that was open.
                        // It is read here as the door-warning choice.
                        switch (stopTypeSelectedIndex) {
                            // Index 2 gives STOP_ALWAYS_PREVENT_POINT, 0 gives STOP_POINT and 1
                            // gives STOP_PREVENT_POINT. Any other value, such as -1, keeps the
                            // current type.
                            case (int)TYPE_OF_PREVENTION.ALWAYS_PREVENT:
                                stop.typeOfPoint = Stop.TYPE_OF_POINT.STOP_ALWAYS_PREVENT_POINT;
                            break;
                            case (int)TYPE_OF_PREVENTION.DO_NOT_PREVENT:
                                stop.typeOfPoint = Stop.TYPE_OF_POINT.STOP_POINT;
                            break;
                            case (int)TYPE_OF_PREVENTION.PREVENT:
                                stop.typeOfPoint = Stop.TYPE_OF_POINT.STOP_PREVENT_POINT;
                            break;
                            }
                        StoreStopTypeToDataGridViewRow (dataGridView.Rows[e.RowIndex]);
                        }
        }
        /// <summary>
        /// Raised when typed text cannot be converted to the bound property, for example letters in
        /// the radius column. The edit is cancelled, so the cell returns to its previous value.
        /// </summary>
        private void dataGridViewStops_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            if( e.RowIndex < 0 || e.ColumnIndex < 0 )
                return;
            DataGridView dataGridView = (DataGridView)sender;
            MessageBox.Show("Введено недопустимое значение", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            dataGridView.CancelEdit();
        }
        private void dataGridViewStops_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
            DataGridView dataGridView = (DataGridView)sender;
            if(e.Control.GetType() == typeof(DataGridViewComboBoxEditingControl)) {
                ComboBox cmb = e.Control as ComboBox;
                if(cmb != null) {
                    // The handler is removed before it is added, so an editor control the grid
                    // reuses never carries it twice and fires it only once per change.
                    cmb.SelectedIndexChanged -= new EventHandler(StopTypeComboBox_SelectedIndexChanged);
                    cmb.SelectedIndexChanged += new EventHandler(StopTypeComboBox_SelectedIndexChanged);
                    // The index starts at the cell's own item, -1 for none, so a combo left unchanged
                    // keeps the stop's type. Mono opens the combo at its first item, keeps no -1 and
                    // moves its earlier editors of the column along, so the index is stored last.
                    int selectedIndex = cmb.FindStringExact((string)dataGridView.CurrentCell.Value);
                    cmb.SelectedIndex = selectedIndex;
                    stopTypeSelectedIndex = selectedIndex;
                    }
                }
            }
        /// <summary>
        /// Keeps the index current while the user changes the combo. CellEndEdit reads the final
        /// value.
        /// </summary>
        void StopTypeComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            stopTypeSelectedIndex = ((ComboBox)sender).SelectedIndex;
            }
        #region Data Binding
        /// <summary>
        /// Fills the unbound cells (sound names and combo texts) of a row that binding has added.
        /// </summary>
        private void dataGridViewStops_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
            DataGridView dataGridView = (DataGridView)sender;
            StoreDataToDataGridViewRow (dataGridView.Rows[e.RowIndex]);
            }
        private void dataGridViewStops_DragDrop(object sender, DragEventArgs e) {
            // Mono raises no RowsAdded for the rows a drop moves inside the bound list.
            foreach (DataGridViewRow row in dataGridViewStops.Rows)
                StoreDataToDataGridViewRow (row);
            }
        /// <summary>
        /// Rebinds the grid only when the selected track's list differs from the current
        /// DataSource, so selecting the same track again keeps the grid's selection. With no track
        /// selected, the grid is unbound.
        /// </summary>
        private void UpdateDataGridView() {
            Track track = ListBoxTracksGetSelectedTrack();
            if (track == null) {
                dataGridViewStops.DataSource = null;
                return;
                }                
            BindingList<Stop> stops = track.Stops;
            if (!Object.ReferenceEquals (stops, dataGridViewStops.DataSource)) {
                dataGridViewStops.DataSource = stops;
                ReFillDataGridView();
                }
            }
        /// <summary>
        /// Builds the columns on the first call only; later calls, made for a new project, just
        /// clear the rows. Bound columns take their values from the Stop properties named in
        /// DataPropertyName. The two sound columns and the two combo columns have none, and
        /// StoreDataToDataGridViewRow fills them.
        /// </summary>
        private void InitDataGridView() {
            DragDropAbleDataGridView dataGridView = dataGridViewStops;
            if (dataGridView.Columns.Count != 0) {
                dataGridView.Rows.Clear();
                return;
                }
            dataGridView.externDragDropAbility = false;

            // Columns are declared by hand. Without this, the grid would add a column for each
            // public property of Stop.
            dataGridView.AutoGenerateColumns = false;
            DataGridViewTextBoxColumn col;
            col = new DataGridViewTextBoxColumn();
            col.Name = "name";	
            col.DataPropertyName = "Name";
			col.HeaderText = "Название";
			col.Width = 120;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			col.Resizable = DataGridViewTriState.False;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.Name = "gpsPointLatitude";
			col.DataPropertyName = "GPS_PointLat";
			col.HeaderText = "Широта";
			col.Width = 65;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			col.Resizable = DataGridViewTriState.False;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.Name = "gpsPointLongitude";
			col.DataPropertyName = "GPS_PointLong";
			col.HeaderText = "Долгота";
			col.Width = 65;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			col.Resizable = DataGridViewTriState.False;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.Name = "radius";
			col.DataPropertyName = "Radius";
			col.HeaderText = "Зона, м";
			col.Width = 60;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			col.Resizable = DataGridViewTriState.False;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.Name = "durationOfStop";
			col.DataPropertyName = "DurationOfStop";
			col.HeaderText = "Ст., сек";
			col.Width = 60;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			col.Resizable = DataGridViewTriState.False;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			// Read-only: a sound file is chosen with double-click or Enter, which open a file
			// dialog, not by typing into the cell.
			col.Name = "currStopTrackID";
			col.HeaderText = "Текущая ост.";
			col.Width = 120;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			col.Resizable = DataGridViewTriState.True;
			col.ReadOnly = true;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.Name = "nxtStopTrackID";
			col.HeaderText = "Следующая ост.";
			col.Width = 120;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			col.Resizable = DataGridViewTriState.True;
			col.ReadOnly = true;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(col);
            // Combo columns take their items from the string arrays and have no DataPropertyName.
            // Their values are set from Stop.typeOfPoint and read back in CellEndEdit.
            DataGridViewComboBoxColumn cmbBoxCol;
            cmbBoxCol = new DataGridViewComboBoxColumn();
            cmbBoxCol.Name = "typeOfPoint";
			cmbBoxCol.HeaderText = "Объект";
			cmbBoxCol.DataSource = typeOfPointStr;
			cmbBoxCol.Width = 80;
			cmbBoxCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			cmbBoxCol.Resizable = DataGridViewTriState.False;
			cmbBoxCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(cmbBoxCol);
			cmbBoxCol = new DataGridViewComboBoxColumn();
			cmbBoxCol.Name = "preventOfClsDoor";
			cmbBoxCol.HeaderText = "Закр. двери";
			cmbBoxCol.DataSource = preventOfClsDoorStr;
			cmbBoxCol.Width = 80;
			cmbBoxCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			cmbBoxCol.Resizable = DataGridViewTriState.False;
			cmbBoxCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridView.Columns.Add(cmbBoxCol);
            }
        /// <summary>
        /// Refills the unbound cells of every row. It then drops from currProject.sndTrkFiles any
        /// sound file that no stop refers to any more.
        /// </summary>
        private void ReFillDataGridView() {
            dataGridViewStops.ClearSelection();  // Remove selection
            foreach (DataGridViewRow row in dataGridViewStops.Rows)
                StoreDataToDataGridViewRow (row);
            RemoveUnusedSoundTracks();
        }
        /// <summary>
        /// Shows only the file name, without folder or extension: '$PROJ_DIR\snd\stop1.wav' shows
        /// as 'stop1'. A null path gives null, which leaves the cell empty.
        /// </summary>
        private void StoreDataToDataGridViewRow(DataGridViewRow row) {
            Stop stop = (Stop)row.DataBoundItem;
            row.Cells["currStopTrackID"].Value =
                Path.GetFileNameWithoutExtension(stop.currStopTrack);
            row.Cells["nxtStopTrackID"].Value =
                Path.GetFileNameWithoutExtension(stop.nxtStopTrack);
            StoreStopTypeToDataGridViewRow(row);
            }
        /// <summary>
        /// Maps one Stop.TYPE_OF_POINT to the two combo texts. A near object has no door choice, so
        /// that cell gets null. STOP_PREVENT_POINT, for example, gives the stop text and the 'warn
        /// before closing' text. Any other value leaves both cells null.
        /// </summary>
        private void StoreStopTypeToDataGridViewRow(DataGridViewRow row) {
            Stop stop = (Stop)row.DataBoundItem;
            string typeOfPoint = null; string preventOfClsDoor = null;
            switch (stop.typeOfPoint) {
                case Stop.TYPE_OF_POINT.NEAR_OBJ_POINT: typeOfPoint = typeOfPointStr[(int)TYPE_OF_POINT.NEAR_OBJ_POINT];
                    break;
                case Stop.TYPE_OF_POINT.STOP_POINT: typeOfPoint = typeOfPointStr[(int)TYPE_OF_POINT.STOP_POINT]; preventOfClsDoor = preventOfClsDoorStr[(int)TYPE_OF_PREVENTION.DO_NOT_PREVENT];
                    break;
                case Stop.TYPE_OF_POINT.STOP_PREVENT_POINT:typeOfPoint = typeOfPointStr[(int)TYPE_OF_POINT.STOP_POINT]; preventOfClsDoor = preventOfClsDoorStr[(int)TYPE_OF_PREVENTION.PREVENT];
                    break;
                case Stop.TYPE_OF_POINT.STOP_ALWAYS_PREVENT_POINT: typeOfPoint = typeOfPointStr[(int)TYPE_OF_POINT.STOP_POINT]; preventOfClsDoor = preventOfClsDoorStr[(int)TYPE_OF_PREVENTION.ALWAYS_PREVENT];
                    break;
                }
            row.Cells["typeOfPoint"].Value = typeOfPoint;
            row.Cells["preventOfClsDoor"].Value = preventOfClsDoor;
            // This runs once per row, so filling a whole grid refreshes the description and the
            // list once for each row.
            ListBoxTracksShowSelectedTrackDescr ();
            }
        #endregion Data Binding
        /// <summary>
        /// With exactly one selected row, the new stop goes after it; otherwise it goes at the end.
        /// If the row at index 2 is selected, the stop is inserted at index 3.
        /// </summary>
        private void DataGridViewStopsAddNewStop() {
            if (CheckForEmptySelectedTrack())
                return;
            DataGridView dataGridView = dataGridViewStops;
            if (dataGridView.SelectedRows.Count == 1) {
                AddNewStopToDataGridView(dataGridView.SelectedRows[0].Index + 1);
                return;
                }
            AddNewStopToDataGridView();
            }
        private void AddNewStopToDataGridView() {
            Track track = ListBoxTracksGetSelectedTrack();
            AddNewStopToDataGridView(track.Stops.Count);
            }
        /// <summary>
        /// Refuses to grow the track past Track.MAX_QUANT_STOPS. Otherwise it inserts a blank Stop
        /// and opens the new row's name cell for editing so the user can type the name at once.
        /// </summary>
        private void AddNewStopToDataGridView(int index) {
            Track track = ListBoxTracksGetSelectedTrack();
            if (track.Stops.Count >= Track.MAX_QUANT_STOPS) {
                MessageBox.Show("Превышено максимальное количество остановок для данного маршрута", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
                }
            Stop stop = new Stop();
            track.AddStop(stop, index);
            // Mono raises no RowsAdded for rows that come from the bound list, and adds them at
            // the end, so every row is filled again.
            ReFillDataGridView();
            ListBoxTracksShowSelectedTrackDescr();
            // After the refill, rows follow the order of the list, so the index passed in is also
            // the new row's index.
            dataGridViewStops.CurrentCell = dataGridViewStops.Rows[index].Cells["name"];
            dataGridViewStops.BeginEdit(true);
            }
        /// <summary>
        /// Asks first, then adds the current row to the selection and removes each selected row's
        /// stop by its grid index. Sound files that are no longer used are dropped afterwards.
        /// </summary>
        private void DataGridViewRemoveSelectedStops() {
            if (CheckForEmptySelectedStops())
                return;
            if (MessageBox.Show("Действительно удалить выбранные объекты?", 
                "Вопрос", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            DataGridView dataGridView = dataGridViewStops;
            dataGridView.CurrentRow.Selected = true;
            Track track = ListBoxTracksGetSelectedTrack();
            foreach (DataGridViewRow row in dataGridView.SelectedRows) {
                int ind = dataGridView.Rows.IndexOf(row);
                track.Stops.RemoveAt(ind);
                }
            RemoveUnusedSoundTracks();
            ListBoxTracksShowSelectedTrackDescr();
            }
        /// <summary>
        /// Buffers references to the selected stops in SelectedRows order. For a cut, the source
        /// list is remembered; nothing is removed until the paste.
        /// </summary>
        private void CopySelected(bool copyWithRemoving) {
            DataGridView dataGridView = dataGridViewStops;
            if (dataGridView.SelectedRows.Count == 0) return;
            dataGridBuffer.Clear();
            foreach (DataGridViewRow row in dataGridView.SelectedRows) {
                dataGridBuffer.Add((Stop)row.DataBoundItem);
                }
            this.copyWithRemoving = copyWithRemoving;
            if (this.copyWithRemoving)
                src = (BindingList<Stop>)dataGridView.DataSource;
            dataGridViewStops.ShowCopyEffect();
        }
        /// <summary>
        /// Inserts the buffered stops after the single selected row, or at the end when zero or
        /// several rows are selected. Every stop goes in at the same index, so later ones land in
        /// front of earlier ones: buffer A, B pasted at index 3 ends up as B at 3 and A at 4.
        /// </summary>
        private void PasteSelected() {
            if( dataGridBuffer.Count == 0 )  return;
            DataGridView dataGridView = dataGridViewStops;
            int rowCnt = dataGridView.Rows.Count;
            Stop firstInserted = null;
            if (dataGridView.SelectedRows.Count == 1) {
                rowCnt = dataGridView.SelectedRows[0].Index + 1;
                }
            BindingList<Stop> destination = (BindingList<Stop>)dataGridView.DataSource;
            // A cut is pasted once. Its stops are moved rather than cloned, and the flag is reset
            // so that later pastes of the same buffer insert clones.
            if (copyWithRemoving) {
                copyWithRemoving = false;
                foreach (Stop stop in dataGridBuffer) {
                    // The stop leaves its own place first, found by reference, since an equal stop
                    // may stand before it; in the same route a place above the target moves it up.
                    int srcIndex = src.Count - 1;
                    while (srcIndex >= 0 && !Object.ReferenceEquals(src[srcIndex], stop))
                        srcIndex--;
                    if (srcIndex >= 0) {
                        src.RemoveAt(srcIndex);
                        // Example within one route: moving the stop at index 1 to follow row 4
                        // gives rowCnt 5. Removing the stop first lowers rowCnt to 4, so the stop
                        // ends up right after the old row 4.
                        if (src == destination && srcIndex < rowCnt)
                            rowCnt--;
                        }
                    destination.Insert(rowCnt, stop);
                    if (firstInserted == null)
                        firstInserted = stop;
                    }
                }
            else {
                foreach (Stop stop in dataGridBuffer) {
                    // Inserts a clone instead of the buffered object, so the buffer can be pasted
                    // again.
                    Stop copiedStop = (Stop)stop.Clone();
                    destination.Insert(rowCnt, copiedStop);
                    if (firstInserted == null)
                        firstInserted = copiedStop;
                    }
                }
            // As after adding a stop, Mono leaves the pasted rows unfilled.
            ReFillDataGridView();
            // Moves the current cell to the first inserted row and unselects that cell. The row is
            // found with IndexOf because the inserts may have shifted it.
            if (firstInserted != null) {
                //DeselectAll
                dataGridView.CurrentCell = dataGridView.Rows[destination.IndexOf(firstInserted)].Cells[0];
                dataGridView.CurrentCell.Selected = false;
                }
            }
        private void PlaySelectedTrack() {
            // Clears any queue left from an earlier play, so the slots fill from index 0.
            StopPlaying();
            int numOfReady = 0;
            if (CheckForEmptySelectedStops())
                    return;
            DataGridView dataGridView = dataGridViewStops;
            if (dataGridView.SelectedRows.Count != 1)
                return;
            Stop stop = (Stop)dataGridView.SelectedRows[0].DataBoundItem;
            if (stop == null) {
                MessageBox.Show("Отсутствует запись остановки", 
                    "Ошибка", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
                }
            if (stop.currStopTrack != null)
                sndTrkBuffer[numOfReady++] = stop.currStopTrack;
            if (stop.typeOfPoint == Stop.TYPE_OF_POINT.STOP_ALWAYS_PREVENT_POINT || 
                stop.typeOfPoint == Stop.TYPE_OF_POINT.STOP_PREVENT_POINT) {
                if (currProject.doorPreventFile != null)
                  sndTrkBuffer[numOfReady++] = currProject.doorPreventFile;
                }
            if (stop.nxtStopTrack != null)
                sndTrkBuffer[numOfReady++] = stop.nxtStopTrack;
            // If every slot is null there is nothing to play, for example a near object with no
            // current-stop file.
            bool allIsNull = true;
            for (int i = 0; i < sndTrkBuffer.Length; i++) 
                {
                if (sndTrkBuffer[i] != null) 
                    {
                    allIsNull = false;
                    break;
                    }
                }
            if (allIsNull) 
                {
                MessageBox.Show("Отсутствуют файлы оповещения", "Внимание", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
                }
            //----------
            PlaySelectedTrackProcess ();
            // Created once and reused. After PlaySelectedTrackProcess has started the first file,
            // the timer chains the rest.
            if (playerTimer == null) {
                playerTimer = new Timer();
                playerTimer.Interval = 200;
                playerTimer.Tick += PlaySelectedTrackProcess_Tick;
                }
            playerTimer.Start();
            }
        /// <summary>
        /// Waits while the current file is still playing. Once its position reaches its length, the
        /// next queued file starts.
        /// </summary>
        void PlaySelectedTrackProcess_Tick(object sender, EventArgs e) {
            if (player.CurrentPosition < player.AudioLength)
                return;
            PlaySelectedTrackProcess ();
            }
        /// <summary>
        /// Closes the previous file, opens the first non-null slot with its path made absolute,
        /// clears that slot and starts playback. When no slot is left, it stops the timer and the
        /// chain ends.
        /// </summary>
        private void PlaySelectedTrackProcess () {
            player.Stop();
            player.Close();
            for (int i = 0; i < sndTrkBuffer.Length; i++) {
                if( sndTrkBuffer[i] != null ) {
                    player.Open(RetAbsolutePath(sndTrkBuffer[i]));
                    sndTrkBuffer[i] = null;
                    player.Play(IntPtr.Zero);
                    return;
                    }
                }
            playerTimer.Stop ();
            }
        /// <summary>
        /// Empties the queue, so the next step of the chain finds no file and stops the timer.
        /// </summary>
        private void StopPlaying() {
            for (int i = 0; i < sndTrkBuffer.Length; i++)
                sndTrkBuffer[i] = null;
            player.Stop();
            player.Close();
        }
        /// <summary>
        /// Delete on a single cell. It clears the name, or the stop's current or next sound file;
        /// other columns stay as they are. A cleared sound file is also dropped from the project
        /// list when no other stop uses it.
        /// </summary>
        private void DataGridViewInitValOfCurrentCell() {
            DataGridView dataGridView = dataGridViewStops;
            DataGridViewCell cell = dataGridView.CurrentCell;
            object o = cell.Value;
            if (o == null)
                return;
            Stop stop = (Stop)dataGridView.CurrentRow.DataBoundItem;
            if (cell.ColumnIndex == dataGridView.Columns["name"].Index) {
                stop.Name = "";
                // The name is a bound column, so the cell is redrawn from the Stop.
                dataGridView.UpdateCellValue(cell.ColumnIndex, cell.RowIndex);
                }
            else 
            if (cell.ColumnIndex == dataGridViewStops.Columns["currStopTrackID"].Index) {
                stop.currStopTrack = null;
                RemoveUnusedSoundTracks();
                // The sound columns are unbound, so the cell is set by hand, here to null.
                cell.Value = stop.currStopTrack;
                }
            else 
            if (cell.ColumnIndex == dataGridViewStops.Columns["nxtStopTrackID"].Index) {
                stop.nxtStopTrack = null;
                RemoveUnusedSoundTracks();
                cell.Value = stop.nxtStopTrack;
                }
        }
        /// <summary>
        /// Returns true after telling the user, when the project has no tracks or none is selected.
        /// Callers stop in that case.
        /// </summary>
        private bool CheckForEmptySelectedTrack() {
            if (currProject.GetTracks().Count == 0) {
                MessageBox.Show("Для начала создайте маршрут", "Внимание", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
                }
            if (ListBoxTracksGetSelectedTrack() == null) {
                MessageBox.Show("Не выбран маршрут", "Ошибка", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
                }
            return false;
        }
        /// <summary>
        /// Also turns a cell selection into a row selection: every row holding a selected cell is
        /// selected, so callers can work with SelectedRows. True means there is nothing to act on.
        /// </summary>
        private bool CheckForEmptySelectedStops() {
            if (CheckForEmptyStops())
                return true;
            DataGridView dataGridView = dataGridViewStops;
            if (dataGridView.DataSource == null) {
                return true;
                }
            foreach (DataGridViewCell cell in dataGridView.SelectedCells) {
                if (cell != null)
                    if (cell.RowIndex != -1 && cell.ColumnIndex != -1) {
                        int index = cell.RowIndex;
                        if (!dataGridView.Rows[index].Selected)
                            dataGridView.Rows[index].Selected = true;
                        }
                }
            if (dataGridView.SelectedRows.Count == 0) {
                MessageBox.Show("Не выбрано ни одного объекта", "Внимание", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
                }
            return false;
            }
        /// <summary>
        /// Only the two sound columns react. After a file is chosen, GetNumTrackFiles registers it
        /// in the project list and rewrites the stop's path in relative form when it lies under the
        /// project folder. The cell then shows the file name.
        /// </summary>
        private void GetAndStoreSoundtrack(DataGridViewCell cell) {
            object o = cell.Value;
            Stop stop = (Stop)(dataGridViewStops.Rows[cell.RowIndex].DataBoundItem);
            if (cell.ColumnIndex == dataGridViewStops.Columns["currStopTrackID"].Index) {
                GetTrackSoundFile(ref stop.currStopTrack, ref o);
                GetNumTrackFiles(ref stop.currStopTrack); 
                }
            else
            if (cell.ColumnIndex == dataGridViewStops.Columns["nxtStopTrackID"].Index) {
                // Near objects use only the current announcement, so choosing a next-stop file for
                // them is refused.
                if (stop.typeOfPoint == Stop.TYPE_OF_POINT.NEAR_OBJ_POINT) {
                    MessageBox.Show("Для данного типа объекта задать этот параметр невозможно",
                        "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                    }
                GetTrackSoundFile(ref stop.nxtStopTrack, ref o);
                GetNumTrackFiles(ref stop.nxtStopTrack); 
                }
            else return;
            cell.Value = o;
            }
        /// <summary>
        /// Adds the current row to the selection and requires exactly one selected row. The map
        /// dialog edits copies of the coordinates. They are always written back, and a cancelled
        /// dialog leaves them unchanged.
        /// </summary>
        private void DataGridViewSetGPS_PointCoordinate() {
            if (CheckForEmptyStops())
                    return;
            DataGridView dataGridView = dataGridViewStops;
            dataGridView.CurrentRow.Selected = true;
            if (dataGridView.SelectedRows.Count != 1) {
                MessageBox.Show("Сделайте выбор одной остановки", "Внимание", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
                }
            Stop stop = (Stop)(dataGridView.SelectedRows[0].DataBoundItem);
            double pointLat = stop.GPS_PointLat;
            double pointLong = stop.GPS_PointLong;
            GetGPS_PointCoordinate(ref pointLat, ref pointLong);
            stop.GPS_PointLat = pointLat;
            stop.GPS_PointLong = pointLong;
            }
        #endregion Работа с элементами управления
        #region Service methods
        //----------------------------------
        // Конструктор, обработка формы

        public FormMain() {
            // Setting the icon after InitializeComponent replaces the one loaded from the form's
            // resources.
            this.InitializeComponent();
            this.Icon = ReporterTrackLoader.Properties.Resources.App;
            }
        /// <summary>
        /// The new project is created before the settings are read. The saved project path and
        /// export folder therefore replace the empty values that CreateNewProject sets.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e) {            
            CreateNewProject();
            LoadSettings();
            }
        /// <summary>
        /// Settings are written even when the user goes on to cancel closing at the unsaved-changes
        /// prompt.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e) {
            StoreSettings();
            if (!PreventForCreationNewProject())
                e.Cancel = true;
            }
        #region Обработчики кнопок и меню
        private void buttonNewPrg_Click(object sender, EventArgs e) {
            CreateNewProject();
            }
        private void listViewTracks_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
            }
        private void buttonOpenPrg_Click(object sender, EventArgs e) {
            OpenExistingProject();
            }
        private void buttonSavePrg_Click(object sender, EventArgs e) {
            SaveProject();
            }
        private void buttonSavePrgAs_Click(object sender, EventArgs e) {
            SaveProjectAs();
            }
        private void buttonExportPrgToDsk_Click(object sender, EventArgs e) {
            ExportProjectToDrive();
            }
        private void buttonExportPrgToDir_Click(object sender, EventArgs e) {
            ExportProjectToDir();
            }
        private void buttonAddTrack_Click(object sender, EventArgs e) {
            AddTrack();
            }
        private void buttonRemoveTrack_Click(object sender, EventArgs e) {
            ListBoxTracksRemoveSelectedTrack();
            }
        private void buttonEditTrack_Click(object sender, EventArgs e) {
            ListBoxTracksEditSelectedTrack();
            }
        private void buttonMoveTrackUp_Click(object sender, EventArgs e) {
            ListBoxTracksMoveUpSelectedTrack();
            }
        private void buttonMoveTrackDown_Click(object sender, EventArgs e) {
            ListBoxTracksMoveDownSelectedTrack();
            }
        private void buttonPlayStop_Click(object sender, EventArgs e) {
            PlaySelectedTrack();
            }
        private void buttonStop_Click(object sender, EventArgs e) {
            StopPlaying();
            }
        private void buttonAddStop_Click(object sender, EventArgs e) {
            DataGridViewStopsAddNewStop();
            }
        private void buttonRemoveSelectedStops_Click(object sender, EventArgs e) {
            DataGridViewRemoveSelectedStops();
            }
        private void buttonSetCoordinate_Click(object sender, EventArgs e) {
            DataGridViewSetGPS_PointCoordinate();
            }
        /// <summary>
        /// Shows the 1-based numbers the current stop's two files have in the project list; 0 means
        /// no file. A file not yet in the list is added as a side effect.
        /// </summary>
        private void buttonGetSoundtrackID_Click(object sender, EventArgs e) {
            if (CheckForEmptyStops())
                return;
            Stop stop = (Stop)dataGridViewStops.CurrentRow.DataBoundItem;
            MessageBox.Show(GetNumTrackFiles(ref stop.currStopTrack).ToString() + Environment.NewLine +
                            GetNumTrackFiles(ref stop.nxtStopTrack).ToString());
            }
        private void buttonShowCurrentTrack_Click(object sender, EventArgs e) {
            ShowCurrentTrack();
            }
        private void buttonSelectDoorPreventFile_Click(object sender, EventArgs e) {
            SelectDoorPreventFile();
            }
        /// <summary>
        /// Checks only the selected track and reports the result in an OK box. A null track adds no
        /// errors.
        /// </summary>
        private void buttonCheckForErrorsCurrTrack_Click(object sender, EventArgs e) {
            Track track = ListBoxTracksGetSelectedTrack();
            CheckForTrackErrors(track);
            ShowPrjTrackErrors();
            }
        /// <summary>
        /// Compares the clicked item by reference with the menu's own items, looked up by name.
        /// </summary>
        private void contextMenuStripListBoxTracks_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            ContextMenuStrip menu = (ContextMenuStrip)sender;
            if (e.ClickedItem == menu.Items["toolStripMenuTrackAdd"])
                AddTrack();
            else
            if (e.ClickedItem == menu.Items["toolStripMenuTrackDelete"])
                ListBoxTracksRemoveSelectedTrack();
            else
            if (e.ClickedItem == menu.Items["toolStripMenuTrackEdit"])
                ListBoxTracksEditSelectedTrack();
            else
            if (e.ClickedItem == menu.Items["toolStripMenuTrackMoveUp"])
                ListBoxTracksMoveUpSelectedTrack();
            else
            if (e.ClickedItem == menu.Items["toolStripMenuTrackMoveDown"])
                ListBoxTracksMoveDownSelectedTrack();
            }
        /// <summary>
        /// Cut and copy share CopySelected; only the removal flag differs.
        /// </summary>
        private void contextMenuStripDataGridViewStops_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            ContextMenuStrip menu = (ContextMenuStrip)sender;
            if (e.ClickedItem == menu.Items["toolStripMenuStopCut"] ||
                e.ClickedItem == menu.Items["toolStripMenuStopCopy"]) {
                bool withRemoving = false;
                if (e.ClickedItem == menu.Items["toolStripMenuStopCut"])
                    withRemoving = true;
                CopySelected(withRemoving);
                }
            else
            if (e.ClickedItem == menu.Items["toolStripMenuStopPaste"])
                PasteSelected();
            else
            if (e.ClickedItem == menu.Items["toolStripMenuStopAdd"])
                DataGridViewStopsAddNewStop();
            else
            if (e.ClickedItem == menu.Items["toolStripMenuStopDelete"])
                DataGridViewRemoveSelectedStops();
            else
            if (e.ClickedItem == menu.Items["toolStripMenuStopSelCoord"])
                DataGridViewSetGPS_PointCoordinate();
            }
        #endregion Обработчики кнопок и меню
        #region Загрузка и выгрузка настроек
        /// <summary>
        /// Reads the fields in the order StoreSettings writes them: project path, export folder,
        /// the two doubles of lastPoint, zoom and map index. A short or empty file throws inside
        /// the try, and fields not yet read keep their values. A project path that no longer exists
        /// resets both paths to the program folder.
        /// </summary>
        private void LoadSettings() {
            // OpenOrCreate creates an empty settings file on the first run.
            using (Stream fileStream =          
                File.Open(Path.GetFullPath(settingsFilePath), FileMode.OpenOrCreate)) {
                BinaryReader reader = new BinaryReader (fileStream);
                try {
                    projectFilePath           = reader.ReadString();
                    selectedDir               = reader.ReadString();
                    for (int i = 0; i < lastPoint.Length; i++)
                        lastPoint[i]          = reader.ReadDouble();
                    lastZoom                  = reader.ReadDouble();
                    lastMapProviderIndex      = reader.ReadUInt32();
                    }
                catch { }
                }
            // File.Exists is false for a null or empty path, so an unread path also falls back
            // here.
            if (!File.Exists (projectFilePath)) {
                projectFilePath = defaultPath;
                selectedDir = defaultPath;
                }
            if( !Directory.Exists (selectedDir) )
                selectedDir = defaultPath;
            // A single 256-character buffer is reused; each LoadString call overwrites it before
            // the caption is copied out.
            StringBuilder sb = new StringBuilder (256);
            // Handle of User32.dll in the system folder; its string resources supply the captions.
            IntPtr p = LoadLibrary (Environment.SystemDirectory + @"\User32.dll");
            LoadString(p, OK_CAPTION, sb, sb.Capacity);
            okCaption       = sb.ToString().Replace("&", "");
            LoadString(p, CANCEL_CAPTION, sb, sb.Capacity);
            cancelCaption   = sb.ToString().Replace("&", "");
            LoadString(p, ABORT_CAPTION, sb, sb.Capacity);
            abortCaption    = sb.ToString().Replace("&", "");
            LoadString(p, RETRY_CAPTION, sb, sb.Capacity);
            retryCaption    = sb.ToString().Replace("&", "");
            LoadString(p, IGNORE_CAPTION, sb, sb.Capacity);
            ignoreCaption   = sb.ToString().Replace("&", "");
            LoadString(p, YES_CAPTION, sb, sb.Capacity);
            yesCaption      = sb.ToString().Replace("&", "");
            LoadString(p, NO_CAPTION, sb, sb.Capacity);
            noCaption       = sb.ToString().Replace("&", "");
            LoadString(p, CLOSE_CAPTION, sb, sb.Capacity);
            closeCaption    = sb.ToString().Replace("&", "");
            LoadString(p, HELP_CAPTION, sb, sb.Capacity);
            helpCaption     = sb.ToString().Replace("&", "");
            LoadString(p, TRYAGAIN_CAPTION, sb, sb.Capacity);
            tryAgainCaption = sb.ToString().Replace("&", "");
            LoadString(p, CONTINUE_CAPTION, sb, sb.Capacity);
            contCaption     = sb.ToString().Replace("&", "");
            }
        /// <summary>
        /// Writes the fields in the order LoadSettings reads them, so a field added to one must be
        /// added at the same place in the other.
        /// </summary>
        private void StoreSettings() {
            using (Stream fileStream =
                File.Open(Path.GetFullPath(settingsFilePath), FileMode.OpenOrCreate)) {
                BinaryWriter writer = new BinaryWriter(fileStream);
                writer.Write(projectFilePath);
                writer.Write(selectedDir);
                for (int i = 0; i < lastPoint.Length; i++)
                    writer.Write(lastPoint[i]);
                writer.Write(lastZoom);
                writer.Write(lastMapProviderIndex);
                }
            }
        #endregion Загрузка и выгрузка настроек
        #region Работа с проектами, загрузка, запись
        /// <summary>
        /// Asks about unsaved changes first, then reads the chosen file as an XML-serialized
        /// Project.
        /// </summary>
        private void OpenExistingProject() {
            if (!PreventForCreationNewProject())
                return;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.RestoreDirectory = false;
            if (File.Exists(projectFilePath))
                dialog.InitialDirectory = Path.GetDirectoryName (projectFilePath);
            else
                dialog.InitialDirectory = defaultPath;
            dialog.Title = "Открыть проект";
            dialog.Multiselect = false;
            dialog.Filter = "Файлы проектов (*." + PRJ_FILE_EXT + ")|*." + PRJ_FILE_EXT +
                            "|All files (*.*)|*.*";
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() == DialogResult.OK) {
                String fileName = dialog.FileName;
                if (fileName == null)
                    return;
                // The project, its path and its save point change only when the file reads as a
                // project. Otherwise the error is reported and the current project stays as it was.
                using (FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read)) {
                    try {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(Project));
                        currProject = (Project)xmlSerializer.Deserialize(fileStream);
                        projectFilePath = fileName;
                        // RegenReportsFiles runs on the freshly read project before the save point
                        // is taken, so the copy includes its result and an untouched project
                        // counts as unchanged.
                        currProject.RegenReportsFiles();
                        firstLaunch = false;
                        ShowPrjNameOnCaption();
                        CreateSavePoint();
                        }
                    catch (Exception e) {
                        ShowException(e);
                        }
                    }
                // The list and the description are rebound even when reading failed, and they show
                // whatever currProject holds.
                InitListBoxTracks();
                ListBoxTracksShowSelectedTrackDescr();
                }
            }
        /// <summary>
        /// A project never saved goes to Save As. Otherwise errors are checked, and only Yes
        /// continues. If the file named by projectFilePath no longer exists, a dialog asks for a
        /// new name.
        /// </summary>
        private void SaveProject() {
            if (firstLaunch) {
                SaveProjectAs();
                return;
                }
            if (CheckForProjectErrors (true) != DialogResult.Yes)
                return;
            bool exists = true;
            if (!File.Exists(projectFilePath))
                exists = false;
            if (!exists) {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.RestoreDirectory = false;
                if (File.Exists(projectFilePath))
                    dialog.InitialDirectory = Path.GetDirectoryName(projectFilePath);
                else
                    dialog.InitialDirectory = defaultPath;
                dialog.Title  = "Сохранить проект";
                dialog.Filter = "Файлы проектов (*." + PRJ_FILE_EXT + ")|*." + PRJ_FILE_EXT +
                                "|All files (*.*)|*.*";
                dialog.FilterIndex = 1;
                if (dialog.ShowDialog() == DialogResult.OK) {
                    String fileName = dialog.FileName;
                    if (fileName != null) {
                        exists = true;
                        // This has to come before projectFilePath changes, because the marker
                        // paths are resolved against the old folder.
                        RetAbsolutePaths();
                        projectFilePath = fileName;
                        }
                    }
                }
            if (!exists)
                return;
            SaveProjectToDst (projectFilePath);
            }
        /// <summary>
        /// Always asks for a file name after the error check. An accepted name becomes the new
        /// projectFilePath once the paths have been made absolute.
        /// </summary>
        private void SaveProjectAs() {
            if (CheckForProjectErrors (true) != DialogResult.Yes)
                return;
            bool exists = false;
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.RestoreDirectory = false;
            if (File.Exists(projectFilePath))
                dialog.InitialDirectory = Path.GetDirectoryName(projectFilePath);
            else
                dialog.InitialDirectory = defaultPath;
            dialog.Title = "Сохранить проект";
            dialog.Filter = "Файлы проектов (*." + PRJ_FILE_EXT + ")|*." + PRJ_FILE_EXT +
                            "|All files (*.*)|*.*";
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() == DialogResult.OK) {
                String fileName = dialog.FileName;
                if (fileName != null) {
                    exists = true;
                    RetAbsolutePaths();
                    projectFilePath = fileName;
                    }
                }
            if (!exists)
                return;
            SaveProjectToDst (projectFilePath);
            }
        /// <summary>
        /// Drops unused sound files and lets the project regenerate its report indexes. It then
        /// writes the XML and takes a new save point. firstLaunch is cleared first so the title
        /// shows the file name.
        /// </summary>
        private void SaveProjectToDst(string filePath) {
            firstLaunch = false;
            RemoveUnusedSoundTracks();
            currProject.GenReportsIndexes();
            // FileMode.Create truncates an existing file, so nothing of the old content remains
            // after a shorter project is written.
            using (FileStream fileStream = File.Open(filePath, FileMode.Create)) {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Project));
                xmlSerializer.Serialize(fileStream, currProject);
                CreateSavePoint();
                ShowPrjNameOnCaption();
                }
            }
        #endregion Работа с проектами, загрузка, запись
        #region Работа с окном прогресса экспорта
        /// <summary>
        /// Disposes any earlier progress window, clears the new one's text and disables this form.
        /// The FormClosed handler enables it again however the window is closed.
        /// </summary>
        private void RunProgressForm() {
            if (progressForm != null)
                progressForm.Dispose();
            progressForm = new FormShowExportProgress();
            progressForm.Icon = Icon;
            progressForm.textBoxShowProgress.Text = "";
            // The export thread reads the project, so it is not edited until the window closes.
            progressForm.FormClosed += new FormClosedEventHandler(progressForm_FormClosed);
            Enabled = false;
            progressForm.Show();
            }
        private void progressForm_FormClosed(object sender, FormClosedEventArgs e) {
            Enabled = true;
            }
        delegate void FormCallback(Form form);
        /// <summary>
        /// Closes the form on the UI thread. Called from the worker, it calls itself again through
        /// this form's Invoke and waits until that call has run.
        /// </summary>
        private void CloseForm(Form form) {
            if (form.InvokeRequired) {
                FormCallback d = new FormCallback (CloseForm);
                this.Invoke(d, new object[] { form });
                }
            else {
                form.Close();
                }
            }
        /// <summary>
        /// Forces an immediate repaint so the new text shows while the export loop keeps running.
        /// </summary>
        private void UpdateForm(Form form) {
            if (form.InvokeRequired) {
                FormCallback d = new FormCallback (UpdateForm);
                this.Invoke(d, new object[] { form });
                }
            else {
                form.Update();
                }
            }
        private void CloseProgressForm() {
            CloseProgressForm(false);
            }
        /// <summary>
        /// With exportComplete true, it marks the window as stopped, closes it and returns without
        /// a message. With false, it closes the window and reports an interruption only when the
        /// user had asked to stop.
        /// </summary>
        private void CloseProgressForm(bool exportComplete) {
            if(progressForm == null)     return;
            if(exportComplete)
                progressForm.stopExporting = exportComplete;
            CloseForm(progressForm);
            if(exportComplete)
                return;
            if(progressForm.stopExporting)
                MessageBox.Show("Экспорт проекта прерван", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        delegate void SetControlTextCallback(string text);
        /// <summary>
        /// Runs on the UI thread. From the worker it calls itself again through Invoke.
        /// </summary>
        private void SetControlText(string text) {
            if (progressForm.textBoxShowProgress.InvokeRequired) {
                SetControlTextCallback d = new SetControlTextCallback (SetControlText);
                this.Invoke(d, new object[] { text });
                }
            else {
                progressForm.textBoxShowProgress.Text = text;
                UpdateForm(progressForm);
                }
        }
        /// <summary>
        /// With no progress window, the text is dropped.
        /// </summary>
        private void ShowProgressText(string text) {
            if( progressForm == null )
                return;
            SetControlText (text);
            }
        /// <summary>
        /// Polled after each export step. When the user has asked to stop, it closes the window
        /// with the interruption message and returns true, and the worker returns at once.
        /// </summary>
        private bool GetStopExporting() {
            if(progressForm == null)     return false;
            bool stopExporting = progressForm.stopExporting;
            if(stopExporting)
                CloseProgressForm();
            return stopExporting;
            }
        #endregion Работа с окном прогресса экспорта
        #region Экспорт проекта
        /// <summary>
        /// An empty project, or No or Cancel at the error prompt, ends the export here. Otherwise
        /// the chosen folder is stored and the export runs on a new thread while this form stays
        /// disabled.
        /// </summary>
        private void ExportProjectToDir() {
            if(currProject.IsEmpty) {
                MessageBox.Show("Проект пуст. Нет данных для экспорта", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
                }
            if (CheckForProjectErrors (true) != DialogResult.Yes)
                return;
            RemoveUnusedSoundTracks();
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (Directory.Exists(selectedDir))
                dialog.SelectedPath = selectedDir;
            else
                dialog.SelectedPath = defaultPath;
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            String selectedPath = dialog.SelectedPath;
            if (selectedPath == null)
                return;
            // Example: 'D:\out' becomes 'D:\out\', so the export writes into 'D:\out\routes'.
            selectedDir = selectedPath + "\\";
            RunProgressForm();
            // The new thread is a foreground thread by default, so it keeps the process running
            // until the export returns.
            Thread thread = new Thread(ExportToDir);
            thread.Start();
        }
        private void ExportToDir() {
            ExportToDir(selectedDir, false);
            }
        /// <summary>
        /// Same flow as ExportProjectToDir, but the target is the root of the drive chosen in
        /// FormSelectDsk. There, files and subfolders that this run did not write are removed
        /// afterwards.
        /// </summary>
        private void ExportProjectToDrive() {
            if (currProject.IsEmpty) {
                MessageBox.Show("Проект пуст. Нет данных для экспорта", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
                }
            if (CheckForProjectErrors(true) != DialogResult.Yes)
                return;
            RemoveUnusedSoundTracks();
            FormSelectDsk dialog = new FormSelectDsk();
            dialog.Icon = Icon;
            dialog.ShowDialog();
            if (dialog.dialogResult != DialogResult.OK)
                return;
            selectedDrive = dialog.selectedDrive;
            RunProgressForm();
            Thread thread = new Thread(ExportToSD);
            thread.Start();
            }
        /// <summary>
        /// DriveInfo.Name is the root with a trailing backslash, such as 'E:\', so it joins like
        /// selectedDir.
        /// </summary>
        private void ExportToSD() {
            ExportToDir(selectedDrive.Name, true);
            }
        /// <summary>
        /// Body of the worker thread. Under dir it writes: routes\routeID_Table.csv with
        /// 'number;name' for each track, routes\N.csv with the stops of track N (1-based),
        /// routes\doorIsCls.wav, and sndfiles\N.wav for the Nth entry of sndTrkFiles. That N is the
        /// number written in the stop tables. An exception in any step is collected and the export
        /// goes on; all are shown at the end.
        /// </summary>
        void ExportToDir(string dir, bool removeUnused) {
            // dirs and files record what this run created or wrote. The cleanup at the end keeps
            // only those.
            List<string> dirs               = new List<string>();
            List<string> files              = new List<string>();
            List<Exception> exceptions      = new List<Exception>();
            BindingList<Track> tracksList   = currProject.GetTracks();
            //----------------------------------
            // Формирование списка каталогов
            dirs.Add(dir + "routes");
            dirs.Add(dir + "sndfiles");
            // Формирование необходимых каталогов
            foreach (var element in dirs) {
                try {
                    Directory.CreateDirectory(element);
                    ShowProgressText("Создание каталога " + element);
                    if(GetStopExporting())
                        return;
                    }
                catch(Exception e) {
                    exceptions.Add(e);
                    }
                }
            //----------------------------------
            // Экспорт таблицы маршрутов
            files.Clear();
            string tableText     = "";
            string dstPath       = "";
            // Example: tracks 'North' and 'South' give the lines '1;North' and '2;South'.
            foreach (Track track in tracksList) {
                tableText +=
                                (tracksList.IndexOf(track) + 1).ToString() + ";" +
                                track.Name   + Environment.NewLine;
            }
            try {
                dstPath = dir + @"routes\routeID_Table.csv";
                StoreToFile(dstPath, tableText);
                files.Add(dstPath);
                ShowProgressText("Копирование файла " + dstPath);
                if (GetStopExporting())
                    return;
                }
            catch(Exception e) {
                exceptions.Add(e);
                }
            //----------------------------------
            // Экспорт таблиц объектов для каждого маршрута
            // One table per route. Each line is name;lat;long;radius;dwell;current-track
            // id;next-track id;point type, and ends with a trailing ';'.
            foreach (Track track in tracksList) {
                tableText = "";
                // Example line: stop 'Park' at 55.75, 37.61 with radius 50, dwell 30, files
                // numbered 3 and 4 and type value T gives 'Park;55.75;37.61;50;30;3;4;T;'.
                // GetNumTrackFiles also appends a file that is not yet listed.
                foreach (Stop stop in track.Stops) {
                    tableText +=
                                stop.Name  + ";" +
                                ConvertDoubleToStrWithPoint(stop.GPS_PointLat) + ";" +
                                ConvertDoubleToStrWithPoint(stop.GPS_PointLong)  + ";" +
                                stop.Radius.ToString() + ";" +
                                stop.DurationOfStop.ToString() + ";" +
                                GetNumTrackFiles(ref stop.currStopTrack).ToString() + ";" +
                                GetNumTrackFiles(ref stop.nxtStopTrack).ToString() + ";" +
                                ((int)stop.typeOfPoint).ToString() + ";" +
                                Environment.NewLine;
                }
                try {
                    dstPath = dir + @"routes\" + (tracksList.IndexOf(track) + 1).ToString() + ".csv";
                    StoreToFile(dstPath, tableText);
                    files.Add(dstPath);
                    ShowProgressText("Копирование файла " + dstPath);
                    if (GetStopExporting())
                        return;
                    }
                catch(Exception e) {
                    exceptions.Add(e);
                    }
                }
            //----------------------------------
            // Экспорт файла оповещения о закрытии дверей
            try {
                dstPath = dir + @"routes\doorIsCls.wav";
                // When Wave.CopiedWithConvHeadTo44 returns false, the file is copied as it is by
                // FileCopyWithCmp, which skips the copy if an identical file is already there.
                string preventTrck = RetAbsolutePath(currProject.doorPreventFile);
                if (!Wave.CopiedWithConvHeadTo44(preventTrck, dstPath))
                    FileCopyWithCmp (preventTrck, dstPath);
                files.Add(dstPath);
                ShowProgressText("Копирование файла " + dstPath);
                if (GetStopExporting())
                    return;
                }
            catch(Exception e) {
                exceptions.Add(e);
                }
            //----------------------------------
            // Экспорт звуковых файлов
            List<string> filesList = currProject.sndTrkFiles;
            foreach (var trk in filesList) {
                // File numbers come from list positions: the first entry becomes sndfiles\1.wav,
                // matching the 1-based ids in the stop tables.
                dstPath = dir + @"sndfiles\" + (filesList.IndexOf(trk) + 1).ToString() + ".wav";
                try {
                    string srcPath = RetAbsolutePath(trk);
                    if (!Wave.CopiedWithConvHeadTo44(srcPath, dstPath)) 
                        FileCopyWithCmp (srcPath, dstPath);
                    files.Add(dstPath);
                    ShowProgressText("Копирование файла " + dstPath);
                    if (GetStopExporting())
                        return;
                    }
                catch(Exception e) {
                    exceptions.Add(e);
                    }
                }
            //----------------------------------
            // Удаление лишних каталогов
            if (removeUnused) {
                // Every subfolder found under routes or sndfiles is deleted, since dirs holds only
                // those two top folders. After that, every file this run did not write is deleted.
                List<string> subDirs = new List<string>();
                string[] arrayDirs = Directory.GetDirectories (dir + @"routes\", "*", SearchOption.AllDirectories);
                foreach (var item in arrayDirs) 
                    subDirs.Add(item);
                arrayDirs = Directory.GetDirectories (dir + @"sndfiles\", "*", SearchOption.AllDirectories);
                foreach (var item in arrayDirs) 
                    subDirs.Add(item);
                foreach (var itemSub in subDirs) {
                    bool foundFile = false;
                    foreach (var item in dirs) {
                        // Case-insensitive comparison with trailing backslashes removed, since
                        // Windows paths ignore case.
                        if (String.Compare(itemSub.TrimEnd('\\'), item.TrimEnd('\\'), true) == 0) {
                            foundFile = true;
                            break;
                            }
                        }
                    if (!foundFile) {
                        try {
                            if (Directory.Exists(itemSub)) {
                                Directory.Delete(itemSub, true);
                                ShowProgressText("Удаление каталога " + itemSub);
                                if (GetStopExporting())
                                    return;
                                }
                            }
                        catch(Exception e) {
                            exceptions.Add(e);
                            }
                        }
                    }
                //----------------------------------
                // Удаление лишних файлов
                List<string> subFiles = new List<string>();
                arrayDirs = Directory.GetFiles (dir + @"routes\", "*.*", SearchOption.AllDirectories);
                foreach (var item in arrayDirs) 
                    subFiles.Add(item);
                arrayDirs = Directory.GetFiles (dir + @"sndfiles\", "*.*", SearchOption.AllDirectories);
                foreach (var item in arrayDirs) 
                    subFiles.Add(item);
                foreach (var itemSub in subFiles) {
                    bool foundFile = false;
                    foreach (var item in files) {
                        // Both sides are turned into full paths, so different spellings of the
                        // same file compare equal.
                        if (String.Compare (Path.GetFullPath(itemSub).TrimEnd('\\'),
                            Path.GetFullPath(item).TrimEnd('\\'), true) == 0) {
                            foundFile = true;
                            break;
                            }
                        }
                    if (!foundFile) {
                        try {
                        File.Delete(itemSub);
                        ShowProgressText("Удаление файла " + itemSub);
                        if (GetStopExporting())
                            return;
                        }
                        catch(Exception e) {
                            exceptions.Add(e);
                            }
                    }
                }
            }
            // Reached only when no stop was requested. The window is closed quietly before the
            // summary or the error list is shown.
            CloseProgressForm(true);
            if (exceptions.Count > 0) {
                ShowExceptions(exceptions);
                return;
            }
            MessageBox.Show("Экспорт данных в каталог " + dir +
                    " прошел успешно", "Уведомление",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Copies unless the destination already holds identical content, and skips a missing
        /// source without a message. Exceptions go back to the caller, which collects them.
        /// </summary>
        void FileCopyWithCmp(string srcPath, string dstPath) {
            if( !File.Exists (srcPath) )
                return;
            try {
                if (File.Exists (dstPath) && FilesAreEqual (new FileInfo (srcPath), new FileInfo (dstPath)))
                    return;
                File.Copy(srcPath, dstPath, true);
                }
            catch( Exception e ) {
                throw e;
                }
            }
        /// <summary>
        /// Files of different length are unequal at once. Otherwise both are read in 8-byte chunks,
        /// each compared as one Int64. A 20-byte pair takes ceil(20/8) = 3 reads, the last of which
        /// fills 4 bytes.
        /// </summary>
        static bool FilesAreEqual(FileInfo first, FileInfo second) {
            if (first.Length != second.Length)
                return false;
            int iterations = (int)Math.Ceiling((double)first.Length / BYTES_TO_READ);
            using (FileStream fs1 = first.OpenRead())
                using (FileStream fs2 = second.OpenRead()) {
                    byte[] one = new byte[BYTES_TO_READ];
                    byte[] two = new byte[BYTES_TO_READ];
                    for (int i = 0; i < iterations; i++) {
                        fs1.Read(one, 0, BYTES_TO_READ);
                        fs2.Read(two, 0, BYTES_TO_READ);
                        if (BitConverter.ToInt64(one, 0) != BitConverter.ToInt64(two, 0))
                            return false;
                        }
                    }
            return true;
        }
        /// <summary>
        /// A string is written with Encoding.Default, the system ANSI code page on .NET Framework.
        /// Any other object is written as its ToString line with StreamWriter's default UTF-8.
        /// </summary>
        void StoreToFile(String path, object obj) {
            if (obj.GetType() == typeof(string)) {
                using (StreamWriter stream = new StreamWriter(path, false, System.Text.Encoding.Default)) {
                    stream.Write((string)obj);
                    }
                }
            else {
                using (StreamWriter stream = new StreamWriter(path)) {
                    stream.WriteLine(obj);
                    }
                }
            }
        /// <summary>
        /// Formats with the current culture, then replaces its decimal separator with a point.
        /// Under a comma culture, 55,75 becomes 55.75, so the exported tables look the same on any
        /// system.
        /// </summary>
        private string ConvertDoubleToStrWithPoint(double val) {
            string str = val.ToString();
            char separator = Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            if (separator != '.')
                str = str.Replace(separator, '.');
            return str;
            }
        /// <summary>
        /// Shows the message together with the name of the method that threw.
        /// </summary>
        private void ShowException(Exception e) {
            MessageBox.Show("Exception: " + e.Message + "Method: " + e.TargetSite.Name,
                "Неожиданное исключение", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        private void ShowExceptions(List<Exception> exceptions) {
            string text = "";
            foreach (Exception e in exceptions)
                text = text + "Exception: " + e.Message + "Method: " + e.TargetSite.Name + Environment.NewLine;
            MessageBox.Show(text, "Неожиданные исключения", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        #endregion Экспорт проекта
        #region Работа с маршрутами
        #region Работа с ListBoxTracks
        /// <summary>
        /// The selection drives the grid: the description is refreshed and the grid is rebound to
        /// the newly selected track.
        /// </summary>
        private void listBoxTracks_SelectedIndexChanged(object sender, EventArgs e) {
            ListBoxTracksShowSelectedTrackDescr();
            UpdateDataGridView();
        }
        private void listBoxTracks_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete)
                ListBoxTracksRemoveSelectedTrack();
            }
        /// <summary>
        /// A double-click on an item opens rename. On empty space below the items, IndexFromPoint
        /// returns -1 and nothing happens.
        /// </summary>
        private void listBoxTracks_MouseDoubleClick(object sender, MouseEventArgs e) {
            if( ((ListBox)sender).IndexFromPoint(e.Location) != -1)
                ListBoxTracksEditSelectedTrack();
            }
        /// <summary>
        /// Binds the list to the project's track list, so adding, removing and moving tracks there
        /// updates the list box.
        /// </summary>
        private void InitListBoxTracks() {
            BindingList<Track> tracks   = currProject.GetTracks();
            listBoxTracks.DataSource    = tracks;
            listBoxTracks.DisplayMember = "Name";
            }
        /// <summary>
        /// With one item, the index is first set to -1, so that setting it to 0 counts as a change
        /// and raises SelectedIndexChanged, which binds the grid to the new track.
        /// </summary>
        private void ListBoxTracksSelectLastTrack() {
            if( listBoxTracks.Items.Count == 1 )
                listBoxTracks.SelectedIndex = -1;
            listBoxTracks.SelectedIndex = listBoxTracks.Items.Count - 1;
            }
        delegate void GetListBoxTracksSelectedTrackCallback(ref int index);
        /// <summary>
        /// Reads SelectedIndex. When called from a thread other than the UI thread, it calls itself
        /// again through Invoke.
        /// </summary>
        private void GetListBoxTracksSelectedTrack(ref int index) {
            if (listBoxTracks.InvokeRequired) {
                GetListBoxTracksSelectedTrackCallback d =
                    new GetListBoxTracksSelectedTrackCallback(GetListBoxTracksSelectedTrack);
                this.Invoke(d, new object[] { index });
                }
            else {
                index = listBoxTracks.SelectedIndex;
                }
            }
        /// <summary>
        /// Maps the list's selected index to the project's track. -1 gives null, which callers
        /// treat as no track selected.
        /// </summary>
        private Track ListBoxTracksGetSelectedTrack() {
            int index = 0;
            GetListBoxTracksSelectedTrack(ref index);
            if (index != -1)
                return currProject.GetTracks()[index];
            else
                return null;
            }
        /// <summary>
        /// Asks before removing. Binding then moves the selection, and the grid is rebound to
        /// whatever is selected afterwards.
        /// </summary>
        private void ListBoxTracksRemoveSelectedTrack() {
            if( CheckForEmptySelectedTrack() )
                return;
            int index = listBoxTracks.SelectedIndex;
            if( index != -1 ) {
                DialogResult dialogResult = MessageBox.Show("Удалить выбранный маршрут?", "Вопрос", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if( dialogResult == DialogResult.OK ) {
                    currProject.GetTracks().RemoveAt(index);
                    ListBoxTracksShowSelectedTrackDescr();
                    UpdateDataGridView();
                    }
                }
            else
                MessageBox.Show("Не выбран маршрут для удаления", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        /// <summary>
        /// The dialog gets the whole track list, edit mode and the current name. On OK the track is
        /// renamed, and ListBoxTracksShowSelectedTrackDescr refreshes the list and the description.
        /// </summary>
        private void ListBoxTracksEditSelectedTrack() {
            if (CheckForEmptySelectedTrack())
                return;
            Track track = ListBoxTracksGetSelectedTrack();
            if (track != null) {
                FormAddTrack dialog = new FormAddTrack();
                dialog.tracks   = currProject.GetTracks();
                dialog.Icon     = this.Icon;
                dialog.editMode = true;
                dialog.TrackName = track.Name;
                dialog.ShowDialog();
                if (dialog.dialogResult == DialogResult.OK) {
                    track.Rename(dialog.TrackName);
                    ListBoxTracksShowSelectedTrackDescr();
                    }
                }
            else
                MessageBox.Show("Не выбран маршрут для редактирования", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        private void ListBoxTracksMoveUpSelectedTrack() {
            if (CheckForEmptySelectedTrack())
                return;
            ListBoxTracksMoveUpTrack(listBoxTracks.SelectedIndex);
            }
        /// <summary>
        /// Acts only for indexes 1 to Count-1. It removes the track, inserts it one place higher
        /// and keeps it selected: index 2 moves to 1.
        /// </summary>
        private void ListBoxTracksMoveUpTrack(int index) {
            ListBox listBox = listBoxTracks;
            if (index > 0 && index < listBox.Items.Count) {
                BindingList<Track> tracks = currProject.GetTracks();
                Track selectedTrack = tracks[index];
                tracks.Remove(selectedTrack);
                tracks.Insert(index - 1, selectedTrack);
                listBox.SelectedIndex = index - 1;
                }
            }
        private void ListBoxTracksMoveDownSelectedTrack() {
            if (CheckForEmptySelectedTrack())
                return;
            ListBoxTracksMoveDownTrack(listBoxTracks.SelectedIndex);
            }
        /// <summary>
        /// Acts only for indexes 0 to Count-2, moving the track one place lower and keeping it
        /// selected.
        /// </summary>
        private void ListBoxTracksMoveDownTrack(int index) {
            ListBox listBox = listBoxTracks;
            if (index >= 0 && index < listBox.Items.Count - 1) {
                BindingList<Track> tracks = currProject.GetTracks();
                Track selectedTrack = tracks[index];
                tracks.Remove(selectedTrack);
                tracks.Insert(index + 1, selectedTrack);
                listBox.SelectedIndex = index + 1;
                }
            }
        #endregion Работа с ListBoxTracks
        /// <summary>
        /// Updates the door-warning label and refreshes the list so renamed tracks show their new
        /// names. It then writes the selected track's name with a count of stops (every type other
        /// than near object) and a count of near objects.
        /// </summary>
        private void ListBoxTracksShowSelectedTrackDescr() {
            string status;
            if (currProject.doorPreventFile == null || currProject.doorPreventFile == "")
                status = "не выбран";
            else
                status = Path.GetFileNameWithoutExtension(currProject.doorPreventFile);
            labelCurrDoorPreventFile.Text = status;
            // Mono raises SelectedIndexChanged again on Refresh, which would call this again, and
            // may drop the selection, which is put back.
            int selectedIndex = listBoxTracks.SelectedIndex;
            listBoxTracks.SelectedIndexChanged -= listBoxTracks_SelectedIndexChanged;
            ((CurrencyManager)BindingContext[listBoxTracks.DataSource]).Refresh();
            listBoxTracks.SelectedIndex = selectedIndex;
            listBoxTracks.SelectedIndexChanged += listBoxTracks_SelectedIndexChanged;
            Track selectedTrack = ListBoxTracksGetSelectedTrack();
            if (selectedTrack != null) {
                int stopCount = 0;
                int nearCount = 0;
                foreach (Stop stop in selectedTrack.Stops) {
                    if (stop.typeOfPoint != Stop.TYPE_OF_POINT.NEAR_OBJ_POINT)
                        stopCount++;
                    else nearCount++;
                }
                textBoxTrackDescription.Text =
                    "Название маршрута: " + selectedTrack.Name + Environment.NewLine +
                    "Количество остановок: " + stopCount.ToString() + Environment.NewLine +
                    "Количество близких объектов: " + nearCount.ToString();
                }
            else
                textBoxTrackDescription.Text = "";
            }
        #endregion Работа с маршрутами

        /// <summary>
        /// Marks the project as new only when the user agrees to drop the current one. With
        /// currProject null, as on the first load, no prompt is shown.
        /// </summary>
        private bool CreateNewProject() {
            bool exec = false;
            if (currProject == null)
                exec = true;
            else
                exec = PreventForCreationNewProject();
            if (exec) {
                // firstLaunch sends the next Save through Save As and makes the title show the
                // new-project name.
                firstLaunch = true;
                currProject = new Project();
                projectFilePath = "";
                selectedDir = "";
                // Rebinds the list and the grid to the empty project; the grid keeps its columns.
                InitListBoxTracks();
                InitDataGridView();
                ListBoxTracksShowSelectedTrackDescr();
                ShowPrjNameOnCaption();
                }  
            return exec;
            }        
        private void ShowPrjNameOnCaption() {
            string prjName;
            if (firstLaunch)
                prjName = newPrgName;
            else
                prjName = Path.GetFileNameWithoutExtension(projectFilePath);
            // An empty path, as for a new project, also gives the new-project name.
            if (prjName == null || prjName == "")
                prjName = newPrgName;
            string version  = System.Reflection.Assembly.GetExecutingAssembly ().GetName ().Version.Major.ToString ()
                            + "." + System.Reflection.Assembly.GetExecutingAssembly ().GetName ().Version.Minor.ToString ()
                            + " -";
            Text = defaultCaption + version + " (" + prjName + ")";
            }
        /// <summary>
        /// The new track is appended through the project and then selected, which binds the grid to
        /// its empty stop list.
        /// </summary>
        private void AddTrack() {
            FormAddTrack dialog = new FormAddTrack();
            dialog.tracks = currProject.GetTracks();
            dialog.Icon = this.Icon;
            dialog.ShowDialog();
            if (dialog.dialogResult == DialogResult.OK) {
                Track track = new Track(dialog.TrackName);
                currProject.AddTrack(track);
                ListBoxTracksSelectLastTrack();
                }
            }
        /// <summary>
        /// Opens in the folder of the current warning file when that folder exists. A file that
        /// Wave.CheckWavFileHeader rejects is ignored. An accepted file under the project folder is
        /// stored with the marker prefix.
        /// </summary>
        private void SelectDoorPreventFile() {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.RestoreDirectory = true;
            string newPath = RetAbsolutePath (currProject.doorPreventFile);
            if (Directory.Exists(Path.GetDirectoryName(newPath)))
                    dialog.InitialDirectory = Path.GetDirectoryName (newPath);           
            dialog.Title        = "Выбрать аудиофайл";
            dialog.Multiselect  = false;
            dialog.Filter =  "WAV аудиофайлы (*.wav)|*.wav|All files (*.*)|*.*";
            dialog.FilterIndex  = 1;
            if (dialog.ShowDialog() == DialogResult.OK) {
                newPath = dialog.FileName;
                if (newPath != null) {
                    if (!Wave.CheckWavFileHeader (newPath))
                        return;
                    RetRelativePath (ref newPath);
                    currProject.doorPreventFile = newPath;
                    ListBoxTracksShowSelectedTrackDescr ();
                    }
                }
            }
        /// <summary>
        /// On OK, GetNumTrackFiles rewrites the chosen path in relative form and registers it in
        /// the project list. The header is then checked on the absolute path, and only a file that
        /// passes is written back through the two refs: the file name for the cell and the path for
        /// the stop.
        /// </summary>
        private void GetTrackSoundFile(ref string soundtrackFilePath, ref object soundtrackFileName) {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.RestoreDirectory = true;
            string newPath = RetAbsolutePath (soundtrackFilePath);
            if (Directory.Exists(Path.GetDirectoryName(newPath)))
                    dialog.InitialDirectory = Path.GetDirectoryName (newPath);
            dialog.Title        = "Выбрать аудиофайл";
            dialog.Multiselect  = false;
            dialog.Filter =  "WAV аудиофайлы (*.wav)|*.wav|All files (*.*)|*.*";
            dialog.FilterIndex  = 1;
            if (dialog.ShowDialog() == DialogResult.OK) {
                newPath = dialog.FileName;
                if (newPath != null && GetNumTrackFiles (ref newPath) != 0) {
                    if (!Wave.CheckWavFileHeader (RetAbsolutePath(newPath)))
                        return;
                    soundtrackFileName = Path.GetFileNameWithoutExtension(RetAbsolutePath(newPath));
                    soundtrackFilePath = newPath;
                    }
                }
            }
        /// <summary>
        /// Example: with the project file in 'C:\prj', '$PROJ_DIR\snd\1.wav' becomes
        /// 'C:\prj\snd\1.wav'. Null, and paths without the marker, are returned unchanged.
        /// </summary>
        private string RetAbsolutePath(string path) {
            if (path != null && path.Contains(relPathCode))
                path = Path.GetDirectoryName(projectFilePath) + path.Replace(relPathCode, "");
            return path;
            }
        /// <summary>
        /// Gives every sound file of the project its full path while projectFilePath still names the
        /// old project file, so that the files are still found once the project is saved elsewhere.
        /// </summary>
        private void RetAbsolutePaths() {
            for (int i = 0; i < currProject.sndTrkFiles.Count; i++)
                currProject.sndTrkFiles[i] = RetAbsolutePath(currProject.sndTrkFiles[i]);
            foreach (Track track in currProject.GetTracks())
                foreach (Stop stop in track.Stops) {
                    stop.currStopTrack = RetAbsolutePath(stop.currStopTrack);
                    stop.nxtStopTrack = RetAbsolutePath(stop.nxtStopTrack);
                    }
            currProject.doorPreventFile = RetAbsolutePath(currProject.doorPreventFile);
            }
        /// <summary>
        /// Replaces the project folder inside the path with the marker, so 'C:\prj\snd\1.wav'
        /// becomes '$PROJ_DIR\snd\1.wav'. Nothing changes while there is no project file. The match
        /// is a case-sensitive substring test.
        /// </summary>
        private void RetRelativePath(ref string path) {
            if (String.IsNullOrEmpty(projectFilePath))
                return;
            string projectDir = Path.GetDirectoryName(projectFilePath);
            if (projectDir != null && path.Contains(projectDir))
                path = relPathCode + path.Replace(Path.GetDirectoryName(projectFilePath), "");
            }
        /// <summary>
        /// Keeps only files that some stop names as its current or next file, compared as exact
        /// strings. The door-warning file lives in doorPreventFile and is not touched here. Removal
        /// waits until the scan ends, because the list cannot change while it is being enumerated.
        /// </summary>
        private void RemoveUnusedSoundTracks() {
            if (currProject.sndTrkFiles == null)
                return;
            List<string> forRemove = new List<string>();
            foreach (string trkFile in currProject.sndTrkFiles) {
                bool trkFileIsUsed = false;
                foreach (Track track in currProject.GetTracks()) {
                    foreach (Stop stop in track.Stops)
                        if (stop.currStopTrack == trkFile || stop.nxtStopTrack == trkFile) {
                            trkFileIsUsed = true;
                            break;
                            }
                    if (trkFileIsUsed)
                        break;
                    }
                if (!trkFileIsUsed)
                    forRemove.Add(trkFile);
                }
            foreach (var item in forRemove) {
                currProject.sndTrkFiles.Remove(item);
                }
            forRemove.Clear();
        }
        /// <summary>
        /// Returns the 1-based number of the file in sndTrkFiles, appending it when absent, and 0
        /// for null or empty. The given path and every list entry are made relative first, so the
        /// same file stored in both forms compares equal: a list ['$PROJ_DIR\a.wav'] gives 1 for
        /// 'C:\prj\a.wav'. The ref path is left in relative form.
        /// </summary>
        private UInt16 GetNumTrackFiles(ref string filePath) {
            if (filePath == null || filePath == "")
                    return 0;
            RetRelativePath (ref filePath);
            for (int i = 0; i < currProject.sndTrkFiles.Count; i++) {
                string trkPathStr = currProject.sndTrkFiles [i];
                RetRelativePath(ref trkPathStr);
                currProject.sndTrkFiles [i] = trkPathStr;
                if (trkPathStr.Equals (filePath)) {
                    return (UInt16)(currProject.sndTrkFiles.IndexOf(trkPathStr) + 1);
                    }
                }
            // Numbers must fit in UInt16, so the list stops growing at 65534 entries; past that, 0
            // is returned after the message.
            if (currProject.sndTrkFiles.Count >= UInt16.MaxValue - 1) {
                MessageBox.Show("Превышено максимальное количество записей для данной таблицы", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
                }
            currProject.sndTrkFiles.Add(filePath);
            return (UInt16)(currProject.sndTrkFiles.IndexOf(filePath) + 1);
        }
        /// <summary>
        /// True, after a message, when no track is selected or the selected track has no stops.
        /// </summary>
        private bool CheckForEmptyStops() {
            if (CheckForEmptySelectedTrack ())
                return true;
            if (ListBoxTracksGetSelectedTrack().Stops.Count == 0) {
                MessageBox.Show("Текущий маршрут еще пуст", "Внимание", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
                }
            return false;
            }
        /// <summary>
        /// Returns true, meaning go ahead, for an empty project or an unchanged one. Otherwise it
        /// asks and returns true only on OK.
        /// </summary>
        private bool PreventForCreationNewProject() {
            if (!currProject.IsEmpty) {
                if (HasBeenChanges()) {
                    DialogResult dialogResult = MessageBox.Show("Проект был изменен. Все несохраненные данные будут утеряны. Подтверждаете выполнение операции?", "Вопрос", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (dialogResult != DialogResult.OK)
                        return false;
                    }
                }
            return true;
            }
        /// <summary>
        /// A point at 0,0 counts as unset, so the dialog opens at the last chosen point. On OK, the
        /// result, the zoom and the map source are kept for next time. The track's stops are passed
        /// as markers.
        /// </summary>
        private void GetGPS_PointCoordinate(ref double pointLat, ref double pointLong) {
            GMapForm dialog = new GMapForm();
            dialog.Icon = Icon;
            dialog.Text = "Поиск объекта на карте";
            if( pointLat == 0 && pointLong == 0 )
                dialog.retPoint = (double[])lastPoint.Clone();
            else
                dialog.retPoint = new double[] {pointLat, pointLong};
            dialog.Zoom = lastZoom;
            dialog.mapProviderIndex = lastMapProviderIndex;
            CreateStopsDescrArray(dialog);
            dialog.ShowDialog();
            if (dialog.dialogResult == DialogResult.OK) {
                pointLat = dialog.retPoint[0];
                pointLong = dialog.retPoint[1];
                lastPoint = (double[])dialog.retPoint.Clone();
                lastZoom = dialog.Zoom;
                lastMapProviderIndex = dialog.mapProviderIndex;
                }
            }
        /// <summary>
        /// Opens the map for viewing only: the accept button is hidden and the zoom fits all
        /// markers. Only the chosen map source is remembered afterwards.
        /// </summary>
        private void ShowCurrentTrack() {
            if (CheckForEmptyStops())
                return;
            GMapForm dialog = new GMapForm();
            dialog.Icon = Icon;
            dialog.Text = "Просмотр объектов маршрута";
            dialog.buttonCancel.Text = "Завершить просмотр";
            dialog.buttonAcceptCoordinate.Visible = false;
            dialog.Zoom = lastZoom;
            dialog.mapProviderIndex = lastMapProviderIndex;
            dialog.zoomToFitAllMarkers = true;
            CreateStopsDescrArray(dialog);
            dialog.ShowDialog();
            lastMapProviderIndex = dialog.mapProviderIndex;
            }
        /// <summary>
        /// Stops at 0,0 count as having no coordinates and are left off the map. The marker list is
        /// created only when at least one stop qualifies, so otherwise it stays null.
        /// </summary>
        private void CreateStopsDescrArray(GMapForm mapForm) {
            foreach (Stop stop in ListBoxTracksGetSelectedTrack().Stops) {
                if (stop.GPS_PointLat != 0 || stop.GPS_PointLong != 0) {
                    if (mapForm.stopsMarkers == null)
                        mapForm.stopsMarkers = new List<GMapForm.StopDescr>();
                    GMapForm.StopDescr stopDescr = new GMapForm.StopDescr();
                    stopDescr.name      = stop.Name;
                    stopDescr.pointLat  = stop.GPS_PointLat;
                    stopDescr.pointLong = stop.GPS_PointLong;
                    stopDescr.radius    = stop.Radius;
                    stopDescr.type      = stop.typeOfPoint;
                    mapForm.stopsMarkers.Add(stopDescr);
                    }
                }
            }
        /// <summary>
        /// Appends messages to PrjTrackErrors instead of returning them, so several tracks can be
        /// checked before a single report. Each stop is checked for a name, coordinates and a zone
        /// of at least 30 m. A null stop name is replaced by an empty one in the Stop itself.
        /// </summary>
        private void CheckForTrackErrors(Track track) {
            if (track == null)
                return;
            if (track.Name == "" || track.Name == null)
                PrjTrackErrors += "Пустое название маршрута" + Environment.NewLine;
            BindingList<Stop> stops = track.Stops;
            foreach (Stop stop in stops) {
                if (stop.Name == null)
                    stop.Name = "";
                string stopID = "\"" + stop.Name + "\" маршрута \"" + track.Name + "\"";
                if (stop.Name == "") {
                    PrjTrackErrors += "Пустое название остановки №" +
                                        (stops.IndexOf(stop) + 1).ToString() +
                                        " маршрута " + track.Name +Environment.NewLine;
                    }
                if (stop.GPS_PointLat == 0 && stop.GPS_PointLong == 0)
                    PrjTrackErrors += "Не заданы координаты остановки " +
                                        stopID + Environment.NewLine;
                if (stop.Radius < 30)
                    PrjTrackErrors += "Зона менее 30 метров для остановки " + 
                                        stopID + Environment.NewLine;
                // Near objects skip these checks: only stops need a dwell time and at least one
                // sound file, and every file they name must exist.
                if (stop.typeOfPoint != Stop.TYPE_OF_POINT.NEAR_OBJ_POINT) {
                    if (stop.DurationOfStop == 0)
                        PrjTrackErrors += "Не задано время стоянки для остановки " + 
                                            stopID + Environment.NewLine;
                    if (stop.currStopTrack == null && stop.nxtStopTrack == null)
                        PrjTrackErrors += "Не заданы звуковые файлы оповещения для остановки " + 
                                            stopID + Environment.NewLine;
                    if (stop.currStopTrack != null) {
                        string trkPath = RetAbsolutePath(stop.currStopTrack);
                        if (!File.Exists(trkPath))
                            PrjTrackErrors += "Не найден звуковой файл оповещения для остановки "
                                + stopID + Environment.NewLine + trkPath + Environment.NewLine;
                        }
                    if (stop.nxtStopTrack != null) {
                        string trkPath = RetAbsolutePath(stop.nxtStopTrack);
                        if (!File.Exists(trkPath))
                            PrjTrackErrors += "Не найден звуковой файл оповещения для остановки "
                                + stopID + Environment.NewLine + trkPath + Environment.NewLine;
                        }
                    }

                }
            // Each pair of a stop and a later stop is compared once, and pairs with the same
            // coordinates and radius are skipped. Zones count as overlapping when the distance is
            // below r1 + r2 + Track.STOP_IN_OUT_ZONE_HYSTER. If that margin were 20, radii 50 and
            // 40 would flag any distance under 110.
            foreach (Stop stop in stops) {
                for (int i = stops.IndexOf(stop) + 1; i < stops.Count; i++) {
                    Stop stop2 = stops[i];
                    if (stop.GPS_PointLat != stop2.GPS_PointLat ||
                        stop.GPS_PointLong != stop2.GPS_PointLong ||
                        stop.Radius != stop2.Radius) {
                        bool intersects = false;
                        UInt16 radius1 = stop.Radius;
                        UInt16 radius2 = stop2.Radius;
                        if (Track.GetGPS_2_PointDistance(
                                stop.GPS_PointLat, stop.GPS_PointLong,
                                stop2.GPS_PointLat, stop2.GPS_PointLong) <
                                radius1 + radius2 + Track.STOP_IN_OUT_ZONE_HYSTER) {
                            intersects = true;
                            }
                        if (intersects) {
                            string stopID = "\"" + stop.Name + "\" и \"" +
                                            stop2.Name + "\" " +" таблицы \"" + track.Name + "\"";
                            PrjTrackErrors += "Пересечение зон для остановок " + stopID + Environment.NewLine;
                            }
                        }
                    }
                }
            }
        /// <summary>
        /// Collects door-file errors and the errors of every track, then shows them. With
        /// yesNoCancel true, the user's answer is returned, and callers go on only on Yes. With no
        /// errors, Yes is returned without asking.
        /// </summary>
        private DialogResult CheckForProjectErrors(bool yesNoCancel) {
            if (currProject.doorPreventFile == null || currProject.doorPreventFile == "" )
                PrjTrackErrors += "Не задан звуковой файл предупреждения о закрытии дверей" 
                + Environment.NewLine;
            else
                if (!File.Exists (RetAbsolutePath(currProject.doorPreventFile)))
                    PrjTrackErrors += "Звуковой файл предупреждения о закрытии дверей не найден"
                    + Environment.NewLine;
            foreach (Track track in currProject.GetTracks()) {
                CheckForTrackErrors (track);
                }
            return ShowPrjTrackErrors(yesNoCancel);
        }
        /// <summary>
        /// Object.Equals calls Project's Equals when both objects are set. Before any save point
        /// exists, storedProject is null and a non-null project counts as changed.
        /// </summary>
        private bool HasBeenChanges() {
            return !Object.Equals(currProject, storedProject);
            }
        /// <summary>
        /// A separate copy is kept so that later edits to currProject can be compared against it.
        /// </summary>
        private void CreateSavePoint(){
            storedProject = (Project)currProject.Clone();
            }
        /// <summary>
        /// Empties PrjTrackErrors after showing it, so the next check starts clean. With
        /// yesNoCancel false, it only informs and returns Yes. Otherwise it adds a hint that names
        /// the system's Yes caption and returns the user's choice.
        /// </summary>
        private DialogResult ShowPrjTrackErrors(bool yesNoCancel) {
            if (PrjTrackErrors == "") {
                if (!yesNoCancel)
                    MessageBox.Show("Ошибок не обнаружено", "Уведомление", 
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                return DialogResult.Yes;
                }
            if (!yesNoCancel) {
                MessageBox.Show(PrjTrackErrors, "Ошибки", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                PrjTrackErrors = "";
                return DialogResult.Yes;
                }
            PrjTrackErrors = "Обнаружены ошибки. Если желаете продолжить операцию - нажмите кнопку \"" + yesCaption + "\"" +
            Environment.NewLine + Environment.NewLine + PrjTrackErrors;
            DialogResult dialogResult = MessageBox.Show(PrjTrackErrors, "Ошибки", 
            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error);
            PrjTrackErrors = "";
            return dialogResult;
            }
        private DialogResult ShowPrjTrackErrors() {
            return ShowPrjTrackErrors (false);
            }
        #endregion Service methods
        }
    }
