using System.Data;
using System.IO;
using System.IO.Compression;

namespace CompressData
{
    /// <summary>
    /// DataSets travel between the shops and the server as gzipped XML with their schema.
    /// </summary>
    public class CompressData
    {
        public static byte[] CompressDataset(DataSet ds)
        {
            MemoryStream ms = new MemoryStream();
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
                ds.WriteXml(gz, XmlWriteMode.WriteSchema);
            return ms.ToArray();
        }

        public static DataSet DecompressData(byte[] dati)
        {
            DataSet ds = new DataSet();
            using (GZipStream gz = new GZipStream(new MemoryStream(dati), CompressionMode.Decompress))
                ds.ReadXml(gz, XmlReadMode.ReadSchema);
            return ds;
        }
    }
}
