/*
 * Unit tests for the rules behind the editor's data. They cover the sound file table and its
 * $PROJ_DIR relative paths, wav header checks, Project equality, cloning and save points, sound
 * index generation, removal of unused sound files, and byte comparison of files. Non-public
 * members of FormMain and the Wave type are called by name. Sample builds a small project used by
 * two of the tests.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ReporterTrackLoader;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Wave is looked up in the application's assembly by its full name, because the tests reach
    /// its static CheckWavFileHeader only through that type.
    /// </summary>
    static readonly Type Wave = typeof(FormMain).Assembly.GetType("ReporterTrackLoader.Wave");

    [Fact]
    public void SoundFileTableAndProjectRelativePaths()
    {
        string dir = Ui.TempDir();
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Project project = Ui.Get<Project>(form, "currProject");
            // The project path gives GetNumTrackFiles a directory that paths can be made relative
            // to.
            Ui.Set(form, "projectFilePath", Path.Combine(dir, "p.rtl"));
            // The argument is passed in an object array so that the rewritten path, returned
            // through the parameter, can be read afterwards. A file under the project directory
            // gets number 1 and becomes $PROJ_DIR plus its relative part, which RetAbsolutePath
            // turns back.
            object[] inside = { Path.Combine(dir, "snd", "a.wav") };
            Assert.Equal((ushort)1, Ui.Call(form, "GetNumTrackFiles", inside));
            Assert.Equal("$PROJ_DIR" + Path.DirectorySeparatorChar + "snd" + Path.DirectorySeparatorChar + "a.wav", inside[0]);
            Assert.Equal(Path.Combine(dir, "snd", "a.wav"), Ui.Call(form, "RetAbsolutePath", inside[0]));
            // The same file again keeps number 1 and adds no second table entry.
            object[] again = { Path.Combine(dir, "snd", "a.wav") };
            Assert.Equal((ushort)1, Ui.Call(form, "GetNumTrackFiles", again));
            // A path outside the project directory gets the next number, 2, and stays absolute.
            object[] outside = { "/elsewhere/b.wav" };
            Assert.Equal((ushort)2, Ui.Call(form, "GetNumTrackFiles", outside));
            Assert.Equal("/elsewhere/b.wav", outside[0]);
            // A null path gives 0 and is not registered.
            Assert.Equal((ushort)0, Ui.Call(form, "GetNumTrackFiles", new object[] { null }));
            // The table holds exactly two entries in order of registration, the first in its
            // relative form.
            Assert.Equal(new[] { (string)inside[0], "/elsewhere/b.wav" }, project.sndTrkFiles);
            form.Dispose();
            });
    }

    [Fact]
    public void WavHeaderRefusals()
    {
        string dir = Ui.TempDir();
        Ui.Run(() => {
            // Both a default file and a 48000 Hz stereo 16-bit file with an 18-byte fmt chunk
            // pass.
            Assert.True((bool)Ui.Call(Wave, "CheckWavFileHeader", Ui.MakeWav(Path.Combine(dir, "ok.wav"))));
            Assert.True((bool)Ui.Call(Wave, "CheckWavFileHeader", Ui.MakeWav(Path.Combine(dir, "ok18.wav"), 48000, 2, 16, 0.05, 18)));
            // Each refusal names the file without its extension. A broken RIFF id and a four-byte
            // file are reported as exceptions ending with the method name.
            Refused(Ui.MakeWav(Path.Combine(dir, "rate.wav"), 12345), "Частота дискретизации Файла \"rate\"" + Environment.NewLine + "не поддерживается");
            Refused(Ui.MakeWav(Path.Combine(dir, "chan.wav"), 8000, 3), "Число каналов Файла \"chan\"" + Environment.NewLine + "не поддерживается");
            Refused(Ui.MakeWav(Path.Combine(dir, "bits.wav"), 8000, 1, 24), "Разрядность Файла \"bits\"" + Environment.NewLine + "не поддерживается");
            string riff = Ui.MakeWav(Path.Combine(dir, "riff.wav"));
            byte[] bytes = File.ReadAllBytes(riff);
            bytes[0] = (byte)'X';
            File.WriteAllBytes(riff, bytes);
            Refused(riff, "Exception: Неверный формат wav файла (wrong RIFF Chunk IDMethod: CheckWavFileHeader");
            File.WriteAllText(Path.Combine(dir, "short.wav"), "RIFF");
            Refused(Path.Combine(dir, "short.wav"), "Exception: Неверный формат wav файла (chunkSize = 0)Method: CheckWavFileHeader");
            });
    }

    /// <summary>
    /// Checks that a header check shows exactly this one message and returns false. The result is
    /// captured inside the lambda because the call runs there.
    /// </summary>
    static void Refused(string file, string message)
    {
        object result = null;
        Assert.Equal(new[] { message }, Ui.Answer(() => result = Ui.Call(Wave, "CheckWavFileHeader", file), DialogResult.OK));
        Assert.False((bool)result);
    }

    /// <summary>
    /// One route of two stops, where the first has current and next sounds and the second only a
    /// current one. b.wav is shared, and a.wav and b.wav are registered in that order.
    /// </summary>
    static Project Sample()
    {
        Project project = new Project();
        Track track = new Track("Маршрут");
        Stop first = new Stop();
        first.Name = "Вокзал";
        first.currStopTrack = "a.wav";
        first.nxtStopTrack = "b.wav";
        Stop second = new Stop();
        second.currStopTrack = "b.wav";
        track.AddStop(first);
        track.AddStop(second);
        project.AddTrack(track);
        project.sndTrkFiles.AddRange(new[] { "a.wav", "b.wav" });
        return project;
    }

    [Fact]
    public void ProjectEqualityAndSavePoint()
    {
        // An extra entry in an empty project's sound table does not break equality, yet reversing
        // the table of a project whose stops use it does.
        Assert.True(new Project().Equals(new Project { sndTrkFiles = { "x.wav" } }));
        Project project = Sample();
        // The clone is deep: renaming a stop of the copy leaves the original stop's default empty
        // name, and the two projects then differ.
        Project copy = (Project)project.Clone();
        Assert.True(project.Equals(copy));
        Assert.Equal(project.GetTracks()[0].Stops[0].GetHashCode(), copy.GetTracks()[0].Stops[0].GetHashCode());
        copy.GetTracks()[0].Stops[1].Name = "Рынок";
        Assert.Equal("", project.GetTracks()[0].Stops[1].Name);
        Assert.False(project.Equals(copy));
        copy = (Project)project.Clone();
        // The door warning file takes part in equality.
        copy.doorPreventFile = "door.wav";
        Assert.False(project.Equals(copy));
        Project reordered = Sample();
        reordered.sndTrkFiles.Reverse();
        Assert.False(project.Equals(reordered));

        // A new route makes HasBeenChanges true, CreateSavePoint resets it, and the next added
        // stop makes it true again.
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Ui.AddRoute(form, "Маршрут");
            Assert.True((bool)Ui.Call(form, "HasBeenChanges"));
            Ui.Call(form, "CreateSavePoint");
            Assert.False((bool)Ui.Call(form, "HasBeenChanges"));
            Ui.AddStop(form, "Вокзал");
            Assert.True((bool)Ui.Call(form, "HasBeenChanges"));
            form.Dispose();
            });
    }

    [Fact]
    public void SoundIndexesAndUnusedFiles()
    {
        Project project = Sample();
        // unused.wav sits at index 2 and no stop refers to it.
        project.sndTrkFiles.Add("unused.wav");
        // GenReportsIndexes stores 0-based table positions in each stop, with -1 for no file.
        // a.wav gives 0, b.wav gives 1 for both of its uses, and the second stop's missing next
        // sound gives -1.
        project.GenReportsIndexes();
        Stop first = project.GetTracks()[0].Stops[0];
        Stop second = project.GetTracks()[0].Stops[1];
        Assert.Equal(new[] { 0, 1, 1, -1 }, new[] { first.currStopIndex, first.nxtStopIndex, second.currStopIndex, second.nxtStopIndex });
        // Clone keeps the generated indexes.
        Assert.Equal(1, ((Stop)first.Clone()).nxtStopIndex);
        // The names are cleared and the second stop's next index is set to 3, one past the table's
        // last entry. RegenReportsFiles then has to rebuild names from indexes and leave null
        // where an index is out of range.
        first.currStopTrack = first.nxtStopTrack = second.currStopTrack = null;
        second.nxtStopIndex = 3;
        project.RegenReportsFiles();
        Assert.Equal(new[] { "a.wav", "b.wav", "b.wav", null }, new[] { first.currStopTrack, first.nxtStopTrack, second.currStopTrack, second.nxtStopTrack });

        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Ui.Set(form, "currProject", project);
            // Only unused.wav is dropped, and the order of the rest is kept.
            Ui.Call(form, "RemoveUnusedSoundTracks");
            Assert.Equal(new[] { "a.wav", "b.wav" }, project.sndTrkFiles);
            form.Dispose();
            });
    }

    [Fact]
    public void FilesAreComparedByContent()
    {
        string dir = Ui.TempDir();
        string a = Path.Combine(dir, "a"), b = Path.Combine(dir, "b"), c = Path.Combine(dir, "c"), d = Path.Combine(dir, "d");
        // Four files: a and b are identical, c has the same length but a different last byte, and
        // d is one byte shorter.
        File.WriteAllText(a, "01234567890123456789");
        File.WriteAllText(b, "01234567890123456789");
        File.WriteAllText(c, "0123456789012345678X");
        File.WriteAllText(d, "0123456789012345678");
        // FilesAreEqual is static on FormMain, so it is called on the type with two FileInfo
        // objects.
        Func<string, string, bool> equal = (x, y) => (bool)Ui.Call(typeof(FormMain), "FilesAreEqual", new FileInfo(x), new FileInfo(y));
        Assert.True(equal(a, b));
        Assert.False(equal(a, c));
        Assert.False(equal(a, d));
    }
}
