/*
 * Reads a whole text file into one string, then remaps the characters CodePageConverter tracks
 * from the given code page's form to its default form. The path is validated and trimmed once in
 * the constructor, and ReadContent can then be called with any code page name. I/O failures come
 * back as a FiskException carrying a matching ErrorCodes entry, with the original exception as the
 * inner exception.
 */
using System.IO;
using Fiskal.Enums;

namespace Fiskal
{
    class FullTextReader
    {
        readonly string path;

        public FullTextReader(string path)
        {
            if (path == null)
                throw new System.ArgumentException("Parametar ne može biti null.", "path");
            if (path.Trim() == "")
                throw new System.ArgumentException("Parametar ne može biti prazan ili sadržavati samo whitespace.", "path");

            this.path = path.Trim();
        }

        public string ReadContent(string codepage)
        {
            string content;

            try
            {
                // The false argument turns off byte-order-mark detection, so the file is decoded
                // with StreamReader's default UTF-8.
                using (TextReader textReader = new StreamReader(path, false))
                {
                    content = textReader.ReadToEnd();

                    Program.DebugLines.Add(string.Format("DEBUG0006 ({2:HH.mm.ss}): Input (encoded) begin{0}{1}{0}DEBUG0006 ({2:HH.mm.ss}): Input (encoded) end", System.Environment.NewLine, content, System.DateTime.Now));
                    Program.DebugLines.Add(string.Format("DEBUG0007 ({1:HH.mm.ss}): Codepage = {0}", codepage, System.DateTime.Now));

                    // A target of "" selects CodePageConverter's default set. A code page name it
                    // does not know also maps to that set, so the content is returned unchanged.
                    content = CodePageConverter.Convert(content, codepage, "");
                }
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                FiskException fiskEx = new FiskException("Broj znakova u liniji datoteke '" + path + "' je veći od maksimuma, " + int.MaxValue + ".", ex);
                fiskEx.AddError(ErrorCodes.LineTooLong, "Broj znakova u liniji datoteke '" + path + "' je veći od maksimuma, " + int.MaxValue + ".");
                throw fiskEx;
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                FiskException fiskEx = new FiskException("Direktorij '" + path + "' nije pronađen.", ex);
                fiskEx.AddError(ErrorCodes.DirectoryNotFound, "Direktorij '" + path + "' nije pronađen.");
                throw fiskEx;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
                // their handlers must stay ahead of the general IOException handler.
                FiskException fiskEx = new FiskException("Datoteka '" + path + "' nije pronađena.", ex);
                fiskEx.AddError(ErrorCodes.FileNotFound, "Datoteka '" + path + "' nije pronađena.");
                throw fiskEx;
            }
            catch(System.IO.IOException ex)
            {
                FiskException fiskEx = new FiskException("Greška kod učitavanja datoteke '" + path + "'.", ex);
                fiskEx.AddError(ErrorCodes.IOError, "Greška kod učitavanja datoteke '" + path + "'.");
                throw fiskEx;
            }
            catch (System.OutOfMemoryException ex)
            {
                FiskException fiskEx = new FiskException("Nedovoljno memorije za učitavanje datoteke '" + path + "'.", ex);
                fiskEx.AddError(ErrorCodes.OutOfMemory, "Nedovoljno memorije za učitavanje datoteke '" + path + "'.");
                throw fiskEx;
            }
            return content;
        }
    }
}
