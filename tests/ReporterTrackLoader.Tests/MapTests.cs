/*
 * Exercises the main form's coordinate picker and route view, and GMapForm's own rules, against
 * the GMap.NET stub: a left click on the map picks a point, and Accept writes it into the stop.
 * The next dialog reopens with that point, zoom and provider, and the route view lays out pins,
 * circles and a closed route line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using ReporterTrackLoader;
using Xunit;

public class MapTests
{
    [Fact]
    public void PickingAPositionWritesItIntoTheStop()
    {
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Ui.AddRoute(form, "Маршрут");
            Stop stop = Ui.AddStop(form, "Вокзал");
            PointLatLng expected = new PointLatLng();
            Ui.Answer(() => Ui.Click(form, "buttonSetCoordinate"), (Action<Form>)(dialog => {
                GMapControl gmap = Ui.Get<GMapControl>(dialog, "gmap");
                Assert.Equal(50.4505, gmap.Position.Lat);
                PointLatLng point = gmap.FromLocalToLatLng(100, 80);
                // The text box and the stop are expected to hold the clicked point rounded to 5
                // decimals.
                expected = new PointLatLng(Math.Round(point.Lat, 5), Math.Round(point.Lng, 5));
                Ui.Call(gmap, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 80, 0));
                Assert.Equal(expected.Lat.ToString(), Ui.Get<TextBox>(dialog, "textBoxLat").Text);
                Ui.Get<TrackBar>(dialog, "trackBarZoom").Value = 10;
                // Index 1 of the provider list is expected to be GoogleMapProvider, which is
                // checked when the next dialog opens.
                Ui.Get<ComboBox>(dialog, "comboBoxProviderSelect").SelectedIndex = 1;
                Ui.Get<Button>(dialog, "buttonAcceptCoordinate").PerformClick();
                }));
            Assert.Equal(expected.Lat, stop.GPS_PointLat);
            Assert.Equal(expected.Lng, stop.GPS_PointLong);
            Assert.Equal(new[] { expected.Lat, expected.Lng }, Ui.Get<double[]>(form, "lastPoint"));

            Stop unset = Ui.AddStop(form, "Рынок");
            Ui.Answer(() => Ui.Click(form, "buttonSetCoordinate"), (Action<Form>)(dialog => {
                GMapControl gmap = Ui.Get<GMapControl>(dialog, "gmap");
                // The second dialog reopens at the last accepted point with the zoom and provider
                // chosen in the first.
                Assert.Equal(expected, gmap.Position);
                Assert.Equal(2, gmap.Overlays.Count);
                Assert.Equal(10, gmap.Zoom);
                Assert.Same(GoogleMapProvider.Instance, gmap.MapProvider);
                Ui.Call(gmap, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                // Cancelling after a click leaves the new stop's coordinates at 0.
                Ui.Get<Button>(dialog, "buttonCancel").PerformClick();
                }));
            Assert.Equal(0.0, unset.GPS_PointLat);
            Assert.Equal(0.0, unset.GPS_PointLong);
            form.Dispose();
            });
    }

    [Fact]
    public void ShowingARouteDrawsItsStops()
    {
        Ui.Run(() => {
            FormMain form = Ui.OpenMain();
            Ui.AddRoute(form, "Маршрут");
            Stop first = Ui.AddStop(form, "Первая");
            Stop near = Ui.AddStop(form, "Рядом");
            Stop last = Ui.AddStop(form, "Последняя");
            first.GPS_PointLat = 50.45; first.GPS_PointLong = 30.52;
            near.GPS_PointLat = 50.452; near.GPS_PointLong = 30.525; near.Radius = 60;
            near.typeOfPoint = Stop.TYPE_OF_POINT.NEAR_OBJ_POINT;
            // Only near is a NEAR_OBJ_POINT, with Radius 60: the test expects the pin at index 2
            // to carry its name, the circle at index 3 to be green with radius 60, and the circle
            // at index 1 to be red.
            last.GPS_PointLat = 50.453; last.GPS_PointLong = 30.519;
            Ui.Answer(() => Ui.Click(form, "buttonShowCurrentTrack"), (Action<Form>)(dialog => {
                GMapControl gmap = Ui.Get<GMapControl>(dialog, "gmap");
                Assert.Equal(2, gmap.Overlays.Count);
                GMapOverlay markers = gmap.Overlays[0];
                Assert.Equal(7, markers.Markers.Count);
                Assert.Equal("Рядом", markers.Markers[2].ToolTipText);
                Assert.Equal(MarkerTooltipMode.Always, markers.Markers[2].ToolTipMode);
                Assert.Equal(GMarkerGoogleType.green, ((GMarkerGoogle)markers.Markers[2]).Type);
                Assert.Equal(Color.FromArgb(0, 192, 0), ((GMapMarkerCircle)markers.Markers[3]).OutlinePen.Color);
                Assert.Equal(Color.FromArgb(255, 0, 0), ((GMapMarkerCircle)markers.Markers[1]).OutlinePen.Color);
                Assert.Equal(60, ((GMapMarkerCircle)markers.Markers[3]).Radius);
                GMapRoute route = gmap.Overlays[1].Routes[0];
                Assert.Equal(4, route.Points.Count);
                // The route has one point more than there are stops, and its last point equals its
                // first, so the line is drawn as a closed loop.
                Assert.Equal(route.Points[0], route.Points[3]);
                foreach (GMapMarker marker in markers.Markers) {
                    gmap.UpdateMarkerLocalPosition(marker);
                    // The margins allow for marker offsets: a 20x32 pin whose tip lies at the
                    // control's top-left corner has LocalPosition (-10, -32), which is inside -20
                    // and -40.
                    Assert.InRange(marker.LocalPosition.X, -20, gmap.Width);
                    Assert.InRange(marker.LocalPosition.Y, -40, gmap.Height);
                    }
                Ui.Get<Button>(dialog, "buttonCancel").PerformClick();
                }));
            // With every stop back at 0,0, the dialog is expected to show only the markers
            // overlay, holding a single marker.
            first.GPS_PointLat = near.GPS_PointLat = last.GPS_PointLat = 0;
            first.GPS_PointLong = near.GPS_PointLong = last.GPS_PointLong = 0;
            Ui.Answer(() => Ui.Click(form, "buttonShowCurrentTrack"), (Action<Form>)(dialog => {
                GMapControl gmap = Ui.Get<GMapControl>(dialog, "gmap");
                Assert.All(gmap.Overlays, overlay => Assert.Equal("markers", overlay.Id));
                Assert.Single(gmap.Overlays[0].Markers);
                dialog.Close();
                }));
            form.Dispose();
            });
    }

    [Fact]
    public void MapFormRules()
    {
        Ui.Run(() => {
            GMapForm dialog = new GMapForm();
            // An out-of-range provider index is reset to 0, OpenStreetMap, when the dialog is
            // shown.
            dialog.mapProviderIndex = 7;
            // Zoom is clamped to 5..18, so 20 gives 18 and 3 gives 5.
            dialog.Zoom = 20;
            Assert.Equal(18, dialog.Zoom);
            dialog.Zoom = 3;
            Assert.Equal(5, dialog.Zoom);
            dialog.Show();
            Application.DoEvents();
            GMapControl gmap = Ui.Get<GMapControl>(dialog, "gmap");
            Assert.Equal(0u, dialog.mapProviderIndex);
            Assert.Same(OpenStreetMapProvider.Instance, gmap.MapProvider);
            Ui.Get<ComboBox>(dialog, "comboBoxProviderSelect").SelectedIndex = 2;
            Assert.Same(YandexMapProvider.Instance, gmap.MapProvider);

            // The track bar and the map zoom follow each other both ways: 12 on the bar moves the
            // map, and 9 on the map moves the bar.
            Ui.Get<TrackBar>(dialog, "trackBarZoom").Value = 12;
            Assert.Equal(12, gmap.Zoom);
            gmap.Zoom = 9;
            Assert.Equal(9, Ui.Get<TrackBar>(dialog, "trackBarZoom").Value);

            // TryToConvertToDouble accepts a comma as the decimal point and rounds to 5 decimals
            // (30.123456 gives 30.12346); on bad text it shows a message and leaves args[0] at
            // 1.0.
            object[] args = { 1.0, "50,45" };
            Ui.Call(dialog, "TryToConvertToDouble", args);
            Assert.Equal(50.45, args[0]);
            args = new object[] { 1.0, "30.123456" };
            Ui.Call(dialog, "TryToConvertToDouble", args);
            Assert.Equal(30.12346, args[0]);
            args = new object[] { 1.0, "север" };
            Assert.Equal(new[] { "Введено недопустимое значение" },
                Ui.Answer(() => Ui.Call(dialog, "TryToConvertToDouble", args), DialogResult.OK));
            Assert.Equal(1.0, args[0]);

            TextBox search = Ui.Get<TextBox>(dialog, "textBoxSearchByAddress");
            // The stub's places.txt lookup ignores case, so this mixed-case address moves the
            // marker to latitude 50.4501.
            search.Text = "город КИЕВ";
            Ui.Click(dialog, "buttonSearchByAddress");
            Assert.Equal(50.4501, Ui.Get<GMarkerGoogle>(dialog, "marker").Position.Lat);
            // An unknown address shows the not-found message and leaves the marker where it was.
            search.Text = "Атлантида";
            Assert.Equal(new[] { "Адрес не найден" },
                Ui.Answer(() => Ui.Click(dialog, "buttonSearchByAddress"), DialogResult.OK));
            Assert.Equal(50.4501, Ui.Get<GMarkerGoogle>(dialog, "marker").Position.Lat);
            dialog.Dispose();
            });
    }
}
