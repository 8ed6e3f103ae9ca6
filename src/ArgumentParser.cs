/*
 * Turns the command-line arguments into the settings for one run. Each flag either sets a switch
 * directly or moves a small state machine into a state where the next argument is read as that
 * flag's value. Anything not given keeps the public Default constants. After the loop, the final
 * state decides IsValid, and only a valid result has its input file checked for existence.
 * CertificateName and CertificatePassword are static, so parsing writes them for the whole process
 * and not just for this instance.
 */
using System;
using System.IO;
using Fiskal.Enums;

namespace Fiskal
{
    class ArgumentParser
    {
        /// <summary>
        /// Set when -h appears. HistoryLog then exposes histfile, and otherwise returns null, so a
        /// history file name is only offered when the flag was given.
        /// </summary>
        private readonly bool hasHist;
        /// <summary>
        /// Although readonly, this is filled in the constructor by the -to value through
        /// int.TryParse's out parameter.
        /// </summary>
        private readonly int timeout = DefaultTimeout;
        private readonly string histfile = DefaultHistory;
        private string confile = DefaultConfig;
        private bool hasConf;

        public static bool HaveLicense = false;
        public const string DefaultInput = "racun.txt";
        public const string DefaultOutput = "jir.txt";
        public const string DefaultConfig = "config.ini";
        public const string DefaultHistory = "history.log";
        public const string DefaultCertificate = "FISKAL 1";
        public const string DefaultCertificatePassword = null;
        public const string DefaultCodepage = "CP1250";
        public const int DefaultTimeout = 10000;
        public const int MinimumTimeout = 0;

        public static bool DefaultDemo = true;

        public string InputFileName { get; } = DefaultInput;
        public string OutputFileName { get; } = DefaultOutput;
        /// <summary>
        /// Static and written by the constructor, so the most recently parsed argument list decides
        /// the value for the whole process.
        /// </summary>
        public static string CertificateName { get; private set; } = DefaultCertificate;
        public static string CertificatePassword { get; private set; } = null;
        public string CodePage { get; } = DefaultCodepage;
        public InputFileType InputFileType { get; } = InputFileType.Racun;
        public bool Demo { get; } = DefaultDemo;
        public bool DebugOption { get; }

        public string HistoryLog
        {
            get
            {
                return hasHist ? histfile : null;
            }
        }
        /// <summary>
        /// True only when args was non-null and parsing ended in a state that needs no further
        /// value. It stays false for a null args array.
        /// </summary>
        public bool IsValid { get; }
        public int Timeout { get { return timeout; } }

        public ArgumentParser(string[] args)
        {
            if (args != null)
            {
                // State 0 waits for a flag. States 1 to 10 each mean the previous argument was a
                // flag whose value comes next; for example, "-i" moves to 2, and the following
                // argument becomes InputFileName.
                int state = 0;

                foreach (var item in args)
                {
                    // Arguments are trimmed, so " -t " matches the -t flag.
                    string param = item.Trim();
                    switch (state)
                    {
                        case 0:
                            switch (param)
                            {
                                case "-t":
                                    state = 1;
                                    break;
                                case "-i":
                                    state = 2;
                                    break;
                                case "-o":
                                    state = 3;
                                    break;
                                case "-h":
                                    hasHist = true;
                                    state = 4;
                                    break;
                                case "-c":
                                    hasConf = true;
                                    state = 5;
                                    break;
                                case "-cert":
                                    state = 6;
                                    break;
                                case "-enc":
                                    state = 7;
                                    break;
                                case "-to":
                                    state = 8;
                                    break;
                                case "-demo":
                                    state = 9;
                                    break;
                                case "-debug":
                                    // -debug takes no value, so the state stays 0.
                                    DebugOption = true;
                                    break;
                                case "-pass":
                                    state = 10;
                                    break;
                                default:
                                    // An unknown flag, or a value where a flag is expected, aborts
                                    // parsing with an exception.
                                    throw new ArgumentException("Nepoznati argument '" + param + "'.");
                            }
                            break;
                        case 1:
                            InputFileType type;
                            int num;
                            // The value must parse both as an int and as an InputFileType, so only
                            // numeric forms are accepted, not enum member names.
                            if (int.TryParse(param, out num) && Enum.TryParse(param, out type))
                            {
                                InputFileType = type;
                                state = 0;
                            }
                            else
                            {
                                throw new ArgumentException("Nepoznati tip dokumenta '" + param + "'.");
                            }
                            break;
                        case 2:
                            InputFileName = param;
                            state = 0;
                            break;
                        case 3:
                            OutputFileName = param;
                            state = 0;
                            break;
                        case 4:
                            histfile = param;
                            state = 0;
                            break;
                        case 5:
                            confile = param;
                            state = 0;
                            break;
                        case 6:
                            CertificateName = param;
                            state = 0;
                            break;
                        case 7:
                            // Code page names are upper-cased, so "cp852" and "CP852" select the
                            // same mapping in CodePageConverter.
                            CodePage = param.ToUpper();
                            state = 0;
                            break;
                        case 8:
                            // Rejects non-numbers and anything below MinimumTimeout. With the
                            // minimum at 0, "-to 0" is accepted and "-to -5" throws.
                            if (!int.TryParse(param, out timeout))
                            {
                                throw new ArgumentException("'" + param + "' nije isprvan zapis iznosa za timeout.");
                            }
                            else if (timeout < MinimumTimeout)
                            {
                                throw new ArgumentException(String.Format("{0} ms je prekratak timeout. Minimalan timeout je {1} ms.", timeout, MinimumTimeout));
                            }
                            else
                            {
                                state = 0;
                            }
                            break;
                        case 9:
                            short s;
                            // Only 0 or 1 are accepted: "-demo 1" sets Demo to true, "-demo 0"
                            // sets it to false, and "-demo 2" throws.
                            if (!short.TryParse(param, out s))
                            {
                                throw new ArgumentException("'" + param + "' nije ispravna oznaka za demo verziju.");
                            }
                            else if (s != 0 && s != 1)
                            {
                                throw new ArgumentException("'" + param + "' nije ispravna oznaka za demo verziju.");
                            }
                            Demo = s == 1;
                            state = 0;
                            break;
                        case 10:
                            CertificatePassword = param;
                            state = 0;
                            break;
                        default:
                            return;
                    }
                }

                // A trailing flag still waiting for its value, such as args ending in "-i", leaves
                // a nonzero state and makes IsValid false instead of throwing.
                IsValid = IsValidState(state);
                // The existence check runs after the loop so it sees the final InputFileName,
                // whether it was defaulted or set by -i.
                if (IsValid && !File.Exists(InputFileName))
                {
                    throw new ArgumentException("Ne postoji datoteka '" + InputFileName + "'.");
                }
            }
        }

        /// <summary>
        /// States 4 and 5 count as complete, so a trailing -h or -c with no value keeps the default
        /// history or config file name. Every other pending state is incomplete.
        /// </summary>
        private static bool IsValidState(int state)
        {
            switch (state)
            {
                case 0:
                case 4:
                case 5:
                    return true;
                default:
                    return false;
            }
        }
    }
}
