namespace WIME
{
    /// <summary>
    /// 接続オプション(レジストリ "ConnectOption" に保存されるビット)
    /// </summary>
    public class ConnectOption
    {
        private const int ByDsrBit = 0x01;

        public int Value { get; set; }

        /// <summary>
        /// The open port is closed when DSR drops.
        /// </summary>
        public bool ByDSR
        {
            get { return (Value & ByDsrBit) != 0; }
        }

        public void Initialize()
        {
            Value = 0;
        }
    }
}
