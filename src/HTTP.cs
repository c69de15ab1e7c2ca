/*
 * Blocking and task-based helpers around HttpWebRequest that return a response body as a string.
 * GET requests accept gzip or deflate and always decode as UTF-8. POST requests send a UTF-8
 * form-encoded body and decode with the charset from the response Content-Type, falling back to
 * UTF-8. Post is fully asynchronous, PostSync is fully blocking, and PostSyncRq writes the body
 * blocking but awaits the response. Every request sets a 5000 ms timeout.
 */
using System.Net;
using System.IO;
using System.Net.Http.Headers;
using System.Threading.Tasks;

public static class HTTP
{
    public static async Task<string> Get(string url)
    {
        // WebRequest.Create gives an HttpWebRequest for http and https URLs; for other schemes the
        // as-cast yields null.
        HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
        request.Method = "GET";
        request.Timeout = 5000;
        request.ContentType = "text/html;charset=UTF-8";
        request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

        // GetResponseAsync faults with a WebException for non-success HTTP statuses, so callers
        // see an exception rather than an error body.
        HttpWebResponse response = await request.GetResponseAsync() as HttpWebResponse;
        using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("UTF-8")))
        {
            return sr.ReadToEnd();
        }
    }

    public static async Task<string> Post(string url, string postData)
    {
        HttpWebRequest httpRequest = WebRequest.Create(url) as HttpWebRequest;
        httpRequest.KeepAlive = false;
        httpRequest.Timeout = 5000; //设置请求超时时间
        httpRequest.Method = "POST"; //设置post请求
        httpRequest.ContentType = "application/x-www-form-urlencoded";
        //post字段
        byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);
        // ContentLength must be the encoded byte count, not postData.Length: one Chinese character
        // is one char but three UTF-8 bytes.
        httpRequest.ContentLength = data.Length;
        using (Stream reqStream = await httpRequest.GetRequestStreamAsync())
        {
            reqStream.Write(data, 0, data.Length);
            reqStream.Close();
        }

        // The charset is read from Content-Type with quotes stripped: text/html; charset="utf-8"
        // gives utf-8. A missing header, a header with no charset or an unparsable header gives
        // null, which falls back to UTF-8.
        HttpWebResponse httpResponse = await httpRequest.GetResponseAsync() as HttpWebResponse;
        //获取服务器返回的信息
        string encoding = MediaTypeHeaderValue.TryParse(httpResponse.ContentType, out MediaTypeHeaderValue type) ? type.CharSet?.Trim('"') : null;
        if (encoding == null || encoding.Length < 1)
        {
            encoding = "UTF-8"; //默认编码
        }
        // Encoding.GetEncoding throws for a charset name it does not know, which ends the call
        // with an exception.
        using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream(), System.Text.Encoding.GetEncoding(encoding)))
        {
            return sr.ReadToEnd();
        }
    }

    public static string GetSync(string url)
    {
        HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
        request.Method = "GET";
        request.Timeout = 5000;
        request.ContentType = "text/html;charset=UTF-8";
        request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

        // Blocks the calling thread until the response arrives or the 5000 ms timeout passes.
        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
        using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("UTF-8")))
        {
            return sr.ReadToEnd();
        }
    }

    public static string PostSync(string url, string postData)
    {
        HttpWebRequest httpRequest = WebRequest.Create(url) as HttpWebRequest;
        httpRequest.KeepAlive = false;
        httpRequest.Timeout = 5000; //设置请求超时时间
        httpRequest.Method = "POST"; //设置post请求
        httpRequest.ContentType = "application/x-www-form-urlencoded";
        //post字段
        byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);
        httpRequest.ContentLength = data.Length;
        using (Stream reqStream = httpRequest.GetRequestStream())
        {
            reqStream.Write(data, 0, data.Length);
            reqStream.Close();
        }

        HttpWebResponse httpResponse = httpRequest.GetResponse() as HttpWebResponse;
        //获取服务器返回的信息
        string encoding = MediaTypeHeaderValue.TryParse(httpResponse.ContentType, out MediaTypeHeaderValue type) ? type.CharSet?.Trim('"') : null;
        if (encoding == null || encoding.Length < 1)
        {
            encoding = "UTF-8"; //默认编码
        }
        using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream(), System.Text.Encoding.GetEncoding(encoding)))
        {
            return sr.ReadToEnd();
        }
    }

    public static async Task<string> PostSyncRq(string url, string postData)
    {
        HttpWebRequest httpRequest = WebRequest.Create(url) as HttpWebRequest;
        httpRequest.KeepAlive = false;
        httpRequest.Timeout = 5000; //设置请求超时时间
        httpRequest.Method = "POST"; //设置post请求
        httpRequest.ContentType = "application/x-www-form-urlencoded";
        //post字段
        byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);
        httpRequest.ContentLength = data.Length;
        // Opening and writing the request stream blocks here; only the response wait below is
        // asynchronous.
        using (Stream reqStream = httpRequest.GetRequestStream())
        {
            reqStream.Write(data, 0, data.Length);
            reqStream.Close();
        }

        HttpWebResponse httpResponse = await httpRequest.GetResponseAsync() as HttpWebResponse;
        //获取服务器返回的信息
        string encoding = MediaTypeHeaderValue.TryParse(httpResponse.ContentType, out MediaTypeHeaderValue type) ? type.CharSet?.Trim('"') : null;
        if (encoding == null || encoding.Length < 1)
        {
            encoding = "UTF-8"; //默认编码
        }
        using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream(), System.Text.Encoding.GetEncoding(encoding)))
        {
            return sr.ReadToEnd();
        }
    }
}
