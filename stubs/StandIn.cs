// Stand-in, not part of the program: a small local server in place of the tracker sites and of
// the image upload script, which the program reaches through the http_proxy setting.
// Usage: mono StandIn.exe PORT FOLDER
//   GET  http://HOST/PATH                answers FOLDER/HOST/PATH, or 404;
//   POST http://HOST/uploads/upload.php  stores the "myfile" part under FOLDER/HOST/uploads/ and
//                                        answers value="http://HOST/uploads/NAME" in windows-1251.
using System;
using System.IO;
using System.Net;
using System.Text;

static class StandIn
{
    static void Main(string[] args)
    {
        string root = Path.GetFullPath(args[1]);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("Stand-in on port {0}, serving {1}", args[0], root);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Answer(context, root);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    static void Answer(HttpListenerContext context, string root)
    {
        Uri url = context.Request.Url;
        string path = Path.Combine(root, url.Host, Uri.UnescapeDataString(url.AbsolutePath).TrimStart('/'));
        Console.WriteLine("{0} {1}", context.Request.HttpMethod, url);
        byte[] reply;
        if (context.Request.HttpMethod == "POST" && url.AbsolutePath == "/uploads/upload.php")
        {
            reply = Encoding.GetEncoding(1251).GetBytes(Upload(context.Request, Path.Combine(root, url.Host, "uploads"), url.Host));
        }
        else if (File.Exists(path))
        {
            reply = File.ReadAllBytes(path);
        }
        else
        {
            context.Response.StatusCode = 404;
            return;
        }
        context.Response.OutputStream.Write(reply, 0, reply.Length);
    }

    /// <summary>
    /// Takes the "myfile" part of the multipart body, stores its bytes under a fresh name that keeps
    /// the extension, and returns the page that names the new link.
    /// </summary>
    static string Upload(HttpListenerRequest request, string folder, string host)
    {
        MemoryStream body = new MemoryStream();
        request.InputStream.CopyTo(body);
        Encoding latin = Encoding.GetEncoding(28591);
        string text = latin.GetString(body.ToArray());
        string boundary = "--" + request.ContentType.Substring(request.ContentType.IndexOf("boundary=") + 9);
        int part = text.IndexOf("name=\"myfile\"");
        int start = part < 0 ? -1 : text.IndexOf("\r\n\r\n", part);
        int end = start < 0 ? -1 : text.IndexOf("\r\n" + boundary, start + 4);
        if (end <= start + 4)
        {
            return "<html><body>Ошибка: файл не получен</body></html>";
        }
        string header = text.Substring(part, start - part);
        int nameStart = header.IndexOf("filename=\"") + 10;
        string extension = nameStart < 10 ? "" : Path.GetExtension(header.Substring(nameStart, header.IndexOf('"', nameStart) - nameStart));
        string name = Guid.NewGuid().ToString("N") + extension;
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, name), latin.GetBytes(text.Substring(start + 4, end - start - 4)));
        return string.Format("<html><body>Файл загружен: <input type=\"text\" value=\"http://{0}/uploads/{1}\" /></body></html>", host, name);
    }
}
