public enum DownloadStatus
{
    Idle,
    InProgress,
    EncounteredError
}
