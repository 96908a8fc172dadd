namespace WIME
{
    /// <summary>
    /// 出力方法
    /// </summary>
    public enum OutputType
    {
        None,
        KeySim,
        ChrMsg,
        KeyMsg,
        KeyEve
    }

    /// <summary>
    /// 出力する1文字
    /// </summary>
    public class Character
    {
        /// <summary>
        /// UTF-16 value for ChrMsg and KeySim, virtual-key code for KeyMsg and KeyEve.
        /// </summary>
        public int value;
        public OutputType type;
        /// <summary>
        /// KeyboardEvent's modifier bits: 1 Shift, 2 Ctrl, 4 Alt.
        /// </summary>
        public int modifier;

        /// <summary>
        /// The SendKeys text of a KeyMsg or a KeySim character. The control keys' virtual-key codes
        /// equal their characters (Enter 0x0D, Tab 0x09, BackSpace 0x08, Esc 0x1B), as do letters
        /// and digits.
        /// </summary>
        public string keyCode
        {
            get
            {
                switch (value)
                {
                    case 0x0D: return "{ENTER}";
                    case 0x09: return "{TAB}";
                    case 0x08: return "{BS}";
                    case 0x1B: return "{ESC}";
                }
                string text = ((char)value).ToString();
                // SendKeys gives these characters a meaning of their own unless braced.
                return ("+^%~(){}[]".Contains(text)) ? "{" + text + "}" : text;
            }
        }

        /// <summary>
        /// A decoded character, sent as a character message.
        /// </summary>
        public void SetCharacter(int value)
        {
            this.value = value;
            this.type = OutputType.ChrMsg;
            this.modifier = 0;
        }
    }
}
