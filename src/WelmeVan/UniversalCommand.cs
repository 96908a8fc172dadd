namespace WelmeVan
{
    /// <summary>
    /// スキャナのシリアルコマンド
    /// </summary>
    public static class UniversalCommand
    {
        private const char ESC = '\x1B';
        private const char CR = '\r';

        /// <summary>
        /// The command text in the scanner's serial frame: ESC, the command, CR.
        /// </summary>
        public static string Get(string command)
        {
            return ESC + command + CR;
        }
    }
}
