/*
 * Tests saving, opening, exporting and keeping settings for the route editor's project, working
 * end to end through the main form. MakeProject builds the shared fixture: one route with two
 * stops, their positions, three sound cells and a door warning sound. All of its wav files are
 * created in the test's temporary directory. Each test then saves, reopens, exports or restarts
 * with that project. It asserts on the window title, grid cells, dialog texts and the files left
 * on disk. Export results are read after the form has been disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ReporterTrackLoader;
using Xunit;

public class ProjectTests
{
    /// <summary>
    /// A route of two stops with positions and sound files, and a door warning file, all in dir.
    /// </summary>
    static void MakeProject(FormMain form, string dir)
    {
        // The route is added first so the two stops go into it, as rows 0 and 1 of the stops grid
        // in that order.
        Ui.AddRoute(form, "Маршрут");
        Stop first = Ui.AddStop(form, "Вокзал");
        Stop second = Ui.AddStop(form, "Рынок");
        // The coordinates are set on the bound Stop objects directly, and the export test expects
        // exactly these values in the route's csv file.
        first.GPS_PointLat = 50.45; first.GPS_PointLong = 30.52;
        second.GPS_PointLat = 50.46; second.GPS_PointLong = 30.53;
        DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewStops");
        // Columns are found by name so that the double-click events below hit the sound cells
        // whatever the column order is.
        int current = grid.Columns["currStopTrackID"].Index;
        int next = grid.Columns["nxtStopTrackID"].Index;
        string vokzal = Ui.MakeWav(Path.Combine(dir, "vokzal.wav"));
        string rynok = Ui.MakeWav(Path.Combine(dir, "rynok.wav"));
        // Row 0 gets vokzal.wav as current sound and rynok.wav as next sound, and row 1 reuses
        // rynok.wav as current sound. The sound table therefore numbers vokzal 1 and rynok 2, and
        // the export writes rynok once, as 2.wav.
        Ui.Answer(() => Ui.Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(current, 0)), vokzal);
        Ui.Answer(() => Ui.Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(next, 0)), rynok);
        Ui.Answer(() => Ui.Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(current, 1)), rynok);
        // The door file is 8000 Hz, mono and 8 bit with an 18-byte fmt chunk, so the export test
        // can check that it is rewritten with a 16-byte fmt chunk and unchanged samples.
        Ui.Answer(() => Ui.Click(form, "buttonSelectDoorPreventFile"), Ui.MakeWav(Path.Combine(dir, "door.wav"), 8000, 1, 8, 0.1, 18));
    }

    [Fact]
    public void SavingAsksAboutErrorsAndKeepsTheSavePoint()
    {
        string dir = Ui.TempDir();
        // The window title shows this file name without its extension, in parentheses.
        string file = Path.Combine(dir, "проект.rtl");
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            MakeProject(form, dir);
            // The first save of a project asks for a path. Afterwards the title carries the file
            // name and the file holds stop names as XML elements. The save point also equals the
            // project, so HasBeenChanges is false.
            Ui.Answer(() => Ui.Click(form, "buttonSavePrg"), file);
            Assert.Equal("Редактор маршрутов 1.0 - (проект)", form.Text);
            Assert.Contains("<Name>Рынок</Name>", File.ReadAllText(file));
            Assert.False((bool)Ui.Call(form, "HasBeenChanges"));

            // A new route makes the project differ from the save point, so New must ask for
            // confirmation; Cancel keeps the current project.
            Ui.AddRoute(form, "Второй");
            Assert.Equal(new[] { "Проект был изменен. Все несохраненные данные будут утеряны. Подтверждаете выполнение операции?" },
                Ui.Answer(() => Ui.Click(form, "buttonNewPrg"), DialogResult.Cancel));
            // Without a door warning file the pre-save check finds an error. Answering No abandons
            // the save, so the file still lacks the second route, while Yes saves in spite of the
            // error.
            Ui.Get<Project>(form, "currProject").doorPreventFile = null;
            List<string> texts = Ui.Answer(() => Ui.Click(form, "buttonSavePrg"), DialogResult.No);
            // The error dialog is a prompt line, an empty line, then each error followed by its
            // own newline.
            Assert.Equal("Обнаружены ошибки. Если желаете продолжить операцию - нажмите кнопку \"Yes\"" + Environment.NewLine + Environment.NewLine +
                         "Не задан звуковой файл предупреждения о закрытии дверей" + Environment.NewLine, texts[0]);
            Assert.DoesNotContain("Второй", File.ReadAllText(file));
            Ui.Answer(() => Ui.Click(form, "buttonSavePrg"), DialogResult.Yes);
            Assert.Contains("<Name>Второй</Name>", File.ReadAllText(file));
            form.Dispose();
            });
    }

    [Fact]
    public void OpeningBringsTheProjectBackWhole()
    {
        string dir = Ui.TempDir();
        string file = Path.Combine(dir, "p.rtl");
        // This file has the project extension but unrelated XML content; it is used to show that a
        // failed open leaves the loaded project untouched.
        string notProject = Path.Combine(dir, "notes.rtl");
        File.WriteAllText(notProject, "<notes/>");
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            MakeProject(form, dir);
            // The form is disposed after Save As, so the open below starts from a fresh form with
            // no state left over.
            Ui.Answer(() => Ui.Click(form, "buttonSavePrgAs"), file);
            form.Dispose();

            form = Ui.OpenMain();
            Ui.Answer(() => Ui.Click(form, "buttonOpenPrg"), file);
            Assert.Equal("Редактор маршрутов 1.0 - (p)", form.Text);
            DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewStops");
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("Рынок", grid.Rows[1].Cells["name"].Value);
            // Sound cells show the file name without folder or extension, while the bound Stop
            // keeps the path.
            Assert.Equal("vokzal", grid.Rows[0].Cells["currStopTrackID"].Value);
            Assert.Equal("rynok", grid.Rows[0].Cells["nxtStopTrackID"].Value);
            Assert.Equal("rynok", grid.Rows[1].Cells["currStopTrackID"].Value);
            Assert.Equal(50.46, ((Stop)grid.Rows[1].DataBoundItem).GPS_PointLat);
            Assert.Equal("door", Ui.Get<Label>(form, "labelCurrDoorPreventFile").Text);
            // The project is saved away from its sound files. The error check that follows reports
            // nothing, so every sound file must still be found after the project's own location
            // changes.
            string moved = Path.Combine(Ui.TempDir(), "moved.rtl");
            // Gives row 1 a next sound from a file registered only after the reopen, before the
            // project moves.
            Ui.Answer(() => Ui.Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(grid.Columns["nxtStopTrackID"].Index, 1)),
                Ui.MakeWav(Path.Combine(dir, "depo.wav")));
            Ui.Answer(() => Ui.Click(form, "buttonSavePrgAs"), moved);
            Assert.Equal(new[] { "Ошибок не обнаружено" },
                Ui.Answer(() => Ui.Click(form, "buttonCheckForErrorsCurrTrack"), DialogResult.OK));

            // Kept to prove that the failed open below replaces neither the project object nor its
            // routes.
            Project opened = Ui.Get<Project>(form, "currProject");
            // Opening the non-project file shows a message starting with "Exception: ". The
            // project, its single route and the path from the last Save As all stay in place.
            List<string> texts = Ui.Answer(() => Ui.Click(form, "buttonOpenPrg"), notProject, DialogResult.OK);
            Assert.StartsWith("Exception: ", texts[0]);
            Assert.Same(opened, Ui.Get<Project>(form, "currProject"));
            Assert.Single(opened.Tracks);
            Assert.Equal(moved, Ui.Get<string>(form, "projectFilePath"));
            // Right after Save As nothing has changed, so New shows no confirmation at all.
            Assert.Empty(Ui.Answer(() => Ui.Click(form, "buttonNewPrg")));
            form.Dispose();
            });
    }

    /// <summary>
    /// Returns the bytes of a wav file after its first header bytes, so files with different header
    /// lengths can be compared. For example, 12 RIFF bytes, an 8-byte fmt header, an 18-byte fmt
    /// body and an 8-byte data header give 46. With a 16-byte fmt body the same sum gives 44.
    /// </summary>
    static byte[] Samples(string wav, int header)
    {
        byte[] bytes = File.ReadAllBytes(wav);
        byte[] samples = new byte[bytes.Length - header];
        Array.Copy(bytes, header, samples, 0, samples.Length);
        return samples;
    }

    [Fact]
    public void ExportWritesTablesAndSoundsToAFolder()
    {
        string dir = Ui.TempDir();
        string target = Ui.TempDir();
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            MakeProject(form, dir);
            // Export asks for a folder; its success message ends the folder path with a backslash,
            // and the progress form must be hidden again afterwards.
            List<string> texts = Ui.Answer(() => Ui.Click(form, "buttonExportPrgToDir"), target, DialogResult.OK);
            Assert.Equal("Экспорт данных в каталог " + target + "\\ прошел успешно", texts[0]);
            Assert.False(Ui.Get<Form>(form, "progressForm").Visible);
            form.Dispose();
            });
        // The folders are checked only after the form has been disposed, so all export writes have
        // finished.
        string routes = Path.Combine(target, "routes");
        // The route table has one line per route, holding a number starting at 1 and the name,
        // separated by ";".
        Assert.Equal(new[] { "1;Маршрут" }, File.ReadAllLines(Path.Combine(routes, "routeID_Table.csv")));
        // The sixth and seventh fields match each stop's current and next sound numbers in the
        // sound table, with 0 where the second stop has no next sound.
        Assert.Equal(new[] { "Вокзал;50.45;30.52;200;60;1;2;2;", "Рынок;50.46;30.53;200;60;2;0;2;" },
                     File.ReadAllLines(Path.Combine(routes, "1.csv")));
        string door = Path.Combine(routes, "doorIsCls.wav");
        // Offset 16 of a RIFF wave file is the fmt chunk size, so the exported door file must
        // carry the 16-byte form.
        Assert.Equal(16, BitConverter.ToInt32(File.ReadAllBytes(door), 16));
        // The source door file has a 46-byte header and the export a 44-byte one, and the samples
        // after them must be identical.
        Assert.Equal(Samples(Path.Combine(dir, "door.wav"), 46), Samples(door, 44));
        // rynok.wav is copied byte for byte under its sound table number 2.
        Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "rynok.wav")), File.ReadAllBytes(Path.Combine(target, "sndfiles", "2.wav")));
    }

    [Fact]
    public void ExportStopsWhenAsked()
    {
        string dir = Ui.TempDir();
        string target = Ui.TempDir();
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            MakeProject(form, dir);
            // RunProgressForm disables the main form. Pressing the progress form's stop before
            // ExportToDir makes the export abort with its message. The form is then enabled again
            // and no route table is written.
            Ui.Call(form, "RunProgressForm");
            Assert.False(form.Enabled);
            Ui.Click(Ui.Get<Form>(form, "progressForm"), "buttonStop");
            Assert.Equal(new[] { "Экспорт проекта прерван" },
                Ui.Answer(() => Ui.Call(form, "ExportToDir", target + "/", false), DialogResult.OK));
            Assert.True(form.Enabled);
            Assert.False(File.Exists(Path.Combine(target, "routes", "routeID_Table.csv")));
            form.Dispose();
            });
    }

    [Fact]
    public void CardExportRefusesOtherFileSystemsAndCleansItsFolders()
    {
        string dir = Ui.TempDir();
        string card = Ui.TempDir();
        // Old content on the card: a subfolder of routes, a wav in sndfiles and a root file. The
        // card export must remove the first two and keep keep.txt.
        Directory.CreateDirectory(Path.Combine(card, "routes", "old"));
        File.WriteAllText(Path.Combine(card, "routes", "old", "x.csv"), "");
        Directory.CreateDirectory(Path.Combine(card, "sndfiles"));
        File.WriteAllText(Path.Combine(card, "sndfiles", "9.wav"), "");
        File.WriteAllText(Path.Combine(card, "keep.txt"), "");
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            MakeProject(form, dir);
            Ui.Answer(() => Ui.Click(form, "buttonExportPrgToDsk"), (Action<Form>)(dialog => {
                DataGridView drives = Ui.Get<DataGridView>(dialog, "dataGridViewDskDrives");
                // With the removable-only filter off, the first grid row must match the first
                // ready drive, shown as its name, a space and its volume label.
                Ui.Get<CheckBox>(dialog, "checkBoxShowOnlyRemovableDrives").Checked = false;
                Assert.True(drives.Columns.Contains("removableState"));
                DriveInfo drive = null;
                foreach (DriveInfo d in DriveInfo.GetDrives())
                    if (d.IsReady && drive == null)
                        drive = d;
                Assert.Equal(drive.Name + " " + drive.VolumeLabel, drives.Rows[0].Cells["driveLabelName"].Value);
                drives.Rows[0].Selected = true;
                // Only a drive that is not FAT32 is refused, with a message; on a FAT32 drive the
                // select button is not pressed, and the dialog is closed either way.
                if (drive.DriveFormat != "FAT32")
                    Assert.Equal(new[] { "Выбранный диск имеет файловую систему \nотличную от FAT32." },
                        Ui.Answer(() => Ui.Click(dialog, "buttonSelect"), DialogResult.OK));
                dialog.Close();
                }));
            // ExportToDir is called directly with the card flag, so the clearing of routes and
            // sndfiles runs on the temporary folder instead of a real drive.
            Ui.Answer(() => Ui.Call(form, "ExportToDir", card + "/", true), DialogResult.OK);
            form.Dispose();
            });
        Assert.False(Directory.Exists(Path.Combine(card, "routes", "old")));
        Assert.False(File.Exists(Path.Combine(card, "sndfiles", "9.wav")));
        Assert.True(File.Exists(Path.Combine(card, "sndfiles", "2.wav")));
        Assert.True(File.Exists(Path.Combine(card, "keep.txt")));
    }

    [Fact]
    public void SettingsAreKeptForTheNextStart()
    {
        string dir = Ui.TempDir();
        string file = Path.Combine(dir, "p.rtl");
        // Created empty so that the project path stored for the next start points at an existing
        // file.
        File.WriteAllText(file, "");
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Ui.Set(form, "projectFilePath", file);
            Ui.Set(form, "selectedDir", dir);
            Ui.Set(form, "lastPoint", new double[] { 50.1, 30.2 });
            Ui.Set(form, "lastZoom", 12.0);
            Ui.Set(form, "lastMapProviderIndex", 2u);
            // Close, not Dispose, runs the form's closing path; the next OpenMain must read every
            // value back from the settings file.
            form.Close();
            form = Ui.OpenMain();
            try {
                Assert.Equal(file, Ui.Get<string>(form, "projectFilePath"));
                Assert.Equal(dir, Ui.Get<string>(form, "selectedDir"));
                Assert.Equal(new double[] { 50.1, 30.2 }, Ui.Get<double[]>(form, "lastPoint"));
                Assert.Equal(12.0, Ui.Get<double>(form, "lastZoom"));
                Assert.Equal(2u, Ui.Get<uint>(form, "lastMapProviderIndex"));
                Assert.Equal("Yes", Ui.Get<string>(form, "yesCaption"));
                }
            finally {
                // Deleted in finally so that later tests do not start with these stored values
                // even when an assertion fails.
                File.Delete(Ui.Get<string>(form, "settingsFilePath"));
                form.Dispose();
                }
            });
    }
}
