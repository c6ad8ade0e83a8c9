/*
 * Converts objects to and from compact XML at both ends of SparkService.Request and formats or
 * decodes hex text. Create1162TagValue packs a code string, a number and a serial into one string.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;

namespace ZenneLia.Spark.Plugin
{
    public static class Utils
    {
        [NotNull]
        public static string SerializeXml<T>([NotNull] T obj)
        {
            // Mapping the empty prefix to the empty namespace drops the xmlns:xsi and xmlns:xsd
            // attributes. A CloseShiftCommand therefore comes out as <CloseShift Print="1" />,
            // with no declaration and no indentation.
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            var xs = new XmlSerializer(typeof(T));
            using (var sw = new StringWriter())
            using (var xmlTw = XmlWriter.Create(sw,
                new XmlWriterSettings()
                {
                    Indent = false,
                    OmitXmlDeclaration = true
                }))
            {
                xs.Serialize(xmlTw, obj, ns);
                return sw.ToString();
            }
        }

        [NotNull]
        public static TResult DeserializeXml<TResult>([NotNull] string xml)
        {
            var xs = new XmlSerializer(typeof(TResult));
            using (var sr = new StringReader(xml))
            {
                return (TResult) xs.Deserialize(sr);
            }
        }

        [NotNull]
        public static string Create1162TagValue(
            [NotNull] string markingTypeCode,
            long gtinCode,
            [NotNull] string serial)
        {
            var builder = new StringBuilder();

            builder.Append(markingTypeCode);

            // Gives twelve uppercase, zero-padded hex digits; a longer value, such as a negative
            // one, keeps only its last twelve, so 255 gives 0000000000FF.
            var gtinStr = gtinCode.ToString("X12");
            builder.Append(gtinStr.Substring(gtinStr.Length - 12));

            // Each serial character becomes its CP866 byte as two hex digits, so markingTypeCode
            // "AA", gtin 255 and serial "A1" give AA0000000000FF4131.
            var bytes = Encoding.GetEncoding("CP866").GetBytes(serial);
            builder.Append(BitConverter.ToString(bytes).Replace("-", string.Empty));

            return builder.ToString();
        }

        /// <summary>
        /// Reads the string two characters at a time as hex bytes and appends each as a char, so
        /// "4142" gives "AB". Any failure, including an odd length, is printed to the console and
        /// rethrown as FormatException.
        /// </summary>
        public static string ConvertHex(String hexString)
        {
            try
            {
                var ascii = string.Empty;

                for (var i = 0; i < hexString.Length; i += 2)
                {
                    var hs = hexString.Substring(i, 2);
                    var convertedChar = Convert.ToChar(Convert.ToUInt32(hs, 16));
                    ascii += convertedChar;
                }

                return ascii;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw new FormatException("Неверная hex-строка: [" + hexString + "]", ex);
            }
        }
    }
}
