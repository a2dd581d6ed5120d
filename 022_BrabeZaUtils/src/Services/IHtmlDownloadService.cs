/*
 * Declares reading text from a StreamReader, bounded by a size in KB.
 */
using System.IO;

namespace BrabeZa.Utils.Services
{
    public interface IHtmlDownloadService
    {
        string Read(StreamReader streamReader, int maxDataSizeAsKB, bool onlyReadHeadBlock);
    }
}
