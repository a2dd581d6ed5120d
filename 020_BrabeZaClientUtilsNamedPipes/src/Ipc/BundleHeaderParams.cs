/*
 * Holds a data length and chunk count with a success flag: the parameterless constructor gives a
 * failed, all-zero result, and the other gives a successful one.
 */
namespace BrabeZa.Client.Utils.NamedPipes.Ipc
{
    public class BundleHeaderParams
    {
        public BundleHeaderParams()
        {
            Success = false;
            DataLength = 0;
            ChunkCount = 0;
        }

        public BundleHeaderParams(int dataLength, int chunkCount)
        {
            Success = true;
            DataLength = dataLength;
            ChunkCount = chunkCount;
        }

        public int DataLength { get; }

        public int ChunkCount { get; }

        public bool Success { get; }
    }
}
