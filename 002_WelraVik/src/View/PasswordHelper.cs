/*
 * Keeps a SecureString attached property in two-way sync with the password of a
 * CysavikPasswordBox, WatermarkPasswordBox or WPF PasswordBox. Setting Attach to true subscribes
 * PasswordChanged, which copies the box's SecurePassword into Password. A Password change coming
 * from a binding goes the other way and writes the plain text into the box. The private IsUpdating
 * flag marks the first direction, so the property-changed callback does not push a value back into
 * the box it just came from.
 */
using WelraVik.Controls;
using WelraVik.Utils;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace WelraVik.View
{
  public static class PasswordHelper
  {
    /// <summary>
    /// Null by default. The changed callback registered here is what carries a bound SecureString
    /// into the box.
    /// </summary>
    public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached("Password",
      typeof(SecureString), typeof(PasswordHelper), new FrameworkPropertyMetadata(null, OnPasswordPropertyChanged));

    /// <summary>
    /// Only a change of this flag adds or removes the handler, so it must be set for edits in the
    /// box to reach Password.
    /// </summary>
    public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached("Attach",
      typeof(bool), typeof(PasswordHelper), new PropertyMetadata(false, Attach));

    /// <summary>
    /// Registered without metadata, so it reads false until PasswordChanged raises it; the bool
    /// cast in GetIsUpdating relies on that default.
    /// </summary>
    private static readonly DependencyProperty IsUpdatingProperty =
      DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordHelper));

    public static void SetAttach(DependencyObject dp, bool value)
    {
      dp.SetValue(AttachProperty, value);
    }

    public static bool GetAttach(DependencyObject dp)
    {
      return (bool) dp.GetValue(AttachProperty);
    }

    public static SecureString GetPassword(DependencyObject dp)
    {
      return (SecureString) dp.GetValue(PasswordProperty);
    }

    public static void SetPassword(DependencyObject dp, SecureString value)
    {
      dp.SetValue(PasswordProperty, value);
    }

    private static bool GetIsUpdating(DependencyObject dp)
    {
      return (bool) dp.GetValue(IsUpdatingProperty);
    }

    private static void SetIsUpdating(DependencyObject dp, bool value)
    {
      dp.SetValue(IsUpdatingProperty, value);
    }

    private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      if (sender is CysavikPasswordBox box)
      {
        // Unsubscribing first stops the Password assignment below from raising PasswordChanged
        // back into this helper. The += afterwards leaves one subscription whatever the earlier
        // state, so after any Password change the box is subscribed even if Attach was never set.
        box.PasswordChanged -= PasswordChanged;

        // True only while PasswordChanged is copying the box's own value, in which case the box
        // already holds it.
        if (!GetIsUpdating(box))
        {
          box.Password = SecureStringHelper.ConvertToUnsecureString(e.NewValue as SecureString);
        }

        box.PasswordChanged += PasswordChanged;
      }
      else if (sender is WatermarkPasswordBox passwordBox)
      {
        passwordBox.PasswordChanged -= PasswordChanged;

        if (!GetIsUpdating(passwordBox))
        {
          passwordBox.Password = SecureStringHelper.ConvertToUnsecureString(e.NewValue as SecureString);
        }

        passwordBox.PasswordChanged += PasswordChanged;
      }
      else if (sender is System.Windows.Controls.PasswordBox box1)
      {
        box1.PasswordChanged -= PasswordChanged;

        if (!GetIsUpdating(box1))
        {
          box1.Password = SecureStringHelper.ConvertToUnsecureString(e.NewValue as SecureString);
        }

        box1.PasswordChanged += PasswordChanged;
      }
    }

    /// <summary>
    /// Property-changed callbacks fire only when the value actually differs, so each call either
    /// subscribes or unsubscribes once.
    /// </summary>
    private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      if (sender is CysavikPasswordBox box)
      {
        if ((bool) e.OldValue)
        {
          box.PasswordChanged -= PasswordChanged;
        }

        if ((bool) e.NewValue)
        {
          box.PasswordChanged += PasswordChanged;
        }
      }
      else if (sender is WatermarkPasswordBox passwordBox)
      {
        if ((bool) e.OldValue)
        {
          passwordBox.PasswordChanged -= PasswordChanged;
        }

        if ((bool) e.NewValue)
        {
          passwordBox.PasswordChanged += PasswordChanged;
        }
      }
      else if (sender is System.Windows.Controls.PasswordBox box1)
      {
        if ((bool) e.OldValue)
        {
          box1.PasswordChanged -= PasswordChanged;
        }

        if ((bool) e.NewValue)
        {
          box1.PasswordChanged += PasswordChanged;
        }
      }
    }

    private static void PasswordChanged(object sender, RoutedEventArgs e)
    {
      if (sender is CysavikPasswordBox box)
      {
        // Raising IsUpdating around SetPassword makes OnPasswordPropertyChanged skip writing the
        // value back. It can be reset right after because that callback runs synchronously inside
        // SetPassword.
        SetIsUpdating(box, true);
        SetPassword(box, box.SecurePassword);
        SetIsUpdating(box, false);
      }
      else if (sender is WatermarkPasswordBox passwordBox)
      {
        SetIsUpdating(passwordBox, true);
        SetPassword(passwordBox, passwordBox.SecurePassword);
        SetIsUpdating(passwordBox, false);
      }
      else if (sender is System.Windows.Controls.PasswordBox box1)
      {
        SetIsUpdating(box1, true);
        SetPassword(box1, box1.SecurePassword);
        SetIsUpdating(box1, false);
      }
    }
  }
}
