using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;


using System.Resources;
using System.Drawing;
using ReporterTrackLoader;

public partial class GMapForm : Form
{
    /// <summary>
    /// Describes one point drawn on the map; every point gets a pin plus a circle of the given
    /// radius around it.
    /// </summary>
    public struct StopDescr
    {
        public double pointLat;
        public double pointLong;
        public ushort radius;
        public Stop.TYPE_OF_POINT type;
        public string name;
    };
    
    //параметры карты
    private GMapOverlay markersOverlay;//слой для маркеров
    private GMapOverlay routesOverlay;//слой для линий
    private GMarkerGoogle marker;
    public DialogResult dialogResult = DialogResult.Cancel;
    public List<StopDescr> stopsMarkers = null;
    
    public bool zoomToFitAllMarkers = false;
    public uint mapProviderIndex = 0;
    private double zoom;
    public double Zoom {
        get{
            return this.zoom;
        } set {
            // Keeps the zoom inside the control's range, e.g. a value of 20 becomes 18 and a value
            // of 3 becomes 5.
            if (value < gmap.MinZoom) {
                value = gmap.MinZoom;
            } else if (value > gmap.MaxZoom) {
                value = gmap.MaxZoom;
            }
            this.zoom = value;
            // The track bar binding only exists after the form loads, so before that only the
            // field is stored.
            if (this.trackBarZoom.DataBindings.Count > 0) {
                this.trackBarZoom.DataBindings["Value"].ReadValue();
            }
            // Mono does not pass a value the track bar writes on to the map's binding.
            if (this.gmap.DataBindings.Count > 0) {
                this.gmap.DataBindings["Zoom"].ReadValue();
            }
        }
    }
    public double[] retPoint = new double[2];
    
    //конструктор формы
    public GMapForm()
    {
        InitializeComponent();
        
        this.gmap.DragButton = MouseButtons.Left;

        this.comboBoxProviderSelect.Items.Add("OpenStreetMap");
        this.comboBoxProviderSelect.Items.Add("Google");
        this.comboBoxProviderSelect.Items.Add("Yandex");

        // A zoom field still at 0 takes the control's starting zoom of 5.
        if(zoom == 0) {
            this.zoom = this.gmap.Zoom;
        }
        this.trackBarZoom.TickFrequency = 1;
        // Maximum is set before Value so that Value 5 is inside the range when it is assigned.
        this.trackBarZoom.Maximum = this.gmap.MaxZoom;
        this.trackBarZoom.Value = this.gmap.MinZoom;
        this.trackBarZoom.Minimum = this.gmap.MinZoom;

        dialogResult = DialogResult.Cancel;
    }

