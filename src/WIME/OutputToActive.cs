/*
 * Turns a block of bytes in a given code page into characters and delivers them to the window that
 * holds keyboard focus in the foreground application. Output finds that window, decodes the bytes
 * into a Character array, and lets a conversion table replace entries in the ASCII range. It then
 * either sends each entry as a window message, keyboard event or SendKeys string, or, when the
 * message type is WM.NONE, pastes runs of text through the clipboard. In the non-forced mode,
 * trailing bytes that do not decode are returned to the caller instead of being output. Clipboard
 * access runs on a separate STA thread and passes its text and any exception through two static
 * fields shared by every instance.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Security;

namespace WIME
{
    public class OutputToActive
    {
        /// <summary>
        /// Passed on to the WindowMessage posting calls for character messages.
        /// </summary>
        private int _delay;
        /// <summary>
        /// Milliseconds of Thread.Sleep pacing around each simulated key or paste; several paths
        /// split it into two halves, so 25 gives 12 before and 12 after, losing one millisecond to
        /// integer division.
        /// </summary>
        private int _keyDelay;

        /// <summary>
        /// Sequential layout keeps the fields in declared order for GetGUIThreadInfo, and cbSize
        /// must hold the structure's size before that call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct GUITHREADINFO
        {
            public int cbSize;
            public int flags;
            public IntPtr hwndActive;
            public IntPtr hwndFocus;
            public IntPtr hwndCapture;
            public IntPtr hwndMenuOwner;
            public IntPtr hwndMoveSize;
            public IntPtr hwndCaret;
            public System.Drawing.Rectangle rcCaret;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(String sClassName, String sWindowText);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hWnd, IntPtr hwndChildAfter, String lpszClass,
           String lpszWindow);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern bool AttachThreadInput(int idAttach, int idAttachTo, bool fAttach);

        [DllImport("user32.dll")]
        private static extern uint GetGUIThreadInfo(uint dwthreadid, ref GUITHREADINFO lpguithreadinfo);

        public OutputToActive(int delay, int keyDelay)
        {
            _delay = delay;
            _keyDelay = keyDelay;
        }

        public byte[] Get(RingBuffer<byte> buffer, uint size)
        {
            return buffer.Get(size);
        }

        /// <summary>
        /// 出力を行う
        /// </summary>
        /// <param name="str">出力文字列</param>
        /// <param name="length">出力文字列長さ</param>
        /// <param name="codepage">エンコード時のcodepage</param>
        /// <param name="outputMessage">出力方法</param>
        /// <param name="conversionManager">出力変換</param>
        /// <param name="force">強制変換する(Output will cause an exception in the undefined character.)</param>
        /// <returns>掃き出したバイト数＆余ったバッファ</returns>
        public byte[] Output(byte[] str, uint length, int codepage, WM outputMessage, ConversionManager conversionManager, bool force)
        {
            IntPtr FocusWindowHnd; //現在アクティブなウィンドウ
            // Two slots per input byte. The non-forced decoder writes at most one entry per byte
            // it consumes, and the forced one stops when the array is full.
            Character[] buf = new Character[str.Length*2];
            // Looked up once before decoding; the send loop refreshes it only after control
            // characters.
            FocusWindowHnd = GetFocusWindow();
            uint convertLength;
            byte[] remainder;
            // Every slot gets an instance before the decoders call SetCharacter on it.
            for (int i = 0; i < buf.Length; ++i)
            {
                buf[i] = new Character();
            }

            //文字コード変換
            if (force)
            {
                remainder = ConvertToUnicodeForce(ref str, codepage, ref buf, out convertLength);
            }
            else
            {
                remainder = ConvertToUnicode(ref str, codepage, ref buf, out convertLength);
            }

            // Nothing is output when decoding produced no characters, for example when the whole
            // input was an incomplete sequence returned as remainder.
            if (convertLength > 0)
            {
                //文字変換
                ConvertCharacter(ref buf, convertLength, conversionManager);

                if (outputMessage != WM.NONE)
                {
                    //文字を送信
                    for (int i = 0; i < convertLength; i++)
                    {
                        OutputCharacter(FocusWindowHnd, buf[i], outputMessage);

                        // A value below 32 is a control character such as Tab (9) or Enter (13),
                        // after which focus may have moved, so the target handle is fetched again
                        // before the next character.
                        if (buf[i].value < 32)
                        {
                            FocusWindowHnd = GetFocusWindow();
                        }
                    }
                }
                else
                {
                    // With no message type, text is delivered by clipboard paste instead.
                    OutputClipboard(buf, convertLength);
                }
            }
            return remainder;
        }

        /// <summary>
        /// GetFocus only reports focus for the calling thread's input queue. When the foreground
        /// window belongs to another thread, this thread's input is attached to it, the focus is
        /// read, and the input is detached. IntPtr.Zero comes back when either attach or detach
        /// fails, even if a handle was read.
        /// </summary>
        private IntPtr GetFocusWindow()
        {
            //対象IME取得
            IntPtr hFocusWnd = IntPtr.Zero;
            uint foregroundProcessId;
            int foregroundThreadId = GetWindowThreadProcessId(GetForegroundWindow(), out foregroundProcessId);
            // The operating-system thread id, the same kind of id that GetWindowThreadProcessId
            // returns and AttachThreadInput expects.
            int threadId = AppDomain.GetCurrentThreadId();
            if (foregroundThreadId == threadId)
            {
                hFocusWnd = GetFocus();

            }
            else
            {
                if (!AttachThreadInput(threadId, foregroundThreadId, true))
                {
                    return IntPtr.Zero;
                }
                hFocusWnd = GetFocus();

                if (!AttachThreadInput(threadId, foregroundThreadId, false))
                {
                    return IntPtr.Zero;
                }
            }
            return hFocusWnd;
        }

        /// <summary>
        /// src(codepageの文字列)をunicode変換
        /// </summary>
        /// <param name="src">変換前文字列</param>
        /// <param name="dst">変換後文字列</param>
        /// <returns></returns>
        private byte[] ConvertToUnicodeForce(ref byte[] src, int codepage, ref Character[] dst, out uint dstLength)
        {
            uint srcIndex = 0;
            uint dstIndex = 0;
            // Default fallbacks replace undecodable bytes instead of throwing, so the whole input
            // decodes in one call and the remainder is always empty.
            Encoding sourceEnc = Encoding.GetEncoding(codepage);
            Encoding unicodeEnc = Encoding.Unicode;

            byte[] unicodeData = Encoding.Convert(sourceEnc, unicodeEnc, src);

            for (; srcIndex < unicodeData.Length; srcIndex += 2)
            {
                if (dst.Length <= dstIndex)
                {
                    break;
                }
                // Each UTF-16 code unit is two bytes, low byte first; bytes 0x42 0x30 give 0x3042.
                dst[dstIndex++].SetCharacter((unicodeData[srcIndex + 1] << 8) | unicodeData[srcIndex]);
            }
            dstLength = dstIndex;
            return new byte[0];
        }

        /// <summary>
        /// src(codepageの文字列)をunicode(unicode)変換(半角は1byte,Unicodeは2byteとして変換される)
        /// </summary>
        /// <param name="src">変換前文字列(入力されるバイトはcodepageの1byteを表す)</param>
        /// <param name="dst">変換後文字列(codepageから変換したものが出力される。半角文字は1byteではなく2byteに拡張される。)</param>
        /// <returns>変換できなかった余りのバッファ（codepageは少なくとも1バイト以上必要に応じて全部余ることもあり）</returns>
        private byte[] ConvertToUnicode(ref byte[] src, int codepage, ref Character[] dst, out uint dstLength)
        {
            uint srcIndex = 0;
            uint dstIndex = 0;
            // Exception fallbacks make any invalid or incomplete sequence throw, which is how the
            // loop below finds where one character ends.
            Encoding sourceEnc = Encoding.GetEncoding(codepage, new EncoderExceptionFallback(), new DecoderExceptionFallback());
            Encoding unicodeEnc = Encoding.Unicode;

            //ソースをコード字変換して、一文字だけ切り出しデスティネーションにコピー
            //src.長さが4の場合、最大4文字を同時に変換をしてuは長さを見ながら小さくして行く。
            int max = 0;
            bool res = false;
            int length;
            int i;
            for (int j = 0; j < src.Length;)
            {
                res = false;
                //1byteずつ減らしていって、コード字変換でエラーを出さなくなったところに切られた1byteが文字コードとして得られる
                length = (src.Length - j) < (4) ? (src.Length - j) : (4);
                for (i = 1; i <= length; ++i)
                {
                    try
                    {
                        byte[] temp = new byte[i];
                        Buffer.BlockCopy(src, j, temp, 0, i);
                        byte[] unicodeData = Encoding.Convert(sourceEnc, unicodeEnc, temp);
                        // srcIndex stays 0, so only the first UTF-16 code unit of the decoded
                        // prefix is stored. dstIndex advances only when Convert on the line above
                        // did not throw.
                        dst[dstIndex++].SetCharacter((unicodeData[srcIndex + 1] << 8) | unicodeData[srcIndex]);
                        res = true;
                    }
                    catch (Exception ex)
                    {
                        // This prefix did not decode, so the next, one byte longer, is tried.
                        continue;
                    }
                    break;
                }
                if (res)
                {
                    j += i;
                }
                else
                {
                    // After a full miss i is length+1, so --i restores length. If no more than
                    // four bytes remained, the whole tail is returned as remainder; a lone lead
                    // byte at the end of a two-byte encoding comes back as a one-byte array.
                    if ((src.Length - j) == --i) //残りバッファが変換できなかったバイト数の場合
                    {
                        dstLength = dstIndex;
                        byte[] temp = new byte[i];
                        Buffer.BlockCopy(src, j, temp, 0, i);
                        return temp;
                    }
                    //1文字分変換できなかった部分を空に、一文出力にコピー
                    dst[dstIndex++].SetCharacter(src[j++]);
                }
            }
            dstLength = dstIndex;
            return new byte[0];
        }
        /// <summary>
        /// Only values 0x00 to 0x7F are remapped, by replacing the whole entry with the table's
        /// entry at that index, so the table must cover indices 0 to 127. Other values keep the
        /// entry produced by decoding.
        /// </summary>
        private void ConvertCharacter(ref Character[] dst, uint dstLength, ConversionManager conversionManager)
        {
            for (uint i = 0; i < dstLength; i++)
            {
                char value = (char)dst[i].value;

                if ((0x00 <= value && value <= 0x7F))
                {
                    dst[i] = conversionManager.conversion[value];
                }
            }
            return;
        }

        /// <summary>
        /// Dispatches on the entry's type, which the conversion table may have set; the result is
        /// always true.
        /// </summary>
        private bool OutputCharacter(IntPtr hWnd, Character character, WM msgType)
        {
            switch (character.type)
            {
                case OutputType.KeySim:
                    //入力がリセットされているか存在しないキーがないかを調べる
                    SendKeys.Flush();
                    System.Threading.Thread.Sleep(_keyDelay / 2);
                    SendKeys.SendWait(character.keyCode);
                    System.Threading.Thread.Sleep(_keyDelay / 2);
                    break;
                case OutputType.ChrMsg:
                    // WM.CHAR selects plain character messages; any other type that reaches here
                    // uses the IME-character variant.
                    if (msgType == WM.CHAR)
                    {
                        WindowMessage.PostChar(hWnd, character.value, _delay);
                    }
                    else
                    {
                        WindowMessage.PostImeChar(hWnd, character.value, _delay);
                    }
                    break;
                case OutputType.KeyMsg:
                    // Only the low byte of value and modifier is passed on, so a value of 0x10D
                    // posts 0x0D.
                    KeyboardEvent.Post((byte)character.value, (byte)character.modifier);
                    System.Threading.Thread.Sleep(_keyDelay);
                    break;
                case OutputType.KeyEve:
                    KeyboardEvent.Post((byte)character.value, (byte)character.modifier);
                    System.Threading.Thread.Sleep(_keyDelay);
                    break;
                default:
                // Entries typed None, or of any unlisted type, are dropped.
                case OutputType.None:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Collects consecutive entries into one string and pastes it with Ctrl+V. An entry typed
        /// KeyMsg splits the run and sends its keyCode through SendKeys; every other type, KeySim
        /// included, is pasted as its value, and zero values are skipped. For example, A, B, a
        /// KeyMsg Enter and C give a paste of "AB", the Enter key string, then a paste of "C".
        /// </summary>
        private void OutputClipboard(Character[] outputStr, uint outLength)
        {
            String buf = "";
            for (int i = 0; i < outLength; i++)
            {
                //キー入力種別か判定
                if (outputStr[i].type == OutputType.KeyMsg)
                {
                    // SetClipboardText returns false for an empty run, so two adjacent KeyMsg
                    // entries paste nothing between them.
                    if (SetClipboardText(buf))
                    {
                        //ペースト
                        SendKeys.Flush();
                        Thread.Sleep(_keyDelay / 2);
                        SendKeys.SendWait("^v");
                        Thread.Sleep(_keyDelay / 2);
                    }

                    // 次の文字出力を待つ
                    Thread.Sleep(_keyDelay / 2);

                    // キー入力送信
                    SendKeys.SendWait(outputStr[i].keyCode);

                    // キー入力完了を待つ
                    Thread.Sleep(_keyDelay / 2);
                    // Starts the next run after the key has been sent.
                    buf = "";
                }
                else if (outputStr[i].value != 0)
                {
                    buf += Convert.ToChar(outputStr[i].value).ToString();
                }
            }
            // Pastes whatever text followed the last KeyMsg entry.
            if (SetClipboardText(buf))
            {
                //ペースト
                SendKeys.Flush();
                Thread.Sleep(_keyDelay / 2);
                SendKeys.SendWait("^v");
                Thread.Sleep(_keyDelay / 2);
            }
        }

        /// <summary>
        /// Clipboard calls need an STA thread, so the read runs on a new STA thread that is joined
        /// at once. A failure there is rethrown here and turns into an empty string.
        /// </summary>
        string GetClipboardText()
        {
            // クリップボードへSTA使用
            try
            {
                var th = new Thread(_getClipboardText);
                th.SetApartmentState(ApartmentState.STA);
                th.Start();
                th.Join();
                if (clipboardException != null)
                {
                    throw clipboardException;
                }
            }
            catch (Exception ex)
            {
                clipboardText = "";
            }
            return clipboardText;
        }

        bool SetClipboardText(String text)
        {
            if (text.Length < 1)
            {
                return false;
            }
            // クリップボードへSTA使用
            try
            {
                // The text reaches the worker through the static field, so it is set before the
                // thread starts.
                clipboardText = text;
                var th = new Thread(_setClipboardText);
                th.SetApartmentState(ApartmentState.STA);
                th.Start();
                th.Join();
                // A failure on the worker becomes false, and the caller then skips the paste.
                if (clipboardException != null)
                {
                    throw clipboardException;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shared by all instances and by both worker methods; Join makes the caller wait until the
        /// worker has finished with it.
        /// </summary>
        private static string clipboardText = "";

        /// <summary>
        /// What the STA worker thread threw, such as the clipboard being held open by another
        /// program; rethrown on the caller's thread, inside its try.
        /// </summary>
        private static Exception clipboardException;

        static void _getClipboardText()
        {
            // Cleared first so an exception left from an earlier call is not rethrown.
            clipboardException = null;
            try
            {
                clipboardText = Clipboard.GetText();
            }
            catch (Exception ex)
            {
                clipboardException = ex;
            }
        }

        static void _setClipboardText()
        {
            // Cleared first so an exception left from an earlier call is not rethrown.
            clipboardException = null;
            try
            {
                Clipboard.SetText(clipboardText);
            }
            catch (Exception ex)
            {
                clipboardException = ex;
            }
        }
    }
}
