/*
 * Suggests up to five distinct scheme-and-host prefixes from the URL history that contain the
 * given text. A single enumerator is created on first use and kept in static fields. It is reset
 * before each return, so every call scans the history from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace iCanvasBrowser.UrlHistoryLibrary
{
    /// <summary>
    /// 浏览器访问历史记录辅助类
    /// </summary>
    public static class UrlHistoryHelper
    {
        static UrlHistoryWrapperClass.STATURLEnumerator enumerator;
        static UrlHistoryWrapperClass urlHistory;
        public static List<string> getUrls(string url)
        {
            List<string> result = new List<string>();
            if (enumerator == null)
            {
                urlHistory = new UrlHistoryWrapperClass();
                enumerator = urlHistory.GetEnumerator();
            }
            while (enumerator.MoveNext())
            {
                // Entries lacking a URL or a title, and addresses not starting with "http" in any
                // letter case, are skipped.
                if (string.IsNullOrEmpty(enumerator.Current.URL)) continue;
                if (string.IsNullOrEmpty(enumerator.Current.Title)) continue;
                string csUrl = enumerator.Current.URL;

                if (!csUrl.ToLower().StartsWith("http")) continue;
                int index = csUrl.IndexOf('.');
                if (index > 0)
                {
                    int indexLast = csUrl.IndexOf('/', index);
                    if (indexLast > 0)
                    {
                        csUrl = csUrl.Substring(0, indexLast);
                        // Matching is a case-sensitive substring search on the cut prefix; an
                        // empty url matches every such entry.
                        if (csUrl.IndexOf(url) >= 0)
                        {
                            if (!result.Contains(csUrl))
                            {
                                result.Add(csUrl);
                                // Reaching five prefixes ends the scan early.
                                if (result.Count >= 5)
                                {
                                    enumerator.Reset();
                                    return result;
                                }
                            }
                        }
                    }

                }

            }
            enumerator.Reset();
            return result;
        }
    }
}
