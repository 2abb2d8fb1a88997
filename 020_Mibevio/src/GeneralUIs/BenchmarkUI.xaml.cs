/*
 * Builds a window of circular gauges from benchmark results, one card per BenchmarkGauge returned
 * by BenchmarkBLL. The constructor checks the user and permission and logs the access. It then
 * calls fillGauges, which clears the Gauges panel and adds a card from createGauge for each item.
 * Each card stacks a gauge, a caption and rows of hardware checks, and createChecks picks each
 * row's icon from the rank0–rank4 images by score. Indicator values are not set when a card is
 * built: IsVisibleChanged handlers apply the stored value when the gauge appears and reset it to 0
 * when it is hidden.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Gauges;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;
using Util.Extensions;

namespace MibeVio.GeneralUIs
{
    /// <summary>
    /// Interação lógica para BenchmarkUI.xam
    /// </summary>
    public partial class BenchmarkUI : ThemedWindow
    {
        /// <summary>
        /// Status icons shared by every check row; createChecks picks rank0 for a score of 0 and so
        /// on up to rank4 for a score of 4.
        /// </summary>
        ImageSource rank4 = DevExpress.Xpf.Core.Native.WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages/XAF/State_Validation_Information.svg"), null, null, null, null, null, true, true);
        ImageSource rank3 = DevExpress.Xpf.Core.Native.WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages/XAF/State_Validation_Valid.svg"), null, null, null, null, null, true, true);
        ImageSource rank2 = DevExpress.Xpf.Core.Native.WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages/XAF/State_Validation_Skipped.svg"), null, null, null, null, null, true, true);
        ImageSource rank1 = DevExpress.Xpf.Core.Native.WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages/XAF/State_Validation_Warning.svg"), null, null, null, null, null, true, true);
        ImageSource rank0 = DevExpress.Xpf.Core.Native.WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages/XAF/State_Validation_Invalid.svg"), null, null, null, null, null, true, true);
        public BenchmarkUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// Both bounds use absolute values, so a band from 75 to 100 is placed at those scale
        /// values rather than read as fractions of the scale.
        /// </summary>
        private ArcScaleRange createArcScaleRange(decimal inicio, decimal fim)
        {
            var range = new ArcScaleRange();
            range.StartValue = new RangeValue(Convert.ToDouble(inicio), RangeValueType.Absolute);
            range.EndValue = new RangeValue(Convert.ToDouble(fim), RangeValueType.Absolute);
            return range;
        }

        /// <summary>
        /// Returns a horizontal row with a 16x16 icon followed by the description; the tooltip sits
        /// on the icon, and the icon reflects the check score.
        /// </summary>
        private StackPanel createChecks(string description, int check, string tooltip)
        {
            var stackPanel = new StackPanel();
            stackPanel.Orientation = Orientation.Horizontal;
            //
            // Create the image to render the icon.
            //
            var image2 = new Image();
            image2.Width = 16;
            image2.Height = 16;
            image2.ToolTip = tooltip;
            image2.Source = rank0;
            stackPanel.Children.Add(image2);

            var textoDescricao = new TextBlock();
            textoDescricao.Text = description;
            stackPanel.Children.Add(textoDescricao);

            // A score outside 0–4 matches no branch and keeps the rank0 icon set above, so a score
            // of 7 shows the same icon as a score of 0.
            if (check.Equals(0))
                image2.Source = rank0;
            else if (check.Equals(1))
                image2.Source = rank1;
            else if (check.Equals(2))
                image2.Source = rank2;
            else if (check.Equals(3))
                image2.Source = rank3;
            else if (check.Equals(4))
                image2.Source = rank4;

            return stackPanel;
        }

        /// <summary>
        /// Builds one card: a grid with a group box titled by the description, holding a vertical
        /// stack of the gauge, a caption line and eight check rows.
        /// </summary>
        private Grid createGauge(BenchmarkGauge benchmarkGauge)
        {
            Grid Grid = new Grid();
            Grid.MinWidth = 200;
            Grid.MinHeight = 200;

            GroupBox groupBox = new GroupBox();
            groupBox.Header = benchmarkGauge.Description;
            Grid.Children.Add(groupBox);

            var gauge = new CircularGaugeControl();
            gauge.Model = new CircularCleanWhiteModel();
            gauge.EnableAnimation = true;


            var stackPanel = new StackPanel(); ;

            var linhaTexto = new TextBlock();
            // When Needle is null the caption stays empty; a description of "CPU" with Needle 80
            // gives "CPU: 80".
            if (benchmarkGauge.Needle.HasValue)
                linhaTexto.Text = string.Format("{0}: {1}", benchmarkGauge.Description, benchmarkGauge.Needle.Value);
            linhaTexto.HorizontalAlignment = HorizontalAlignment.Stretch;
            linhaTexto.TextAlignment = TextAlignment.Center;

            stackPanel.Orientation = Orientation.Vertical;
            stackPanel.Children.Add(gauge);
            stackPanel.Children.Add(linhaTexto);

            groupBox.Content = stackPanel;

            var scale = new ArcScale();
            scale.FlowDirection = FlowDirection.LeftToRight;
            scale.LayoutMode = ArcScaleLayoutMode.FitToBounds;
            // The scale runs from 1 to 100 with labels, line and spindle cap hidden, so only the
            // tick marks, the bands and the indicators are drawn.
            scale.StartValue = 1;
            scale.EndValue = 100;
            scale.SpindleCapOptions = new SpindleCapOptions();
            scale.ShowLabels = DevExpress.Utils.DefaultBoolean.False;
            scale.ShowLine = DevExpress.Utils.DefaultBoolean.False;
            scale.ShowSpindleCap = DevExpress.Utils.DefaultBoolean.False;
            scale.ShowMinorTickmarks = DevExpress.Utils.DefaultBoolean.True;
            scale.ShowMajorTickmarks = DevExpress.Utils.DefaultBoolean.False;

            // Ten minor intervals with ShowTicksForMajor draw minor ticks along the whole arc,
            // while major ticks are switched off.
            scale.MinorIntervalCount = 10;
            scale.MinorTickmarkOptions = new MinorTickmarkOptions();
            scale.MinorTickmarkOptions.FactorLength = 1;
            scale.MinorTickmarkOptions.FactorThickness = 0.3;
            scale.MinorTickmarkOptions.ShowTicksForMajor = true;

            scale.MajorIntervalCount = 1;
            scale.MajorTickmarkOptions = new MajorTickmarkOptions();
            scale.MajorTickmarkOptions.ShowFirst = false;
            scale.MajorTickmarkOptions.ShowLast = false;
            scale.MajorTickmarkOptions.FactorLength = 1d;
            scale.MajorTickmarkOptions.FactorThickness = 0.5f;

            // The check descriptions are read through the BenchmarkGauge type rather than this
            // instance, so every card shows the same hardware values and differs only in its own
            // scores and tooltips. A null processor name becomes an empty description.
            stackPanel.Children.Add(createChecks(BenchmarkGauge.Benchmark.Processador ?? "", benchmarkGauge.Processador, benchmarkGauge.ProcessadorTooltip));
            stackPanel.Children.Add(createChecks(string.Format("Cores: {0}", BenchmarkGauge.Benchmark.ProcessadorCores), benchmarkGauge.ProcessadorCore, benchmarkGauge.ProcessadorCoreTooltip));
            stackPanel.Children.Add(createChecks("Memória: " + BenchmarkGauge.Benchmark.Memoria.bytesToBestSizeSuffix(3), benchmarkGauge.Memoria, benchmarkGauge.MemoriaTooltip));
            stackPanel.Children.Add(createChecks(string.Format("Release: {0}", BenchmarkGauge.Benchmark.ReleaseDate.Year), benchmarkGauge.ReleaseDate, benchmarkGauge.ReleaseDateTooltip));
            stackPanel.Children.Add(createChecks("SSD", benchmarkGauge.Ssd, benchmarkGauge.SsdTooltip));
            // Drive size and free space both come from the first entry in ListDriveInfo.
            stackPanel.Children.Add(createChecks("Tamanho: " + BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalSize.bytesToBestSizeSuffix(), benchmarkGauge.Tamanho, benchmarkGauge.TamanhoTooltip));
            stackPanel.Children.Add(createChecks("Espaço livre: " + BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalFreeSpace.bytesToBestSizeSuffix(), benchmarkGauge.Espaco, benchmarkGauge.EspacoTooltip));
            stackPanel.Children.Add(createChecks("Tamanho Banco: " + BenchmarkGauge.Benchmark.TamanhoBanco.bytesToBestSizeSuffix(), benchmarkGauge.BancoVsMemoria, benchmarkGauge.BancoVsMemoriaTooltip));


            var layer = new ArcScaleLayer();
            scale.Layers.Add(layer);
            scale.AllowLightweightTickmarks = false;
            scale.Margin = new Thickness(15);

            // Three bands cover 25 to 100 in steps of 25, so the part of the scale below 25 has no
            // band.
            scale.Ranges.Add(createArcScaleRange(new decimal(75), new decimal(100)));
            scale.Ranges.Add(createArcScaleRange(new decimal(50), new decimal(75)));
            scale.Ranges.Add(createArcScaleRange(new decimal(25), new decimal(50)));

            // An indicator is created only when its value is not null, and each gets its own
            // handler bound to that value. The needle starts at 0, and the marker and range bar
            // start at 100, until the gauge first becomes visible.
            if (benchmarkGauge.Needle != null)
            {
                var needle = new ArcScaleNeedle();
                needle.Visible = true;
                needle.Value = 0;
                needle.SnapMode = IndicatorSnapMode.Magnetic;
                scale.Needles.Add(needle);
                gauge.IsVisibleChanged += (sender, e) => Gauge_IsVisibleChanged(sender, e, needle, benchmarkGauge.Needle);
            }
            if (benchmarkGauge.Marker != null)
            {
                var marker = new ArcScaleMarker();
                marker.Visible = true;
                marker.Value = 100;
                marker.SnapMode = IndicatorSnapMode.Magnetic;
                scale.Markers.Add(marker);
                gauge.IsVisibleChanged += (sender, e) => Gauge_IsVisibleChanged(sender, e, marker, benchmarkGauge.Marker);
            }
            if (benchmarkGauge.Rangebar != null)
            {
                var Rangebar = new ArcScaleRangeBar();
                Rangebar.Visible = true;
                Rangebar.Value = 100;
                Rangebar.SnapMode = IndicatorSnapMode.Magnetic;
                scale.RangeBars.Add(Rangebar);
                gauge.IsVisibleChanged += (sender, e) => Gauge_IsVisibleChanged(sender, e, Rangebar, benchmarkGauge.Rangebar);
            }

            gauge.Scales.Add(scale);

            return Grid;
        }

        /// <summary>
        /// When the sender is a visible gauge, this applies the stored value; when the gauge is
        /// hidden, it resets the value to 0. Each time the card is shown, the indicator moves to
        /// its value again. A null value converts to 0.
        /// </summary>
        private void Gauge_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e, ArcScaleNeedle needle, int? value)
        {
            CircularGaugeControl gauge = sender as CircularGaugeControl;
            if (gauge != null)
            {
                if (gauge.IsVisible)
                    needle.Value = Convert.ToDouble(value);
                else
                    needle.Value = 0;
            }
        }

        /// <summary>
        /// Same visibility logic as the needle overload, applied to a marker.
        /// </summary>
        private void Gauge_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e, ArcScaleMarker needle, int? value)
        {
            CircularGaugeControl gauge = sender as CircularGaugeControl;
            if (gauge != null)
            {
                if (gauge.IsVisible)
                    needle.Value = Convert.ToDouble(value);
                else
                    needle.Value = 0;
            }
        }

        /// <summary>
        /// Same visibility logic as the needle overload, applied to a range bar.
        /// </summary>
        private void Gauge_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e, ArcScaleRangeBar needle, int? value)
        {
            CircularGaugeControl gauge = sender as CircularGaugeControl;
            if (gauge != null)
            {
                if (gauge.IsVisible)
                    needle.Value = Convert.ToDouble(value);
                else
                    needle.Value = 0;
            }
        }

        /// <summary>
        /// Shows a splash screen while the gauge data is fetched and hides it before the cards are
        /// built. Clearing the panel first means a repeat call replaces the cards instead of adding
        /// duplicates.
        /// </summary>
        private void fillGauges()
        {
            App.initializeSplashScreen("Benchmark");
            Gauges.Children.Clear();

            ObservableCollection<BenchmarkGauge> gauges = BenchmarkBLL.getBenchmarkGauges();

            CommonVr.hideSplashScreen();
            foreach (var gauge in gauges)
                Gauges.Children.Add(createGauge(gauge));
        }

        /// <summary>
        /// InitializeComponent must run first because fillGauges writes into the Gauges panel
        /// defined in XAML. The user and permission checks and the access log all come before any
        /// data is loaded.
        /// </summary>
        void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive(Keys.TIPO_SERIAL.MD);
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissaoNegativa(Tela.Benchmark, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Benchmark.logAcessou(), Tela.Benchmark);
            fillGauges();
        }

        /// <summary>
        /// Starts a process with the link's URI and marks the event handled, so the window does not
        /// navigate on its own.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            var url = hyperlink.NavigateUri.ToString();
            Process.Start(new ProcessStartInfo(url));
            e.Handled = true;
        }
    }
}
