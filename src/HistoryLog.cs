/*
 * Holds the two lines of a history record in static state: the first describes the query and the
 * second its result. Each setter stamps its line with the current UTC time and a label for the
 * enum value, optionally followed by a parameter, and OutputText joins both. A line that was never
 * set stays empty, and the state persists across calls until it is overwritten.
 */
using System;
using Fiskal.Enums;

namespace Fiskal
{
    static class HistoryLog
    {
        static string firstline = "";
        static string secondline = "";

        static string GetTimestamp()
        {
            // vrijeme je GMT
            DateTime dt = DateTime.Now.ToUniversalTime();
            // The time uses seven fractional-second digits and a literal UTC suffix, with a time
            // part such as 10:15:30.1234567 UTC.
            return dt.ToString("yyyy-MM-dd HH:mm:ss.fffffff 'UTC'");
        }

        public static void SetFirstLine(QueryType qt, string parameter = null)
        {
            const string MsgRacun = "Račun";
            const string MsgProstor  = "Poslovni prostor";
            const string MsgEcho = "Echo";
            const string MsgOther = "Other";

            string qtstring = MsgOther;
            string timestamp = GetTimestamp();

            // Query types without a case here keep the "Other" label.
            switch(qt)
            {
                case QueryType.Echo:
                    qtstring = MsgEcho; break;
                case QueryType.Receipt:
                    qtstring = MsgRacun; break;
                case QueryType.Shop:
                    qtstring = MsgProstor; break;
            }

            // A line has the shape "timestamp label" or "timestamp label parameter", joined by
            // single spaces.
            if (parameter == null)
                firstline = timestamp + " " + qtstring;
            else
                firstline = timestamp + " " + qtstring + " " + parameter;
        }

        public static void SetSecondLine(ResultType rt, string parameter = null)
        {
            const string MsgInputError = "Greška ulaza";
            const string MsgServerError = "Greška servera";
            const string MsgSuccess = "Uspjeh";
            const string MsgTransferError = "Greška prijenosa";
            const string MsgCertificateError = "Greška certifikata";
            const string MsgOther = "Other";

            string rtstring = MsgOther;
            string timestamp = GetTimestamp();

            switch (rt)
            {
                case ResultType.CertificateError:
                    rtstring = MsgCertificateError; break;
                case ResultType.InputError:
                    rtstring = MsgInputError; break;
                case ResultType.ServerError:
                    rtstring = MsgServerError; break;
                case ResultType.Success:
                    rtstring = MsgSuccess; break;
                case ResultType.TransferError:
                    rtstring = MsgTransferError; break;

            }

            // Result types without a case above keep the "Other" label, and the line takes the
            // same shape as the first line.
            if (parameter == null)
                secondline = timestamp + " " + rtstring;
            else
                secondline = timestamp + " " + rtstring + " " + parameter;       
        }

        public static string OutputText
        {
            get
            {
                // Each line is followed by a newline, so the text ends with a line break after the
                // second line.
                return string.Format("{0}{1}{2}{1}", firstline, System.Environment.NewLine, secondline);
            }
        }
    }
}
