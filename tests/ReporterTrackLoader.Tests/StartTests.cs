/*
 * Checks that a freshly shown main window starts with a new empty project, its title naming a new
 * project and its route list and stops grid empty.
 */
using System.Windows.Forms;
using ReporterTrackLoader;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainWindowOpensWithNewEmptyProject()
    {
        Ui.Run(() => {
            FormMain form = new FormMain();
            form.Show();
            Application.DoEvents();
            Assert.Equal("Редактор маршрутов 1.0 - (Новый проект)", form.Text);
            Assert.Empty(Ui.Get<ListBox>(form, "listBoxTracks").Items);
            Assert.Equal(0, Ui.Get<DataGridView>(form, "dataGridViewStops").Rows.Count);
            form.Dispose();
            });
    }
}
