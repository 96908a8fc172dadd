namespace WIME
{
    /// <summary>
    /// 文字変換テーブル(0x00-0x7F)。Stored in the registry as binary, four bytes a character:
    /// value (low, high), output type, modifier.
    /// </summary>
    public class ConversionManager
    {
        private const int CharacterCount = 0x80;
        private const int EntrySize = 4;

        public Character[] conversion = new Character[CharacterCount];

        public ConversionManager()
        {
            SetDefault();
        }

        /// <summary>
        /// The size of ToByteArray's result in bytes.
        /// </summary>
        public int Length
        {
            get { return CharacterCount * EntrySize; }
        }

        public byte[] ToByteArray()
        {
            byte[] data = new byte[Length];
            for (int i = 0; i < CharacterCount; i++)
            {
                data[i * EntrySize] = (byte)conversion[i].value;
                data[i * EntrySize + 1] = (byte)(conversion[i].value >> 8);
                data[i * EntrySize + 2] = (byte)conversion[i].type;
                data[i * EntrySize + 3] = (byte)conversion[i].modifier;
            }
            return data;
        }

        /// <summary>
        /// A stored array may be shorter than Length; the characters it does not hold keep their
        /// current entries.
        /// </summary>
        public void FromByteArray(byte[] data)
        {
            for (int i = 0; i < CharacterCount && (i + 1) * EntrySize <= data.Length; i++)
            {
                Character character = new Character();
                character.value = data[i * EntrySize] | (data[i * EntrySize + 1] << 8);
                character.type = (OutputType)data[i * EntrySize + 2];
                character.modifier = data[i * EntrySize + 3];
                conversion[i] = character;
            }
        }

        /// <summary>
        /// 無変換: every character is sent as itself.
        /// </summary>
        public void SetDefault()
        {
            for (int i = 0; i < CharacterCount; i++)
            {
                conversion[i] = new Character();
                conversion[i].SetCharacter(i);
            }
        }

        /// <summary>
        /// Copies another table; the two share no Character afterwards.
        /// </summary>
        public void Set(ConversionManager source)
        {
            FromByteArray(source.ToByteArray());
        }
    }
}
