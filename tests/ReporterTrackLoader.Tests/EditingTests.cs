/*
 * Drives the main form and the route-name dialog through the Ui helpers, one UI run per test,
 * checking the route list, its selection, the message texts that Ui.Answer returns and the
 * dialog's name checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ReporterTrackLoader;
using Xunit;

public class EditingTests
{
    [Fact]
    public void RoutesAreAddedRenamedMovedAndDeleted()
    {
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            ListBox list = Ui.Get<ListBox>(form, "listBoxTracks");
            // The padded name is expected back trimmed: AssertRouteNames later reads 'Первый'.
            Ui.AddRoute(form, "  Первый  ");
            Ui.AddRoute(form, "Второй");
            // Adding a route selects it, so the second one sits at index 1.
            Assert.Equal(1, list.SelectedIndex);
            Ui.AddStop(form, "Остановка");
            Assert.Contains("Количество остановок: 1", Ui.Get<TextBox>(form, "textBoxTrackDescription").Text);
            Ui.Answer(() => Ui.Click(form, "buttonEditTrack"), (Action<Form>)(dialog => {
                Ui.Get<TextBox>(dialog, "textBoxTrackName").Text = "Третий";
                Ui.Get<Button>(dialog, "buttonCreate").PerformClick();
                }));
            // Moving the renamed route up swaps it with 'Первый', and the selection follows it to
            // index 0.
            Ui.Click(form, "buttonMoveTrackUp");
            AssertRouteNames(list, "Третий", "Первый");
            Assert.Equal(0, list.SelectedIndex);
            // Answering OK to the confirmation removes the selected route, 'Третий'.
            List<string> texts = Ui.Answer(() => Ui.Click(form, "buttonRemoveTrack"), DialogResult.OK);
            Assert.Equal("Удалить выбранный маршрут?", texts[0]);
            AssertRouteNames(list, "Первый");
            form.Dispose();
            });
    }

    static void AssertRouteNames(ListBox list, params string[] names)
    {
        Assert.Equal(names.Length, list.Items.Count);
        for (int i = 0; i < names.Length; i++)
            Assert.Equal(names[i], ((Track)list.Items[i]).Name);
    }

    [Fact]
    public void RouteNameRules()
    {
        Ui.Run(() => {
            FormAddTrack dialog = new FormAddTrack();
            dialog.tracks = new System.ComponentModel.BindingList<Track> { new Track("Есть") };
            dialog.Show();
            TextBox name = Ui.Get<TextBox>(dialog, "textBoxTrackName");
            name.Text = "   ";
            Assert.Equal(new[] { "Пустое название для маршрута не допустимо" },
                Ui.Answer(() => Ui.Click(dialog, "buttonCreate"), DialogResult.OK));
            name.Text = "Есть";
            Assert.Equal(new[] { "Маршрут с таким именем уже существует" },
                Ui.Answer(() => Ui.Click(dialog, "buttonCreate"), DialogResult.OK));
            name.Text = new string('я', Track.MAX_TRACK_NAME_SIZE - 2);
            Assert.Equal("2", Ui.Get<TextBox>(dialog, "textBoxRestSymbols").Text);
            // A leading space plus MAX_TRACK_NAME_SIZE + 5 letters leaves the counter at 0, not
            // negative, and the created name must be exactly MAX_TRACK_NAME_SIZE letters, so the
            // space has to be dropped before the name is cut.
            name.Text = " " + new string('я', Track.MAX_TRACK_NAME_SIZE + 5);
            Assert.Equal("0", Ui.Get<TextBox>(dialog, "textBoxRestSymbols").Text);
            Ui.Click(dialog, "buttonCreate");
            Assert.Equal(DialogResult.OK, dialog.dialogResult);
            Assert.Equal(new string('я', Track.MAX_TRACK_NAME_SIZE), dialog.TrackName);
            dialog.Dispose();
            });
    }
}
