/*
 * Holds a snapshot of a download's byte counts and its completed fraction, computed once when the
 * struct is constructed.
 */
namespace BrabeZa.Utils.Services.Http
{
    public struct DownloadProgress
    {
        public readonly long TotalBytes;
        public readonly long ReceivedBytes;
        public readonly double Percentage;

        public DownloadProgress(long totalBytes, long receivedBytes)
        {
            this.TotalBytes = totalBytes;
            this.ReceivedBytes = receivedBytes;
            // This is a fraction, not 0–100: 512 of 2048 bytes gives 0.25. A zero or negative
            // total gives 0 instead of dividing by zero.
            this.Percentage = (totalBytes > 0 && receivedBytes > 0) ? (double)receivedBytes / totalBytes : 0;
        }
    }
}
