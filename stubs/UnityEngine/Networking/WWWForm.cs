// Stand-in for Unity's UnityEngine.WWWForm (engine not rebuilt): builds url-encoded or multipart form bodies for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<string> formFieldNames = new List<string>();
        private readonly List<byte[]> formFieldData = new List<byte[]>();
        private readonly List<string> fileNames = new List<string>();
        private readonly List<string> types = new List<string>();
        private bool containsFiles;
        /// <summary>
        /// A boundary fixed for every form, where Unity makes a random one for each WWWForm.
        /// </summary>
        private readonly string boundary = "standin-form-boundary-8a1f3c2d7e";

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            formFieldNames.Add(fieldName);
            formFieldData.Add(e.GetBytes(value ?? ""));
            fileNames.Add(null);
            types.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            containsFiles = true;
            formFieldNames.Add(fieldName);
            formFieldData.Add(contents ?? new byte[0]);
            fileNames.Add(fileName ?? fieldName + ".dat");
            types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                if (containsFiles) h["Content-Type"] = "multipart/form-data; boundary=\"" + boundary + "\"";
                else h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (containsFiles) return MultipartData();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < formFieldNames.Count; i++)
                {
                    if (i > 0) sb.Append('&');
                    sb.Append(UnityEngine.Networking.HttpExchange.UrlEncode(formFieldNames[i]));
                    sb.Append('=');
                    sb.Append(UnityEngine.Networking.HttpExchange.UrlEncode(Encoding.UTF8.GetString(formFieldData[i])));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        private byte[] MultipartData()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                for (int i = 0; i < formFieldNames.Count; i++)
                {
                    StringBuilder head = new StringBuilder();
                    head.Append("--").Append(boundary).Append("\r\n");
                    head.Append("Content-Type: ").Append(types[i]).Append("\r\n");
                    head.Append("Content-disposition: form-data; name=\"").Append(formFieldNames[i]).Append('"');
                    if (fileNames[i] != null) head.Append("; filename=\"").Append(fileNames[i]).Append('"');
                    head.Append("\r\n\r\n");
                    byte[] hb = Encoding.UTF8.GetBytes(head.ToString());
                    ms.Write(hb, 0, hb.Length);
                    ms.Write(formFieldData[i], 0, formFieldData[i].Length);
                    ms.Write(new byte[] { 13, 10 }, 0, 2);
                }
                byte[] tail = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                ms.Write(tail, 0, tail.Length);
                return ms.ToArray();
            }
        }
    }
}
