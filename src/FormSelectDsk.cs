/*
 * Lets the user pick a ready drive from a grid, limited to removable drives by default, and stores
 * the choice in selectedDrive with dialogResult set to OK. The grid columns are built in the
 * constructor and the rows are filled on Load. Toggling the checkbox or receiving a device-change
 * message rebuilds both, because which columns exist depends on showOnlyRemovableDrives. The
 * select button, a row double-click and Enter all call TryToSelectDrive, which re-reads the drives
 * and finds the one whose name and label match the selected row's text.
 */
using System;
using System.Windows.Forms;
using System.IO;

public partial class FormSelectDsk : Form {
    public DriveInfo selectedDrive;
    /// <summary>
    /// Set to Cancel in the constructor and changed to OK only together with selectedDrive, so any
    /// other way of closing leaves Cancel.
    /// </summary>
    public DialogResult dialogResult;
    private DriveInfo[] allDrives;
    /// <summary>
    /// When false, the extra removableState column exists, and FillDataGridViewDskDrives writes to
    /// it by name.
    /// </summary>
    private bool showOnlyRemovableDrives;
    private const int WM_DEVICECHANGE = 0x0219;

    public FormSelectDsk() {
        InitializeComponent();

        // Set before the columns are built so that the first layout matches the checkbox, which
        // the designer creates checked.
        showOnlyRemovableDrives = true;
        dialogResult = DialogResult.Cancel;

        ReinitDataGridViewDskDrivesColumns();
    }

    private void FormSelectDsk_Load(object sender, EventArgs e) {
        FillDataGridViewDskDrives();
    }

    private void checkBoxShowOnlyRemovableDrives_CheckedChanged(object sender, EventArgs e) {
        CheckBox cb = (CheckBox)sender;
        showOnlyRemovableDrives = cb.Checked;
        // Columns are rebuilt before refilling because filling writes the removableState cell
        // whenever the filter is off.
        ReinitDataGridViewDskDrivesColumns();
        FillDataGridViewDskDrives();
    }

    private void buttonSelect_Click(object sender, EventArgs e) {
        TryToSelectDrive();
    }