    //метод загрузки формы
    private void GMapForm_Load(object sender, EventArgs e)
    {
        // An index from saved settings may be past the three providers, so it falls back to the
        // first one.
        if (this.mapProviderIndex >= this.comboBoxProviderSelect.Items.Count)
        {
            this.mapProviderIndex = 0;
        }
        
        this.comboBoxProviderSelect.SelectedIndex = (int)mapProviderIndex;
        //устанавливаем переменную Value для trackBar элемента
        this.trackBarZoom.DataBindings.Add(new System.Windows.Forms.Binding("Value", this, "Zoom", false, DataSourceUpdateMode.OnPropertyChanged));

        //устанавливаем переменную Zoom для gmap элемента
        this.gmap.DataBindings.Add(new System.Windows.Forms.Binding("Zoom", this, "Zoom", false, DataSourceUpdateMode.OnPropertyChanged));

        //провайдер карт//в зависимости от значения текущего индекса комбо бокса, заносим в gmap соответствующие данные
        this.gmap.MapProvider = GetMapProvider();
        // Tiles and geocoding come only from the server; no local cache is read.
        GMap.NET.GMaps.Instance.Mode = AccessMode.ServerOnly;

        //создание маркеров
        markersOverlay = new GMapOverlay("markers");
        // Without a stop list the form only shows the single arrow pin for choosing a point.
        if (stopsMarkers != null) {
            routesOverlay = new GMapOverlay("routes");//для линий
            List<PointLatLng> stops = new List<PointLatLng>();
            //проходим по структуре, в которую занесли координаты всех остановок
            foreach (StopDescr st in stopsMarkers) {
                GMarkerGoogle marker;
                GMapMarkerCircle circle = new GMapMarkerCircle
                    (
                        new PointLatLng
                        (
                                st.pointLat,
                                st.pointLong
                        )
                    );
                circle.Radius = st.radius;
                // Points that are not nearby objects get a red pin and a red ring; nearby objects
                // get green ones.
                if(st.type != Stop.TYPE_OF_POINT.NEAR_OBJ_POINT)
                {
                    //иконка и цвет маркера в воодном пункте
                    marker = new GMarkerGoogle
                        (
                            new PointLatLng
                            (
                                    st.pointLat,
                                    st.pointLong
                            ),
                            GMarkerGoogleType.red_small
                        );
                    circle.OutlinePen.Color = Color.FromArgb(255, 0, 0);//цвет ободка вокруг маркера
                } else {
                    //иконка остановки (маркера) и цвет в ближайших объектах
                    marker = new GMarkerGoogle
                        (
                            new PointLatLng
                            (
                                    st.pointLat,
                                    st.pointLong
                            ),
                            GMarkerGoogleType.green
                        );
                    circle.OutlinePen.Color = Color.FromArgb(0, 192,0);
                }
                marker.ToolTipText = st.name.ToString();
                marker.ToolTipMode = MarkerTooltipMode.Always;
                markersOverlay.Markers.Add(marker);
                markersOverlay.Markers.Add(circle);
                stops.Add(new PointLatLng(st.pointLat, st.pointLong));
            }
            // The first stop is added again at the end, so the line drawn on the map returns to
            // its start.
            if (stopsMarkers.Count > 0) {
                StopDescr firstStop = stopsMarkers[0];
                stops.Add(new PointLatLng(firstStop.pointLat, firstStop.pointLong));
            }
            GMapRoute route = new GMapRoute(stops, "");//пустая строка - без описания маршрута
            routesOverlay.Routes.Add(route);
        }

        //добавление слоев на карту
        // The overlays must be on the map before ZoomAndCenterMarkers, because it looks the
        // overlay up by its Id.
        gmap.Overlays.Add(markersOverlay);
        // A route none of whose stops has a position has no line to show.
        if (routesOverlay != null)
            gmap.Overlays.Add(routesOverlay);

        // In this mode the map frames the stops and the arrow starts at the resulting map center,
        // not at the stored point.
        if (zoomToFitAllMarkers)
        {
            // Each stop adds both a pin and a circle, so a single stop already gives a count of 2.
            if (markersOverlay.Markers.Count > 1) {
                //если маркеров больше одного, подбираем масштаб и центр так, чтобы отображались все маркеры
                gmap.ZoomAndCenterMarkers(markersOverlay.Id);
            }
            else if (markersOverlay.Markers.Count == 1) {
                //если позиция одна, то выставляем текущий параметр зума из настроек
                gmap.Zoom = this.Zoom;
                gmap.Position = markersOverlay.Markers[0].Position;
            }
            retPoint[0] = this.gmap.Position.Lat;
            retPoint[1] = this.gmap.Position.Lng;
        }
        else {
            // The pair 0,0 is treated as "no point set", and the map opens on a default location.
            if (retPoint[0] == 0 && retPoint[1] == 0) {
                //если точки нет, то ставим её куда-нибудь
                retPoint[0] = 50.4505;//координаты Киева
                retPoint[1] = 30.523;
            }
            this.gmap.Position = new PointLatLng(retPoint[0], retPoint[1]);
        }
        
        // This arrow pin is the point the dialog returns; clicks, typed coordinates and address
        // search all move it.
        marker = new GMarkerGoogle
        (
            new PointLatLng
            (
                    retPoint[0],
                    retPoint[1]
            ),
            GMarkerGoogleType.arrow
        );
        //маркер не взаимодействует с мышкой
        marker.IsHitTestVisible = false;
        markersOverlay.Markers.Add(marker);

        //determine local position of markers
        foreach (GMapMarker m in markersOverlay.Markers)
        {
            // Markers added in code need their screen position worked out before the first draw.
            gmap.UpdateMarkerLocalPosition(m);
        }
        UpdateCoordinateInfoText();
    }

