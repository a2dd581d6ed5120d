/*
 * Reads HTML text from a stream reader, either all of it or up to a cap counted in 1024-character
 * blocks. It can also stop early once the closing head tag has been read. The reader is disposed
 * when reading ends.
 */
using System.IO;
using System.Text;

namespace BrabeZa.Utils.Services
{
    public class HtmlDownloadService : IHtmlDownloadService
    {
        public string Read(StreamReader streamReader, int maxDataSizeAsKB, bool onlyReadHeadBlock)
        {
            string html = string.Empty;

            using (streamReader)
            {
                // A zero or negative cap means no limit, so the whole stream is read.
                if (maxDataSizeAsKB <= 0)
                {
                    html = streamReader.ReadToEnd();
                }
                else
                {
                    string bucket = string.Empty;
                    string lastBucket = string.Empty;
                    StringBuilder sb = new StringBuilder();

                    for (int count = 0; count < maxDataSizeAsKB; count++)
                    {
                        char[] buffer = new char[1024];
                        int readCount = streamReader.Read(buffer, 0, 1024);

                        if (readCount == 0)
                        {
                            break;
                        }

                        // Keeping the previous block lets a tag split across two reads still be
                        // found.
                        lastBucket = bucket;
                        bucket = new string(buffer, 0, readCount);
                        sb.Append(bucket);

                        // Joins the last 7 characters of the previous block to the current one, so
                        // "</he" ending one block and "ad>" starting the next still match. The
                        // test ignores case.
                        if (onlyReadHeadBlock == true && (lastBucket.Length > 7 ? lastBucket.Substring(lastBucket.Length - 7) + bucket : lastBucket + bucket).Trim().ToLower().Contains("</head>"))
                        {
                            break;
                        }
                    }

                    html = sb.ToString();
                }
            }
            return html;
        }
    }
}
