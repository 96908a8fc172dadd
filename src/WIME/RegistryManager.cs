/*
 * Stores and loads the program's settings as named values under one per-user registry key. Each
 * nested static class binds one value name to Get and Set methods that go through the private
 * generic GetBase and SetBase helpers, with wrappers for booleans and points. GetBase only opens
 * the key for reading, while SetBase creates it when absent. Every Get takes the caller's variable
 * by ref, always overwrites it with either the stored value or a default, and returns true only
 * when a stored value was found and, for composite values, parsed. Booleans are kept as
 * "True"/"False" strings, points and image settings as comma-separated strings, and most numbers
 * as DWORDs; the only shared state is the fixed subkey path, so calls need no particular order.
 */
using System;
using System.Drawing;
using Microsoft.Win32;
using System.IO.Ports;
using System.Windows.Forms;
using WelmeVan;

namespace WIME
{
    public static class RegistryManager
    {
        /// <summary>
        /// Relative to Registry.CurrentUser, so each Windows user has separate settings; every read
        /// and write in this class uses this one path.
        /// </summary>
        private const string subKey = @"Software\DorvaVik\WIME";

        /// <summary>
        /// Reads the value as a string and maps it to a bool. The returned flag comes straight from
        /// GetBase, so a missing value yields the default's meaning in value but still returns
        /// false.
        /// </summary>
        private static bool GetBooleanBase(string name, ref bool value, object defaultValue)
        {
            string s = "";
            bool ret = RegistryManager.GetBase(name, ref s, defaultValue);
            // Comparison ignores case, so "true" or "TRUE" also give true; any other text,
            // including a default of "False", gives false. A value stored as a DWORD fails the
            // string cast in GetBase and falls back to the string default.
            if (string.Compare(s, "True", true) == 0)
            {
                value = true;
            }
            else
            {
                value = false;
            }
            return ret;
        }

        /// <summary>
        /// Reads an "X,Y" string into value. The default string is parsed as well, so a caller
        /// passing "0,0" gets (0,0) with a false result when nothing is stored.
        /// </summary>
        private static bool GetPointBase(string name, ref Point value, object defaultValue)
        {
            int i = 0;
            string s = "";
            bool ret = RegistryManager.GetBase(name, ref s, defaultValue);
            try
            {
                // Fields beyond the second are ignored. A single field makes pos[1] throw and the
                // catch resets both coordinates to 0 and reports false. A conversion that throws
                // in ToInt is handled the same way.
                string[] pos = s.Split(',');
                value.X = pos[i++].ToInt();
                value.Y = pos[i++].ToInt();
            }
            catch (Exception) { ret = false; value.X = value.Y = 0; }
            return ret;
        }

        /// <summary>
        /// Writes the point as "X,Y", the same layout GetPointBase splits on the comma; for example
        /// (120, -5) is stored as "120,-5".
        /// </summary>
        private static bool SetPointBase(string name, Point value)
        {
            string s = string.Format("{0},{1}", value.X, value.Y);
            return RegistryManager.SetBase(name, s, RegistryValueKind.String);
        }

        /// <summary>
        /// Generic read of a single registry value into value, which is always assigned: either the
        /// stored value or defaultValue cast to Type. The result is true only when a stored value
        /// was read.
        /// </summary>
        private static bool GetBase<Type>(string name, ref Type value, object defaultValue)
        {
            try
            {
                // A missing key makes OpenSubKey return null, so the read throws and the catch
                // falls through to the default. A value stored with a different kind than Type
                // also throws there, for example a string where an int is expected, and that also
                // yields the default; the key is closed all the same.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryManager.subKey))
                {
                    value = (Type)key.GetValue(name);
                }
                // For reference types such as string or byte[], a missing value name returns null
                // without throwing and lands here; for int, unboxing a null throws instead and
                // reaches the catch.
                if (value != null)
                    return true;
            }
            catch { }
            // defaultValue is cast to Type, so callers pass a default whose runtime type fits
            // Type, such as a string for string reads and a byte[] for binary reads.
            value = (Type)defaultValue;
            return false;
        }

