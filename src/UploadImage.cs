/*
 * Uploads one image to a fixed HTTP endpoint as a multipart/form-data POST with a single part
 * named myfile, then pulls a value from the HTML reply. The two overloads differ only in where the
 * bytes come from: a file on disk, or a MemoryStream for which uploadfile only supplies the file
 * name. Each writes the part header, copies the content in chunks of up to 4096 bytes, and writes
 * the closing boundary. It then reads the reply as code page 1251 and returns the first
 * value="..." match or, failing that, the whole reply. Any exception is shown through
 * Program.ShowError and null is returned.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace ObsaVik
{
    class UploadImage
    {
        public static string UploadFileEx(string uploadfile, string contenttype)
        {
            try
            {
                if (contenttype == null || contenttype.Length == 0) contenttype = "image/jpeg";

                string param = "?";

                Uri postTarget = new Uri("http://tracker.example/uploads/upload.php" + param);

                // Generates an unique value.
                string boundary = "----------" + DateTime.Now.Ticks.ToString("x");

                // Creates the HttpWebRequest.
                HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(postTarget);
                // Sets ContentType property.
                webrequest.ContentType = "multipart/form-data; boundary=" + boundary;
                // Sets Method property.
                webrequest.Method = "POST";

                // Build up the post data.
                StringBuilder sb = new StringBuilder();
                // The part header is the opening delimiter, the form field name and the bare file
                // name (Path.GetFileName drops the directory), then the content type, then an
                // empty line that ends the headers.
                sb.Append("--");
                sb.Append(boundary);
                sb.Append("\r\n");
                sb.Append("Content-Disposition: form-data; name=\"");
                sb.Append("myfile");
                sb.Append("\"; filename=\"");
                sb.Append(Path.GetFileName(uploadfile));
                sb.Append("\"");
                sb.Append("\r\n");
                sb.Append("Content-Type: ");
                sb.Append(contenttype);
                sb.Append("\r\n");
                sb.Append("\r\n");

                string postHeader = sb.ToString();
                // UTF-8 keeps non-ASCII file names intact in the header bytes, and ContentLength
                // needs the byte count, not the character count.
                byte[] postHeaderBytes = Encoding.UTF8.GetBytes(postHeader);

                // Build the trailing boundary string as a byte array.
                byte[] boundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");


                FileStream fileStream = new FileStream(uploadfile, FileMode.Open, FileAccess.Read);

                // Sets length of post data.
                long length = postHeaderBytes.Length + fileStream.Length + boundaryBytes.Length;
                webrequest.ContentLength = length;

                // HttpWebRequest does not allow ContentLength or headers to change once the
                // request stream has been obtained, so they are set first.
                Stream requestStream = webrequest.GetRequestStream();

                // Writes post data to requestStream
                requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                // Read file content and write to requestStream
                byte[] buffer = new Byte[Math.Min(4096, (int)fileStream.Length)];
                int bytesRead = 0;

                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    requestStream.Write(buffer, 0, bytesRead);
                }
                fileStream.Close();

                // Writes trailing boundary to requestStream
                requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                // Closing the request stream completes the body, and the response is requested
                // only after that.
                requestStream.Close();

                // Gets target response

                WebResponse responce = webrequest.GetResponse();

                // Gets responce stream
                Stream s = responce.GetResponseStream();

                // Reads responce stream content
                StreamReader stRead = new StreamReader(s, Encoding.GetEncoding(1251));

                // Reads result

                string Result = stRead.ReadToEnd();
                responce.Close();

                // The lazy group stops at the first closing quote, and the returned text is the
                // whole match, with value="..." included.
                MatchCollection result = Regex.Matches(Result, "value=\"(.*?)\"", RegexOptions.Singleline);

                if (result.Count > 0)
                    return result[0].Value;
                else
                    return Result;
            }

            catch (Exception ex)
            {
                
                // Callers get null on any failure, and the error has already been shown to the
                // user.
                Program.ShowError(ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Sends the same request as the file overload, with mem as the content. No file is opened,
        /// and mem is read but not closed here, so the caller keeps it.
        /// </summary>
        public static string UploadFileEx(MemoryStream mem, string uploadfile, string contenttype)
        {
            try
            {
                if (contenttype == null || contenttype.Length == 0) contenttype = "image/jpeg";

                string param = "?";

                Uri postTarget = new Uri("http://tracker.example/uploads/upload.php" + param);

                // Generates an unique value.
                string boundary = "----------" + DateTime.Now.Ticks.ToString("x");

                // Creates the HttpWebRequest.
                HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(postTarget);
                // Sets ContentType property.
                webrequest.ContentType = "multipart/form-data; boundary=" + boundary;
                // Sets Method property.
                webrequest.Method = "POST";

                // Build up the post data.
                StringBuilder sb = new StringBuilder();
                sb.Append("--");
                sb.Append(boundary);
                sb.Append("\r\n");
                sb.Append("Content-Disposition: form-data; name=\"");
                sb.Append("myfile");
                sb.Append("\"; filename=\"");
                sb.Append(Path.GetFileName(uploadfile));
                sb.Append("\"");
                sb.Append("\r\n");
                sb.Append("Content-Type: ");
                sb.Append(contenttype);
                sb.Append("\r\n");
                sb.Append("\r\n");

                string postHeader = sb.ToString();
                byte[] postHeaderBytes = Encoding.UTF8.GetBytes(postHeader);

                // Build the trailing boundary string as a byte array.
                byte[] boundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");


                // Sets length of post data.
                long length = postHeaderBytes.Length + mem.Length + boundaryBytes.Length;
                webrequest.ContentLength = length;

                Stream requestStream = webrequest.GetRequestStream();

                // Writes post data to requestStream
                requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                // Read file content and write to requestStream
                byte[] buffer = new Byte[Math.Min(4096, (int)mem.Length)];
                int bytesRead = 0;

                while ((bytesRead = mem.Read(buffer, 0, buffer.Length)) != 0)
                {
                    requestStream.Write(buffer, 0, bytesRead);
                }

                // Writes trailing boundary to requestStream
                requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                requestStream.Close();

                // Gets target response

                WebResponse responce = webrequest.GetResponse();

                // Gets responce stream
                Stream s = responce.GetResponseStream();

                // Reads responce stream content
                StreamReader stRead = new StreamReader(s, Encoding.GetEncoding(1251));

                // Reads result

                string Result = stRead.ReadToEnd();
                responce.Close();

                MatchCollection result = Regex.Matches(Result, "value=\"(.*?)\"", RegexOptions.Singleline);

                if (result.Count > 0)
                    return result[0].Value;
                else
                    return Result;
            }

            catch (Exception ex)
            {
                // As above, null means the upload failed and the error box has already been shown.
                Program.ShowError(ex.Message);
                return null;
            }

        }
    }
}
