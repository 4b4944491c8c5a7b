using System;
using System.IO;
using System.Windows.Forms;
using ReporterTrackLoader;
using Xunit;

public class RulesTests
{
    static readonly Type Wave = typeof(FormMain).Assembly.GetType("ReporterTrackLoader.Wave");

    [Fact]
    public void SoundFileTableAndProjectRelativePaths()
    {
        string dir = Ui.TempDir();
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Project project = Ui.Get<Project>(form, "currProject");
            Ui.Set(form, "projectFilePath", Path.Combine(dir, "p.rtl"));
            object[] inside = { Path.Combine(dir, "snd", "a.wav") };
            Assert.Equal((ushort)1, Ui.Call(form, "GetNumTrackFiles", inside));
            Assert.Equal("$PROJ_DIR" + Path.DirectorySeparatorChar + "snd" + Path.DirectorySeparatorChar + "a.wav", inside[0]);
            Assert.Equal(Path.Combine(dir, "snd", "a.wav"), Ui.Call(form, "RetAbsolutePath", inside[0]));
            object[] again = { Path.Combine(dir, "snd", "a.wav") };
            Assert.Equal((ushort)1, Ui.Call(form, "GetNumTrackFiles", again));
            object[] outside = { "/elsewhere/b.wav" };
            Assert.Equal((ushort)2, Ui.Call(form, "GetNumTrackFiles", outside));
            Assert.Equal("/elsewhere/b.wav", outside[0]);
            Assert.Equal((ushort)0, Ui.Call(form, "GetNumTrackFiles", new object[] { null }));
            Assert.Equal(new[] { (string)inside[0], "/elsewhere/b.wav" }, project.sndTrkFiles);
            form.Dispose();
            });
    }

    [Fact]
    public void WavHeaderRefusals()
    {
        string dir = Ui.TempDir();
        Ui.Run(() => {
            Assert.True((bool)Ui.Call(Wave, "CheckWavFileHeader", Ui.MakeWav(Path.Combine(dir, "ok.wav"))));
            Assert.True((bool)Ui.Call(Wave, "CheckWavFileHeader", Ui.MakeWav(Path.Combine(dir, "ok18.wav"), 48000, 2, 16, 0.05, 18)));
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

    static void Refused(string file, string message)
    {
        object result = null;
        Assert.Equal(new[] { message }, Ui.Answer(() => result = Ui.Call(Wave, "CheckWavFileHeader", file), DialogResult.OK));
        Assert.False((bool)result);
    }
}
