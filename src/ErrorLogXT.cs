/*
 * Serializes ErrorLog entries as newline-separated "code;message" lines, turning ';' inside
 * messages into '|' so each line splits once. No entries yields "".
 */
using System;
using Fiskal.Logs;

namespace Fiskal
{
    static class ErrorLogXT
    {
        public static string SerializeLog(this ErrorLog errLog)
        {
            string s = "";
            foreach (LogError l in errLog.Entries)
            {
                if (s != "")
                    s = s + Environment.NewLine;
                s = s + l.ErrorCode.ToString() + ";" + l.Message.Replace(';', '|');
            }
            return s;
        }
    }
}
