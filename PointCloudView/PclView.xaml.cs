/*
 * Shows the newest lidar point cloud on a ScottPlot chart and overlays area shapes that can be
 * edited with the mouse. A producer calls AddQueue, which keeps up to two pending frames under the
 * Obj lock. A background thread started on Loaded takes one frame about every 100 ms, builds X and
 * negated-Y arrays with points at or below Min set to NaN, and hands them to the UI thread to
 * render. LoadDraw builds drawing objects from each area's mask type: either the single editable
 * Dalvelor or a set of overlays in dmBox. The mouse handlers forward to Dalvelor, raise Changed
 * with its MoveIndex and redraw every shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.LiDarObject.LPoint;
using LiDarHelper.Public.Function;
using SafetyLib.Dalvelor;
using ScottPlot;
using ScottPlot.Plottable;

namespace PointCloudView
{
    /// <summary>
    ///     PclView.xaml 的交互逻辑
    /// </summary>
    public partial class PclView : IDisposable
    {
        /// <summary>
        /// The editable shape built by LoadDraw(AreaObj), or null when no area or an unsupported
        /// mask was loaded; mouse editing only reaches this object.
        /// </summary>
        public DwBase Dalvelor;
        /// <summary>
        /// Raised with Dalvelor.MoveIndex after a left-button drag or release, and with -1 after a
        /// new area is loaded.
        /// </summary>
        public event EventHandler<int> Changed;

        public virtual void OnChanged(int id = -1)
        {
            Changed?.Invoke(this, id);
        }

        /// <summary>
        ///     显示绘图时添加背景多边形
        /// </summary>
        public bool AddPolygon = true;

        public System.Drawing.Brush FillBrush { get; set; } = System.Drawing.Brushes.Aqua;

        /// <summary>
        ///     波形图
        /// </summary>
        private ScatterPlot wpl;


        /// <summary>
        /// Starts with a 0.001 radius and is resized by SetCircleR; each PlotInit replaces it with
        /// a new circle.
        /// </summary>
        private Ellipse circle;

        /// <summary>
        ///     实体锁
        /// </summary>
        protected readonly object Obj = new object();

        /// <summary>
        /// The refresh thread keeps looping while this is true; Dispose clears it.
        /// </summary>
        private bool isLoop = true;

        /// <summary>
        ///     点云显示的最小距离
        /// </summary>
        public int Min { get; set; } = 0;

        /// <summary>
        /// Holds at most two frames, newest last, so frames that arrive faster than the 100 ms
        /// refresh are dropped instead of piling up.
        /// </summary>
        private readonly Queue<CloudFrame> queue = new Queue<CloudFrame>();


        private Thread thread;
        /// <summary>
        /// The frame most recently taken by the refresh thread, swapped in with
        /// Interlocked.Exchange.
        /// </summary>
        public CloudFrame Cf;
        /// <summary>
        /// The length of the first point cloud in Cf, which is the only cloud that gets plotted.
        /// </summary>
        public int PointCount;

        /// <summary>
        /// Chooses the tip format: X/Y when true, angle/range when false; clicking labTip toggles
        /// it.
        /// </summary>
        protected bool _isXy = false;
        /// <summary>
        /// The last cursor position in plot units, kept so the tip can switch format without
        /// another mouse move.
        /// </summary>
        private double _x;
        private double _y;
        private double _r;
        private double _angle;

        public PclView(bool addPolygon = true)
        {
            // This is set before PlotInit runs, because PlotInit reads it to decide whether to
            // draw the background wedge.
            AddPolygon = addPolygon;
            InitializeComponent();
            PlotInit();

            Loaded += (e, p) =>
            {
                // The label shows "Line" for a stored value of 1 and "Point" for any other value.
                // This matches PlotInit, where 0 gives points and any non-zero value gives lines.
                labMode.Content = IrCommon.ReadInt("Plot") == 1 ? "Line" : "Point";
                // The thread starts on Loaded rather than in the constructor, so frames are only
                // drawn once the control is in the visual tree. It is a background thread, so it
                // does not keep the process alive; a reload keeps the thread already running.
                if (thread?.IsAlive == true) return;
                thread = new Thread(ViewRefresh) { IsBackground = true };
                thread.Start();
            };
        }

        /// <summary>
        /// Called from the data source; the queue is shared with the refresh thread under the Obj
        /// lock.
        /// </summary>
        public virtual void AddQueue(CloudFrame data)
        {
            lock (Obj)
            {
                queue.Enqueue(data);
                // Example: with two frames pending, a third Enqueue raises the count to 3 and the
                // oldest frame is removed.
                if (queue.Count > 2)
                    queue.Dequeue();
            }
        }

        public void ShowMode(bool isShow)
            => labMode.Visibility = isShow ? Visibility.Visible : Visibility.Hidden;

        public void PlotInit()
        {
            // Uses the plot mode stored under the "Plot" setting.
            PlotInit(IrCommon.ReadInt("Plot"));
        }

        public void PlotInit(int mode)
        {
            WpfPlot1.Plot.Style
            (System.Drawing.Color.Transparent/*坐标轴外面*/, System.Drawing.Color.Transparent /*坐标轴里面*/,
                System.Drawing.Color.FromArgb(50, System.Drawing.Color.FromArgb(51, 51, 51, 51)));
            // Clear removes every earlier plottable, so the reference lines, wpl and both circles
            // are re-added below on each call.
            WpfPlot1.Plot.Clear();
            WpfPlot1.Configuration.MiddleClickAutoAxis = true;
            WpfPlot1.Plot.AddHorizontalLine(0, System.Drawing.Color.FromArgb(0, 37, 150));
            WpfPlot1.Plot.AddVerticalLine(0);

            WpfPlot1.Configuration.DoubleClickBenchmark = false;
            // Locks one metre to the same screen length on both axes, so circles and angles are
            // not distorted.
            WpfPlot1.Plot.AxisScaleLock(true, EqualScaleMode.PreserveLargest);
            WpfPlot1.Plot.ManualDataArea(new PixelPadding(60, 10, 30, 10));
            WpfPlot1.Plot.XAxis.TickLabelFormat(p => $"{p:0.##}m");
            WpfPlot1.Plot.YAxis.TickLabelFormat(p => $"{p:0.##}m");
            // Panning stays within ±32 m, and each call resets the view to ±5 m.
            WpfPlot1.Plot.XAxis.SetBoundary(-32, 32);
            WpfPlot1.Plot.YAxis.SetBoundary(-32, 32);
            WpfPlot1.Plot.XAxis.SetZoomInLimit(0.2);
            WpfPlot1.Plot.XAxis.SetZoomOutLimit(50);
            WpfPlot1.Plot.XAxis.SetSizeLimit(-15, 15);
            WpfPlot1.Plot.SetAxisLimits(-5, 5, -5, 5);

            // Mode 0 draws 2-pixel filled markers; any other value joins consecutive points with
            // 1-pixel lines. The single NaN point lets wpl exist before the first frame arrives.
            if (mode == 0)
                wpl = WpfPlot1.Plot.AddScatterPoints(new[] { double.NaN }, new[] { double.NaN }, System.Drawing.Color.Blue, 2,
                    MarkerShape.filledCircle);
            else
                wpl = WpfPlot1.Plot.AddScatterLines(new[] { double.NaN }, new[] { double.NaN }, System.Drawing.Color.Blue, 1,
                    LineStyle.Solid);
            // Points that ViewRefresh sets to NaN are skipped when drawing instead of stopping the
            // render.
            wpl.OnNaN = ScatterPlot.NanBehavior.Ignore;
            WpfPlot1.Configuration.DpiMeasure();
            circle = WpfPlot1.Plot.AddCircle(0, 0, 0.001F, System.Drawing.Color.DarkGray);

            // A small fixed translucent circle marks the origin.
            var c = WpfPlot1.Plot.AddCircle(0, 0, 0.08F, System.Drawing.Color.DarkGray);
            c.Color = System.Drawing.Color.FromArgb(60, System.Drawing.Color.Gray);
            if (AddPolygon)
                WpfPlot1.Plot.AddPolygon(new double[] { 0, 500, -500 }, new double[] { 0, -500, -500 }, System.Drawing.Color.DarkGray);

            WpfPlot1.Render(false);
        }

        public void SetCircleR(double r)
        {
            if (circle != null)
            {
                // Both radii are set so the shape stays a circle.
                circle.RadiusX = circle.RadiusY = r;
                WpfPlot1.Render(false);
            }
        }


        /// <summary>
        ///     刷新线程
        /// </summary>
        private void ViewRefresh()
        {
            try
            {
                while (isLoop)
                {
                    try
                    {
                        // At most one frame is taken per pass. The lock is held only while
                        // dequeuing, so AddQueue is never blocked while the arrays are built.
                        CloudFrame cf = null;
                        lock (Obj)
                            if (queue.Count > 0)
                                cf = queue.Dequeue();
                        if (cf != null)
                        {
                            Interlocked.Exchange(ref Cf, cf);
                            // A frame with no point clouds still replaces Cf but leaves the drawn
                            // points as they were.
                            if (Cf?.PointClouds?.Count > 0)
                            {
                                Interlocked.Exchange(ref PointCount, Cf.PointClouds[0].Length);

                                var x = new double[PointCount];
                                var y = new double[PointCount];
                                for (var i = 0; i < PointCount; i++)
                                {
                                    var p = Cf.PointClouds[0][i];
                                    // The test is strict: with Min = 0, a point whose R is 0
                                    // becomes NaN and is not drawn.
                                    if (p.R > Min)
                                    {
                                        x[i] = p.X;
                                        // Y is negated, so the plot shows the point's Y mirrored.
                                        y[i] = -p.Y;
                                    }
                                    else
                                        x[i] = y[i] = double.NaN;
                                }

                                // The arrays are built on the worker thread; the plot's data is
                                // swapped and rendered through the Dispatcher, because WpfPlot1
                                // belongs to the UI thread and may be rendering.
                                Dispatcher.Invoke(() =>
                                {
                                    wpl?.Update(x, y);
                                    WpfPlot1.Render(false);
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing frame is logged and the loop goes on with the next pass.
                        ex.ToError("ViewRefresh:");
                    }

                    // This limits redraws to about ten frames per second.
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Only errors that escape the per-pass handler reach here, and they end the
                // thread.
                Console.WriteLine("PclView:" + ex.Message);
            }
        }

        public void Refresh()
        {
            // Redraws the editable shape and every overlay, for example after PlotInit has cleared
            // the plot.
            Dalvelor?.Draw();
            foreach (var item in dmBox.Children.OfType<DwBase>())
                item.Draw();
        }

        public void LoadDraw(AreaObj area)
        {
            // Areas of type GsBinArea get Limit set on their shape; other area types do not.
            var limit = area is GsBinArea;
            switch (area.Mask)
            {
                case DmPoly _:
                    Dalvelor = new DwPoly(WpfPlot1.Plot, area) { FillBrush = FillBrush, Limit = limit };
                    break;

                case DmPolyFix _:
                    Dalvelor = new DwPolyFix(WpfPlot1.Plot, area) { FillBrush = FillBrush, Limit = limit };
                    break;

                case DmRect _:
                    Dalvelor = new DwRect(WpfPlot1.Plot, area) { FillBrush = FillBrush, Limit = limit };
                    break;

                case DmRectFix _:
                    Dalvelor = new DwRectFix(WpfPlot1.Plot, area) { FillBrush = FillBrush, Limit = limit };
                    break;

                case DmSector _:
                    Dalvelor = new DwSector(WpfPlot1.Plot, area) { FillBrush = FillBrush, Limit = limit };
                    break;

                case DmOutline _:
                    Dalvelor = new DwOutline(WpfPlot1.Plot, area) { FillBrush = FillBrush, Limit = limit };
                    break;

                case DmLine _:
                    Dalvelor = new DwLine(WpfPlot1.Plot, area) { FillBrush = FillBrush, Limit = limit };
                    break;

                case DmLineFree _:
                    Dalvelor = new DwLineFree(WpfPlot1.Plot, area) { FillBrush = FillBrush, Limit = limit };
                    break;

                default:
                    // A mask that matches no case, including a null mask, removes the editable
                    // shape and raises no Changed event.
                    sGrid.Child = Dalvelor = null;
                    return;
            }


            Dalvelor.ShowMask = true;
            // Hit handling is created before the first Draw and before the shape is placed in
            // sGrid.
            Dalvelor.CreateHit(); //重点

            Dalvelor.Draw();
            // sGrid holds only the editable shape, so loading a new area replaces the previous
            // one.
            sGrid.Child = Dalvelor;
            OnChanged(-1);
        }

        public void LoadDraw(BankObj bank, int areaId)
        {
            try
            {
                // A null bank leaves the current overlays in place.
                if (bank == null)
                    return;
                // Overlays are rebuilt from scratch, and areas with an unsupported mask are
                // skipped.
                dmBox.Children.Clear();
                for (var i = 0; i < bank.Areas.Length; i++)
                {
                    var area = bank.Areas[i];
                    DwBase dwb;
                    switch (area.Mask)
                    {
                        case DmPoly _:
                            dwb = new DwPoly(WpfPlot1.Plot, area);
                            break;

                        case DmPolyFix _:
                            dwb = new DwPolyFix(WpfPlot1.Plot, area);
                            break;

                        case DmRect _:
                            dwb = new DwRect(WpfPlot1.Plot, area);
                            break;

                        case DmRectFix _:
                            dwb = new DwRectFix(WpfPlot1.Plot, area);
                            break;

                        case DmSector _:
                            dwb = new DwSector(WpfPlot1.Plot, area);
                            break;

                        case DmOutline _:
                            dwb = new DwOutline(WpfPlot1.Plot, area);
                            break;

                        case DmLine _:
                            dwb = new DwLine(WpfPlot1.Plot, area);
                            break;

                        case DmLineFree _:
                            dwb = new DwLineFree(WpfPlot1.Plot, area);
                            break;

                        default:
                            continue;
                    }

                    // AreaBrush is read at the same index as Areas, so it must hold at least as
                    // many entries.
                    dwb.FillBrush = bank.AreaBrush[i];
                    // Only the area at areaId shows its mask. For example, areaId 2 shows the
                    // third area only, and -1 shows none.
                    dwb.ShowMask = areaId == i;
                    dwb.Draw();
                    dmBox.Children.Add(dwb);
                }
            }
            catch (Exception ex)
            {
                ex.ToError("LoadDraw:");
            }
        }

        private void GetPos(MouseEventArgs e)
        {
            var p = e.MouseDevice.GetPosition(WpfPlot1);
            // Converts the pixel position relative to the plot into axis units in metres.
            _x = WpfPlot1.Plot.GetCoordinateX((float)p.X);
            _y = WpfPlot1.Plot.GetCoordinateY((float)p.Y);
            _r = Math.Sqrt(_x * _x + _y * _y);
            _angle = Math.Atan2(_y, _x) * 180 / Math.PI;
            // Rotates the angle so 0° points toward negative Y and 90° toward positive X. Example:
            // a cursor at (0, 1) gives atan2 = 90°, and (90 + 450) % 360 = 180°. Adding 360 keeps
            // the value non-negative before the modulo.
            _angle = (_angle + 360 + 90) % 360;
            labTip.Content = _isXy ? $"X:{_x:f3}\t Y:{_y:f3}" : $"Angle: {_angle:0.##}°\t Range: {_r:f3}m";
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // A left-button drag edits the shape, reports the moved index and redraws.
            if (e.LeftButton == MouseButtonState.Pressed)
                if (Dalvelor != null)
                {
                    Dalvelor.OnMouseMove(sender, e);
                    OnChanged(Dalvelor.MoveIndex);
                    Update();
                }

            // During a right-button drag the shapes are redrawn on every move.
            if (e.RightButton == MouseButtonState.Pressed)
                Update();
            GetPos(e);
        }


        /// <summary>
        ///     鼠标双击事件：添加点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a DwPolyFix takes added points; it receives the pixel position relative to
            // WpfPlot1, not plot units.
            if (Dalvelor is DwPolyFix polyFix)
                polyFix.AddPoint(e.GetPosition(WpfPlot1));
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                switch (e.ChangedButton)
                {
                    case MouseButton.Left:
                        if (Dalvelor != null)
                        {
                            Dalvelor.OnMouseUp(sender, e);
                            OnChanged(Dalvelor.MoveIndex);
                        }

                        break;

                    case MouseButton.Middle:
                        // Middle-button release rebuilds the whole plot with the stored mode and
                        // resets the view to ±5 m.
                        PlotInit();
                        break;
                }

                // Shapes are redrawn after any button is released.
                Update();
            }
            catch (Exception ex)
            {
                ex.ToError("");
            }
        }

        /// <summary>
        ///     更新移动索引
        /// </summary>
        /// <param name="index"></param>
        public void Update(int index)
        {
            // The index is ignored when no editable shape is loaded.
            if (Dalvelor != null)
            {
                Dalvelor.MoveIndex = index;
                Update();
            }
        }

        public void Update()
        {
            Dalvelor?.Draw();
            foreach (var item in dmBox.Children.OfType<DwBase>())
                item.Draw();
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Dalvelor?.OnMouseDown(sender, e);
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Shapes are redrawn after each wheel step.
            Update();
        }

        private void Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The new size is passed to the editable shape and to every overlay.
            Dalvelor?.DwBase_SizeChanged(e.NewSize);
            foreach (var item in dmBox.Children.OfType<DwBase>())
                item.DwBase_SizeChanged(e.NewSize);
        }

        public void Dispose()
        {
            // Clearing the loop flag ends the refresh thread after its current pass, at most one
            // 100 ms sleep (or a pending Dispatcher.Invoke) later.
            isLoop = false;
            WpfPlot1.Plot.Clear();
        }

        private void GoZero_OnClick(object sender, MouseButtonEventArgs e)
        {
            // Fits the axes to the plotted data and then redraws the shapes.
            WpfPlot1.Plot.AxisAuto();
            WpfPlot1.Render(false);
            Update();
        }

        private void LabTip_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            _isXy = !_isXy;
            labTip.Content = _isXy ? $"X:{_x:f3}\t Y:{_y:f3}" : $"Angle: {_angle:0.##}°\t Range: {_r:f3}m";
        }

        private void ChangeMode_OnClick(object sender, MouseButtonEventArgs e)
        {
            // Toggles the stored mode. A stored 0 becomes 1 and shows "Line"; any other value
            // becomes 0 and shows "Point".
            var mode = IrCommon.ReadInt("Plot");
            IrCommon.WriteInteger("Plot", mode == 0 ? 1 : 0);
            labMode.Content = mode == 0 ? "Line" : "Point";
            PlotInit(mode == 0 ? 1 : 0);
            // PlotInit cleared the plot, so the shapes have to be redrawn.
            Refresh();
        }
    }
}
