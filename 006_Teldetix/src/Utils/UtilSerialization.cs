/*
 * Turns objects into DataContract XML text and back. The string overloads wrap a StringWriter or
 * StringReader and pass it to the TextWriter or TextReader versions. The writer and the reader
 * both turn off XML character checking. Writing builds the serializer from the object's runtime
 * type, while reading uses the requested T, so the text must match T's data contract.
 */
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Teldetix.Utils
{
    public static class UtilSerialization
    {
        #region Serialize DataContract
        public static string SerializeDataContract(object data)
        {
            using (StringWriter writer = new StringWriter())
            {
                SerializeDataContract(data, writer);
                // The inner call has already disposed its XmlWriter by this point, which flushes
                // all output into writer before ToString reads it.
                return writer.ToString();
            }
        }

        public static void SerializeDataContract(object data, TextWriter writer)
        {
            // data must not be null, because its runtime type chooses the contract.
            DataContractSerializer serializer = new DataContractSerializer(data.GetType());
            XmlWriter xw = XmlWriter.Create(writer, new XmlWriterSettings { CheckCharacters = false });
            try
            {
                serializer.WriteObject(xw, data);
            }
            finally
            {
                if (xw != null)
                {
                    xw.Dispose();
                }
            }
        }
        #endregion Serialize DataContract

        #region Deserialize DataContract
        public static T DeserializeDataContract<T>(string dataString)
        {
            using (StringReader stringWriter = new StringReader(dataString))
            {
                return DeserializeDataContract<T>(stringWriter);
            }
        }

        public static T DeserializeDataContract<T>(TextReader reader)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            XmlReader xr = XmlReader.Create(reader, new XmlReaderSettings { CheckCharacters = false });
            try
            {
                return (T)serializer.ReadObject(xr);
            }
            finally
            {
                if (xr != null)
                {
                    xr.Dispose();
                }
            }
        }
        #endregion Deserialize DataContract
    }
}
