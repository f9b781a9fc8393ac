/*
 * Shows Windows toast notifications from a WPF app, first checking once whether the toast runtime
 * type can be resolved and only logging the message when it cannot. Messages short enough get an
 * image-and-text template whose picture is a PNG extracted from an application resource into the
 * settings directory the first time it is needed. Longer messages get a text-only template. Click
 * handlers are run through the WPF dispatcher. The toast-showing method is kept out of line so
 * that its WinRT types are loaded only when it is called, after the availability check.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows;
using Windows.Data.Xml.Dom;
using Windows.Foundation;
using Windows.UI.Notifications;

namespace WelraVik.Utils;

internal class ToastNotificationHelper
{
    private static readonly object ImageLockObject = new object();

    private static NLog.Logger _logger = LogHelper.GetLogger("ToastNotificationHelper");

    /// <summary>
    /// Lazy runs the check on first access and caches the result, so an unavailable API is detected
    /// once and not retried.
    /// </summary>
    private static readonly Lazy<bool> IsToastApiAvailable = new Lazy<bool>(CheckToastApiAvailable);

    private const string APP_ID = "Cysavik Connect.259CB2E6-23C0-4123-B407-865B8A4365E6";

    private const string ToastNotificationManagerTypeName = "Windows.UI.Notifications.ToastNotificationManager, Windows.UI.Notifications, ContentType=WindowsRuntime";

    /// <summary>
    /// Messages of up to this many characters use the image template. For example, a 71-character
    /// message gets the image and a 72-character one is text only.
    /// </summary>
    public const int MaximumMessageLengthForNotificationWithImage = 71;

    public const int MaximumTitleLengthForNotification = 40;

    protected ToastNotificationHelper()
    {
    }

    public static void ShowToastMessage(string title, string message, RoutedEventHandler clickAction = null)
    {
        if (!IsToastApiAvailable.Value)
        {
            _logger.Warn("Toast notification API is not available, skipping message title \"" + title + "\", message \"" + message + "\"");
        }
        else
        {
            ShowAvailableToastMessage(title, message, clickAction);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ShowAvailableToastMessage(string title, string message, RoutedEventHandler clickAction)
    {
        ToastNotification toastNotification = CreateToastNotification(title, message);
        if (clickAction != null)
        {
            ToastNotification notification = toastNotification;
            // Invoke marshals the click onto the WPF UI thread. The toast's event arguments are
            // not passed on, and the handler receives null instead. If there is no dispatcher, the
            // click is dropped.
            notification.Activated += (sender, args) =>
            {
                Application.Current.Dispatcher?.Invoke(delegate
                {
                    clickAction(sender, null);
                });
            };
        }
        // Only the Show call is guarded here. Exceptions from building the XML or writing the
        // image file reach the caller.
        try
        {
            ToastNotificationManager.CreateToastNotifier(APP_ID).Show(toastNotification);
        }
        catch (Exception ex)
        {
            _logger.Warn($"Exception thrown while showing UWP Toast Message title \"{title}\", message \"{message}\" exception {ex}");
        }
    }

    private static ToastNotification CreateToastNotification(string title, string message)
    {
        XmlDocument xmlDocument;
        if (message.Length <= MaximumMessageLengthForNotificationWithImage)
        {
            xmlDocument = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastImageAndText01);
            string text = "file:///" + GetImagePath();
            // The null-conditionals leave the template unchanged if the image element or its src
            // attribute is missing.
            IXmlNode sourceNode = xmlDocument.GetElementsByTagName("image")?[0]?.Attributes?.GetNamedItem("src");
            if (sourceNode != null)
            {
                sourceNode.NodeValue = text;
            }
        }
        else
        {
            xmlDocument = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastText02);
        }
        IReadOnlyList<IXmlNode> elementsByTagName = xmlDocument.GetElementsByTagName("text");
        elementsByTagName[0].AppendChild(xmlDocument.CreateTextNode(title));
        elementsByTagName[1].AppendChild(xmlDocument.CreateTextNode(message));
        return new ToastNotification(xmlDocument);
    }

    private static string GetImagePath()
    {
        // The extracted image is kept in the settings directory, so later calls reuse the file
        // instead of reading the resource again.
        string text = SettingsHelper.SettingsDirectory + "\\CysavikDrive4A9895.png";
        if (File.Exists(text))
        {
            return text;
        }
        if (!Directory.Exists(SettingsHelper.SettingsDirectory))
        {
            Directory.CreateDirectory(SettingsHelper.SettingsDirectory);
        }
        // This is a double check. The check before the lock skips locking once the file exists,
        // and the check inside it stops two threads from both writing the file.
        lock (ImageLockObject)
        {
            if (File.Exists(text))
            {
                return text;
            }
            // If the resource cannot be found, ReadFully returns an empty array and an empty file
            // is written. FileMode.Create truncates any existing file.
            byte[] array = ReadFully(Application.GetResourceStream(new Uri("pack://application:,,,/Theme;component/Resources/Images/CysavikDrive4A9895.png"))?.Stream);
            using BinaryWriter binaryWriter = new BinaryWriter(File.Open(text, FileMode.Create));
            binaryWriter.Write(array);
            binaryWriter.Flush();
        }
        return text;
    }

    private static byte[] ReadFully(Stream input)
    {
        if (input == null)
        {
            return new byte[0];
        }
        using MemoryStream memoryStream = new MemoryStream();
        input.CopyTo(memoryStream);
        return memoryStream.ToArray();
    }

    private static bool CheckToastApiAvailable()
    {
        try
        {
            // With throwOnError false, a name that cannot be resolved yields null rather than an
            // exception. Any other exception is logged and counted as unavailable.
            if (Type.GetType("Windows.UI.Notifications.ToastNotificationManager, Windows.UI.Notifications, ContentType=WindowsRuntime", throwOnError: false) != null)
            {
                return true;
            }
            _logger.Warn("Toast notification API is not available on this system");
        }
        catch (Exception ex)
        {
            _logger.Warn($"Exception thrown while checking toast notification API availability: {ex}");
        }
        return false;
    }
}
