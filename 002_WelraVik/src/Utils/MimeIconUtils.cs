/*
 * Maps file names to icon URIs by extension, through a singleton that is loaded on first use. The
 * constructor reads two JSON resources, one mapping extension to category and one mapping category
 * to template, then loads a disk cache of previously resolved icons. GetMappedMimeIcon checks that
 * cache, falls back to the maps, and can render a PNG with the extension printed on the template.
 * The PNG is written to the cache directory and the entry is saved back to the JSON cache file.
 * The other lookups use only the two maps, and folder icons are chosen by sync status.
 */
using WelraVik.IPC.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WelraVik.Utils
{
    internal class MimeIconUtils
    {
        private const string MimeIconsPackUri = "pack://application:,,,/Theme;component/Resources/Images/MIMEIcons";

        private static readonly string UnknownMimeIconPackUri = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/mime_unknown.png";

        private static readonly string MimeExtCategoryMapPackUri = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/MimeExtensionCategoryMap.json";
        private static readonly string MimeIconTemplateCategoryMapPackUri = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/MimeIconTemplateCategoryMap.json";

        private static readonly string MimeCacheDirectory = UCUtils.EgDataStorageDirectory + @"\mimeiconcache";
        private static readonly string MimeIconDictionaryCacheFile = $@"{MimeCacheDirectory}\MIMEIconDictionary.json";

        /// <summary>
        /// Static fields are initialized in textual order, so MimeCacheDirectory and the cache file
        /// path are already set when this constructor call reaches InitMimeIconDictionary.
        /// </summary>
        public static MimeIconUtils Instance { get; } = new MimeIconUtils();

        public static string FolderMimeIcon { get; } = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/folder.png";
        public static string PartiallySyncedFolderMimeIcon { get; } = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/partially_synced_folder.png";
        public static string SyncedFolderMimeIcon { get; } = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/synced_folder.png";
        public static string SyncInProgressFolderMimeIcon { get; } = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/sync_in_progress_folder.png";
        public static string SkippedFolderMimeIcon { get; } = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/skipped_folder.png";


        private readonly Dictionary<string, ExtCateogryData> _mMimeExtCategoryMap;
        private readonly Dictionary<string, CategoryIconTemplateData> _mMimeCategoryIconTemplateMap;

        private Dictionary<string, string> _mMimeIconDictionary = new Dictionary<string, string>();

        private Typeface _mOpenSansBoldTypeface = null;
        private readonly object _mGetMappedIconLockObject = new object();
        /// <summary>
        /// Lowercase extensions without dots, compared exactly against GetExtension output.
        /// </summary>
        private readonly string[] _cfsThumbnailTypes = {"3fr", "ai", "arw", "bay", "bmp", "cr2", "crw", "dcr", "dng", "erf", "fff", "flv", "gif", "jpeg", "jpg", "k25",
                                "kdc", "mdc", "mef", "mos", "mov", "mp4", "mrw", "nef", "nrw", "ogv", "orf", "pct", "pdf", "pef", "pic", "pict", "png",
                                "psd", "pxn", "raf", "raw", "rw2", "rwl", "sr2", "srf", "srw", "svg", "tif", "tiff", "webm", "wmv", "x3f"
    };

        /// <summary>
        /// Shape of each value in the extension-to-category JSON; property names follow the JSON
        /// keys.
        /// </summary>
        private struct ExtCateogryData
        {
            [JsonProperty(PropertyName = "category")]
            public string Category { get; set; }
            [JsonProperty(PropertyName = "label")]
            public string Label { get; set; }
        }

        /// <summary>
        /// Filename is relative to the MIMEIcons folder. ImprintExt decides whether the extension
        /// is drawn on the icon, and IsLong widens the text box for the imprint.
        /// </summary>
        private struct CategoryIconTemplateData
        {
            [JsonProperty(PropertyName = "Filename")]
            public string Filename { get; set; }
            [JsonProperty(PropertyName = "ImprintExt")]
            public bool ImprintExt { get; set; }
            [JsonProperty(PropertyName = "IsLong")]
            public bool IsLong { get; set; }
        }

        private MimeIconUtils()
        {
            // A resource that yields null becomes an empty map, so every lookup then falls back to
            // the unknown icon instead of failing.
            _mMimeExtCategoryMap = JsonUtils.LoadJsonResource<Dictionary<string, ExtCateogryData>>(MimeExtCategoryMapPackUri) ?? new Dictionary<string, ExtCateogryData>();
            _mMimeCategoryIconTemplateMap = JsonUtils.LoadJsonResource<Dictionary<string, CategoryIconTemplateData>>(MimeIconTemplateCategoryMapPackUri) ?? new Dictionary<string, CategoryIconTemplateData>();

            InitMimeIconDictionary();
        }

        /// <summary>
        /// Creates the cache directory even when no cache file exists yet, because generated icons
        /// are saved there later. Any exception is logged, and the dictionary keeps whatever it
        /// held at that point, which is empty if reading failed.
        /// </summary>
        private void InitMimeIconDictionary()
        {
            string funcName = LogHelper.GetMethodName();

            try
            {
                if (!Directory.Exists(MimeCacheDirectory))
                {
                    Directory.CreateDirectory(MimeCacheDirectory);
                }

                if (!File.Exists(MimeIconDictionaryCacheFile))
                {
                    return;
                }

                using (StreamReader reader = File.OpenText(MimeIconDictionaryCacheFile))
                {
                    var stringData = reader.ReadToEnd();
                    _mMimeIconDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(stringData) ?? new Dictionary<string, string>();
                }

                //
                // Verify that any cached generated images still exist.  If not, remove from the dictionary
                // and it will be regenerated as needed
                //
                var keysToRemove = new List<string>();
                foreach (KeyValuePair<string, string> kvp in _mMimeIconDictionary)
                {
                    if (kvp.Value.StartsWith("file://") &&
                        !File.Exists(kvp.Value.Substring("file://".Length)))
                    {
                        keysToRemove.Add(kvp.Key);
                    }
                }

                foreach (var key in keysToRemove)
                {
                    _mMimeIconDictionary.Remove(key);
                }

                // Save the dictionary without the removed entries.
                SaveMimeIconDictionary();
            }
            catch (Exception e)
            {
                LogHelper.GetLogger("MIMEIconUtils")?.Error($"{funcName} threw exception {e}");
            }
        }
        /// <summary>
        /// Overwrites the whole cache file with the current dictionary. A write failure is only
        /// logged.
        /// </summary>
        private void SaveMimeIconDictionary()
        {
            string funcName = LogHelper.GetMethodName();
            try
            {
                using (StreamWriter writer = File.CreateText(MimeIconDictionaryCacheFile))
                {
                    writer.Write(JsonConvert.SerializeObject(_mMimeIconDictionary, Formatting.Indented));
                }
            }
            catch (Exception e)
            {
                LogHelper.GetLogger("MIMEIconUtils")?.Error($"{funcName} threw exception {e}");
            }
        }

        /// <summary>
        /// Resolved on first use and then reused.
        /// </summary>
        private Typeface OpenSansBoldTypeface => _mOpenSansBoldTypeface ?? (_mOpenSansBoldTypeface = GetOpenSansBoldTypeface());

        private Typeface GetOpenSansBoldTypeface()
        {
            // Because of the "as" cast, the Segoe UI Bold fallback applies when the resource
            // exists but is not a FontFamily.
            FontFamily font = Application.Current.FindResource("OpenSansBold") as FontFamily;
            if (font == null)
            {
                return new Typeface("Segoe UI Bold");
            }

            return new Typeface(font, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
        }

        /// <summary>
        /// Draws the template at its own pixel size, then draws up to three uppercased letters of
        /// imprintText in white bold, size 18, centered in a box from (7,19) to (49,47), or to
        /// (59,47) when isLong is true. The result is rendered at 96 DPI and saved as PNG. For
        /// example, "docx" is drawn as "DOC".
        /// </summary>
        private string CreateImprintedMimeIcon(string mimeIconTemplateUri, string imprintText, bool isLong)
        {
            BitmapSource testSource = BitmapDecoder.Create(new Uri(mimeIconTemplateUri),
                                                           BitmapCreateOptions.None,
                                                           BitmapCacheOption.OnLoad).Frames.First();
            int iconWidth = testSource.PixelWidth;
            int iconHeight = testSource.PixelHeight;
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                Point textOriginPoint = new Point(7, 19);
                Point textBoxBottomRightPoint = new Point(isLong ? 59 : 49, 47);
                Rect textBoundingBox = new Rect(textOriginPoint, textBoxBottomRightPoint);
                drawingContext.DrawImage(testSource, new Rect(0, 0, iconWidth, iconHeight));

                var baseText = imprintText.Substring(0, imprintText.Length > 3 ? 3 : imprintText.Length).ToUpper();
                double pixelsPerDip = VisualTreeHelper.GetDpi(drawingVisual).PixelsPerDip;

                var formattedText = new FormattedText(baseText, CultureInfo.GetCultureInfo("en-us"),
                                                      FlowDirection.LeftToRight, OpenSansBoldTypeface, 18, Brushes.White, pixelsPerDip);

                // Centers the text in the box, shifted 1 left and 1 down. With the short box of
                // width 42 and a text 30 wide, x = (42 − 30)/2 + 7 − 1 = 12.
                var textLocationPoint = new Point((textBoundingBox.Width - formattedText.Width) / 2 + textBoundingBox.Left - 1,
                                          (textBoundingBox.Height - formattedText.Height) / 2 + textBoundingBox.Top + 1);
                drawingContext.DrawText(formattedText, textLocationPoint);
            }

            RenderTargetBitmap bitmap = new RenderTargetBitmap(iconWidth, iconHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);

            var pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(bitmap));

            // The file name uses the full uppercased extension, not the three-letter imprint. For
            // example, template mime_doc.png with "docx" gives mime_doc-DOCX.png, so extensions
            // with the same first three letters do not overwrite each other.
            var outputFile = MimeCacheDirectory + @"\" +
                             WelnovelPath.GetFileNameWithoutExtension(mimeIconTemplateUri) + "-" +
                             imprintText.ToUpper() + WelnovelPath.GetExtension(mimeIconTemplateUri);

            try
            {
                using (var stream = File.Create(outputFile))
                {
                    pngEncoder.Save(stream);
                }
            }
            catch (Exception e)
            {
                LogHelper.GetLogger("MIMEIconUtils").Warn($"Error saving {outputFile} : {e}");
            }

            outputFile = outputFile.Replace('\\', '/');

            return "file://" + outputFile;
        }

        /// <summary>
        /// Normalizes to a lowercase extension without dot or surrounding spaces; for example,
        /// "Report.PDF" gives "pdf". A null extension becomes "".
        /// </summary>
        private string GetExtension(string filename)
        {
            var extension = WelnovelPath.GetExtension(filename);
            if (extension == null)
            {
                return "";
            }

            extension = extension.Trim();
            extension = extension.TrimStart('.');
            extension = extension.ToLowerInvariant();

            return extension;
        }

        /// <summary>
        /// The lock serializes cache reads, image generation and cache file writes. Imprinting and
        /// long boxes are on by default, so an extension missing from the maps gets the unknown
        /// template with its letters imprinted. For example, "notes.xyz" produces
        /// mime_unknown-XYZ.png, and that result is cached.
        /// </summary>
        private string GetMappedMimeIconInternal(string filename)
        {
            lock (_mGetMappedIconLockObject)
            {
                string extension = GetExtension(filename);
                bool imprintIsLong = true;
                bool doGenerateImprinted = true;
                bool appendToCache = true;
                if (String.IsNullOrEmpty(extension))
                {
                    return UnknownMimeIconPackUri;
                }

                if (_mMimeIconDictionary.ContainsKey(extension))
                {
                    // Return cached result
                    // included a check on the icon that it was generated and not just the default "unknown" icon,
                    // in case we process it before the icon is cached
                    var value = _mMimeIconDictionary[extension];
                    if (File.Exists(value) || value.StartsWith("file://"))
                    {
                        return value;
                    }
                    else
                    {
                        _mMimeIconDictionary.Remove(extension);
                    }
                }

                string returnString;
                if (_mMimeExtCategoryMap.ContainsKey(extension))
                {
                    string categoryString = _mMimeExtCategoryMap[extension].Category;

                    if (_mMimeCategoryIconTemplateMap.ContainsKey(categoryString))
                    {
                        string mimeIconTemplate = _mMimeCategoryIconTemplateMap[categoryString].Filename;
                        doGenerateImprinted = _mMimeCategoryIconTemplateMap[categoryString].ImprintExt;
                        imprintIsLong = _mMimeCategoryIconTemplateMap[categoryString].IsLong;

                        returnString = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/" + mimeIconTemplate;
                    }
                    else
                    {
                        // A category with no template gets the unknown icon, and the default flags
                        // still apply, so it is imprinted in the long box.
                        returnString = UnknownMimeIconPackUri;
                    }

                    // We will always have a type for images.  We don't want to add it to the cache dictionary
                    // or save it.
                    if (categoryString == "image")
                    {
                        // Image results are still computed and possibly imprinted each time, but
                        // they are not stored in the cache.
                        appendToCache = false;
                    }
                }
                else
                {
                    returnString = UnknownMimeIconPackUri;
                }

                if (doGenerateImprinted)
                {
                    returnString = CreateImprintedMimeIcon(returnString, extension, imprintIsLong);
                }

                if (!appendToCache)
                {
                    return returnString;
                }

                // Add to cached uri's
                _mMimeIconDictionary[extension] = returnString;
                // The whole dictionary is written to disk for every new entry.
                SaveMimeIconDictionary();

                return returnString;
            }
        }

        public static string GetMappedMimeIcon(string filename)
        {
            return Instance.GetMappedMimeIconInternal(filename);
        }

        /// <summary>
        /// Returns the plain template URI for the extension's category, with no imprint, no cache
        /// and no lock. It only reads the two maps, which are set in the constructor.
        /// </summary>
        private string GetDefaultMimeIconInternal(string filename)
        {
            string extension = GetExtension(filename);
            if (String.IsNullOrEmpty(extension) || !_mMimeExtCategoryMap.ContainsKey(extension))
            {
                return UnknownMimeIconPackUri;
            }

            string categoryString = _mMimeExtCategoryMap[extension].Category;

            if (!_mMimeCategoryIconTemplateMap.ContainsKey(categoryString))
            {
                return UnknownMimeIconPackUri;
            }

            string mimeIconTemplate = _mMimeCategoryIconTemplateMap[categoryString].Filename;

            string returnString = @"pack://application:,,,/Theme;component/Resources/Images/MIMEIcons/" + mimeIconTemplate;

            return returnString;
        }

        public static string GetDefaultMimeIcon(string filename)
        {
            return Instance.GetDefaultMimeIconInternal(filename);
        }

        private bool IsCfsThumbnailInternal(string filename)
        {
            var ext = GetExtension(filename);
            // Linear search of the fixed list; an empty extension is always false.
            return (!String.IsNullOrEmpty(ext) &&
                    _cfsThumbnailTypes.Contains(ext));
        }
        
        public static bool IsCfsThumbnail(string filename)
        {
            return Instance.IsCfsThumbnailInternal(filename);
        }

        private bool IsImageMimeIconInternal(string filename)
        {
            // True only when the extension's category is "image" or "video"; unmapped or empty
            // extensions give false.
            string extension = GetExtension(filename);
            if (String.IsNullOrEmpty(extension) || !_mMimeExtCategoryMap.ContainsKey(extension))
            {
                return false;
            }

            string categoryString = _mMimeExtCategoryMap[extension].Category;

            return (categoryString == "image" || categoryString == "video");
        }

        public static bool IsImageMimeIcon(string filename)
        {
            return Instance.IsImageMimeIconInternal(filename);
        }

        public static ImageSource GetFolderBitmapImage(SyncFolderStatus syncStatus)
        {
            string folderIconPath;
            switch (syncStatus)
            {
                // SyncError and Excluded share the skipped-folder icon. None and any value not
                // listed get the plain folder icon.
                case SyncFolderStatus.SyncError:
                case SyncFolderStatus.Excluded:
                    folderIconPath = SkippedFolderMimeIcon;
                    break;
                case SyncFolderStatus.SyncInProgress:
                    folderIconPath = SyncInProgressFolderMimeIcon;
                    break;
                case SyncFolderStatus.Synced:
                    folderIconPath = SyncedFolderMimeIcon;
                    break;
                case SyncFolderStatus.PartiallySynced:
                    folderIconPath = PartiallySyncedFolderMimeIcon;
                    break;
                case SyncFolderStatus.None:
                default:
                    folderIconPath = FolderMimeIcon;
                    break;

            }

            var bitmapImage = new BitmapImage(new Uri(folderIconPath));
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

            return bitmapImage;
        }

    }
}
