/*
 * Lists the points of an area's mask in one of two grids, X/Y or angle/radius, and writes hand
 * edits back into the mask. SetAreaData rebuilds the visible grid from the mask points with R
 * above zero and reselects a point by id, while the radio buttons decide which grid it fills. When
 * a cell edit starts, the row's position is kept in startDw. On commit the text is parsed,
 * range-checked and stored, then Edited is raised with that start point as sender and the grid is
 * rebuilt. Rejected input just reloads the grid from the mask, dropping the typed text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.DwMask;
using LiDarHelper.Public.Function;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.AreaFolder;

public partial class AreaData : ILangUpdate
{
    /// <summary>
    /// Set by SetAreaData, which must run before any edit, radio or menu handler reads the mask.
    /// </summary>
    private AreaObj _area;

    /// <summary>
    /// Id of the point to reselect, where -1 selects nothing; RdBtn_OnClick reuses it so that
    /// switching grids keeps the selection.
    /// </summary>
    private int currentId = -1;
    /// <summary>
    /// Row position captured when a cell edit begins; it is passed as the sender of Edited after
    /// the commit.
    /// </summary>
    private DwPoint startDw = new();

    public AreaData()
    {
        InitializeComponent();
    }

    /// <summary>
    ///     手编输入
    /// </summary>
    public event EventHandler<int> Edited;

    /// <summary>
    /// Raises Edited with the point as sender instead of this, so a listener such as Data_OnEdited
    /// can tell a committed edit (a DwPoint) from a plain selection (null); the int is the point
    /// id, or -1 after a delete.
    /// </summary>
    protected virtual void OnEdited(DwPoint lastPoint, int id)
    {
        Edited?.Invoke(lastPoint, id);
    }

    /// <summary>
    ///     指定当前Mask渲染
    /// </summary>
    public void SetAreaData(AreaObj area, int id = -1)
    {
        try
        {
            _area = area;
            currentId = id;
            // A checked rdA means the X/Y grid; only that grid is refilled here, and the other one
            // is refilled when RdBtn_OnClick calls back.
            if (rdA.IsChecked == true)
            {
                // Points with R of zero or less are left out; rows are new AreaPoint objects, so
                // editing them changes nothing in the mask until CellEditEnding writes the value
                // back.
                var points = _area.Mask.Masks.Where(p => p.R > 0)
                    .Select(p => new AreaPoint(p.Index, p.X, p.Y))
                    .OrderBy(p => p.Id).ToList();
                dGrid.ItemsSource = points;

                //定位光标
                var item = dGrid.Items.OfType<AreaPoint>().FirstOrDefault(child => child.Id == currentId);
                if (item != null)
                {
                    dGrid.SelectedItem = item;
                    // UpdateLayout runs first so the selected row has a container before
                    // ScrollIntoView; Focus then lets the keyboard act on it.
                    dGrid.UpdateLayout();
                    dGrid.ScrollIntoView(dGrid.SelectedItem);
                    dGrid.Focus();
                }
            }
            else
            {
                // Same rows as the X/Y grid, but with Angle2 and R as A and B.
                var points = _area.Mask.Masks.Where(p => p.R > 0)
                    .Select(p => new AreaPoint(p.Index, p.Angle2, p.R))
                    .OrderBy(p => p.Id).ToList();
                rGrid.ItemsSource = points;

                //定位光标
                var item = rGrid.Items.OfType<AreaPoint>().FirstOrDefault(child => child.Id == currentId);
                if (item != null)
                {
                    rGrid.SelectedItem = item;
                    rGrid.UpdateLayout();
                    rGrid.ScrollIntoView(rGrid.SelectedItem);
                    rGrid.Focus();
                }
            }
        }
        catch (Exception e)
        {
            // Errors, such as a null _area before the first call, are logged rather than thrown.
            e.ToError("SetAreaData:");
        }
    }

    private void DGrid_OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
    {
        if (e.Row.Item is AreaPoint point) startDw = new DwPoint(point.Id, (float)point.A, (float)point.B);
    }

    private void RGrid_OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
    {
        if (e.Row.Item is AreaPoint point)
        {
            // Builds startDw from the shown angle and radius through PointToPolar after shifting
            // the angle by -90; a shown 90 becomes 0, and a shown 30 gives -60 because % keeps the
            // sign.
            var polarPoint = point.B.PointToPolar((point.A - 90) % 360);
            startDw = new DwPoint(point.Id, polarPoint.X, polarPoint.Y);
        }
    }

    private void DGrid_OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
        if (e.EditAction == DataGridEditAction.Commit)
        {
            if (e.Row.Item is AreaPoint point)
            {
                if (e.EditingElement is TextBox textBox)
                {
                    //Fix模式，重新加载原始数据
                    if (_area.Mask is DmRectFix)
                    {
                        SetAreaData(_area, -1);
                        return;
                    }

                    // DisplayIndex 1 holds X and 2 holds Y; any other column leaves p as it was.
                    var index = e.Column.DisplayIndex;
                    var parsed = CheckValue(textBox.Text, out var value);
                    var p = new Point(point.A, point.B);
                    if (index == 1)
                    {
                        p.X = value;
                    }

                    if (index == 2)
                    {
                        p.Y = value;
                    }

                    // The point after the edit must give a PointToR result of at least 0.08 in
                    // size and at most 30; a failed parse is rejected too, because value is then
                    // 0.
                    var r = IrConvertFormat.PointToR(p.X, p.Y);
                    if (!parsed || Math.Abs(r) < 0.08f || r > 30)
                    {
                        SetAreaData(_area, -1);
                        return;
                    }

                    // Every mask with this index receives the value, and each one raises Edited
                    // and reloads the grid.
                    var masks = _area.Mask.Masks.Where(mask => mask.Index == point.Id);
                    foreach (var mask in masks)
                    {
                        switch (index)
                        {
                            case 1:
                                mask.X = value;
                                break;
                            case 2:
                                mask.Y = value;
                                break;
                        }

                        OnEdited(startDw, point.Id);
                        SetAreaData(_area, -1);
                    }
                }
            }
        }
    }

    private void RGrid_OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
        // For a fixed rectangle, the polar grid reloads on any end of an edit, including a cancel,
        // before the commit check.
        if (_area.Mask is DmRectFix)
        {
            SetAreaData(_area, -1);
            return;
        }

        if (e.EditAction == DataGridEditAction.Commit)
        {
            if (e.Row.Item is AreaPoint point)
            {
                if (e.EditingElement is TextBox textBox)
                {
                    var index = e.Column.DisplayIndex;

                    var parsed = CheckValue(textBox.Text, out var value);
                    switch (index)
                    {
                        case 1:
                        {
                            if (!parsed)
                            {
                                SetAreaData(_area, -1);
                                return;
                            }

                            var maskA = _area.Mask.Masks.Where(mask => mask.Index == point.Id);
                            foreach (var mask in maskA)
                            {
                                // Only the first mask with this index changes, because the loop
                                // breaks. The typed angle is shifted by -90 and wrapped: typed 45
                                // gives 315, typed 0 gives 270, and typed 400 gives 310.
                                mask.Angle = (value - 90 + 360) % 360;
                                break;
                            }

                            break;
                        }
                        case 2:
                        {
                            // The radius must parse and lie within 0.08 to 30 inclusive, so a
                            // typed 0.05 or 31 reloads the grid unchanged.
                            if (!parsed || value is < 0.08f or > 30)
                            {
                                SetAreaData(_area, -1);
                                return;
                            }

                            var maskR = _area.Mask.Masks.Where(mask => mask.Index == point.Id);
                            foreach (var mask in maskR)
                            {
                                mask.R = value;
                                break;
                            }

                            break;
                        }
                    }

                    // Columns other than 1 and 2 also reach this point, so they still raise Edited
                    // and reload the grid.
                    OnEdited(startDw, point.Id);
                    SetAreaData(_area, -1);
                }
            }
        }
    }

    private bool CheckValue(string value, out float result)
    {
        result = 0;
        value = value.Replace(",", ".");
        // Commas become dots, then only digits, '-' and '.' are allowed: "1,5" parses as 1.5,
        // while "1e3" and "+2" are refused. An empty string passes All but fails TryParse, which
        // returns false with result 0.
        var isNumber = value.All(child => "-1234567890.".Contains(child));
        return isNumber && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
    }

    private void RdBtn_OnClick(object sender, RoutedEventArgs e)
    {
        if (sender is RadioButton rd)
        {
            // Tag "0" marks the X/Y radio.
            if (rd.Tag.ToString() == "0")
            {
                dGrid.Visibility = Visibility.Visible;
                rGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                dGrid.Visibility = Visibility.Collapsed;
                rGrid.Visibility = Visibility.Visible;
            }

            // Refills with the kept currentId; SetAreaData reads rdA to choose the grid.
            SetAreaData(_area, currentId);
        }
    }

    public void LangUpdate()
    {
        rdA.Content = "XY".ToI18N();
        rdB.Content = "Polar".ToI18N();
        // Both grids' context menus share the same Delete text.
        meuDeleteD.Header = meuDeleteR.Header = "Delete".ToI18N();
    }

    private void MenuItem_OnClick(object sender, RoutedEventArgs e)
    {
        if (sender is MenuItem menu)
        {
            // A value of -1 means no row is selected, and in that case nothing happens.
            var index = -1;
            if (rdA.IsChecked == true)
            {
                if (dGrid.SelectedItem is AreaPoint pointA)
                    index = pointA.Id;
            }
            else
            {
                if (rGrid.SelectedItem is AreaPoint pointR)
                    index = pointR.Id;
            }

            if (index > -1)
            {
                switch (menu.Tag)
                {
                    case "Del":

                        // A mask with fewer than four points is not shrunk, and this return also
                        // skips Edited. Deletion goes through IRemove, so masks without it stay
                        // unchanged.
                        if (_area.Mask.Masks.Count < 4)
                            return;
                        if (_area.Mask is IRemove remove)
                            if (remove.Remove(index))
                                SetAreaData(_area, -1);
                        break;
                }

                // Once a row is selected, this runs with id -1 for any tag, even when Remove
                // returned false.
                OnEdited(startDw, -1);
            }
        }
    }

    private void DGrid_OnMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (sender is not DataGrid grid) return;
        // A click raises Edited with a null sender, so Data_OnEdited only updates the view for
        // that id and skips the hit-check steps.
        if (grid.SelectedItem is AreaPoint point)
            OnEdited(null, point.Id);
    }
}