    private void dataGridViewDskDrives_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
        // RowIndex is -1 when the column header is double-clicked, and that must not select a
        // drive.
        if(e.RowIndex != -1) {
            TryToSelectDrive();
        }
    }

    private void dataGridViewDskDrives_KeyDown(object sender, KeyEventArgs e) {
        if(e.KeyCode == Keys.Enter) {
            TryToSelectDrive();
        }        
    }

    private void buttonCancel_Click(object sender, EventArgs e) {
        Close();
    }

    protected override void WndProc(ref Message m) {
        // The base handler runs first, and then every WM_DEVICECHANGE refreshes the list, for
        // example when a USB stick is plugged in.
        base.WndProc(ref m);
        if(m.Msg == WM_DEVICECHANGE) {
            ReinitDataGridViewDskDrivesColumns();
            FillDataGridViewDskDrives();
        }
    }

    /// <summary>
    /// A drive is found only if it is still ready and its "Name VolumeLabel" text equals the row's
    /// cell; for example, the row "E:\ STICK" matches drive E:\ with label STICK. Each failed path
    /// shows a message and keeps the form open.
    /// </summary>
    private void TryToSelectDrive() {
        if(dataGridViewDskDrives.SelectedRows.Count == 1) {
            DataGridViewRow cur = dataGridViewDskDrives.SelectedRows[0];
            // The drives are re-read instead of using the list from the last fill, so a device
            // removed since then will not match.
            allDrives = DriveInfo.GetDrives();
            foreach(DriveInfo curDrive in allDrives) {
                if(curDrive.IsReady && cur.Cells["driveLabelName"].Value.ToString() == (curDrive.Name + " " + curDrive.VolumeLabel)) {
                    // A matching drive with any format other than FAT32 ends the search with an
                    // error.
                    if(curDrive.DriveFormat != "FAT32") {
                        MessageBox.Show("Выбранный диск имеет файловую систему \nотличную от FAT32.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    bool driveSelectFlag = false;
                    if (curDrive.DriveType != DriveType.Removable) {
                        if (MessageBox.Show("Выбранный диск не является съемным носителем.\nВыбрать несъемный носитель?", "Уведомление", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK) {
                            driveSelectFlag = true;
                        }
                    } else {
                        driveSelectFlag = true;
                    }
                    // If the user declines a non-removable drive, the loop goes on, and with no
                    // other match it ends in the "not found" message.
                    if (driveSelectFlag) {
                        selectedDrive = curDrive;
                        dialogResult = DialogResult.OK;
                        Close();
                        return;
                    }
                }
            }
            MessageBox.Show("Выбранный диск не найден. Повторите выбор", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        } else {
            MessageBox.Show("Не выбран диск", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

    }

    /// <summary>
    /// The columns are recreated from scratch, and removableState is added first, only when the
    /// filter is off. With AutoGenerateColumns off, a data source cannot add columns.
    /// </summary>
    private void ReinitDataGridViewDskDrivesColumns() {
        dataGridViewDskDrives.Columns.Clear();
        dataGridViewDskDrives.DataSource = null;
        dataGridViewDskDrives.AutoGenerateColumns = false;
        dataGridViewDskDrives.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        if(!showOnlyRemovableDrives) {
            DataGridViewTextBoxColumn removableState = new DataGridViewTextBoxColumn();
            removableState.Name = "removableState";
            removableState.HeaderText = "Съемный";
            removableState.Width = 60;
            removableState.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            removableState.Resizable = DataGridViewTriState.False;
            dataGridViewDskDrives.Columns.Add(removableState);
        }
        DataGridViewTextBoxColumn driveLabelName = new DataGridViewTextBoxColumn();
        driveLabelName.Name = "driveLabelName";
        driveLabelName.HeaderText = "Имя";
        driveLabelName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        driveLabelName.Resizable = DataGridViewTriState.False;
        dataGridViewDskDrives.Columns.Add(driveLabelName);

        DataGridViewTextBoxColumn driveFormat = new DataGridViewTextBoxColumn();
        driveFormat.Name = "driveFormat";
        driveFormat.HeaderText = "Формат";
        driveFormat.Width = 55;
        driveFormat.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        driveFormat.Resizable = DataGridViewTriState.False;
        dataGridViewDskDrives.Columns.Add(driveFormat);

        DataGridViewTextBoxColumn totalSize = new DataGridViewTextBoxColumn();
        totalSize.Name = "totalSize";
        totalSize.HeaderText = "Размер";
        totalSize.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        totalSize.Resizable = DataGridViewTriState.False;
        dataGridViewDskDrives.Columns.Add(totalSize);

        DataGridViewTextBoxColumn availableSpace = new DataGridViewTextBoxColumn();
        availableSpace.Name = "availableSpace";
        availableSpace.HeaderText = "Доступно";
        availableSpace.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        availableSpace.Resizable = DataGridViewTriState.False;
        dataGridViewDskDrives.Columns.Add(availableSpace);
    }

    /// <summary>
    /// Drives that are not ready are skipped, since reading their format or size would throw. Each
    /// added row is the last one, so its cells are set by column name right after Rows.Add.
    /// </summary>
    private void FillDataGridViewDskDrives() {
        dataGridViewDskDrives.Rows.Clear();
        allDrives = DriveInfo.GetDrives();
        foreach(DriveInfo curDrive in allDrives) {
            bool addRow = false;
            if(curDrive.IsReady) {
                if(showOnlyRemovableDrives) {
                    if(curDrive.DriveType == DriveType.Removable) {
                        addRow = true;
                    }
                } else {
                    addRow = true;
                }
            }
            if(addRow) {
                dataGridViewDskDrives.Rows.Add();
                DataGridViewRow cur = dataGridViewDskDrives.Rows[dataGridViewDskDrives.Rows.Count - 1];
                if(!showOnlyRemovableDrives) {
                    if(curDrive.DriveType == DriveType.Removable) {
                        cur.Cells["removableState"].Value = true;
                    } else {
                        cur.Cells["removableState"].Value = false;
                    }
                }
                cur.Cells["driveLabelName"].Value = curDrive.Name + " " + curDrive.VolumeLabel;
                cur.Cells["driveFormat"].Value = curDrive.DriveFormat;
                cur.Cells["totalSize"].Value = curDrive.TotalSize;
                cur.Cells["availableSpace"].Value = curDrive.AvailableFreeSpace;
            }
        }
        // With nothing selected, TryToSelectDrive reports that no drive is chosen until the user
        // clicks a row.
        dataGridViewDskDrives.ClearSelection();
    }
}
