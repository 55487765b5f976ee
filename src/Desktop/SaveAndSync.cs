using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Net;
using System.Configuration;

namespace Simple_ToDo.Desktop
{
    /// <summary>
    /// Every file here is opened by a relative name, so Tasks.dat and Tasks.xml resolve against the
    /// process's current directory.
    /// </summary>
    static class SaveAndSync
    {
        /// <summary>
        /// Serialization taskControl to file
        /// </summary>
        /// <param name="t">TaskControl</param>
        public static void Serialize(TaskControl t)
        {
            // FileMode.Create truncates an existing Tasks.dat, so each save replaces the previous
            // one completely.
            using (Stream stream = File.Open("Tasks.dat", FileMode.Create))
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                binFormatter.Serialize(stream, t);
            }
        }

        /// <summary>
        /// Deserialization 
        /// </summary>
        /// <returns>TaskControl</returns>
        public static TaskControl Deserialize()
        {
            TaskControl t = null;
            // FileMode.Open throws FileNotFoundException if nothing has been saved yet.
            using (Stream stream = File.Open("Tasks.dat", FileMode.Open))
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                // The binder limits which types the formatter may create; any type name not in
                // allowedTypes makes Deserialize throw.
                binFormatter.Binder = new TaskBinder();
                t = (TaskControl)binFormatter.Deserialize(stream);
            }
            return t;
        }

        /// <summary>
        /// Only lets the task types be read back from the binary file
        /// </summary>
        private sealed class TaskBinder : SerializationBinder
        {
            /// <summary>
            /// Any new field type added to Task or TaskControl must be listed here, or existing
            /// saves will fail to load.
            /// </summary>
            private static readonly Type[] allowedTypes =
            {
                typeof(TaskControl), typeof(Task), typeof(Task[]), typeof(List<Task>),
                typeof(List<string>), typeof(string[]), typeof(TaskControl.Categories),
                typeof(Task.Priorities), typeof(Guid), typeof(DateTime)
            };

            /// <summary>
            /// Matching uses the full type name only; assemblyName is ignored.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type type in allowedTypes)
                    if (type.FullName == typeName)
                        return type;
                // This exception propagates out of Deserialize to its caller.
                throw new SerializationException("Unexpected type in Tasks.dat: " + typeName);
            }
        }

        /// <summary>
        /// Serialization taskControl to XMl file
        /// </summary>
        /// <param name="t">TaskControl</param>
        public static void SerializeToXml(TaskControl t)
        {
            var serializer = new XmlSerializer(typeof(TaskControl));
            // StreamWriter overwrites Tasks.xml rather than appending.
            using (var stream = new StreamWriter("Tasks.xml"))
                serializer.Serialize(stream, t);
        }

        /// <summary>
        /// Deserialization from XML file to taskControl
        /// </summary>
        /// <returns>TaskControl</returns>
        public static TaskControl DeserializeFromXml()
        {
            TaskControl t = null;
            var xs = new XmlSerializer(typeof(TaskControl));
            using (var read = new StreamReader("Tasks.xml"))
                t = (TaskControl)xs.Deserialize(read);
            return t;
        }

        /// <summary>
        /// Upload xml to ftp
        /// </summary>
        public static void UploadToFTP()
        {
            #region <Upload .XML to ftp>
            // FtpAddress must be a full ftp URI that names the remote file; a missing setting
            // passes null to WebRequest.Create, which throws.
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["FtpAddress"]);
            //For the mode STOR we will send data
            ftpRequest.Method = "STOR";
            //ftp username and password
            ftpRequest.Credentials = new NetworkCredential("anonymous", "anonymous");

            //Convert file into bytes
            TextReader read = new StreamReader("Tasks.xml");
            // The byte count is taken after UTF-8 encoding, so ContentLength matches exactly what
            // gets written.
            byte[] fileContents = Encoding.UTF8.GetBytes(read.ReadToEnd());
            read.Close();
            ftpRequest.ContentLength = fileContents.Length;
            //Now upload
            using (Stream requestStream = ftpRequest.GetRequestStream())
                requestStream.Write(fileContents, 0, fileContents.Length);
            // GetResponse waits for the server to finish the STOR; closing the response releases
            // the connection.
            FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
            response.Close();
            #endregion
        }

        /// <summary>
        /// Download xml from ftp
        /// </summary>
        public static void DownloadFromFTP()
        {
            #region <Download .XML from ftp>
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["FtpAddress"]);
            //For the mode RETR we will retrive data
            ftpRequest.Method = "RETR";
            //ftp username and password
            ftpRequest.Credentials = new NetworkCredential("anonymous", "anonymous");
            string content;
            using (FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
            {
                //Trasfer ftp file content
                Stream responseStream = response.GetResponseStream();
                // StreamReader honours a byte order mark and otherwise reads UTF-8, matching the
                // encoding used on upload.
                StreamReader read = new StreamReader(responseStream);
                content = read.ReadToEnd();
                read.Close();
            }

            //Save it only once the whole file has arrived, so a failed transfer leaves Tasks.xml as it was
            Stream stream = File.Open("Tasks.xml", FileMode.Create);
            // Disposing the writer also closes the underlying file stream.
            using (StreamWriter writer = new StreamWriter(stream))
                writer.Write(content);
            #endregion
        }
    }
}
