namespace winServiceAndWindowsInterface
{
    /// <summary>
    /// Summary description for structServer.
    /// </summary>
    public struct StructServer
    {
        public string serverIP;
        /// <summary>
        /// Both the current and the previous status are kept so a caller can tell when a status has
        /// changed.
        /// </summary>
        public int status;
        public int LastStatus;
        public string name;
    }
}
