/*
 * Runs one fiscalization pass from the command line. The licence state is set first, then the
 * arguments are parsed and the input file is read in the chosen code page. A file-structure object
 * built by the factory signs and sends that content, and its response goes to the output file.
 * Every failure writes a semicolon-separated error record and sets needExit so the process ends
 * with code 1. That record goes to the output file, or to jir.txt when the arguments are unusable
 * or the run is refused for lack of a licence. Debug lines gather in the static DebugLines list
 * and are written to debug.txt at the end, only when the debug option was parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Fiskal.Enums;
using Fiskal.Factories;
using Fiskal.Interfaces;
using Fiskal.Licensing;
using Fiskal.Logs;
using System.Text;

namespace Fiskal
{
    static class Program
    {
        /// <summary>
        /// Passed to the ErrorLog created at the start of the main try block in Main.
        /// </summary>
        const string LogFile = "FiskLog.LOG";
        /// <summary>
        /// Set from the parsed debug option. It starts false, so a run whose arguments fail to
        /// parse never writes a debug file.
        /// </summary>
        public static bool SaveDebug = false;

        /// <summary>
        /// The executable's file name, taken from the assembly's CodeBase, for the usage message.
        /// </summary>
        static string ApplicationName
        {
            get { return Path.GetFileName(Assembly.GetExecutingAssembly().CodeBase); }
        }

        /// <summary>
        /// The generic exception handler in Main serializes this log into the error record it
        /// writes.
        /// </summary>
        internal static ErrorLog ErrLog { get; private set; }

        public static string BoolToYesNo(bool p)
        {
            if (p)
            {
                return "Yes";
            }
            return "No";
        }

        [STAThread]
        static void Main(string[] args)
        {
            // Error record written to jir.txt when the run is refused; it stays empty on the
            // normal path.
            string zastita = "";
            // Marks the start of this run in the debug output.
            DebugLines.Add(string.Format("DEBUG0000 ({0:HH.mm.ss}): ***********************************************************************", DateTime.Now));

            // Licence state is stored on the parser's static settings before the parser is
            // constructed; DefaultDemo is always its negation.
            ArgumentParser.HaveLicense = MitLicense.HaveValidLicense();
            ArgumentParser.DefaultDemo = !ArgumentParser.HaveLicense;

            bool needExit = false;
            ArgumentParser argumentParser = null;
            try
            {
                // If parsing throws, only the message is printed and argumentParser stays null,
                // which sends control to the usage branch below.
                argumentParser = new ArgumentParser(args);
            }
            catch (Exception ex)
            {
                DebugLines.Add(string.Format("DEBUG0004 ({0:HH.mm.ss}): Failed parsing arguments.", DateTime.Now));
                Console.WriteLine(ex.Message);
                needExit = true;
            }

            try
            {
                ErrLog = new ErrorLog(LogFile);

                if (argumentParser != null && argumentParser.IsValid)
                {
                    SaveDebug = argumentParser.DebugOption;

                    DebugLines.Add(string.Format("DEBUG0001 ({1:HH.mm.ss}): {0}", StringArrayToSpacedString(args), DateTime.Now));
                    DebugLines.Add(string.Format("DEBUG0002 ({1:HH.mm.ss}): License = {0}", BoolToYesNo(ArgumentParser.HaveLicense), DateTime.Now));
                    DebugLines.Add(string.Format("DEBUG0003 ({1:HH.mm.ss}): Demo = {0}", BoolToYesNo(argumentParser.Demo), DateTime.Now));

                    // Only the combination of no licence and demo switched off is refused; demo
                    // runs go ahead either way.
                    if (!ArgumentParser.HaveLicense && !argumentParser.Demo)
                    {
                        Console.WriteLine("Nedozvoljeno korištenje.");
                        zastita = string.Format(";{0}{1};Nije dozvoljeno korištenje u produkcijske svrhe bez licence.", Environment.NewLine, (int)ErrorCodes.UnauthorizedUsage);
                        FullTextWriter.Write("jir.txt", zastita, "CP1250");
                        needExit = true;
                    }

                    if (!needExit)
                    {
                        // Demo and timeout are copied to XmlSigner's static settings before any
                        // signing starts.
                        XmlSigner.Demo = argumentParser.Demo;
                        XmlSigner.Timeout = argumentParser.Timeout;
                        FullTextReader reader = new FullTextReader(argumentParser.InputFileName);

                        string fileContent = reader.ReadContent(argumentParser.CodePage);

                        DebugLines.Add(string.Format("DEBUG0005 ({2:HH.mm.ss}): Input (decoded) begin{0}{1}{0}DEBUG0005 ({2:HH.mm.ss}): Input (decoded) end", Environment.NewLine, fileContent, DateTime.Now));

                        // Null or whitespace-only content is never sent; an error line naming the
                        // file is written to the output file instead.
                        if (fileContent != null && fileContent.Trim() != "")
                        {
                            // Certificate settings come from static parser members and must be in
                            // FiskSecurity before SignAndSend runs.
                            FiskSecurity.CertificateName = ArgumentParser.CertificateName;
                            FiskSecurity.CertificatePassword = ArgumentParser.CertificatePassword;
                            // The factory picks the structure from the input file type; the
                            // returned content is written in the same code page the input was read
                            // with.
                            IFileStructure result = FileStructureFactory.Create(argumentParser.InputFileType, fileContent, argumentParser.Timeout).SignAndSend();
                            FullTextWriter.Write(argumentParser.OutputFileName, result.Content, argumentParser.CodePage);
                        }
                        else
                        {
                            Console.WriteLine("Datoteka '" + argumentParser.InputFileName + "' je prazna.");
                            string fields = Environment.NewLine + "1;Datoteka '" + argumentParser.InputFileName + "' je prazna.";
                            FullTextWriter.Write(argumentParser.OutputFileName, fields, argumentParser.CodePage);
                            needExit = true;
                        }
                    }
                }
                else
                {
                    Console.WriteLine("Korištenje: " + ApplicationName + " -t [0|1] -i [naziv_datoteke]");
                    zastita = string.Format(";{0}{1};Neispravni argumenti komandne linije.", Environment.NewLine, (int)ErrorCodes.InvalidArguments);
                    FullTextWriter.Write("jir.txt", zastita, "CP1250");
                    needExit = true;
                }
            }
            catch (FiskException ex)
            {
                Console.WriteLine(ex.Message);
                // FiskException carries its own output parameters and error text, which are
                // written ahead of the stack trace.
                string content = ex.OutputParameters + Environment.NewLine + ex.Errors + Environment.NewLine + ex.StackTrace;
                FullTextWriter.Write(argumentParser?.OutputFileName ?? ArgumentParser.DefaultOutput, content, argumentParser?.CodePage ?? ArgumentParser.DefaultCodepage);
                needExit = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Record layout: a semicolon, a line break, the code Other (22) and the message,
                // then the serialized error log and stack trace, ending with a period.
                string content = string.Format(";{0}{1};{2}{3}{4}{5}{6}.", Environment.NewLine, (int)ErrorCodes.Other, ex.Message, Environment.NewLine, ErrorLogXT.SerializeLog(ErrLog), Environment.NewLine, ex.StackTrace);
                FullTextWriter.Write(argumentParser?.OutputFileName ?? ArgumentParser.DefaultOutput, content, argumentParser?.CodePage ?? ArgumentParser.DefaultCodepage);
                needExit = true;
            }

            // The history log is appended whether or not the main work succeeded; failing to write
            // it still gives exit code 1.
            if (argumentParser != null && argumentParser.HistoryLog != null) try
                {
                    using (TextWriter sw = new StreamWriter(argumentParser.HistoryLog, true))
                    {
                        sw.Write(HistoryLog.OutputText);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Greška kod zapisivanja history loga: {0}", ex.Message);
                    needExit = true;
                }

            // Written last so its own full path can be recorded as the final debug line.
            if (SaveDebug)
            {
                var debugFilename = Path.GetFullPath("debug.txt");
                Console.WriteLine("Debug file je u {0}", debugFilename);
                DebugLines.Add(string.Format("DEBUG0029 ({0:HH.mm.ss}): {1}", DateTime.Now, debugFilename));
                FullTextWriter.Write(debugFilename, StringListToNewlineString(DebugLines), "CP1250", true);
            }
            // needExit only decides the exit code; otherwise Main returns normally with code 0.
            if (needExit)
            {
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Joins arguments with single spaces; Trim drops the trailing space, so an empty array
        /// gives an empty string.
        /// </summary>
        public static string StringArrayToSpacedString(string[] args)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var s in args)
            {
                stringBuilder.Append(s + " ");
            }
            return stringBuilder.ToString().Trim();
        }

        /// <summary>
        /// Held in memory for the whole run and written out only when SaveDebug is true.
        /// </summary>
        public static List<string> DebugLines = new List<string>();

        /// <summary>
        /// Every line ends with a newline, the last one included.
        /// </summary>
        private static string StringListToNewlineString(List<string> debugLines)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var s in debugLines)
            {
                stringBuilder.Append(s + Environment.NewLine);
            }
            return stringBuilder.ToString();
        }
    }
}
