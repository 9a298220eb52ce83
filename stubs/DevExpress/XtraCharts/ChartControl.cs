// Stand-in for the DevExpress WinForms suite (not the real library): a chart control that draws its
// series as bars or lines over a value axis, with the arguments along the bottom, its titles above
// and a legend when there are several series. Points come from Series.Points or from a series'
// DataSource through ArgumentDataMember and ValueDataMembers. Palettes are the stand-in's own colour
// lists under the names the program asks for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Only these six view types exist in this stub, and only they are drawn. The DevExpress
    /// ViewType enum has many more, such as Pie and Doughnut.
    /// </summary>
    public enum ViewType { Bar, Line, Spline, Area, Point, StackedBar }

    public class SeriesPoint
    {
        public SeriesPoint(object argument, params double[] values)
        {
            Argument = Convert.ToString(argument, CultureInfo.CurrentCulture);
            Values = values ?? new double[0];
        }

        public string Argument { get; set; }
        public double[] Values { get; set; }
    }

    public class SeriesPointCollection : Collection<SeriesPoint>
    {
        public void AddRange(SeriesPoint[] points)
        {
            foreach (var point in points) Add(point);
        }
    }

    public class ValueDataMemberCollection : Collection<string>
    {
        public void AddRange(string[] members)
        {
            foreach (var member in members) Add(member);
        }
    }

    public class Series
    {
        public Series(string name, ViewType viewType)
        {
            Name = name;
            ViewType = viewType;
        }

        public string Name { get; set; }
        public ViewType ViewType { get; private set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
        public object DataSource { get; set; }
        public string ArgumentDataMember { get; set; } = string.Empty;
        public ValueDataMemberCollection ValueDataMembers { get; } = new ValueDataMemberCollection();

        public void ChangeView(ViewType viewType) => ViewType = viewType;

        /// <summary>The points to draw: those of DataSource when it is set, else Points.</summary>
        internal IList<SeriesPoint> GetPoints()
        {
            if (DataSource == null) return Points;
            var rows = DataSource is IListSource source ? source.GetList() : DataSource as IEnumerable;
            if (rows == null) return Points;
            var points = new List<SeriesPoint>();
            foreach (var row in rows)
            {
                var properties = TypeDescriptor.GetProperties(row);
                var argument = properties.Find(ArgumentDataMember, true)?.GetValue(row);
                var values = ValueDataMembers.Select(m => properties.Find(m, true)?.GetValue(row))
                    .Select(v => v == null || v == DBNull.Value ? 0d : Convert.ToDouble(v, CultureInfo.InvariantCulture)).ToArray();
                points.Add(new SeriesPoint(argument, values));
            }
            return points;
        }
    }

    public class SeriesCollection : Collection<Series>
    {
        public void AddRange(Series[] series)
        {
            foreach (var s in series) Add(s);
        }
    }

    public class ChartTitle
    {
        public string Text { get; set; } = string.Empty;
    }

    public class ChartTitleCollection : Collection<ChartTitle>
    {
        public void AddRange(ChartTitle[] titles)
        {
            foreach (var title in titles) Add(title);
        }
    }

    public class Legend
    {
        public DefaultBoolean Visibility { get; set; }
    }

    public class ChartControl : Control
    {
        private static readonly Dictionary<string, Color[]> Palettes = new Dictionary<string, Color[]>
        {
            ["Office"] = Colors(0x4472C4, 0xED7D31, 0xA5A5A5, 0xFFC000, 0x5B9BD5, 0x70AD47, 0x264478, 0x9E480E, 0x636363, 0x997300),
            ["Blue Green"] = Colors(0x1F77B4, 0x2CA02C, 0x17BECF, 0x2B8C8C, 0x4F9FD1, 0x66BB6A, 0x0E5A8A, 0x1B7F3B, 0x5DADE2, 0x48C9B0),
            ["Terracotta Pie"] = Colors(0xC0573B, 0xE39B6E, 0x8C3B2A, 0xD9B99B, 0xA65E46, 0xF2C49B, 0x6E2C1E, 0xCF7C5B, 0xB88A6B, 0xE8D2BC),
            ["Module"] = Colors(0x5E6A71, 0x9BB34B, 0x4B8BBE, 0xE2A63B, 0x8E5E9E, 0x3FA7A1, 0xC85A54, 0x7C8C95, 0xB5C77A, 0x79A9D1),
            ["Concourse"] = Colors(0x2E6E9E, 0xF28E2B, 0x4E9A06, 0xB2404A, 0x7E5EA6, 0x9C755F, 0x59A14F, 0xEDC948, 0x76B7B2, 0xFF9DA7),
            ["Nature Colors"] = Colors(0x6B8E23, 0x8B4513, 0x2E8B57, 0xDAA520, 0x556B2F, 0xA0522D, 0x3CB371, 0xBDB76B, 0x8FBC8F, 0xCD853F),
            ["Grayscale"] = Colors(0x202020, 0x404040, 0x606060, 0x808080, 0xA0A0A0, 0xC0C0C0, 0x303030, 0x505050, 0x707070, 0x909090),
        };

        public ChartControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public SeriesCollection Series { get; } = new SeriesCollection();

        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();

        public Legend Legend { get; } = new Legend();

        /// <summary>The name of the colour list that the series are drawn in.</summary>
        public string PaletteName { get; set; } = "Office";

        /// <summary>0 gives each series its own palette colour; n draws every series in the n-th colour.</summary>
        public int PaletteBaseColorNumber { get; set; }

        public string[] GetPaletteNames() => Palettes.Keys.ToArray();

        public void RefreshData() => Invalidate();

        private static Color[] Colors(params int[] rgb) => rgb.Select(c => Color.FromArgb(255, Color.FromArgb(c))).ToArray();

        private Color SeriesColor(int index)
        {
            var palette = Palettes.TryGetValue(PaletteName ?? string.Empty, out var colors) ? colors : Palettes["Office"];
            return PaletteBaseColorNumber > 0 ? palette[(PaletteBaseColorNumber - 1 + index) % palette.Length] : palette[index % palette.Length];
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var area = Rectangle.Inflate(ClientRectangle, -6, -4);
            foreach (var title in Titles.Where(t => !string.IsNullOrEmpty(t.Text)))
            {
                var font = title == Titles[0] ? new Font(Font, FontStyle.Bold) : Font;
                var height = TextRenderer.MeasureText(g, title.Text, font).Height;
                TextRenderer.DrawText(g, title.Text, font, new Rectangle(area.X, area.Y, area.Width, height), ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
                area = Rectangle.FromLTRB(area.Left, area.Top + height + 2, area.Right, area.Bottom);
            }
            var series = Series.Select((s, i) => new { s, points = s.GetPoints(), color = SeriesColor(i) }).ToList();
            if (series.Count > 1 && Legend.Visibility != DefaultBoolean.False)
            {
                var x = area.Left;
                foreach (var item in series)
                {
                    using (var brush = new SolidBrush(item.color)) g.FillRectangle(brush, x, area.Top + 3, 10, 10);
                    var width = TextRenderer.MeasureText(g, item.s.Name, Font).Width;
                    TextRenderer.DrawText(g, item.s.Name, Font, new Point(x + 12, area.Top), ForeColor);
                    x += width + 22;
                }
                area = Rectangle.FromLTRB(area.Left, area.Top + Font.Height + 4, area.Right, area.Bottom);
            }
            var arguments = series.SelectMany(x => x.points.Select(p => p.Argument)).Distinct().ToList();
            var values = series.SelectMany(x => x.points.Select(p => p.Values.Length > 0 ? p.Values[0] : 0)).ToList();
            if (arguments.Count == 0 || area.Width < 40 || area.Height < 30) return;
            var min = Math.Min(0, values.Min());
            var max = Math.Max(0, values.Max());
            if (max - min < 1e-9) max = min + 1;
            var labelWidth = TextRenderer.MeasureText(g, max.ToString("n0", CultureInfo.CurrentCulture), Font).Width + 6;
            var plot = Rectangle.FromLTRB(area.Left + labelWidth, area.Top + 4, area.Right - 4, area.Bottom - Font.Height - 6);
            if (plot.Width < 10 || plot.Height < 10) return;
            float Y(double v) => plot.Bottom - (float)((v - min) / (max - min) * plot.Height);
            using (var gridPen = new Pen(Color.Gainsboro))
                for (int i = 0; i <= 4; i++)
                {
                    var v = min + (max - min) * i / 4;
                    var y = Y(v);
                    g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
                    TextRenderer.DrawText(g, v.ToString("n0", CultureInfo.CurrentCulture), Font,
                        new Rectangle(area.Left, (int)y - Font.Height / 2, labelWidth - 4, Font.Height), ForeColor, TextFormatFlags.Right);
                }
            var slot = (float)plot.Width / arguments.Count;
            var step = Math.Max(1, (int)Math.Ceiling(arguments.Max(a => TextRenderer.MeasureText(g, a, Font).Width + 4) / slot));
            for (int i = 0; i < arguments.Count; i += step)
                TextRenderer.DrawText(g, arguments[i], Font, new Rectangle((int)(plot.Left + i * slot), plot.Bottom + 2, (int)(slot * step), Font.Height),
                    ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
            // StackedBar series share the side-by-side bar slots with Bar series. DevExpress piles
            // the values of stacked bars on top of each other, but this stub never stacks them.
            var bars = series.Where(x => x.s.ViewType == ViewType.Bar || x.s.ViewType == ViewType.StackedBar).ToList();
            for (int b = 0; b < bars.Count; b++)
                using (var brush = new SolidBrush(bars[b].color))
                    foreach (var point in bars[b].points)
                    {
                        var i = arguments.IndexOf(point.Argument);
                        var width = slot * 0.8f / bars.Count;
                        var v = point.Values.Length > 0 ? point.Values[0] : 0;
                        var top = Math.Min(Y(v), Y(0));
                        g.FillRectangle(brush, plot.Left + i * slot + slot * 0.1f + b * width, top, Math.Max(1, width - 1), Math.Abs(Y(v) - Y(0)));
                    }
            foreach (var line in series.Where(x => !bars.Contains(x)))
            {
                var pts = line.points.Select(p => new PointF(plot.Left + arguments.IndexOf(p.Argument) * slot + slot / 2, Y(p.Values.Length > 0 ? p.Values[0] : 0))).ToArray();
                using (var pen = new Pen(line.color, 2))
                using (var brush = new SolidBrush(line.color))
                {
                    if (line.s.ViewType == ViewType.Area && pts.Length > 1)
                        using (var fill = new SolidBrush(Color.FromArgb(90, line.color)))
                            g.FillPolygon(fill, new[] { new PointF(pts[0].X, Y(0)) }.Concat(pts).Concat(new[] { new PointF(pts[pts.Length - 1].X, Y(0)) }).ToArray());
                    if (pts.Length > 1 && line.s.ViewType != ViewType.Point)
                    {
                        if (line.s.ViewType == ViewType.Spline) g.DrawCurve(pen, pts);
                        else g.DrawLines(pen, pts);
                    }
                    foreach (var p in pts) g.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                }
            }
            g.DrawLine(SystemPens.ControlDark, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(SystemPens.ControlDark, plot.Left, Y(0), plot.Right, Y(0));
        }
    }
}