        /// <summary>
        /// Writes one value with the given registry kind. CreateSubKey opens the key for writing
        /// and creates it if it does not exist yet. Any exception, such as denied access, is
        /// swallowed and reported as false.
        /// </summary>
        private static bool SetBase<Type>(string name, Type value, RegistryValueKind type)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryManager.subKey);
                // A String value is written in its ToString form, "True" or "False" for a bool.
                key.SetValue(name, (type == RegistryValueKind.String) ? value.ToString() : (object)value, type);
                key.Close();
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// Stored as a DWORD. Get reads into an int, while DefaultValue exposes the same default as
        /// a WM value.
        /// </summary>
        public static class MessageType
        {
            private const string name = @"MessageType";
            public static WM DefaultValue { get { return WM.CHAR; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(MessageType.name, ref value, WM.CHAR);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(MessageType.name, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// A missing or non-DWORD value makes Get return false and set value to 932, the same
        /// number DefaultValue reports.
        /// </summary>
        public static class Codepage
        {
            private const string name = @"Codepage";
            public static int DefaultValue { get { return 932; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(Codepage.name, ref value, 932);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(Codepage.name, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Stored as a string. Because string is a reference type, a missing value reaches
        /// GetBase's null check rather than its catch, and yields "COM1".
        /// </summary>
        public static class PortName
        {
            private const string name = @"PortName";
            public static string DefaultValue { get { return "COM1"; } }
            public static bool Get(ref string value)
            {
                return RegistryManager.GetBase(PortName.name, ref value, PortName.DefaultValue);
            }
            public static bool Set(string value)
            {
                return RegistryManager.SetBase(PortName.name, value, RegistryValueKind.String);
            }
        }

        public static class PortBaudrate
        {
            private const string name = @"Baudrate";
            public static int DefaultValue { get { return 9600; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(PortBaudrate.name, ref value, 9600);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(PortBaudrate.name, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Parity is exposed as an enum default but read and written as an int DWORD, so callers
        /// convert between the enum and the number.
        /// </summary>
        public static class PortParity
        {
            private const string name = @"Parity";
            public static Parity DefaultValue { get { return Parity.None; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(PortParity.name, ref value, Parity.None);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(PortParity.name, value, RegistryValueKind.DWord);
            }
        }

        public static class PortDataBits
        {
            private const string name = @"DataBits";
            public static int DefaultValue { get { return 8; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(PortDataBits.name, ref value, 8);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(PortDataBits.name, value, RegistryValueKind.DWord);
            }
        }

        public static class PortStopBits
        {
            private const string name = @"StopBits";
            public static StopBits DefaultValue { get { return StopBits.One; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(PortStopBits.name, ref value, StopBits.One);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(PortStopBits.name, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Set passes the bool with String kind, so SetBase writes "True" or "False", exactly the
        /// text GetBooleanBase recognises.
        /// </summary>
        public static class AutoConnection
        {
            private const string name = @"AutoConnection";
            public static bool DefaultValue { get { return true; } }
            public static bool Get(ref bool value)
            {
                return RegistryManager.GetBooleanBase(AutoConnection.name, ref value, "True");
            }
            public static bool Set(bool value)
            {
                return RegistryManager.SetBase(AutoConnection.name, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Has no DefaultValue property; the default of 0 exists only in the Get call.
        /// </summary>
        public static class ConnectOption
        {
            private const string name = @"ConnectOption";
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(ConnectOption.name, ref value, 0);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(ConnectOption.name, value, RegistryValueKind.DWord);
            }
        }

        public static class Delay
        {
            private const string name = @"Delay";
            public static int DefaultValue { get { return 0; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(Delay.name, ref value, 0);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(Delay.name, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Same pattern as the other DWORD settings; an absent value gives 50 and a false result.
        /// </summary>
        public static class KeyDelay
        {
            private const string name = @"KeyDelay";
            public static int DefaultValue { get { return 50; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(KeyDelay.name, ref value, 50);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(KeyDelay.name, value, RegistryValueKind.DWord);
            }
        }

        public static class ReceiveDelay
        {
            private const string name = @"ReceiveDelay";
            public static int DefaultValue { get { return 0; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(ReceiveDelay.name, ref value, 0);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(ReceiveDelay.name, value, RegistryValueKind.DWord);
            }
        }

        public static class BalloonNotification
        {
            private const string name = @"BalloonNotification";
            public static bool DefaultValue { get { return false; } }
            public static bool Get(ref bool value)
            {
                return RegistryManager.GetBooleanBase(BalloonNotification.name, ref value, "False");
            }
            public static bool Set(bool value)
            {
                return RegistryManager.SetBase(BalloonNotification.name, value, RegistryValueKind.String);
            }
        }

        public static class ConnectSignal
        {
            private const string name = @"ConnectSignal";
            public static int DefaultValue { get { return 0; } }
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(ConnectSignal.name, ref value, 0);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(ConnectSignal.name, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Missing value yields true, since the default string "True" goes through the same
        /// case-insensitive comparison.
        /// </summary>
        public static class MivanixScannerOnly
        {
            private const string name = @"MivanixScannerOnly";
            public static bool DefaultValue { get { return true; } }
            public static bool Get(ref bool value)
            {
                return RegistryManager.GetBooleanBase(MivanixScannerOnly.name, ref value, "True");
            }
            public static bool Set(bool value)
            {
                return RegistryManager.SetBase(MivanixScannerOnly.name, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Raw byte table kept as a REG_BINARY value.
        /// </summary>
        public static class CharacterConversion
        {
            private const string name = @"CharacterConversion";
            public static bool Get(ref byte[] value)
            {
                // value must be non-null on entry: its length sets the size of the all-zero
                // default used when nothing is stored. A stored array replaces it with whatever
                // length was saved.
                byte [] defaultValue = new byte[value.Length];
                return RegistryManager.GetBase(CharacterConversion.name, ref value, defaultValue);
            }
            public static bool Set(byte [] value)
            {
                return RegistryManager.SetBase(CharacterConversion.name, value, RegistryValueKind.Binary);
            }
        }

        public static class IsConnect
        {
            private const string name = @"IsConnect";
            public static bool DefaultValue { get { return true; } }
            public static bool Get(ref bool value)
            {
                return RegistryManager.GetBooleanBase(IsConnect.name, ref value, "True");
            }
            public static bool Set(bool value)
            {
                return RegistryManager.SetBase(IsConnect.name, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// The fallback of 10 is given only here, with no DefaultValue property.
        /// </summary>
        public static class SMemInterval
        {
            private const string name = @"SMemInterval";
            public static bool Get(ref int value)
            {
                return RegistryManager.GetBase(SMemInterval.name, ref value, 10);
            }
            public static bool Set(int value)
            {
                return RegistryManager.SetBase(SMemInterval.name, value, RegistryValueKind.DWord);
            }
        }

        public static class DiagnosticsEnable
        {
            private const string name = @"DiagnosticsEnable";
            public static bool DefaultValue { get { return false; } }
            public static bool Get(ref bool value)
            {
                return RegistryManager.GetBooleanBase(DiagnosticsEnable.name, ref value, "False");
            }
            public static bool Set(bool value)
            {
                return RegistryManager.SetBase(DiagnosticsEnable.name, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Mutable holder for image capture settings. ImgCaptureConf stores imgProp under its own
        /// ImgOutputProperty value and the remaining four fields as a separate comma-separated
        /// string.
        /// </summary>
        public class ImgCapture
        {
            public ImgProperty imgProp;
            public int triggerType;
            public int destType;
            public uint triggerTimeout;
            public bool contImg;
        }

        public static class ImgOutputProperty
        {
            private const string name = @"ImgOutputProperty";
            public static ImgProperty DefaultValue()
            {
                // ImgProperty is used without new and returned after field assignment, so it is a
                // value type and every field must be assigned here before the return compiles.
                ImgProperty imgProp;
                imgProp.trimmedLeft = imgProp.trimmedTop = 0;
                imgProp.trimmedRight = 639;
                imgProp.trimmedBottom = 479;
                imgProp.subSampHori = imgProp.subSampVert = 1;
                imgProp.imageBits = 8;
                imgProp.imageFormat = 1;
                imgProp.jpegQuality = 65;
                imgProp.transferType = 0;
                imgProp.transferMirror = imgProp.transferFlip = false;
                imgProp.colorReverse = 0;
                return imgProp;
            }
            public static bool Get(ref ImgProperty value)
            {
                int i = 0;
                string s = "";
                // The default string is never parsed: when nothing is stored, ret is false and the
                // fields come from DefaultValue() below instead.
                bool ret = RegistryManager.GetBase(ImgOutputProperty.name, ref s, "0,0,639,479,1,1,8,1,65,0");
                if (ret)
                {
                    try
                    {
                        string[] pos = s.Split(',');
                        // Parsing order fixes the layout: four trim edges, two sub-sampling
                        // factors, bit depth, format, JPEG quality, transfer type. Set must write
                        // in this same order.
                        value.trimmedLeft = pos[i++].ToInt();
                        value.trimmedTop = pos[i++].ToInt();
                        value.trimmedRight = pos[i++].ToInt();
                        value.trimmedBottom = pos[i++].ToInt();
                        value.subSampHori = pos[i++].ToInt();
                        value.subSampVert = pos[i++].ToInt();
                        value.imageBits = pos[i++].ToInt();
                        value.imageFormat = pos[i++].ToInt();
                        value.jpegQuality = pos[i++].ToInt();
                        value.transferType = pos[i++].ToInt();
                        // These three fields are not part of the stored string, so every
                        // successful load resets them to false, false and 0 whatever was set
                        // before saving.
                        value.transferMirror = false;
                        value.transferFlip = false;
                        value.colorReverse = 0;
                    }
                    catch (Exception) { ret = false; }
                }
                // Covers both a missing value and a parse failure part-way through, replacing any
                // fields already parsed with the full default set.
                if (ret == false)
                {
                    value = ImgOutputProperty.DefaultValue();
                }
                return ret;
            }
            public static bool Set(ImgProperty value)
            {
                // Writes ten fields only; transferMirror, transferFlip and colorReverse are not
                // persisted.
                string s = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                                          value.trimmedLeft, value.trimmedTop,
                                          value.trimmedRight, value.trimmedBottom,
                                          value.subSampHori, value.subSampVert,
                                          value.imageBits, value.imageFormat,
                                          value.jpegQuality, value.transferType);
                return RegistryManager.SetBase(ImgOutputProperty.name, s, RegistryValueKind.String);
            }
        }

        public static class ImgCaptureConf
        {
            private const string name = @"ImgCaptureConf";
            /// <summary>
            /// Builds a fresh object each call, so callers can modify the result without affecting
            /// later defaults.
            /// </summary>
            public static ImgCapture DefaultValue()
            {
                ImgCapture defaultValue = new ImgCapture();
                defaultValue.imgProp = ImgOutputProperty.DefaultValue();
                defaultValue.triggerType = 0;
                defaultValue.destType = 0;
                defaultValue.triggerTimeout = 30;
                defaultValue.contImg = false;
                return defaultValue;
            }
            public static bool Get(ref ImgCapture value)
            {
                int i = 0;
                string s = "";
                // The image properties are loaded first into the nested struct field; their own
                // success flag does not feed into the value this method returns.
                ImgOutputProperty.Get(ref value.imgProp);
                // As with ImgOutputProperty, this default string is not parsed; the fallback
                // assignments below supply the same four values.
                bool ret = RegistryManager.GetBase(ImgCaptureConf.name, ref s, "0,0,30,False");
                if (ret)
                {
                    try
                    {
                        string[] pos = s.Split(',');
                        value.triggerType = pos[i++].ToInt();
                        value.destType = pos[i++].ToInt();
                        value.triggerTimeout = pos[i++].ToUInt();
                        // Fourth field holds the bool as written by Set, "True" or "False", which
                        // ToBool converts back.
                        value.contImg = pos[i++].ToBool();
                    }
                    catch (Exception) { ret = false; }
                }
                // If parsing stops part-way, for example a stored "1,2" throws on pos[2], fields
                // already set are overwritten with defaults here, while imgProp keeps what was
                // loaded above.
                if (ret == false)
                {
                    value.triggerType = 0;
                    value.destType = 0;
                    value.triggerTimeout = 30;
                    value.contImg = false;
                }
                return ret;
            }
            public static bool Set(ImgCapture value)
            {
                // Same field order Get parses: trigger type, destination type, timeout, continuous
                // flag.
                string s = string.Format("{0},{1},{2},{3}",
                                          value.triggerType, value.destType,
                                          value.triggerTimeout, value.contImg);
                // Image properties are written first; if that write fails, the four capture fields
                // are not written and false is returned.
                bool ret = ImgOutputProperty.Set(value.imgProp);
                if (ret == false)
                    return ret;
                return RegistryManager.SetBase(ImgCaptureConf.name, s, RegistryValueKind.String);
            }
        }

        public static class FWUpdatePath
        {
            private const string name = @"FWUpdatePath";
            public static string DefaultValue { get { return ""; } }
            public static bool Get(ref string value)
            {
                return RegistryManager.GetBase(FWUpdatePath.name, ref value, "");
            }
            public static bool Set(string value)
            {
                return RegistryManager.SetBase(FWUpdatePath.name, value, RegistryValueKind.String);
            }
        }

        public static class PointImgCapture
        {
            private const string name = @"PointImgCapture";
            public static Point DefaultValue { get { return new Point(0, 0); } }
            /// <summary>
            /// The default "0,0" is parsed by GetPointBase, so a missing value gives (0,0) and
            /// false.
            /// </summary>
            public static bool Get(ref Point value)
            {
                return RegistryManager.GetPointBase(PointImgCapture.name, ref value, "0,0");
            }
            public static bool Set(Point value)
            {
                return RegistryManager.SetPointBase(PointImgCapture.name, value);
            }
        }

        public static class PointFwUpdate
        {
            private const string name = @"PointFwUpdate";
            public static Point DefaultValue { get { return new Point(0, 0); } }
            public static bool Get(ref Point value)
            {
                return RegistryManager.GetPointBase(PointFwUpdate.name, ref value, "0,0");
            }
            public static bool Set(Point value)
            {
                return RegistryManager.SetPointBase(PointFwUpdate.name, value);
            }
        }

        public static class PointConnection
        {
            private const string name = @"PointConnection";
            /// <summary>
            /// Computed from the primary screen's current bounds on every access, so it changes if
            /// the display resolution changes.
            /// </summary>
            public static Point DefaultValue { get { return new Point(Screen.PrimaryScreen.Bounds.Width / 4, Screen.PrimaryScreen.Bounds.Height / 4); } }
            public static bool Get(ref Point value)
            {
                // Builds the default as text so GetPointBase can parse it; on a 1920 by 1080
                // primary screen the default is "480,270", giving (480,270) and a false result
                // when nothing is stored.
                return RegistryManager.GetPointBase(PointConnection.name, ref value, (Screen.PrimaryScreen.Bounds.Width / 4).ToString() + "," + (Screen.PrimaryScreen.Bounds.Height / 4).ToString());
            }
            public static bool Set(Point value)
            {
                return RegistryManager.SetPointBase(PointConnection.name, value);
            }
        }

    }
}
