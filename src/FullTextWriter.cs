/*
 * Writes a string to a file after remapping its characters into a target code page, the reverse
 * direction of FullTextReader. Arguments are checked up front. Any failure from opening or writing
 * the file is then rethrown as a FiskException with a matching ErrorCodes entry and the original
 * exception as the inner exception.
 */
using System;
using System.Text;
using Fiskal.Enums;

namespace Fiskal
{
    static class FullTextWriter
    {
        const string NoParameterMessage = "Parametar ne može biti null.";
        const string EmptyParameterMessage = "Parametar ne može biti prazan ili sadržavati samo whitespace.";

        /// <summary>
        /// Overwrites the file instead of appending to it.
        /// </summary>
        public static void Write(string path, string fileContent, string codepage)
        {
            Write(path, fileContent, codepage, false);
        }

        public static void Write(string path, string fileContent, string codepage, bool append)
        {
            // These checks run outside the try, so bad arguments surface as plain
            // ArgumentException types, not as FiskException.
            if (path == null)
                throw new ArgumentNullException("path", NoParameterMessage);
            if (fileContent == null)
                throw new ArgumentNullException("fileContent", NoParameterMessage);
            if (codepage == null)
                throw new ArgumentNullException("codepage", NoParameterMessage);
            if (path.Trim() == "")
                throw new ArgumentException(EmptyParameterMessage, "path");

            try
            {
                // With append set to false, an existing file is truncated. Text is written with
                // StreamWriter's default UTF-8 encoding, and only the characters handled by
                // CodePageConverter change.
                using (System.IO.TextWriter textWriter = new System.IO.StreamWriter(path, append))
                {
                    // A source of "" means the text is in CodePageConverter's default set. An
                    // unknown target name leaves the text unchanged.
                    textWriter.Write(CodePageConverter.Convert(fileContent, "", codepage));
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                string s = "Pristup datoteci '" + path + "' nije dozvoljen.";
                FiskException fiskEx = new FiskException(s, ex);
                fiskEx.AddError(ErrorCodes.UnauthorizedAccess, s);
                throw fiskEx;
            }
            catch (ArgumentException ex)
            {
                // An ArgumentException from the StreamWriter constructor for an unusable path maps
                // to InvalidPath.
                string s = "Path ne može biti sistemski uređaj '" + path + "'.";
                FiskException fiskEx = new FiskException(s, ex);
                fiskEx.AddError(ErrorCodes.InvalidPath, s);
                throw fiskEx;
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                // DirectoryNotFoundException and PathTooLongException derive from IOException, so
                // they are caught ahead of the general IOException handler.
                string s = "Direktorij '" + path + "' nije pronađen.";
                FiskException fiskEx = new FiskException(s, ex);
                fiskEx.AddError(ErrorCodes.DirectoryNotFound, s);
                throw fiskEx;
            }
            catch (System.IO.PathTooLongException ex)
            {
                string s = "Putanja do datoteke je predugačka.";
                FiskException fiskEx = new FiskException(s, ex);
                fiskEx.AddError(ErrorCodes.PathTooLong, s);
                throw fiskEx;
            }
            catch (System.IO.IOException ex)
            {
                string s = "Greška kod učitavanja datoteke '" + path + "'.";
                FiskException fiskEx = new FiskException(s, ex);
                fiskEx.AddError(ErrorCodes.IOError, s);
                throw fiskEx;
            }
            catch (System.Security.SecurityException ex)
            {
                string s = "Nema dozvole za pristup datoteci '" + path + "'.";
                FiskException fiskEx = new FiskException(s, ex);
                fiskEx.AddError(ErrorCodes.InsufficientPermissions, s);
                throw fiskEx;
            }
        }
    }
}
