/*
 * A two-sided switch in which IsCheck chooses which of two border-and-label pairs is highlighted,
 * and a mouse down on a label flips it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LiDarHelper.BinObj.Base;

namespace SafetyDesigner.BinObj.AreaFolder;

public partial class UsrSwitch
{
    /// <summary>
    /// Raised with the new value on every assignment through IsCheck, even when the value equals
    /// the old one.
    /// </summary>
    public event EventHandler<bool> Changed;

    public static readonly DependencyProperty C1Property =
        DependencyProperty.Register(nameof(C1), typeof(Brush), typeof(UsrSwitch));

    public static readonly DependencyProperty C2Property =
        DependencyProperty.Register(nameof(C2), typeof(Brush), typeof(UsrSwitch));

    public static readonly DependencyProperty LeftProperty =
        DependencyProperty.Register(nameof(Left), typeof(string), typeof(UsrSwitch));

    public static readonly DependencyProperty RightProperty =
        DependencyProperty.Register(nameof(Right), typeof(string), typeof(UsrSwitch));

    public static readonly DependencyProperty IsCheckProperty =
        DependencyProperty.Register(nameof(IsCheck), typeof(bool), typeof(UsrSwitch));

    public Brush C1
    {
        get => (Brush)GetValue(C1Property);
        set => SetValue(C1Property, value);
    }

    public Brush C2
    {
        get => (Brush)GetValue(C2Property);
        set => SetValue(C2Property, value);
    }

    public string Left
    {
        get => (string)GetValue(LeftProperty);
        set => SetValue(LeftProperty, value);
    }

    public string Right
    {
        get => (string)GetValue(RightProperty);
        set => SetValue(RightProperty, value);
    }

    public bool IsCheck
    {
        get => (bool)GetValue(IsCheckProperty);
        set
        {
            // The highlight and Changed follow only assignments made through this CLR property,
            // because WPF bindings and styles write IsCheckProperty directly and skip this setter.
            // True highlights B1 and L1; false highlights B2 and L2.
            SetValue(IsCheckProperty, value);
            if (IsCheck)
            {
                B1.Background = new SolidColorBrush(Color.FromRgb(64, 158, 255)); // 激活颜色
                B2.Background = new SolidColorBrush(Color.FromRgb(144, 147, 153)); // 普通颜色 
                L1.Foreground = Brushes.White;
                L2.Foreground = Brushes.Gray;
            }
            else
            {
                B2.Background = new SolidColorBrush(Color.FromRgb(64, 158, 255)); // 激活颜色
                B1.Background = new SolidColorBrush(Color.FromRgb(144, 147, 153)); // 普通颜色
                L2.Foreground = Brushes.White;
                L1.Foreground = Brushes.Gray;
            }

            Changed?.Invoke(this, value);
        }
    }

    public UsrSwitch()
    {
        InitializeComponent();
    }

    private void L_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Assigns through the property so that the colors update and Changed fires.
        IsCheck = !IsCheck;
    }
}
