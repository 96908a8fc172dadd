namespace WIME
{
    /// <summary>
    /// DSR信号の状態
    /// </summary>
    public enum Dsr
    {
        DsrOn = 1,
        DsrOff,
        Unknown
    }
}
