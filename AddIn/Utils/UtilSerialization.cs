/*
 * Extension methods turn any object into DataContractSerializer XML and back. The string overloads
 * wrap a StringWriter or StringReader and delegate to the TextWriter and TextReader overloads, so
 * both paths share one set of XML settings.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using JetBrains.Annotations;

namespace Teldetix.Utils
{
    [PublicAPI]
    public static class UtilSerialization
    {
        [NotNull]
        public static string SerializeDataContract([NotNull] this object data)
        {
            using (var sw = new StringWriter())
            {
                data.SerializeDataContract(sw);
                // The inner call has already disposed its XmlWriter, which flushes all the XML
                // into sw, so the returned string is complete.
                return sw.ToString();
            }
        }

        public static void SerializeDataContract([NotNull] this object data, [NotNull] TextWriter writer)
        {
            // The serializer is built from the runtime type, so a derived object is written under
            // its own data contract rather than a base type's.
            var serializer = new DataContractSerializer(data.GetType());
            // CheckCharacters is off so strings with characters invalid in XML can still be
            // written.
            using (var stream = XmlWriter.Create(writer, new XmlWriterSettings { CheckCharacters = false }))
            {
                serializer.WriteObject(stream, data);
            }
        }

        [NotNull]
        public static T DeserializeDataContract<T>([NotNull] this string dataString)
        {
            using (var reader = new StringReader(dataString))
            {
                return reader.DeserializeDataContract<T>();
            }
        }

        [NotNull]
        public static T DeserializeDataContract<T>([NotNull] this TextReader reader)
        {
            // Reading is keyed to T, so T must match the contract that was written.
            var serializer = new DataContractSerializer(typeof(T));
            // Matches the writer: characters that are invalid in XML are accepted on read.
            using (var stream = XmlReader.Create(reader, new XmlReaderSettings { CheckCharacters = false }))
            {
                return (T) serializer.ReadObject(stream);
            }
        }
    }
}
