/*
 * Small helpers shared by the Windows Forms framework: text, colour and font helpers, comparers
 * for list sorting, XML cloning, safe file writing, dialogs, drag data and the few Win32 messages
 * the list views send. Under Mono the Win32 calls are not there: they answer zero and do nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.WinForms.Classes
{
    public static class Tools
    {
        /// <summary>Width of a sizable window's border, in pixels.</summary>
        public static int WindowBorderPadding => SystemInformation.FrameBorderSize.Width;

        public static string ExpandCamelCasing(this string src) => BRIRETO.Domain.Common.Tools.ExpandCamelCasing(src);

        /// <summary>Quotes a CSV field when it holds the separator, a quote or a line break.</summary>
        public static string QuoteCSV(this string text, string separator)
        {
            text = text ?? string.Empty;
            if (text.IndexOf(separator, StringComparison.Ordinal) < 0 && text.IndexOfAny(new[] { '"', '\r', '\n' }) < 0)
                return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>Shortens a path to at most maxLength characters, keeping its root and file name.</summary>
        public static string ShortenPath(string path, int maxLength)
        {
            if (string.IsNullOrEmpty(path) || path.Length <= maxLength)
                return path;
            var fileName = Path.GetFileName(path);
            var root = Path.GetPathRoot(path) ?? string.Empty;
            var room = maxLength - root.Length - fileName.Length - 4;
            if (room <= 0)
                return "..." + path.Substring(path.Length - maxLength + 3);
            var dir = path.Substring(root.Length, path.Length - root.Length - fileName.Length);
            return root + dir.Substring(0, Math.Min(room, dir.Length)) + "..." + Path.DirectorySeparatorChar + fileName;
        }

        /// <summary>A colour between a and b: b takes one part of (weight + 1).</summary>
        public static Color MixColor(Color a, Color b, int weight)
        {
            int Mix(int x, int y) => (x * weight + y) / (weight + 1);
            return Color.FromArgb(Mix(a.A, b.A), Mix(a.R, b.R), Mix(a.G, b.G), Mix(a.B, b.B));
        }

        /// <summary>The colour for value on the gradient from minColor (at min) to maxColor (at max).</summary>
        public static Color MixColor(double value, double min, double max, Color minColor, Color maxColor)
        {
            var k = max > min ? Math.Max(0, Math.Min(1, (value - min) / (max - min))) : 0;
            int Mix(int x, int y) => (int)Math.Round(x + (y - x) * k);
            return Color.FromArgb(Mix(minColor.A, maxColor.A), Mix(minColor.R, maxColor.R), Mix(minColor.G, maxColor.G), Mix(minColor.B, maxColor.B));
        }

        public static Font CreateNewFont(Font font, FontStyle style) => new Font(font, style);

        public static bool IsSortableType<T>() =>
            typeof(IComparable<T>).IsAssignableFrom(typeof(T)) || typeof(IComparable).IsAssignableFrom(typeof(T));

        /// <summary>A copy made through the settings serializer, so it holds what a saved settings file would.</summary>
        public static T Clone<T>(T obj)
        {
            if (obj == null)
                return obj;
            var serializer = Serializer.Get(obj.GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, obj, Serializer.Namespaces);
                using (var reader = new StringReader(writer.ToString()))
                    return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>Writes through a temporary file and then replaces the target, so a failed write
        /// leaves the old file; with backup the replaced file stays as .bak.</summary>
        public static void SafeFileSave(string fileName, string content, bool backup = false)
        {
            var temp = fileName + ".tmp";
            File.WriteAllText(temp, content, Encoding.UTF8);
            if (File.Exists(fileName))
            {
                if (backup)
                    File.Copy(fileName, fileName + ".bak", true);
                File.Delete(fileName);
            }
            File.Move(temp, fileName);
        }

        public static void OpenLink(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(Resources.Localize("Cannot open {0}: {1}"), url, e.Message));
            }
        }

        /// <summary>Keeps a rectangle on the screen it mostly lies on.</summary>
        public static Rectangle FitToScreen(Rectangle bounds)
        {
            var area = Screen.FromRectangle(bounds).WorkingArea;
            var width = Math.Min(bounds.Width, area.Width);
            var height = Math.Min(bounds.Height, area.Height);
            var x = Math.Max(area.Left, Math.Min(bounds.Left, area.Right - width));
            var y = Math.Max(area.Top, Math.Min(bounds.Top, area.Bottom - height));
            return new Rectangle(x, y, width, height);
        }

        private static IWin32Window DialogOwner => Form.ActiveForm ?? UIGlobal.MainForm;

        public static DialogResult ShowDialogOnTop(this Form dialog)
        {
            dialog.TopMost = true;
            return DialogOwner != null && DialogOwner != dialog ? dialog.ShowDialog(DialogOwner) : dialog.ShowDialog();
        }

        public static DialogResult ShowDialogOnTop(this CommonDialog dialog) =>
            DialogOwner != null ? dialog.ShowDialog(DialogOwner) : dialog.ShowDialog();

        public static bool IsDragged<T>(this IDataObject data) where T : class => data != null && data.GetDataPresent(typeof(T));

        public static T Dragged<T>(this IDataObject data) where T : class => data?.GetData(typeof(T)) as T;

        /// <summary>True while the key (no modifiers) is held down.</summary>
        public static bool IsKeyPressed(Keys key)
        {
            try
            {
                return (GetAsyncKeyState((int)(key & Keys.KeyCode)) & 0x8000) != 0;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }

        public static bool IsVerticalScroll(Control control) => HasStyle(control, WS_VSCROLL);

        public static bool IsHorizontalScroll(Control control) => HasStyle(control, WS_HSCROLL);

        private static bool HasStyle(Control control, int style)
        {
            try
            {
                return (GetWindowLong(control.Handle, GWL_STYLE) & style) != 0;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }

        public enum MessageBeepType
        {
            Default = -1,
            Ok = 0x00000000,
            Error = 0x00000010,
            Hand = 0x00000010,
            Question = 0x00000020,
            Warning = 0x00000030,
            Information = 0x00000040
        }

        public static void MessageBeep(MessageBeepType type)
        {
            try
            {
                NativeMessageBeep((uint)type);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                SystemSounds(type);
            }
        }

        private static void SystemSounds(MessageBeepType type)
        {
            if (type == MessageBeepType.Error) System.Media.SystemSounds.Hand.Play();
            else System.Media.SystemSounds.Beep.Play();
        }

        public static IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam) =>
            Guard(() => NativeSendMessage(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam));

        public static IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam) =>
            Guard(() => NativeSendMessage(new HandleRef(null, hWnd), (int)msg, (IntPtr)(int)wParam, (IntPtr)(int)lParam));

        public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) =>
            Guard(() => NativeSendMessage(new HandleRef(null, hWnd), (int)msg, wParam, lParam));

        public static int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, HITEM item) =>
            (int)Guard(() => NativeSendMessageItem(hWnd, msg, wParam, item));

        public static bool PostMessage(HandleRef hWnd, int msg, int wParam, int lParam) =>
            Guard(() => NativePostMessage(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam) ? (IntPtr)1 : IntPtr.Zero) != IntPtr.Zero;

        private static IntPtr Guard(Func<IntPtr> call)
        {
            try
            {
                return call();
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        public class InverseComparer<T> : IComparer<T>
        {
            private readonly IComparer<T> _comparer;
            private readonly bool _inverse;

            public InverseComparer(IComparer<T> comparer, bool inverse)
            {
                _comparer = comparer;
                _inverse = inverse;
            }

            public int Compare(T x, T y) => _inverse ? _comparer.Compare(y, x) : _comparer.Compare(x, y);
        }

        /// <summary>Orders by the first comparer, ties by the next one, and so on.</summary>
        public class ChainComparer<T> : IComparer<T>
        {
            private readonly IComparer<T>[] _comparers;

            public ChainComparer(params IComparer<T>[] comparers)
            {
                _comparers = comparers;
            }

            public int Compare(T x, T y)
            {
                foreach (var comparer in _comparers)
                {
                    if (comparer == null) continue;
                    var result = comparer.Compare(x, y);
                    if (result != 0) return result;
                }
                return 0;
            }
        }

        private const int GWL_STYLE = -16;
        private const int WS_VSCROLL = 0x00200000;
        private const int WS_HSCROLL = 0x00100000;

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr NativeSendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr NativeSendMessageItem(IntPtr hWnd, uint msg, IntPtr wParam, [In, Out] HITEM item);

        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
        private static extern bool NativePostMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "MessageBeep")]
        private static extern bool NativeMessageBeep(uint type);

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int key);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int index);
    }
}
