/*
 * Tests the stops grid of the main form. They cover inserting, typing, copying, cutting, pasting
 * and deleting rows by keyboard, mouse and context menu, plus name and coordinate limits. They
 * also check sound cells, the door warning label, the playback order of a stop's clips and the
 * route error checker. The helpers act like a user: ChooseInCombo and TypeInCell edit cells, Key
 * sends keys to the form's grid handler, SelectOnly picks one row, and Press clicks. Assertions
 * look at grid cells, the bound Stop objects, the route description and dialog texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ReporterTrackLoader;
using Xunit;

public class StopsTests
{
    /// <summary>
    /// Makes the cell current, starts editing, sets the dropdown's index and ends the edit, so the
    /// choice is committed to the bound Stop.
    /// </summary>
    static void ChooseInCombo(DataGridView grid, int row, string column, int index)
    {
        grid.CurrentCell = grid.Rows[row].Cells[column];
        grid.BeginEdit(true);
        ((ComboBox)grid.EditingControl).SelectedIndex = index;
        grid.EndEdit();
    }

    /// <summary>
    /// Range checks run when EndEdit commits the text, so any message for a bad value appears
    /// during this call.
    /// </summary>
    static void TypeInCell(DataGridView grid, int row, string column, string text)
    {
        grid.CurrentCell = grid.Rows[row].Cells[column];
        grid.BeginEdit(true);
        grid.EditingControl.Text = text;
        grid.EndEdit();
    }

    /// <summary>
    /// Calls the form's handler directly with the grid as sender; modifier keys travel inside the
    /// Keys value.
    /// </summary>
    static void Key(FormMain form, Keys keys)
    {
        Ui.Call(form, "dataGridViewStops_KeyDown", Ui.Get<DataGridView>(form, "dataGridViewStops"), new KeyEventArgs(keys));
    }

    /// <summary>
    /// Setting the current cell first and clearing the selection after it leaves the chosen row as
    /// the current row and the only selected one.
    /// </summary>
    static void SelectOnly(DataGridView grid, int row)
    {
        grid.CurrentCell = grid.Rows[row].Cells[0];
        grid.ClearSelection();
        grid.Rows[row].Selected = true;
    }

    [Fact]
    public void StopsAreInsertedTypedAndMovedBetweenRoutes()
    {
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewStops");
            Ui.AddRoute(form, "Первый");
            Stop a = Ui.AddStop(form, "А");
            Ui.AddStop(form, "В");
            // With row 0 selected, the new stop is inserted after it, between А and В.
            SelectOnly(grid, 0);
            Ui.AddStop(form, "Б");
            Assert.Equal(new[] { "А", "Б", "В" }, Names(grid));
            // Cutting В and pasting with А selected puts it right after А, giving А, В, Б.
            SelectOnly(grid, 2);
            Key(form, Keys.Control | Keys.X);
            SelectOnly(grid, 0);
            Key(form, Keys.Control | Keys.V);
            Assert.Equal(new[] { "А", "В", "Б" }, Names(grid));
            // New stops start as plain stops with a warning before the doors close.
            foreach (DataGridViewRow row in grid.Rows) {
                Assert.Equal("Остановка", row.Cells["typeOfPoint"].Value);
                Assert.Equal("Предупр. до закр.", row.Cells["preventOfClsDoor"].Value);
                }
            // Type index 1 makes row 2 a near object. That blanks its door warning cell and counts
            // it in the route description.
            ChooseInCombo(grid, 2, "typeOfPoint", 1);
            Assert.Equal(Stop.TYPE_OF_POINT.NEAR_OBJ_POINT, ((Stop)grid.Rows[2].DataBoundItem).typeOfPoint);
            Assert.Null(grid.Rows[2].Cells["preventOfClsDoor"].Value);
            Assert.Contains("Количество близких объектов: 1", Ui.Get<TextBox>(form, "textBoxTrackDescription").Text);
            // The warning column edits the same typeOfPoint field: index 2 makes
            // STOP_ALWAYS_PREVENT_POINT and index 0 makes STOP_POINT.
            ChooseInCombo(grid, 0, "preventOfClsDoor", 2);
            Assert.Equal(Stop.TYPE_OF_POINT.STOP_ALWAYS_PREVENT_POINT, a.typeOfPoint);
            ChooseInCombo(grid, 1, "typeOfPoint", 0);
            // Opening and closing the empty warning cell of a near object must not change its
            // type.
            grid.CurrentCell = grid.Rows[2].Cells["preventOfClsDoor"];
            grid.BeginEdit(true);
            grid.EndEdit();
            Assert.Equal(Stop.TYPE_OF_POINT.NEAR_OBJ_POINT, ((Stop)grid.Rows[2].DataBoundItem).typeOfPoint);
            ChooseInCombo(grid, 0, "preventOfClsDoor", 0);
            Assert.Equal(Stop.TYPE_OF_POINT.STOP_POINT, a.typeOfPoint);
            Assert.Equal("Не предупр.", grid.Rows[0].Cells["preventOfClsDoor"].Value);

            // Cutting to a second route moves the same Stop object along with its door setting.
            // Copying and pasting it then adds an equal but distinct Stop.
            SelectOnly(grid, 0);
            Key(form, Keys.Control | Keys.X);
            Ui.AddRoute(form, "Второй");
            Key(form, Keys.Control | Keys.V);
            Assert.Equal(new[] { "А" }, Names(grid));
            Assert.Same(a, grid.Rows[0].DataBoundItem);
            Assert.Equal("Не предупр.", grid.Rows[0].Cells["preventOfClsDoor"].Value);
            SelectOnly(grid, 0);
            Key(form, Keys.Control | Keys.C);
            Key(form, Keys.Control | Keys.V);
            Assert.Equal(new[] { "А", "А" }, Names(grid));
            Assert.NotSame(a, grid.Rows[1].DataBoundItem);
            Assert.Equal(a, grid.Rows[1].DataBoundItem);
            // Going back to the first route shows its two remaining stops, with the near object
            // still showing its type name.
            Ui.Get<ListBox>(form, "listBoxTracks").SelectedIndex = 0;
            Assert.Equal(new[] { "В", "Б" }, Names(grid));
            Assert.Equal("Близкий объект", grid.Rows[1].Cells["typeOfPoint"].Value);
            form.Dispose();
            });
    }

    /// <summary>
    /// Reads the name cell of each row in display order.
    /// </summary>
    static string[] Names(DataGridView grid)
    {
        List<string> names = new List<string>();
        foreach (DataGridViewRow row in grid.Rows)
            names.Add((string)row.Cells["name"].Value);
        return names.ToArray();
    }

    /// <summary>
    /// A press and release of a mouse button on a cell, or on the row header with column -1.
    /// </summary>
    static void Press(DataGridView grid, MouseButtons button, int row, int column)
    {
        // The click lands 5 pixels inside the top left of the target; for a row the rectangle
        // starts at the row header.
        Rectangle bounds = column == -1 ? grid.GetRowDisplayRectangle(row, false) : grid.GetCellDisplayRectangle(column, row, false);
        MouseEventArgs e = new MouseEventArgs(button, 1, bounds.Left + 5, bounds.Top + 5, 0);
        // The grid's own protected mouse handlers run, so row selection happens as it would for a
        // real click.
        Ui.Call(grid, "OnMouseDown", e);
        Ui.Call(grid, "OnMouseUp", e);
    }

    [Fact]
    public void RowsChosenByMouseAndCtrlChordsAreCopiedMovedAndDeleted()
    {
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewStops");
            ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(form, "contextMenuStripDataGridViewStops");
            Ui.AddRoute(form, "Первый");
            Track first = (Track)Ui.Get<ListBox>(form, "listBoxTracks").SelectedItem;
            Ui.AddStop(form, "S1");
            // A left press on a row header selects that row. Ctrl+C then Ctrl+V pastes a copy
            // after it and leaves no cell in edit mode.
            Press(grid, MouseButtons.Left, 0, -1);
            Ui.CtrlChord(grid, Keys.C);
            Press(grid, MouseButtons.Left, 0, -1);
            Ui.CtrlChord(grid, Keys.V);
            Assert.False(grid.IsCurrentCellInEditMode);
            Assert.Equal(new[] { "S1", "S1" }, Names(grid));

            Press(grid, MouseButtons.Left, 0, -1);
            // A right press on a cell of the selected row keeps just that row selected. Menu copy,
            // a right press on row 1's header and menu paste then add a third row.
            Press(grid, MouseButtons.Right, 0, grid.Columns["name"].Index);
            Assert.Same(grid.Rows[0], Assert.Single(grid.SelectedRows));
            Ui.Call(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items["toolStripMenuStopCopy"]));
            Press(grid, MouseButtons.Right, 1, -1);
            Assert.Same(grid.Rows[1], Assert.Single(grid.SelectedRows));
            Ui.Call(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items["toolStripMenuStopPaste"]));
            Assert.Equal(new[] { "S1", "S1", "S1" }, Names(grid));

            // Ctrl+A selects all three rows; cutting and pasting them into a new route leaves the
            // first route's Stops empty.
            Ui.CtrlChord(grid, Keys.A);
            Assert.Equal(3, grid.SelectedRows.Count);
            Ui.CtrlChord(grid, Keys.X);
            Ui.AddRoute(form, "Второй");
            Ui.CtrlChord(grid, Keys.V);
            Assert.Equal(3, grid.Rows.Count);
            Assert.Empty(first.Stops);

            // The current cell stays in row 0 while row 2 is selected; Delete asks for
            // confirmation, removes the selected row and updates the stop count.
            grid.CurrentCell = grid.Rows[0].Cells["name"];
            Press(grid, MouseButtons.Left, 2, -1);
            Assert.Equal(new[] { "Действительно удалить выбранные объекты?" },
                Ui.Answer(() => Key(form, Keys.Delete), DialogResult.OK));
            Assert.Equal(new[] { "S1", "S1" }, Names(grid));
            Assert.Contains("Количество остановок: 2", Ui.Get<TextBox>(form, "textBoxTrackDescription").Text);
            form.Dispose();
            });
    }

    [Fact]
    public void StopLimitsAndCellRules()
    {
        // MAX_QUANT_STOPS is static, so it is restored in finally; otherwise other tests would see
        // the lowered limit.
        int maxStops = Track.MAX_QUANT_STOPS;
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewStops");
            Ui.AddRoute(form, "Маршрут");
            // Leading spaces are dropped and the name is cut: two spaces plus MAX_STOP_NAME_SIZE +
            // 8 letters leave exactly MAX_STOP_NAME_SIZE letters.
            Stop stop = Ui.AddStop(form, "  " + new string('ж', Stop.MAX_STOP_NAME_SIZE + 8));
            Assert.Equal(new string('ж', Stop.MAX_STOP_NAME_SIZE), stop.Name);
            Ui.AddStop(form, "Вторая");
            // With the limit at 2 and two stops present, adding a stop is refused with a message
            // and the grid keeps 2 rows.
            Track.MAX_QUANT_STOPS = 2;
            try {
                SelectOnly(grid, 0);
                Assert.Equal(new[] { "Превышено максимальное количество остановок для данного маршрута" },
                    Ui.Answer(() => Ui.Click(form, "buttonAddStop"), DialogResult.OK));
                Assert.Equal(2, grid.Rows.Count);
                }
            finally {
                Track.MAX_QUANT_STOPS = maxStops;
                }
            // Latitude 91 and longitude -181 are refused, the longitude stays 0.0, and a valid
            // 50.5 is stored.
            Assert.Equal(new[] { "Значение широты должно быть в пределах от -90 до 90" },
                Ui.Answer(() => TypeInCell(grid, 0, "gpsPointLatitude", "91"), DialogResult.OK));
            Assert.Equal(new[] { "Значение долготы должно быть в пределах от -180 до 180" },
                Ui.Answer(() => TypeInCell(grid, 0, "gpsPointLongitude", "-181"), DialogResult.OK));
            TypeInCell(grid, 0, "gpsPointLatitude", "50.5");
            Assert.Equal(0.0, stop.GPS_PointLong);
            Assert.Equal(50.5, stop.GPS_PointLat);

            // With the name cell current and no row selected, Delete clears that cell; with a row
            // selected, it asks and then deletes the stop.
            grid.CurrentCell = grid.Rows[0].Cells["name"];
            grid.ClearSelection();
            Key(form, Keys.Delete);
            Assert.Equal("", stop.Name);
            SelectOnly(grid, 1);
            Assert.Equal(new[] { "Действительно удалить выбранные объекты?" },
                Ui.Answer(() => Key(form, Keys.Delete), DialogResult.OK));
            Assert.Single(((Track)Ui.Get<ListBox>(form, "listBoxTracks").SelectedItem).Stops);
            form.Dispose();
            });
    }

    [Fact]
    public void SoundFilesOfAStopAreCheckedAndShown()
    {
        string dir = Ui.TempDir();
        // The cell shows the Cyrillic file name without its extension, while the Stop keeps the
        // full path.
        string wav = Ui.MakeWav(Path.Combine(dir, "Вокзал.wav"));
        string text = Path.Combine(dir, "note.wav");
        File.WriteAllText(text, "this is not a sound file at all");
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewStops");
            Ui.AddRoute(form, "Маршрут");
            Stop stop = Ui.AddStop(form, "Вокзал");
            int current = grid.Columns["currStopTrackID"].Index;
            int next = grid.Columns["nxtStopTrackID"].Index;
            Ui.Answer(() => Ui.Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(current, 0)), wav);
            Assert.Equal("Вокзал", grid.Rows[0].Cells[current].Value);
            Assert.Equal(wav, stop.currStopTrack);
            // A text file named .wav fails the header check with an exception message, and both
            // the cell and the Stop stay null.
            List<string> texts = Ui.Answer(() => Ui.Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(next, 0)),
                text, DialogResult.OK);
            Assert.StartsWith("Exception: Неверный формат wav файла (chunkSize = ", texts[0]);
            Assert.Null(grid.Rows[0].Cells[next].Value);
            Assert.Null(stop.nxtStopTrack);
            // For a near object, Enter on the next-sound cell is refused with a message.
            stop.typeOfPoint = Stop.TYPE_OF_POINT.NEAR_OBJ_POINT;
            grid.CurrentCell = grid.Rows[0].Cells[next];
            Assert.Equal(new[] { "Для данного типа объекта задать этот параметр невозможно" },
                Ui.Answer(() => Key(form, Keys.Enter), DialogResult.OK));
            form.Dispose();
            });
    }

    [Fact]
    public void DoorWarningFileIsCheckedAndShown()
    {
        string dir = Ui.TempDir();
        // A 22050 Hz stereo 16-bit file with an 18-byte fmt chunk is accepted, and the label shows
        // its name without the extension.
        string wav = Ui.MakeWav(Path.Combine(dir, "Двери.wav"), 22050, 2, 16, 0.1, 18);
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Ui.Answer(() => Ui.Click(form, "buttonSelectDoorPreventFile"), wav);
            Assert.Equal("Двери", Ui.Get<Label>(form, "labelCurrDoorPreventFile").Text);
            form.Dispose();
            });
    }

    [Fact]
    public void PlayingAStopGoesThroughItsClipsAndStops()
    {
        string dir = Ui.TempDir();
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewStops");
            Ui.AddRoute(form, "Маршрут");
            Stop stop = Ui.AddStop(form, "Пустая");
            SelectOnly(grid, 0);
            // A stop with no sound files cannot be played and shows a message.
            Assert.Equal(new[] { "Отсутствуют файлы оповещения" },
                Ui.Answer(() => Ui.Click(form, "buttonPlayStop"), DialogResult.OK));

            stop.currStopTrack = Ui.MakeWav(Path.Combine(dir, "current.wav"));
            stop.nxtStopTrack = Ui.MakeWav(Path.Combine(dir, "next.wav"));
            // The door file lasts 0.6 seconds, so the gap before the next clip can be measured.
            Ui.Get<Project>(form, "currProject").doorPreventFile = Ui.MakeWav(Path.Combine(dir, "door.wav"), seconds: 0.6, fmtSize: 18);
            Ui.Click(form, "buttonPlayStop");
            object player = Ui.Get<object>(form, "player");
            List<string> played = new List<string>();
            List<DateTime> started = new List<DateTime>();
            DateTime end = DateTime.Now.AddSeconds(10);
            // Polls the player every 10 ms for up to 10 seconds while pumping messages. It records
            // each change of sound file and when it was first seen, until the playback timer
            // stops.
            while (Ui.Get<Timer>(form, "playerTimer").Enabled && DateTime.Now < end) {
                System.Media.SoundPlayer sound = Ui.Get<System.Media.SoundPlayer>(player, "soundPlayer");
                string file = sound == null ? null : Path.GetFileName(sound.SoundLocation);
                if (file != null && (played.Count == 0 || played[played.Count - 1] != file)) {
                    played.Add(file);
                    started.Add(DateTime.Now);
                    if (file == "door.wav")
                        Assert.Equal(0.6, Ui.Get<double>(player, "AudioLength"), 6);
                    }
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
                }
            // The clips play as current sound, door warning, then next sound, and the next sound
            // starts no sooner than 0.6 seconds after the door warning.
            Assert.Equal(new[] { "current.wav", "door.wav", "next.wav" }, played);
            Assert.True(started[2] - started[1] >= TimeSpan.FromSeconds(0.6));

            // Starting playback again and pressing Stop must clear every buffer entry and release
            // the sound player.
            Ui.Click(form, "buttonPlayStop");
            Ui.Click(form, "buttonStop");
            Assert.All(Ui.Get<string[]>(form, "sndTrkBuffer"), Assert.Null);
            Assert.Null(Ui.Get<object>(player, "soundPlayer"));
            form.Dispose();
            });
    }

    [Fact]
    public void CheckingARouteListsItsErrors()
    {
        string dir = Ui.TempDir();
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Ui.AddRoute(form, "Маршрут");
            Stop stop = Ui.AddStop(form, "Вокзал");
            // A stop without coordinates is reported by its name and route. With coordinates and
            // only a current sound file, no error is left.
            List<string> texts = Ui.Answer(() => Ui.Click(form, "buttonCheckForErrorsCurrTrack"), DialogResult.OK);
            Assert.Contains("Не заданы координаты остановки \"Вокзал\" маршрута \"Маршрут\"", texts[0]);
            stop.GPS_PointLat = 50.45;
            stop.GPS_PointLong = 30.52;
            stop.currStopTrack = Ui.MakeWav(Path.Combine(dir, "a.wav"));
            Assert.Equal(new[] { "Ошибок не обнаружено" },
                Ui.Answer(() => Ui.Click(form, "buttonCheckForErrorsCurrTrack"), DialogResult.OK));
            form.Dispose();
            });
    }

    [Fact]
    public void TrackErrorRules()
    {
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            // An unnamed route whose stops each trigger certain rules: the first has no name,
            // coordinates, zone size, stop time or sounds.
            Track track = new Track("");
            Stop unnamed = new Stop();
            unnamed.Name = null;
            // A radius of 29 falls below the 30 m minimum, and a duration of 0 counts as an unset
            // stop time.
            unnamed.Radius = 29;
            unnamed.DurationOfStop = 0;
            track.AddStop(unnamed);
            Stop missing = At("Нет файла", 50.0, 30.0, 40);
            // A file that does not exist gives one line naming the stop, followed by a line with
            // the path.
            missing.nxtStopTrack = "/nonexistent/next.wav";
            track.AddStop(missing);
            // Only the pair "Нет файла" and "Рядом" is expected as overlapping. "Далеко" and
            // "Близнец" share one position yet give no line, and near objects without sounds give
            // no missing-sound line.
            Stop near = At("Рядом", 50.0008, 30.0, 40);
            near.typeOfPoint = Stop.TYPE_OF_POINT.NEAR_OBJ_POINT;
            track.AddStop(near);
            Stop far = At("Далеко", 50.01, 30.0, 40);
            far.typeOfPoint = Stop.TYPE_OF_POINT.NEAR_OBJ_POINT;
            track.AddStop(far);
            Stop twin = At("Близнец", 50.01, 30.0, 40);
            twin.typeOfPoint = Stop.TYPE_OF_POINT.NEAR_OBJ_POINT;
            track.AddStop(twin);
            Ui.Call(form, "CheckForTrackErrors", track);
            string errors = Ui.Get<string>(form, "PrjTrackErrors");
            string[] expected = {
                "Пустое название маршрута",
                "Пустое название остановки №1 маршрута ",
                "Не заданы координаты остановки \"\" маршрута \"\"",
                "Зона менее 30 метров для остановки \"\" маршрута \"\"",
                "Не задано время стоянки для остановки \"\" маршрута \"\"",
                "Не заданы звуковые файлы оповещения для остановки \"\" маршрута \"\"",
                "Не найден звуковой файл оповещения для остановки \"Нет файла\" маршрута \"\"",
                "/nonexistent/next.wav",
                "Пересечение зон для остановок \"Нет файла\" и \"Рядом\"  таблицы \"\"",
                };
            // The errors are joined with newlines in stop order and end with one, and the check
            // also replaces the null stop name with an empty one.
            Assert.Equal(string.Join(Environment.NewLine, expected) + Environment.NewLine, errors);
            Assert.Equal("", unnamed.Name);
            form.Dispose();
            });
    }

    /// <summary>
    /// Builds a named stop with a position and radius, leaving every other field at the Stop
    /// default.
    /// </summary>
    static Stop At(string name, double lat, double lng, ushort radius)
    {
        Stop stop = new Stop();
        stop.Name = name;
        stop.GPS_PointLat = lat;
        stop.GPS_PointLong = lng;
        stop.Radius = radius;
        return stop;
    }
}
