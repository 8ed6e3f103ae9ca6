/*
 * Gives each generated schema class XML serialization to and from strings, streams and files, with
 * one XmlSerializer per closed generic type created on first use. String serialization writes
 * through an XmlWriter into a memory stream and reads it back with the same encoding. Saving
 * builds that string and writes it to a file; loading reads the whole file as text and hands it to
 * the string deserializer. Most operations come in pairs: one throws, and an overload with out
 * parameters catches any exception, returns false and hands the exception out.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Fiskal
{
    public class EntityBase<T>
    {
        /// <summary>
        /// Static in a generic class, so each T has its own cached serializer.
        /// </summary>
        private static XmlSerializer serializer;

        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    // Built only on first use, because creating an XmlSerializer for a type is
                    // costly.
                    serializer = new XmlSerializerFactory().CreateSerializer(typeof(T));
                }

                return serializer;
            }
        }

        public virtual string Serialize(Encoding encoding)
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();

                // The encoding set here decides both the bytes written and the encoding named in
                // the XML declaration, so reading back with the same encoding returns matching
                // text.
                var xws = new System.Xml.XmlWriterSettings() { Encoding = encoding };

                var xmlWriter = System.Xml.XmlWriter.Create(memoryStream, xws);
                Serializer.Serialize(xmlWriter, this);
                // Writing leaves the position at the end of the stream; rewinding lets the reader
                // start from the first byte.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // StreamReader skips a byte-order mark at the start, so the returned string begins
                // with the XML text itself.
                streamReader = new StreamReader(memoryStream, encoding);
                return streamReader.ReadToEnd();
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Dispose();
                }
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
            }
        }

        public virtual string Serialize()
        {
            return Serialize(Encoding.UTF8);
        }

        /// <summary>
        /// On any failure obj stays default(T), the exception is handed out and false is returned;
        /// nothing is rethrown.
        /// </summary>
        public static bool Deserialize(string input, out T obj, out Exception exception)
        {
            exception = null;
            obj = default(T);
            try
            {
                obj = Deserialize(input);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string input, out T obj)
        {
            Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }

        public static T Deserialize(string input)
        {
            StringReader stringReader = null;
            try
            {
                var xrs = new System.Xml.XmlReaderSettings() { };

                stringReader = new StringReader(input);
                var x = System.Xml.XmlReader.Create(stringReader, xrs);
                // The cast holds because the serializer was built for typeof(T); XML with a
                // different root element makes Deserialize throw InvalidOperationException.
                return (T)Serializer.Deserialize(x);
            }
            finally
            {
                if (stringReader != null) stringReader.Dispose();
            }
        }

        /// <summary>
        /// Reads from the caller's stream, which is not disposed here.
        /// </summary>
        public static T Deserialize(Stream s)
        {
            return (T)Serializer.Deserialize(s);
        }

        /// <summary>
        /// Failures are reported through the return value and the out exception instead of being
        /// thrown.
        /// </summary>
        public virtual bool SaveToFile(string fileName, Encoding encoding, out Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName, encoding);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            return SaveToFile(fileName, Encoding.UTF8, out exception);
        }

        public virtual void SaveToFile(string fileName)
        {
            SaveToFile(fileName, Encoding.UTF8);
        }

        public virtual void SaveToFile(string fileName, Encoding encoding)
        {
            StreamWriter streamWriter = null;
            try
            {
                string xmlString = Serialize(encoding);

                // Append is false, so an existing file is overwritten; WriteLine adds a line break
                // after the XML.
                streamWriter = new StreamWriter(fileName, false, encoding);
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null) streamWriter.Dispose();
            }
        }

        public static bool LoadFromFile(string fileName, Encoding encoding, out T obj, out Exception exception)
        {
            exception = null;
            obj = default(T);
            try
            {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out T obj, out Exception exception)
        {
            return LoadFromFile(fileName, Encoding.UTF8, out obj, out exception);
        }

        public static bool LoadFromFile(string fileName, out T obj)
        {
            Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static T LoadFromFile(string fileName)
        {
            return LoadFromFile(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// The whole file is read as text with the given encoding, or with one shown by a
        /// byte-order mark, before the XML is parsed.
        /// </summary>
        public static T LoadFromFile(string fileName, Encoding encoding)
        {
            FileStream fs = null;
            StreamReader streamReader = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                streamReader = new StreamReader(fs, encoding);

                string xmlString = streamReader.ReadToEnd();
                streamReader.Close();
                fs.Close();

                return Deserialize(xmlString);
            }
            finally
            {
                // Calling Dispose after Close has no further effect, so the finally block only
                // matters when reading throws.
                if (fs != null) fs.Dispose();
                if (streamReader != null) streamReader.Dispose();
            }
        }
    }
}