    //для корректного закрытия(прекращения доступа к формам и данным) gmap
    private void GMapForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        if (this.gmap != null)
        {
            this.gmap.Dispose();
        }
    }

    //смена зума
    private void gmap_OnMapZoomChanged()
    {
        this.Zoom = this.gmap.Zoom;
    }

    //чтобы маркер (красный в пункте назначения),
    //обозначающий координаты точки вывода сообщения,
    //переставлялся при клике в нужное место
    private void gmap_MouseDown(object sender, MouseEventArgs e)
    {
        // Coordinates are rounded to 5 decimals, about a metre, e.g. 50.4505123 becomes 50.45051.
        double lat = Math.Round(this.gmap.FromLocalToLatLng(e.X, e.Y).Lat, 5);
        double lng = Math.Round(this.gmap.FromLocalToLatLng(e.X, e.Y).Lng, 5);
        this.marker.Position = new PointLatLng(lat, lng);
        UpdateCoordinateInfoText();
    }

    //принять новые координаты по нажатию кнопки Enter
    private void AcceptNewCoordinateToMap(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            // The current map center is the fallback, so a field that fails to parse keeps its old
            // value.
            double lat = this.gmap.Position.Lat;
            double lng = this.gmap.Position.Lng;
            TryToConvertToDouble(ref lat, this.textBoxLat.Text);
            this.textBoxLat.Text = lat.ToString();

            TryToConvertToDouble(ref lng, this.textBoxLng.Text);
            this.textBoxLng.Text = lng.ToString();
            this.gmap.Position = new PointLatLng(lat, lng);
            this.marker.Position = this.gmap.Position;
        }
    }

    //выбор карт из комбобокса
    private void comboBoxProviderSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The chosen index is stored so the caller can read it back after the dialog closes.
        this.mapProviderIndex = (uint)this.comboBoxProviderSelect.SelectedIndex;

        this.gmap.MapProvider = GetMapProvider();
        GMap.NET.GMaps.Instance.Mode = AccessMode.ServerOnly;
    }

    //принять координаты
    private void buttonAcceptCoordinate_Click(object sender, EventArgs e)
    {
        // The caller may have replaced the array with null, so a new one is created before
        // writing.
        if (this.retPoint == null) {
            this.retPoint = new double[2];
        }
        this.retPoint[0] = this.marker.Position.Lat;
        this.retPoint[1] = this.marker.Position.Lng;
        // The caller reads this field instead of the form's own DialogResult.
        this.dialogResult = DialogResult.OK;
        this.Close();
    }

    //отмена - закрытие формы
    private void buttonCancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    //выполнить по нажатию кнопки Enter
    private void textBoxSearchByAddress_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return) {
            SearchByAddress();
        }
    }

    //выполнить при клике мышкой на кнопку поиска
    private void buttonSearchByAddress_Click(object sender, EventArgs e)
    {
        SearchByAddress();
    }

    //выполнить при клике на кнопку найти по адресу(и при нажатии кнопки Enter)
    private void SearchByAddress()
    {
        //выполняем поиск 
        GeoCoderStatusCode status = this.gmap.SetPositionByKeywords(this.textBoxSearchByAddress.Text);//что мы ищем (то что запечатали в запросе)
        // On failure the arrow pin stays where it was.
        if (status != GeoCoderStatusCode.OK)//если поиск не удался
        {
            MessageBox.Show("Адрес не найден", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Warning);//вывести сообщение о неудачном поиске
            return;//выйти
        }
        // On success the map is already centered on the found place, so the pin is moved to that
        // center.
        this.marker.Position = new PointLatLng(this.gmap.Position.Lat, this.gmap.Position.Lng);//разместить точку на новых координатах
        UpdateCoordinateInfoText();
    }

    //выбирается провайдер карт по текущему индексу
    private GMapProvider GetMapProvider()
    {
        GMapProvider prov;
        switch (mapProviderIndex)
        {
            case 1:
                prov = GoogleMapProvider.Instance;
                break;
            case 2:
                prov = YandexMapProvider.Instance;
                break;
            // Any unknown index is reset to 0 so the stored index matches the provider in use.
            default:
                this.mapProviderIndex = 0;
                prov = OpenStreetMapProvider.Instance;
                break;
        }
        return prov;
    }

    //обновляем координаты в окошках(они актуализируются при смене зума, например)
    private void UpdateCoordinateInfoText()
    {
        this.textBoxLat.Text = this.marker.Position.Lat.ToString();
        this.textBoxLng.Text = this.marker.Position.Lng.ToString();
    }
    
    //проверка корректности выбранных координат
    private void TryToConvertToDouble(ref double setVal, String str)
    {
        // The separator is swapped so that "50.45" and "50,45" both parse under either culture's
        // separator.
        char decSep = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        if (decSep != '.')
        {
            str = str.Replace('.', decSep);
        } else if (decSep != ',')
        {
            str = str.Replace(',', decSep);
        }
        try
        {
            // The value is rounded to 5 decimals, the same precision that map clicks produce.
            setVal = Math.Round(Convert.ToDouble(str), 5);
        }
        catch
        {
            // On a parse error setVal is left unchanged.
            MessageBox.Show(
                "Введено недопустимое значение",
                "Ошибка",
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
        }
    }
};
